/*
 * Holds a GROUP BY node. The input binding, key bindings and aggregates are fixed at construction
 * under kind GroupBy and handed back by reference through the getters. The three Accept overloads
 * route the node to the visitor's VisitGroupBy, the typed SQL visitor's Visit or the transformer's
 * Transform.
 */
using System.Collections.Generic;
using System.Data.Metadata.Edm;

namespace Devart.Common.Entity
{
	/// <summary>
	/// Grouping of its input by keys with aggregates (GROUP BY).
	/// </summary>
	internal class DatabaseTypeCode : DbExpression
	{
		private GroupExpressionBinding input;
		
		private IList<ExpressionBinding> keys;
		
		private IList<AggregateExpression> aggregates;
		
		/// <summary>
		/// The lists are stored as given, not copied, so later changes by the caller show through
		/// Keys and Aggregates.
		/// </summary>
		public DatabaseTypeCode(GroupExpressionBinding input, IList<ExpressionBinding> keys, IList<AggregateExpression> aggregates) : base(DbExpressionKind.GroupBy)
		{
			this.input = input;
			this.keys = keys;
			this.aggregates = aggregates;
		}
		
		public GroupExpressionBinding Input()
		{
			return this.input;
		}
		
		public IList<ExpressionBinding> Keys()
		{
			return this.keys;
		}
		
		public IList<AggregateExpression> Aggregates()
		{
			return this.aggregates;
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitGroupBy(this);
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
