/*
 * Unary node of kind RelationshipNavigation that holds only its operand and no relationship
 * metadata. Each Accept routes to the method for this type. SqlContext's VisitHaving forwards it
 * to VisitGeneric, which throws.
 */
namespace Devart.Common.Entity
{
	/// <summary>
	/// Navigation from the operand entity over a relationship.
	/// </summary>
	internal class RelationshipExpression : UnaryExpression
	{
		public RelationshipExpression(DbExpression operand) : base(DbExpressionKind.RelationshipNavigation, operand)
		{
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitRelationship(this);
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
