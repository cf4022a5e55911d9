/*
 * Node holding an input binding and a predicate over its rows, and the constructor gives every
 * instance the Any kind. Accept routes to VisitQuantifier, the typed visitor or the transformer.
 * SqlContext's type dispatch lists no case for this type, so there it ends in VisitGeneric, which
 * throws.
 */
using System.Collections.Generic;
using System.Data.Metadata.Edm;

namespace Devart.Common.Entity
{
	/// <summary>
	/// Any/All of its input satisfying the predicate.
	/// </summary>
	internal class QuantifierExpression : DbExpression
	{
		private ExpressionBinding input;
		
		private DbExpression predicate;
		
		public QuantifierExpression(ExpressionBinding input, DbExpression predicate) : base(DbExpressionKind.Any)
		{
			this.input = input;
			this.predicate = predicate;
		}
		
		public ExpressionBinding Input()
		{
			return this.input;
		}
		
		public DbExpression Predicate()
		{
			return this.predicate;
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitQuantifier(this);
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
