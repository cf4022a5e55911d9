/*
 * Set difference of two operands, with kind Except. ExpressionVisitorBase treats it as a plain
 * binary node and visits Left before Right.
 */
namespace Devart.Common.Entity
{
	
	internal class ExceptExpression : BinaryExpression
	{
		public ExceptExpression(DbExpression left, DbExpression right) : base(DbExpressionKind.Except, left, right)
		{
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitExcept(this);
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
