using System.Collections.Generic;
using System.Data.Metadata.Edm;

namespace Devart.Common.Entity
{
	/// <summary>
	/// Its operand seen as a derived type, or null when it is not of that type.
	/// </summary>
	internal class TreatExpression : UnaryExpression
	{
		private TypeUsage resultType;
		
		public TreatExpression(DbExpression operand, TypeUsage resultType) : base(DbExpressionKind.Treat, operand)
		{
			this.resultType = resultType;
		}
		
		public TypeUsage ResultType()
		{
			return this.resultType;
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitTreat(this);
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
