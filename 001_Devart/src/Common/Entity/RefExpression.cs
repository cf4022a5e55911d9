/*
 * Unary node of kind Ref that holds only its operand, and each Accept routes to the method for
 * this type. SqlContext's VisitGroupBy forwards it to VisitGeneric, which throws
 * NotSupportedException.
 */
namespace Devart.Common.Entity
{
	/// <summary>
	/// Reference to the entity its operand gives.
	/// </summary>
	internal class RefExpression : UnaryExpression
	{
		public RefExpression(DbExpression operand) : base(DbExpressionKind.Ref, operand)
		{
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitRef(this);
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
