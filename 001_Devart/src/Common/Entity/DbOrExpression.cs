/*
 * Builds an OR predicate from a left and a right operand under kind Or. The three Accept overloads
 * send it to VisitOr, the typed SQL visitor's Visit and the transformer's Transform.
 */
namespace Devart.Common.Entity
{
	/// <summary>
	/// Logical disjunction (OR).
	/// </summary>
	internal class DbOrExpression : PredicateExpression
	{
		public DbOrExpression(DbExpression left, DbExpression right) : base(DbExpressionKind.Or, left, right)
		{
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitOr(this);
		}
		
		public override TResult Accept<TResult>(SqlNodeVisitor<TResult> visitor)
		{
			return visitor.Visit(this);
		}
		
		public override DbExpression Accept(ExpressionTransformer transformer)
		{
			return transformer.Transform(this);
		}
	}
}
