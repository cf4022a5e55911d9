/*
 * A join node whose kind is chosen by the caller, unlike nodes here that fix their own kind. It
 * keeps the left and right bindings and the condition, all set at construction. Every kind is
 * dispatched to the same VisitJoin, so a visitor must read the node's kind to tell inner joins
 * from outer ones.
 */
namespace Devart.Common.Entity
{
	/// <summary>
	/// INNER, LEFT OUTER or FULL OUTER JOIN (the kind tells) of two inputs on a condition.
	/// </summary>
	internal class JoinClauseExpression : DbExpression
	{
		private ExpressionBinding left;
		
		private ExpressionBinding right;
		
		private DbExpression joinCondition;
		
		/// <summary>
		/// The kind given here is the one the base reports for this node.
		/// </summary>
		public JoinClauseExpression(DbExpressionKind kind, ExpressionBinding left, ExpressionBinding right, DbExpression joinCondition) : base(kind)
		{
			this.left = left;
			this.right = right;
			this.joinCondition = joinCondition;
		}
		
		public ExpressionBinding Left()
		{
			return this.left;
		}
		
		public ExpressionBinding Right()
		{
			return this.right;
		}
		
		public DbExpression JoinCondition()
		{
			return this.joinCondition;
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitJoin(this);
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
