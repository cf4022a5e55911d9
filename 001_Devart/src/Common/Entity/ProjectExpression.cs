/*
 * Projection node made of an input binding and the expression evaluated for each row. SqlContext
 * writes a row-constructor projection as one aliased column per initializer and anything else as
 * the single column C1. It first wraps the input when the input's statement is already projected,
 * grouped or DISTINCT.
 */
using System.Collections.Generic;
using System.Data.Metadata.Edm;

namespace Devart.Common.Entity
{
	/// <summary>
	/// Its input with each row projected (SELECT list).
	/// </summary>
	internal class ProjectExpression : DbExpression
	{
		private ExpressionBinding input;
		
		private DbExpression projection;
		
		public ProjectExpression(ExpressionBinding input, DbExpression projection) : base(DbExpressionKind.Project)
		{
			this.input = input;
			this.projection = projection;
		}
		
		public ExpressionBinding Input()
		{
			return this.input;
		}
		
		public DbExpression Projection()
		{
			return this.projection;
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitProject(this);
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
