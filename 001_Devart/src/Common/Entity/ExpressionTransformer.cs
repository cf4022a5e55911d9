namespace Devart.Common.Entity
{
	/// <summary>
	/// Rewrites a tree node by node: each node calls Transform with itself and gets the node that
	/// replaces it. The base leaves every node as it is; rewriters override Transform.
	/// </summary>
	internal abstract class ExpressionTransformer
	{
		public virtual DbExpression Transform(DbExpression expression)
		{
			return expression;
		}
		
		public virtual DbExpression Visit(DbExpression expression)
		{
			return Transform(expression);
		}
	}
}
