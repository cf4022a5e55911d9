/*
 * IS NULL test over one operand. ParameterRewriter collects these when the operand is a parameter
 * reference and may swap that operand for a cast in place.
 */
namespace Devart.Common.Entity
{
	internal class IsNullExpression : UnaryExpression
	{
		public IsNullExpression(DbExpression operand) : base(DbExpressionKind.IsNull, operand)
		{
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitIsNull(this);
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
