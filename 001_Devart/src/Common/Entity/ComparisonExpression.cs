/*
 * Comparison of two operands whose kind is chosen by the caller. SetEquals and SetNotEquals change
 * that kind on the same node, so every holder of the reference sees the new operator.
 */
namespace Devart.Common.Entity
{
	
	internal class ComparisonExpression : BinaryExpression
	{
		public ComparisonExpression(DbExpressionKind kind, DbExpression left, DbExpression right) : base(kind, left, right)
		{
		}
		
		public void SetEquals()
		{
			// Uses the protected DbExpression.ChangeKind, the only way to alter a node's kind
			// after construction.
			ChangeKind(DbExpressionKind.Equals);
		}
		
		public void SetNotEquals()
		{
			ChangeKind(DbExpressionKind.NotEquals);
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitComparison(this);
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
