/*
 * Extends SkipExpression with its own copies of the input, sort clauses and skip count, plus a
 * column list that starts empty and a predicate that starts null. The three Accept overloads route
 * the node to VisitSkip, the typed SQL visitor and the transformer.
 */
using System.Collections.Generic;

namespace Devart.Common.Entity
{
	/// <summary>
	/// The rows of its sorted input after the first Count rows (OFFSET); Columns and Predicate are
	/// empty unless a rewriter sets them.
	/// </summary>
	internal class DbSelectExpression : SkipExpression
	{
		private ExpressionBinding input;
		
		private IList<SortClause> sortOrder;
		
		private DbExpression count;
		
		/// <summary>
		/// Created once per node, and Columns hands out this same list, so callers fill it in
		/// place.
		/// </summary>
		private List<SelectColumn> columns = new List<SelectColumn>();
		
		/// <summary>
		/// Null until assigned; nothing in this class assigns it.
		/// </summary>
		private DbExpression predicate;
		
		public DbSelectExpression(ExpressionBinding input, IList<SortClause> sortOrder, DbExpression count) : base(input, sortOrder, count)
		{
			this.input = input;
			this.sortOrder = sortOrder;
			this.count = count;
		}
		
		public ExpressionBinding Input()
		{
			return this.input;
		}
		
		public ExpressionBinding GetInput()
		{
			return this.input;
		}
		
		public IList<SortClause> GetSortOrder()
		{
			return this.sortOrder;
		}
		
		public DbExpression GetCount()
		{
			return this.count;
		}
		
		public List<SelectColumn> Columns()
		{
			return this.columns;
		}
		
		public DbExpression Predicate()
		{
			return this.predicate;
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
