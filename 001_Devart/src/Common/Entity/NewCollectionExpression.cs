/*
 * A collection node that gives its row base a copy of the element list and also keeps the caller's
 * list. Accept dispatches to VisitNewCollection, to a result visitor, or to a transformer.
 */
using System.Collections.Generic;
using System.Data.Metadata.Edm;

namespace Devart.Common.Entity
{
	/// <summary>
	/// Collection made of the element rows given.
	/// </summary>
	internal class NewCollectionExpression : DbNewInstanceExpressionEx
	{
		private IList<ExpressionBinding> elements;
		
		/// <summary>
		/// The base gets a fresh copy, so later changes to the list that Elements returns don't
		/// alter what the base was given.
		/// </summary>
		public NewCollectionExpression(IList<ExpressionBinding> elements) : base(new List<ExpressionBinding>(elements))
		{
			this.elements = elements;
		}
		
		public IList<ExpressionBinding> Elements()
		{
			return this.elements;
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitNewCollection(this);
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
