/*
 * Base class for one-operand nodes. SetOperand replaces the operand, which ParameterRewriter uses
 * to wrap a parameter in a cast without rebuilding the parent node. Subclasses with no void Accept
 * override reach VisitUnsupported.
 */
using System.Runtime.CompilerServices;

namespace Devart.Common.Entity
{
	
	internal abstract class UnaryExpression : DbExpression
	{
		private DbExpression operand;
		
		public UnaryExpression(DbExpressionKind kind, DbExpression operand) : base(kind)
		{
			SetOperand(operand);
		}
		
		[SpecialName]
		public DbExpression Operand()
		{
			return operand;
		}
		
		[SpecialName]
		public void SetOperand(DbExpression value)
		{
			operand = value;
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitUnsupported(this);
		}
		
		public override TResult Accept<TResult>(SqlNodeVisitor<TResult> visitor)
		{
			return visitor.Visit(this);
		}
	}
}
