/*
 * EntityRef node around one operand, with kind EntityRef. Each Accept form goes to its EntityRef
 * handler, and ExpressionVisitorBase just visits the operand.
 */
namespace Devart.Common.Entity
{
	
	internal class EntityRefExpression : UnaryExpression
	{
		public EntityRefExpression(DbExpression operand) : base(DbExpressionKind.EntityRef, operand)
		{
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitEntityRef(this);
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
