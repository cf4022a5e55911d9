namespace Devart.Common.Entity
{
	/// <summary>
	/// The first Limit rows of its input (LIMIT), as the SQL writer reads it.
	/// </summary>
	internal class DbLimitExpression : LimitExpression
	{
		public DbLimitExpression(DbExpression input, DbExpression limit) : base(input, limit, false)
		{
		}
		
		public DbExpression GetInput()
		{
			return Argument();
		}
		
		public DbExpression GetLimit()
		{
			return Limit();
		}
	}
}
