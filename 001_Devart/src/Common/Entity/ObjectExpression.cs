using System.Collections.Generic;

namespace Devart.Common.Entity
{
	/// <summary>
	/// A named database object with members (a table with columns).
	/// </summary>
	internal abstract class ObjectExpression : DbExpression
	{
		protected ObjectExpression() : base(DbExpressionKind.Scan)
		{
		}
		
		public abstract PropertyExpression AddColumn(string name);
		
		public abstract IEnumerable<PropertyExpression> GetMembers();
		
		public override DbExpression Accept(ExpressionTransformer transformer)
		{
			return transformer.Transform(this);
		}
	}
}
