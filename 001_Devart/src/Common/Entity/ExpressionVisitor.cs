/*
 * Abstract void visitor over the expression nodes. Each node's Accept calls the one method here
 * named for that node, so a subclass supplies one handler per node type. The class is partial.
 * ExpressionVisitorBase overrides these methods with a default depth-first walk, and concrete
 * visitors override only the handlers they need. A handler is reached only through Accept, so the
 * node decides which method runs, not the caller.
 */
namespace Devart.Common.Entity
{
	using System;
	
	using Devart.Common;

	
	internal abstract partial class ExpressionVisitor
	{
		public abstract void VisitAnd(AndExpression expression);
		
		public abstract void VisitList(ListExpression expression);
		
		public abstract void VisitComparison(ComparisonExpression expression);
		
		public abstract void VisitConstant(ConstantExpression expression);
		
		public abstract void VisitCrossJoin(CrossJoinExpression expression);
		
		public abstract void VisitDeref(DerefExpression expression);
		
		public abstract void VisitDistinct(DistinctExpression expression);
		
		public abstract void VisitElement(ElementExpression expression);
		
		public abstract void VisitEntityRef(EntityRefExpression expression);
		
		public abstract void VisitExcept(ExceptExpression expression);
		
		/// <summary>
		/// Reached from BinaryExpression, UnaryExpression and TypedExpression when a subclass has
		/// no void Accept override of its own.
		/// </summary>
		public abstract void VisitUnsupported(DbExpression expression);
		
		public abstract void VisitNew(FunctionExpressionInfo expression);
		
		public abstract void VisitIntersect(IntersectExpression expression);
		
		public abstract void VisitIsEmpty(IsEmptyExpression expression);
		
		public abstract void VisitIsNull(IsNullExpression expression);
		
		public abstract void VisitIsOf(IsOfExpression expression);
		
		public abstract void VisitNewCollection(NewCollectionExpression expression);
		
		public abstract void VisitNot(DbIsNullExpression expression);
		
		public abstract void VisitNull(NullExpression expression);
		
		public abstract void VisitOfType(OfTypeExpression expression);
		
		public abstract void VisitOr(DbOrExpression expression);
		
		public abstract void VisitRef(RefExpression expression);
		
		public abstract void VisitRelationship(RelationshipExpression expression);
		
		public abstract void VisitSkip(SkipExpression expression);
		
		public abstract void VisitTreat(TreatExpression expression);
		
		public abstract void VisitXor(XorExpression expression);
		
		public abstract void VisitVariable(VariableReferenceExpression expression);
		
		public abstract void VisitNullary(NullaryExpression expression);
		
		protected ExpressionVisitor()
		{
		}
		
		/// <summary>
		/// Virtual rather than abstract, so visitors need not handle lambdas. A visitor that does
		/// not override it throws NotSupportedException when it meets a lambda node.
		/// </summary>
		public virtual void VisitLambda(DbLambdaExpression expression)
		{
			throw new NotSupportedException();
		}
		
		protected void RecordContext(object value, string name)
		{
		}
	}
}
