/*
 * Scan node for one entity set, built with the Scan kind. It stores only the set and routes each
 * visitor or transformer to the method for this type. SqlContext's VisitTypeCheck writes it as the
 * set's table or defining query.
 */
using System.Collections.Generic;
using System.Data.Metadata.Edm;

namespace Devart.Common.Entity
{
	/// <summary>
	/// Scan of an entity set: the rows of its table.
	/// </summary>
	internal class NullaryExpression : DbExpression
	{
		private EntitySetBase target;
		
		public NullaryExpression(EntitySetBase target) : base(DbExpressionKind.Scan)
		{
			this.target = target;
		}
		
		public EntitySetBase Target()
		{
			return this.target;
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitNullary(this);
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
