namespace Devart.Common.Entity
{
	/// <summary>
	/// Base of nodes that are a logical connective of two predicates.
	/// </summary>
	internal abstract class PredicateExpression : BinaryExpression
	{
		protected PredicateExpression(DbExpressionKind kind, DbExpression left, DbExpression right) : base(kind, left, right)
		{
		}
	}
}
