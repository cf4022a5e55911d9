namespace Devart.Common.Entity
{
	/// <summary>
	/// True when the operand collection has no rows (NOT EXISTS).
	/// </summary>
	internal class IsEmptyExpression : UnaryExpression
	{
		public IsEmptyExpression(DbExpression operand) : base(DbExpressionKind.IsEmpty, operand)
		{
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitIsEmpty(this);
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
