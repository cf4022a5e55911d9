/*
 * Sort node made of an input binding and ordered sort keys, where an earlier key takes precedence.
 * SqlContext writes the keys into the ORDER BY of the input's statement. It first wraps that
 * statement when it is already projected, grouped, limited or DISTINCT.
 */
using System.Collections.Generic;
using System.Data.Metadata.Edm;

namespace Devart.Common.Entity
{
	/// <summary>
	/// Its input in sort order (ORDER BY).
	/// </summary>
	internal class SortByExpression : DbExpression
	{
		private ExpressionBinding input;
		
		private IList<SortClause> sortOrder;
		
		public SortByExpression(ExpressionBinding input, IList<SortClause> sortOrder) : base(DbExpressionKind.Sort)
		{
			this.input = input;
			this.sortOrder = sortOrder;
		}
		
		public ExpressionBinding Input()
		{
			return this.input;
		}
		
		public IList<SortClause> SortOrder()
		{
			return this.sortOrder;
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitSortBy(this);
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
