/*
 * Literal value node of kind Constant, with a primitive type and size passed through
 * ConstantValueExpression. The shorter constructors chain to the three-argument one, supplying the
 * Default type and TypedExpression.DefaultSize.
 */
namespace Devart.Common.Entity
{
	using System;
	
	using Devart.Data.PostgreSql;

	
	internal class ConstantExpression : ConstantValueExpression
	{
		private object value;
		
		public ConstantExpression(object value) : this(value, PrimitiveTypeKind.Default, TypedExpression.DefaultSize)
		{
		}
		
		public ConstantExpression(object value, PrimitiveTypeKind primitiveType) : this(value, primitiveType, TypedExpression.DefaultSize)
		{
		}
		
		public ConstantExpression(object value, PrimitiveTypeKind primitiveType, int size) : base(DbExpressionKind.Constant, primitiveType, size)
		{
			// The value is stored as given: null is accepted, and nothing checks it against
			// primitiveType.
			Value = value;
		}
		
		public static ConstantExpression Create(object value, PrimitiveTypeKind primitiveType, int size, Type clrType)
		{
			return new ConstantExpression(value, primitiveType, size);
		}
		
		/// <summary>
		/// Settable after construction, so the literal can change without building a new node.
		/// ParameterRewriter counts a comparison with a constant on its left side.
		/// </summary>
		public object Value
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitConstant(this);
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
