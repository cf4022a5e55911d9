using System.Collections.Generic;
using System.Data.Metadata.Edm;

namespace Devart.Common.Entity
{
	/// <summary>
	/// Conversion of its argument to a primitive type.
	/// </summary>
	internal class CastExpression : UnaryExpression
	{
		private TypeUsage resultType;
		
		public CastExpression(DbExpression operand, TypeUsage resultType) : base(DbExpressionKind.Cast, operand)
		{
			this.resultType = resultType;
		}
		
		public TypeUsage ResultType()
		{
			return this.resultType;
		}
		
		public DbExpression Argument()
		{
			return Operand();
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitParameterReplacement(this);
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
