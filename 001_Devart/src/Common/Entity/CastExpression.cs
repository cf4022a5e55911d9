/*
 * Represents a Cast node over a single operand that carries a target PrimitiveTypeKind and an
 * integer type code; the constructor's size argument is the value DatabaseSpecificType returns.
 * Through TypeFacetBase, other code can read the kind and the code without knowing the node type.
 * Argument returns the same operand as Operand, and each Accept overload passes the node to its
 * visitor or transformer.
 */
namespace Devart.Common.Entity
{
	/// <summary>
	/// Conversion of its argument to a primitive type with a provider type code.
	/// </summary>
	internal class CastExpression : UnaryExpression, TypeFacetBase
	{
		private PrimitiveTypeKind primitiveType;
		
		private int size;
		
		public CastExpression(DbExpression operand, PrimitiveTypeKind primitiveType, int size) : base(DbExpressionKind.Cast, operand)
		{
			this.primitiveType = primitiveType;
			this.size = size;
		}
		
		public DbExpression Argument()
		{
			return Operand();
		}
		
		public PrimitiveTypeKind PrimitiveTypeKind
		{
			get
			{
				return this.primitiveType;
			}
		}
		
		public int DatabaseSpecificType
		{
			get
			{
				return this.size;
			}
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitParameterReplacement(this);
		}
		
		public override TResult Accept<TResult>(SqlNodeVisitor<TResult> visitor)
		{
			return visitor.Visit(this);
		}
		
		public override DbExpression Accept(ExpressionTransformer transformer)
		{
			return transformer.Transform(this);
		}
	}
}
