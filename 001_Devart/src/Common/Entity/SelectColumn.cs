namespace Devart.Common.Entity
{
	/// <summary>
	/// One column of a SELECT list: its expression and alias.
	/// </summary>
	internal class SelectColumn
	{
		private DbExpression expression;
		
		private string alias;
		
		public SelectColumn(DbExpression expression, string alias)
		{
			this.expression = expression;
			this.alias = alias;
		}
		
		public DbExpression Expression()
		{
			return this.expression;
		}
		
		public string Alias()
		{
			return this.alias;
		}
	}
}
