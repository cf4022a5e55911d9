/*
 * Set-operation node whose kind is fixed to UnionAll, with both operands kept by
 * SetOperationExpression. Void visitors reach it through VisitXor; result-returning visitors and
 * transformers reach it through their overloads for this type.
 */
namespace Devart.Common.Entity
{
	/// <summary>
	/// Both inputs with duplicates kept (UNION ALL).
	/// </summary>
	internal class XorExpression : SetOperationExpression
	{
		public XorExpression(DbExpression left, DbExpression right) : base(DbExpressionKind.UnionAll, left, right)
		{
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitXor(this);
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
