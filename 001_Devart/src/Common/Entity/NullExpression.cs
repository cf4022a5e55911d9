/*
 * A typed NULL literal that passes its primitive kind and size to the typed base under the kind
 * Null. Accept dispatches to VisitNull, to a result visitor, or to a transformer.
 */
using System.Collections.Generic;
using System.Data.Metadata.Edm;

namespace Devart.Common.Entity
{
	/// <summary>
	/// Typed NULL literal.
	/// </summary>
	internal class NullExpression : TypedExpression
	{
		public NullExpression(PrimitiveTypeKind primitiveType, int size) : base(DbExpressionKind.Null, primitiveType, size)
		{
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitNull(this);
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
