/*
 * Root of the expression tree. Every node carries a kind and offers three double-dispatch entry
 * points: a void visitor, a SqlNodeVisitor that returns a result, and a transformer that returns
 * the node to use in its place.
 */
namespace Devart.Common.Entity
{
	using Devart.Data.PostgreSql;

	
	internal abstract class DbExpression
	{
		private DbExpressionKind expressionKind;
		
		public abstract void Accept(ExpressionVisitor visitor);
		
		public abstract TResult Accept<TResult>(SqlNodeVisitor<TResult> visitor);
		
		public abstract DbExpression Accept(ExpressionTransformer transformer);
		
		public DbExpression(DbExpressionKind kind)
		{
			ExpressionKind = kind;
		}
		
		public DbExpressionKind ExpressionKind
		{
			get
			{
				return this.expressionKind;
			}
			private set
			{
				this.expressionKind = value;
			}
		}
		
		/// <summary>
		/// The only way to change the kind after construction, because the property setter is
		/// private. ComparisonExpression uses it to switch between Equals and NotEquals.
		/// </summary>
		protected void ChangeKind(DbExpressionKind kind)
		{
			ExpressionKind = kind;
		}
		
		public bool IsKind(DbExpressionKind kind)
		{
			return ExpressionKind == kind;
		}
		
		public bool IsAnyKind(params DbExpressionKind[] kinds)
		{
			// Checks the kinds one by one and returns false for an empty array. For example, a
			// Constant node tested against {Property, Constant} matches on the second entry.
			foreach (DbExpressionKind kind in kinds)
			{
				if (ExpressionKind == kind)
				{
					return true;
				}
			}
			return false;
		}
		
		public TypeFacetBase ToSpec()
		{
			return ExpressionExtensions.AsParameterReference(this);
		}
	}
}
