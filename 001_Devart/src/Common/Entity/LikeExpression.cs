/*
 * A pattern-match node that holds the argument, the pattern, an escape expression and the
 * operator. Unlike its sibling nodes it can be changed after construction: the argument and the
 * operator can be replaced, while the pattern and escape stay fixed. Argument and GetArgument read
 * the same field. Accept dispatches to VisitLike, to a result visitor, or to a transformer.
 */
using System.Collections.Generic;
using System.Data.Metadata.Edm;

namespace Devart.Common.Entity
{
	/// <summary>
	/// Pattern match of an argument (LIKE, ILIKE, SIMILAR TO).
	/// </summary>
	internal class LikeExpression : DbExpression
	{
		private DbExpression argument;
		
		private DbExpression pattern;
		
		private DbExpression escape;
		
		private LikeOperator likeOperator;
		
		public LikeExpression(DbExpression argument, DbExpression pattern, DbExpression escape, LikeOperator likeOperator) : base(DbExpressionKind.Like)
		{
			this.argument = argument;
			this.pattern = pattern;
			this.escape = escape;
			this.likeOperator = likeOperator;
		}
		
		public DbExpression Argument()
		{
			return this.argument;
		}
		
		/// <summary>
		/// Changes this node in place, so every holder of the node sees the new argument. The kind
		/// stays Like.
		/// </summary>
		public void SetArgument(DbExpression value)
		{
			this.argument = value;
		}
		
		/// <summary>
		/// Swapping the operator changes which match this node stands for, without rebuilding it or
		/// touching the pattern.
		/// </summary>
		public void SetLikeOperator(LikeOperator value)
		{
			this.likeOperator = value;
		}
		
		public DbExpression GetArgument()
		{
			return this.argument;
		}
		
		public DbExpression Pattern()
		{
			return this.pattern;
		}
		
		public DbExpression Escape()
		{
			return this.escape;
		}
		
		public LikeOperator GetLikeOperator()
		{
			return this.likeOperator;
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitLike(this);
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
