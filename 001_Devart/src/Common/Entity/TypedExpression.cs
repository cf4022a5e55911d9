/*
 * Adds a primitive type and size to an expression. It exposes them to TypeFacetBase as
 * PrimitiveTypeKind and DatabaseSpecificType by explicit interface implementation, so those two
 * names are reachable only through a TypeFacetBase reference.
 */
using System.Runtime.CompilerServices;

namespace Devart.Common.Entity
{
	
	internal abstract class TypedExpression : DbExpression, TypeFacetBase
	{
		/// <summary>
		/// Shared static size used by the shorter constructors of ListExpression and
		/// ConstantExpression when no size is given.
		/// </summary>
		internal static int DefaultSize;
		
		private PrimitiveTypeKind primitiveType;
		
		private int size;
		
		public TypedExpression(DbExpressionKind kind, PrimitiveTypeKind primitiveType, int size) : base(kind)
		{
			SetPrimitiveType(primitiveType);
			SetSize(size);
		}
		
		[SpecialName]
		public PrimitiveTypeKind PrimitiveType()
		{
			return this.primitiveType;
		}

		PrimitiveTypeKind TypeFacetBase.PrimitiveTypeKind
		{
			get
			{
				return this.PrimitiveType();
			}
		}
		[SpecialName]
		public void SetPrimitiveType(PrimitiveTypeKind value)
		{
			this.primitiveType = value;
		}
		
		[SpecialName]
		public int Size()
		{
			return this.size;
		}

		int TypeFacetBase.DatabaseSpecificType
		{
			get
			{
				return this.Size();
			}
		}
		[SpecialName]
		public void SetSize(int value)
		{
			this.size = value;
		}
		public override void Accept(ExpressionVisitor visitor)
		{
			// Subclasses without their own void Accept end up in VisitUnsupported.
			visitor.VisitUnsupported(this);
		}
		
		public override TResult Accept<TResult>(SqlNodeVisitor<TResult> visitor)
		{
			return visitor.Visit(this);
		}
	}
}
