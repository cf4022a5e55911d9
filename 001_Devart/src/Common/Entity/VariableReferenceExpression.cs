/*
 * Leaf expression node that carries only a variable's name and holds no link to the expression
 * that binds it. Void visitors reach it through VisitVariable; the other visitors and transformers
 * reach it through their overloads for this type.
 */
using System.Collections.Generic;
using System.Data.Metadata.Edm;

namespace Devart.Common.Entity
{
	/// <summary>
	/// Reference to a bound variable by name.
	/// </summary>
	internal class VariableReferenceExpression : DbExpression
	{
		private string name;
		
		public VariableReferenceExpression(string name) : base(DbExpressionKind.VariableReference)
		{
			this.name = name;
		}
		
		public string Name()
		{
			return this.name;
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitVariable(this);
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
