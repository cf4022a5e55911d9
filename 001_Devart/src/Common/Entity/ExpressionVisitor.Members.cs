/*
 * Declares the visitor's per-node methods, which each node's Accept calls, so a concrete visitor
 * must implement every abstract one. Three methods have bodies. A row records itself as context
 * and then sends each initializer's expression back into this visitor. A table definition is
 * routed to VisitUnsupported. A column definition is handled as a property access.
 */
namespace Devart.Common.Entity
{
	internal abstract partial class ExpressionVisitor
	{
		public abstract void VisitBinding(DbApplyExpression expression);
		
		public abstract void VisitCase(CaseExpression expression);
		
		public abstract void VisitParameterReplacement(CastExpression expression);
		
		public abstract void VisitFilter(FilterExpression expression);
		
		public abstract void VisitGroupBy(DatabaseTypeCode expression);
		
		public abstract void VisitJoin(JoinClauseExpression expression);
		
		public abstract void VisitLike(LikeExpression expression);
		
		public abstract void VisitLimit(LimitExpression expression);
		
		public abstract void VisitParameter(ParameterReferenceExpression expression);
		
		public abstract void VisitProject(ProjectExpression expression);
		
		public abstract void VisitPropertyAccess(PropertyExpression expression);
		
		public abstract void VisitQuantifier(QuantifierExpression expression);
		
		public abstract void VisitSort(SortClause expression);
		
		public abstract void VisitSelect(DbSelectExpression expression);
		
		public abstract void VisitSortBy(SortByExpression expression);
		
		public abstract void VisitFunction(FunctionCallExpression expression);
		
		public abstract void VisitTypedPair(TypedPairExpression expression);
		
		/// <summary>
		/// A row: each of its values.
		/// </summary>
		public virtual void VisitRow(DbNewInstanceExpressionEx expression)
		{
			// Runs before the loop, so the row is recorded ahead of any of its values being
			// visited.
			RecordContext(expression, "expression");
			// Initializers are visited in list order through their own Accept, which recurses into
			// this visitor. An empty list visits nothing.
			foreach (ExpressionBinding initializer in expression.GetInitializers())
				initializer.Expression.Accept(this);
		}
		
		public virtual void VisitObject(TableDefinition expression)
		{
			// A visitor that has to handle table definitions must override this method, or the
			// node ends in VisitUnsupported.
			VisitUnsupported(expression);
		}
		
		public virtual void VisitProperty(ColumnDefinition expression)
		{
			VisitPropertyAccess(expression);
		}
	}
}
