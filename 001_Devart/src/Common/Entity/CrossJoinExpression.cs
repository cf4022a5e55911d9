/*
 * Cross join over a list of input bindings. The list is kept by reference, so adding to the list
 * that Inputs returns changes the node itself.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Devart.Common.Entity
{
	using Devart.Data.PostgreSql;

	
	internal class CrossJoinExpression : DbExpression
	{
		private List<ExpressionBinding> inputs;
		
		public CrossJoinExpression(List<ExpressionBinding> inputs) : base(DbExpressionKind.CrossJoin)
		{
			SetInputs(inputs);
		}
		
		[SpecialName]
		public List<ExpressionBinding> Inputs()
		{
			return this.inputs;
		}
		
		[SpecialName]
		private void SetInputs(List<ExpressionBinding> value)
		{
			this.inputs = value;
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			// ExpressionVisitorBase opens every input before it closes any, so all inputs are in
			// scope together while the walk runs.
			visitor.VisitCrossJoin(this);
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
