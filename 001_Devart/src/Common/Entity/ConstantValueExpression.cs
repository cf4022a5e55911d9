namespace Devart.Common.Entity
{
	/// <summary>
	/// Base of nodes that are a literal value.
	/// </summary>
	internal abstract class ConstantValueExpression : TypedExpression
	{
		protected ConstantValueExpression(DbExpressionKind kind, PrimitiveTypeKind primitiveType, int size) : base(kind, primitiveType, size)
		{
		}
	}
}
