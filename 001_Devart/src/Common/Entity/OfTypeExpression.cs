/*
 * Unary node of kind OfType that stores a type and a flag beside its operand, and returns both
 * unchanged. Each Accept routes to the method for this type. SqlContext has no SQL for it:
 * VisitJoin throws NotSupportedException.
 */
using System.Collections.Generic;
using System.Data.Metadata.Edm;

namespace Devart.Common.Entity
{
	/// <summary>
	/// Rows of its operand collection that are of a type.
	/// </summary>
	internal class OfTypeExpression : UnaryExpression
	{
		private TypeUsage ofType;
		
		private bool only;
		
		public OfTypeExpression(DbExpression operand, TypeUsage ofType, bool only) : base(DbExpressionKind.OfType, operand)
		{
			this.ofType = ofType;
			this.only = only;
		}
		
		public TypeUsage OfType()
		{
			return this.ofType;
		}
		
		public bool Only()
		{
			return this.only;
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitOfType(this);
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
