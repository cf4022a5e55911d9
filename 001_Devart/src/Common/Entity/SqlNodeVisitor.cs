namespace Devart.Common.Entity
{
	/// <summary>
	/// Visitor that makes a result of type TResult from a node; each node calls Visit with itself,
	/// and the implementation dispatches on the node's type.
	/// </summary>
	internal abstract class SqlNodeVisitor<TResult>
	{
		public abstract TResult Visit(DbExpression expression);
	}
}
