/*
 * A function-call node of kind Function that holds a target expression and an argument list, both
 * stored exactly as passed. Accept hands the node to VisitFunction, to a result visitor's Visit,
 * or to a transformer that returns the node to use in its place.
 */
using System.Collections.Generic;
using System.Data.Metadata.Edm;

namespace Devart.Common.Entity
{
	/// <summary>
	/// Call of a function on a target value.
	/// </summary>
	internal class FunctionCallExpression : DbExpression
	{
		private DbExpression target;
		
		private IList<DbExpression> arguments;
		
		public FunctionCallExpression(DbExpression target, IList<DbExpression> arguments) : base(DbExpressionKind.Function)
		{
			this.target = target;
			// Kept by reference, so later changes to the caller's list show through Arguments.
			this.arguments = arguments;
		}
		
		public DbExpression Target()
		{
			return this.target;
		}
		
		public IList<DbExpression> Arguments()
		{
			return this.arguments;
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitFunction(this);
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
