/*
 * Holds a searched CASE as a tree node of kind Case: the WHEN conditions and THEN results are two
 * lists kept in the order given, and ELSE is a single expression; the constructor does not check
 * that the lists have the same length. The three Accept overloads pass the node to a visitor, a
 * result-returning visitor or a transformer.
 */
using System.Collections.Generic;
using System.Data.Metadata.Edm;

namespace Devart.Common.Entity
{
	/// <summary>
	/// CASE WHEN .. THEN .. ELSE .. END.
	/// </summary>
	internal class CaseExpression : DbExpression
	{
		private IList<DbExpression> when;
		
		private IList<DbExpression> then;
		
		private DbExpression @else;
		
		public CaseExpression(IList<DbExpression> when, IList<DbExpression> then, DbExpression @else) : base(DbExpressionKind.Case)
		{
			this.when = when;
			this.then = then;
			this.@else = @else;
		}
		
		public IList<DbExpression> When()
		{
			return this.when;
		}
		
		public IList<DbExpression> Then()
		{
			return this.then;
		}
		
		public virtual DbExpression Else()
		{
			return this.@else;
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitCase(this);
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
