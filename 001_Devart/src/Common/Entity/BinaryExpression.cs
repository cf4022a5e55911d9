/*
 * Base class for nodes with two operands. Left and Right can be replaced through their setters. A
 * subclass that does not override the void Accept reaches VisitUnsupported, and in
 * ExpressionVisitorBase that throws.
 */
using System.Runtime.CompilerServices;

namespace Devart.Common.Entity
{
	
	internal abstract class BinaryExpression : DbExpression
	{
		private DbExpression left;
		
		private DbExpression right;
		
		public BinaryExpression(DbExpressionKind kind, DbExpression left, DbExpression right) : base(kind)
		{
			// Neither operand is checked for null. ExpressionVisitorBase later calls Accept on
			// each, so both must be non-null before a traversal.
			SetLeft(left);
			SetRight(right);
		}
		
		[SpecialName]
		public DbExpression Left()
		{
			return left;
		}
		
		[SpecialName]
		public void SetLeft(DbExpression value)
		{
			left = value;
		}
		
		[SpecialName]
		public DbExpression Right()
		{
			return right;
		}
		
		[SpecialName]
		public void SetRight(DbExpression value)
		{
			right = value;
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
