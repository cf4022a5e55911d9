/*
 * Skip node made of an input binding, the sort order that decides which rows come first, and a
 * count expression. Argument() returns the input binding's expression. SqlContext's VisitNullCheck
 * forwards it to VisitGeneric, which throws NotSupportedException.
 */
using System.Collections.Generic;
using System.Data.Metadata.Edm;

namespace Devart.Common.Entity
{
	/// <summary>
	/// Rows of its input after the first Count rows in sort order.
	/// </summary>
	internal class SkipExpression : DbExpression
	{
		private ExpressionBinding input;
		
		private IList<SortClause> sortOrder;
		
		/// <summary>
		/// The count is an expression, not a number, and SqlContext's VisitCountExpression can
		/// write a constant count as a literal.
		/// </summary>
		private DbExpression count;
		
		public SkipExpression(ExpressionBinding input, IList<SortClause> sortOrder, DbExpression count) : base(DbExpressionKind.Skip)
		{
			this.input = input;
			this.sortOrder = sortOrder;
			this.count = count;
		}
		
		public ExpressionBinding Input()
		{
			return this.input;
		}
		
		public IList<SortClause> SortOrder()
		{
			return this.sortOrder;
		}
		
		public DbExpression Count()
		{
			return this.count;
		}
		
		public DbExpression Argument()
		{
			return Input().Expression;
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitSkip(this);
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
