/*
 * Typed node holding an ordered list of child expressions. Unlike most nodes, its kind comes from
 * the caller, so one class serves several list-shaped kinds. The list is kept and returned by
 * reference. The shorter constructors supply the Default primitive type and
 * TypedExpression.DefaultSize.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Devart.Common.Entity
{
	using Devart.Data.PostgreSql;

	
	internal class ListExpression : TypedExpression
	{
		private List<DbExpression> items;
		
		public ListExpression(DbExpressionKind kind, List<DbExpression> items) : this(kind, items, PrimitiveTypeKind.Default, TypedExpression.DefaultSize)
		{
		}
		
		public ListExpression(DbExpressionKind kind, List<DbExpression> items, PrimitiveTypeKind primitiveType) : this(kind, items, primitiveType, TypedExpression.DefaultSize)
		{
		}
		
		public ListExpression(DbExpressionKind kind, List<DbExpression> items, PrimitiveTypeKind primitiveType, int size) : base(kind, primitiveType, size)
		{
			SetItems(items);
		}
		
		[SpecialName]
		public List<DbExpression> Items()
		{
			return this.items;
		}
		
		[SpecialName]
		private void SetItems(List<DbExpression> value)
		{
			this.items = value;
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			// Overrides the TypedExpression fallback, which would send the node to
			// VisitUnsupported, so lists are walked instead of throwing.
			visitor.VisitList(this);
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
