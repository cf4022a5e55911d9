namespace Devart.Common.Entity
{
	/// <summary>
	/// Base of nodes that are a set operation on two inputs.
	/// </summary>
	internal abstract class SetOperationExpression : BinaryExpression
	{
		protected SetOperationExpression(DbExpressionKind kind, DbExpression left, DbExpression right) : base(kind, left, right)
		{
		}
	}
}
