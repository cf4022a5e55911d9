/*
 * Distinct node around one operand, with kind Distinct. Each Accept form goes to its Distinct
 * handler, and ExpressionVisitorBase just visits the operand.
 */
namespace Devart.Common.Entity
{
	internal class DistinctExpression : UnaryExpression
	{
		public DistinctExpression(DbExpression operand) : base(DbExpressionKind.Distinct, operand)
		{
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitDistinct(this);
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
