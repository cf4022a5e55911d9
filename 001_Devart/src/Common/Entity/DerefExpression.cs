/*
 * Dereference node around one operand, with kind Deref. Each Accept form goes to its Deref
 * handler, and ExpressionVisitorBase just visits the operand.
 */
namespace Devart.Common.Entity
{
	internal class DerefExpression : UnaryExpression
	{
		public DerefExpression(DbExpression operand) : base(DbExpressionKind.Deref, operand)
		{
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitDeref(this);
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
