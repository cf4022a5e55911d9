/*
 * An INTERSECT node that passes both inputs to the set-operation base under the kind Intersect.
 * Its Accept overloads dispatch to VisitIntersect, to a result visitor, or to a transformer's
 * Transform.
 */
namespace Devart.Common.Entity
{
	/// <summary>
	/// Rows present in both inputs (INTERSECT).
	/// </summary>
	internal class IntersectExpression : SetOperationExpression
	{
		public IntersectExpression(DbExpression left, DbExpression right) : base(DbExpressionKind.Intersect, left, right)
		{
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitIntersect(this);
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
