namespace Devart.Common.Entity
{
	/// <summary>
	/// Base of nodes that are a variable bound by an enclosing expression.
	/// </summary>
	internal abstract class VariableExpression : DbExpression
	{
		protected VariableExpression(DbExpressionKind kind) : base(kind)
		{
		}
	}
}
