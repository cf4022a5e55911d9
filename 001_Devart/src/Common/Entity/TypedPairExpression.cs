/*
 * Binary expression node holding a left and a right operand under a kind chosen by the caller. Its
 * three Accept overloads send it to VisitTypedPair, to a result-returning visitor, or to a
 * transformer whose returned node replaces it.
 */
using System.Collections.Generic;
using System.Data.Metadata.Edm;

namespace Devart.Common.Entity
{
	/// <summary>
	/// Arithmetic on two operands; the kind names the operator.
	/// </summary>
	internal class TypedPairExpression : DbExpression
	{
		private DbExpression left;
		
		private DbExpression right;
		
		/// <summary>
		/// Any kind is passed to the base unchecked.
		/// </summary>
		public TypedPairExpression(DbExpressionKind kind, DbExpression left, DbExpression right) : base(kind)
		{
			this.left = left;
			this.right = right;
		}
		
		public DbExpression Left()
		{
			return this.left;
		}
		
		public DbExpression Right()
		{
			return this.right;
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitTypedPair(this);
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
