namespace Devart.Common.Entity
{
	/// <summary>
	/// The first Limit rows of its input (LIMIT).
	/// </summary>
	internal class DbLimitExpression : DbExpression
	{
		private DbExpression input;
		
		private DbExpression limit;
		
		public DbLimitExpression(DbExpression input, DbExpression limit) : base(DbExpressionKind.Limit)
		{
			this.input = input;
			this.limit = limit;
		}
		
		public DbExpression GetInput()
		{
			return this.input;
		}
		
		public DbExpression GetLimit()
		{
			return this.limit;
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitUnsupported(this);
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
