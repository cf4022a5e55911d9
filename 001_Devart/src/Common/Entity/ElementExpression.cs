/*
 * Element node around one operand, with kind Element. Each Accept form goes to its Element
 * handler, and ExpressionVisitorBase just visits the operand.
 */
namespace Devart.Common.Entity
{
	
	internal class ElementExpression : UnaryExpression
	{
		public ElementExpression(DbExpression operand) : base(DbExpressionKind.Element, operand)
		{
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitElement(this);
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
