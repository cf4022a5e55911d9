namespace Devart.Common.Entity
{
	/// <summary>
	/// Base of nodes that are a function call.
	/// </summary>
	internal abstract class FunctionExpression : FunctionExpressionInfo
	{
		protected FunctionExpression()
		{
		}
	}
}
