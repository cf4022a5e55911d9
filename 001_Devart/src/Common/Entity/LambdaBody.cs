namespace Devart.Common.Entity
{
	/// <summary>
	/// The body expression of a lambda node.
	/// </summary>
	internal class LambdaBody
	{
		private DbExpression expression;
		
		public LambdaBody(DbExpression expression)
		{
			this.expression = expression;
		}
		
		public DbExpression Expression()
		{
			return this.expression;
		}
	}
}
