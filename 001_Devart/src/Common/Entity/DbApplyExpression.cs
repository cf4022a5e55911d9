namespace Devart.Common.Entity
{
	/// <summary>
	/// CROSS APPLY or OUTER APPLY (the kind tells): the apply side is evaluated for each row of
	/// the input.
	/// </summary>
	internal class DbApplyExpression : DbExpression
	{
		private ExpressionBinding input;
		
		private ExpressionBinding apply;
		
		public DbApplyExpression(DbExpressionKind kind, ExpressionBinding input, ExpressionBinding apply) : base(kind)
		{
			this.input = input;
			this.apply = apply;
		}
		
		public ExpressionBinding Input()
		{
			return this.input;
		}
		
		public ExpressionBinding GetInput()
		{
			return this.input;
		}
		
		public ExpressionBinding Apply()
		{
			return this.apply;
		}
		
		public ExpressionBinding GetApply()
		{
			return this.apply;
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitBinding(this);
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
