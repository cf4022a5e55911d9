namespace Devart.Common.Entity
{
	/// <summary>
	/// One key of an ORDER BY: the expression, its direction and an optional collation.
	/// </summary>
	internal class SortClause
	{
		private DbExpression expression;
		
		private bool ascending;
		
		private string collation;
		
		public SortClause(DbExpression expression, bool ascending, string collation)
		{
			this.expression = expression;
			this.ascending = ascending;
			this.collation = collation;
		}
		
		public DbExpression Expression()
		{
			return this.expression;
		}
		
		public bool Ascending()
		{
			return this.ascending;
		}
		
		public string Collation()
		{
			return this.collation;
		}
	}
}
