/*
 * A WHERE node that holds its bound input and its predicate, both fixed at construction under the
 * kind Filter. Its three Accept overloads route the node to the filter method of a void visitor,
 * to the Visit overload of a result visitor, or to a transformer's Transform, which returns the
 * node that takes its place.
 */
using System.Collections.Generic;
using System.Data.Metadata.Edm;

namespace Devart.Common.Entity
{
	/// <summary>
	/// Rows of its input that satisfy the predicate (WHERE).
	/// </summary>
	internal class FilterExpression : DbExpression
	{
		private ExpressionBinding input;
		
		private DbExpression predicate;
		
		public FilterExpression(ExpressionBinding input, DbExpression predicate) : base(DbExpressionKind.Filter)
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
			visitor.VisitFilter(this);
		}
		
		public override TResult Accept<TResult>(SqlNodeVisitor<TResult> visitor)
		{
			return visitor.Visit(this);
		}
		
		public override DbExpression Accept(ExpressionTransformer transformer)
		{
			// The returned node may be this node or a replacement, so callers must use the result.
			return transformer.Transform(this);
		}
	}
}
