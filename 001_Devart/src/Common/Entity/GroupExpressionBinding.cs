namespace Devart.Common.Entity
{
	/// <summary>
	/// The input of a GROUP BY with the name its rows have and the name of the group.
	/// </summary>
	internal class GroupExpressionBinding
	{
		private DbExpression expression;
		
		private string variableName;
		
		private string groupVariableName;
		
		public GroupExpressionBinding(DbExpression expression, string variableName, string groupVariableName)
		{
			this.expression = expression;
			this.variableName = variableName;
			this.groupVariableName = groupVariableName;
		}
		
		public DbExpression Expression()
		{
			return this.expression;
		}
		
		public string VariableName()
		{
			return this.variableName;
		}
		
		public string GroupVariableName()
		{
			return this.groupVariableName;
		}
	}
}
