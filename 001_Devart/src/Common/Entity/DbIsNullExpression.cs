/*
 * Wraps one operand in a NotExpression and dispatches it through three Accept overloads: the
 * visitor's VisitNot, the typed SQL visitor's Visit and the transformer's Transform.
 */
namespace Devart.Common.Entity
{
	/// <summary>
	/// Logical negation of its operand (NOT).
	/// </summary>
	internal class DbIsNullExpression : NotExpression
	{
		public DbIsNullExpression(DbExpression operand) : base(operand)
		{
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitNot(this);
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
