using System.Collections.Generic;

namespace Devart.Common.Entity
{
	/// <summary>
	/// An aggregate of a GROUP BY: the function, DISTINCT and its arguments.
	/// </summary>
	internal class AggregateExpression
	{
		private FunctionExpressionInfo function;
		
		private bool distinct;
		
		private IList<DbExpression> arguments;
		
		public AggregateExpression(FunctionExpressionInfo function, bool distinct, IList<DbExpression> arguments)
		{
			this.function = function;
			this.distinct = distinct;
			this.arguments = arguments;
		}
		
		public FunctionExpressionInfo Function()
		{
			return this.function;
		}
		
		public bool Distinct()
		{
			return this.distinct;
		}
		
		public IList<DbExpression> Arguments()
		{
			return this.arguments;
		}
	}
}
