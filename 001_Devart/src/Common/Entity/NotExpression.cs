namespace Devart.Common.Entity
{
	/// <summary>
	/// Base of the logical negation node (NOT).
	/// </summary>
	internal abstract class NotExpression : UnaryExpression
	{
		protected NotExpression(DbExpression operand) : base(DbExpressionKind.Not, operand)
		{
		}
	}
}
