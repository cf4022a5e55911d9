/*
 * Logical AND of two operands with the fixed kind And. Each of the three visitor forms goes to its
 * And-specific handler, so a visitor can treat AND apart from other binary nodes.
 */
namespace Devart.Common.Entity
{
	
	internal class AndExpression : PredicateExpression
	{
		public AndExpression(DbExpression left, DbExpression right) : base(DbExpressionKind.And, left, right)
		{
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitAnd(this);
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
