/*
 * A row-limit node that holds the argument rows, the limit as an expression rather than a plain
 * number, and the withTies flag. All three are fixed at construction under the kind Limit. Accept
 * dispatches to VisitLimit, to a result visitor, or to a transformer that returns the node to use.
 */
using System.Collections.Generic;
using System.Data.Metadata.Edm;

namespace Devart.Common.Entity
{
	/// <summary>
	/// The first Limit rows of its argument.
	/// </summary>
	internal class LimitExpression : DbExpression
	{
		private DbExpression argument;
		
		private DbExpression limit;
		
		private bool withTies;
		
		public LimitExpression(DbExpression argument, DbExpression limit, bool withTies) : base(DbExpressionKind.Limit)
		{
			this.argument = argument;
			this.limit = limit;
			this.withTies = withTies;
		}
		
		public DbExpression Argument()
		{
			return this.argument;
		}
		
		/// <summary>
		/// Returned as an expression, so a reader that needs a number has to inspect what kind of
		/// expression it is.
		/// </summary>
		public DbExpression Limit()
		{
			return this.limit;
		}
		
		public bool WithTies()
		{
			return this.withTies;
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitLimit(this);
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
