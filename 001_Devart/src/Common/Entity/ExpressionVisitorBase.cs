/*
 * Default depth-first walk for the void visitor. Each handler records the node and then visits its
 * children in a fixed order through VisitExpression, which dispatches again through Accept. Nodes
 * that bind an input are wrapped by VisitBindingPre, which visits the bound input, and
 * VisitBindingPost, an empty hook, so a subclass can track which bindings are in scope. Subclasses
 * override single handlers and usually call the base first so children are still walked, as
 * ParameterRewriter does. Nodes with no specific handler reach VisitUnsupported and throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Devart.Common.Entity
{
	internal abstract class ExpressionVisitorBase : ExpressionVisitor
	{
		public override void VisitAnd(AndExpression expression)
		{
			// And, Comparison, Except, Intersect, Or and Xor all reduce to VisitBinary, so
			// overriding VisitBinary changes all six.
			VisitBinary(expression);
		}
		
		public override void VisitBinding(DbApplyExpression expression)
		{
			RecordContext(expression, "expression");
			VisitBindingPre(expression.Input());
			// Apply may be null. The input binding is still opened and closed around the spot
			// where it would be visited.
			if (expression.Apply() != null)
			{
				VisitExpression(expression.Apply().Expression);
			}
			VisitBindingPost(expression.Input());
		}
		
		public override void VisitList(ListExpression expression)
		{
			// Items are walked through the virtual VisitListPost, so a subclass can change how
			// lists are handled without overriding VisitList.
			VisitListPost(expression);
		}
		
		public override void VisitCase(CaseExpression expression)
		{
			RecordContext(expression, "expression");
			// Visits all When conditions, then all Then results, then the single Else. Else must
			// be non-null because VisitExpression calls Accept on it.
			VisitExpressionList(expression.When());
			VisitExpressionList(expression.Then());
			VisitExpression(expression.Else());
		}
		
		public override void VisitParameterReplacement(CastExpression expression)
		{
			RecordContext(expression, "expression");
			VisitExpression(expression.Argument());
		}
		
		public override void VisitComparison(ComparisonExpression expression)
		{
			VisitBinary(expression);
		}
		
		public override void VisitConstant(ConstantExpression expression)
		{
			RecordContext(expression, "expression");
		}
		
		public override void VisitCrossJoin(CrossJoinExpression expression)
		{
			RecordContext(expression, "expression");
			// Two passes: every input is opened before any is closed. For example, inputs A and B
			// are visited as pre A, pre B, post A, post B.
			foreach (ExpressionBinding input in expression.Inputs())
			{
				VisitBindingPre(input);
			}
			foreach (ExpressionBinding input in expression.Inputs())
			{
				VisitBindingPost(input);
			}
		}
		
		public override void VisitDeref(DerefExpression expression)
		{
			VisitUnary(expression);
		}
		
		public override void VisitDistinct(DistinctExpression expression)
		{
			VisitUnary(expression);
		}
		
		public override void VisitElement(ElementExpression expression)
		{
			VisitUnary(expression);
		}
		
		public override void VisitEntityRef(EntityRefExpression expression)
		{
			VisitUnary(expression);
		}
		
		public override void VisitExcept(ExceptExpression expression)
		{
			VisitBinary(expression);
		}
		
		public override void VisitUnsupported(DbExpression expression)
		{
			RecordContext(expression, "expression");
			// The message names the concrete runtime type, for example a TypedExpression subclass
			// with no void Accept override of its own.
			throw new NotSupportedException(string.Format("The specified expression is of an unsupported type: {0}.", expression.GetType().FullName));
		}
		
		public override void VisitFilter(FilterExpression expression)
		{
			RecordContext(expression, "expression");
			VisitBindingPre(expression.Input());
			// The predicate is visited while the input binding is open, between Pre and Post.
			VisitExpression(expression.Predicate());
			VisitBindingPost(expression.Input());
		}
		
		public override void VisitNew(FunctionExpressionInfo expression)
		{
			RecordContext(expression, "expression");
			VisitExpressionList(expression.Arguments());
		}
		
		public override void VisitGroupBy(DatabaseTypeCode expression)
		{
			RecordContext(expression, "expression");
			// The group input expression comes first, then each key as its own Pre/Post pair. The
			// aggregates are visited last, between VisitGroupPre and VisitGroupPost for the same
			// group binding.
			VisitGroupBinding(expression.Input());
			VisitExpressionBindingList(expression.Keys());
			VisitGroupPre(expression.Input());
			VisitAggregates(expression.Aggregates());
			VisitGroupPost(expression.Input());
		}
		
		public override void VisitIntersect(IntersectExpression expression)
		{
			VisitBinary(expression);
		}
		
		public override void VisitIsEmpty(IsEmptyExpression expression)
		{
			VisitUnary(expression);
		}
		
		public override void VisitIsNull(IsNullExpression expression)
		{
			VisitUnary(expression);
		}
		
		public override void VisitIsOf(IsOfExpression expression)
		{
			VisitUnary(expression);
		}
		
		public override void VisitJoin(JoinClauseExpression expression)
		{
			RecordContext(expression, "expression");
			// Both sides are opened before the join condition and closed after it, so the
			// condition is visited with the left and right bindings both in scope.
			VisitBindingPre(expression.Left());
			VisitBindingPre(expression.Right());
			VisitExpression(expression.JoinCondition());
			VisitBindingPost(expression.Left());
			VisitBindingPost(expression.Right());
		}
		
		public override void VisitLike(LikeExpression expression)
		{
			RecordContext(expression, "expression");
			VisitExpression(expression.Argument());
			VisitExpression(expression.Pattern());
			// Escape is visited unconditionally, so it must be present like the argument and
			// pattern.
			VisitExpression(expression.Escape());
		}
		
		public override void VisitLimit(LimitExpression expression)
		{
			RecordContext(expression, "expression");
			VisitExpression(expression.Argument());
			VisitExpression(expression.Limit());
		}
		
		public override void VisitNewCollection(NewCollectionExpression expression)
		{
			RecordContext(expression, "expression");
			// Each element is handled as a binding and is opened and closed before the next one.
			VisitExpressionBindingList(expression.Elements());
		}
		
		public override void VisitNot(DbIsNullExpression expression)
		{
			VisitUnary(expression);
		}
		
		public override void VisitNull(NullExpression expression)
		{
			RecordContext(expression, "expression");
		}
		
		public override void VisitOfType(OfTypeExpression expression)
		{
			VisitUnary(expression);
		}
		
		public override void VisitOr(DbOrExpression expression)
		{
			VisitBinary(expression);
		}
		
		public override void VisitParameter(ParameterReferenceExpression expression)
		{
			RecordContext(expression, "expression");
		}
		
		public override void VisitProject(ProjectExpression expression)
		{
			RecordContext(expression, "expression");
			VisitBindingPre(expression.Input());
			VisitExpression(expression.Projection());
			VisitBindingPost(expression.Input());
		}
		
		public override void VisitPropertyAccess(PropertyExpression expression)
		{
			RecordContext(expression, "expression");
			// A property with no instance has no child to visit; this is the only null check on a
			// child here besides Apply.
			if (expression.Instance != null)
			{
				VisitExpression(expression.Instance);
			}
		}
		
		public override void VisitQuantifier(QuantifierExpression expression)
		{
			RecordContext(expression, "expression");
			VisitBindingPre(expression.Input());
			VisitExpression(expression.Predicate());
			VisitBindingPost(expression.Input());
		}
		
		public override void VisitRef(RefExpression expression)
		{
			VisitUnary(expression);
		}
		
		public override void VisitRelationship(RelationshipExpression expression)
		{
			VisitUnary(expression);
		}
		
		public override void VisitSkip(SkipExpression expression)
		{
			RecordContext(expression, "expression");
			// Only the argument is walked.
			VisitExpression(expression.Argument());
		}
		
		public override void VisitSort(SortClause expression)
		{
			// No children are visited here; sort keys are reached through VisitSortBy.
			RecordContext(expression, "expression");
		}
		
		public override void VisitSelect(DbSelectExpression expression)
		{
			RecordContext(expression, "expression");
			VisitBindingPre(expression.Input());
			// Columns are visited inside the input scope. The predicate comes only after
			// VisitBindingPost, so it is visited outside that scope, and it must be non-null.
			foreach (SelectColumn column in expression.Columns())
			{
				VisitExpression(column.Expression());
			}
			VisitBindingPost(expression.Input());
			VisitExpression(expression.Predicate());
		}
		
		public override void VisitSortBy(SortByExpression expression)
		{
			RecordContext(expression, "expression");
			VisitBindingPre(expression.Input());
			// Only each sort key's expression is visited, in list order.
			for (int index = 0; index < expression.SortOrder().Count; index++)
			{
				VisitExpression(expression.SortOrder()[index].Expression());
			}
			VisitBindingPost(expression.Input());
		}
		
		public override void VisitTreat(TreatExpression expression)
		{
			VisitUnary(expression);
		}
		
		public override void VisitXor(XorExpression expression)
		{
			VisitBinary(expression);
		}
		
		public override void VisitVariable(VariableReferenceExpression expression)
		{
			RecordContext(expression, "expression");
		}
		
		public virtual void VisitAggregate(AggregateExpression aggregate)
		{
			RecordContext(aggregate, "aggregate");
			VisitExpressionList(aggregate.Arguments());
		}
		
		public virtual void VisitAggregates(IList<AggregateExpression> aggregates)
		{
			RecordContext(aggregates, "aggregates");
			// Aggregates are visited in list order, each through the virtual VisitAggregate, which
			// walks its arguments.
			for (int index = 0; index < aggregates.Count; index++)
			{
				VisitAggregate(aggregates[index]);
			}
		}
		
		protected virtual void VisitBinary(BinaryExpression expression)
		{
			RecordContext(expression, "expression");
			// Left is always visited before Right. ParameterRewriter reaches this through
			// base.VisitComparison before it inspects the comparison itself, so nested nodes are
			// handled first.
			VisitExpression(expression.Left());
			VisitExpression(expression.Right());
		}
		
		public void VisitExpression(DbExpression expression)
		{
			RecordContext(expression, "expression");
			// Double dispatch: Accept calls back the handler named for the node's type. A null
			// expression throws NullReferenceException here.
			expression.Accept(this);
		}
		
		/// <summary>
		/// Empty hook for the end of a binding's scope. Subclasses can override it to undo whatever
		/// their VisitBindingPre set up.
		/// </summary>
		protected virtual void VisitBindingPost(ExpressionBinding binding)
		{
		}
		
		protected virtual void VisitBindingPre(ExpressionBinding binding)
		{
			RecordContext(binding, "binding");
			// Visits the bound input expression; the bound variable itself is not visited.
			VisitExpression(binding.Expression);
		}
		
		public void VisitExpressionList(IList<DbExpression> expressionList)
		{
			RecordContext(expressionList, "expressionList");
			for (int index = 0; index < expressionList.Count; index++)
			{
				// Entries are visited in order, and a null entry throws in VisitExpression.
				VisitExpression(expressionList[index]);
			}
		}
		
		public void VisitExpressionBindingList(IList<ExpressionBinding> expressionBindingList)
		{
			RecordContext(expressionBindingList, "expressionBindingList");
			for (int index = 0; index < expressionBindingList.Count; index++)
			{
				ExpressionBinding binding = expressionBindingList[index];
				// Unlike VisitCrossJoin, each binding is closed before the next one opens. For
				// example, A and B are visited as pre A, post A, pre B, post B.
				VisitBindingPre(binding);
				VisitBindingPost(binding);
			}
		}
		
		protected virtual void VisitGroupPre(GroupExpressionBinding binding)
		{
		}
		
		protected virtual void VisitGroupPost(GroupExpressionBinding binding)
		{
		}
		
		protected virtual void VisitGroupBinding(GroupExpressionBinding binding)
		{
			RecordContext(binding, "binding");
			// Only the group's input expression is visited; the group scope hooks are called
			// separately by VisitGroupBy.
			VisitExpression(binding.Expression());
		}
		
		protected virtual void VisitListPost(ListExpression expression)
		{
			RecordContext(expression, "expression");
			VisitExpressionList(expression.Items());
		}
		
		protected virtual void VisitUnary(UnaryExpression expression)
		{
			RecordContext(expression, "expression");
			VisitExpression(expression.Operand());
		}
		
		public override void VisitNullary(NullaryExpression expression)
		{
			RecordContext(expression, "expression");
		}
		
		public override void VisitFunction(FunctionCallExpression expression)
		{
			RecordContext(expression, "expression");
			VisitExpression(expression.Target());
			// OfType keeps only the arguments that are DbExpression instances and drops nulls.
			// ToList copies them into a new list before the walk.
			VisitExpressionList(expression.Arguments().OfType<DbExpression>().ToList());
		}
		
		public override void VisitTypedPair(TypedPairExpression expression)
		{
			RecordContext(expression, "expression");
			// Same order as VisitBinary: left side first, then right.
			VisitExpression(expression.Left());
			VisitExpression(expression.Right());
		}
	}
}
