/*
 * A type-test node over one operand, built under the kind IsOf. It adds the type usage to test
 * against and the only flag, both fixed at construction. Accept dispatches to VisitIsOf, to a
 * result visitor, or to a transformer that returns the node to use.
 */
using System.Collections.Generic;
using System.Data.Metadata.Edm;

namespace Devart.Common.Entity
{
	/// <summary>
	/// Type test of its operand against a type (or that type only).
	/// </summary>
	internal class IsOfExpression : UnaryExpression
	{
		private TypeUsage ofType;
		
		private bool only;
		
		/// <summary>
		/// The operand is kept by the unary base, and this class adds only the type and the flag.
		/// </summary>
		public IsOfExpression(DbExpression operand, TypeUsage ofType, bool only) : base(DbExpressionKind.IsOf, operand)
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
			visitor.VisitIsOf(this);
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
