using System.Data.Metadata.Edm;

namespace Devart.Common.Entity
{
	/// <summary>
	/// A property (column) of an instance: a table, a bound variable or a row. Owner is the
	/// property's metadata member when it comes from a model, else null.
	/// </summary>
	internal class PropertyExpression : DbExpression
	{
		private string propertyName;
		
		private DbExpression instance;
		
		private string owner;
		
		public PropertyExpression(string propertyName, DbExpression instance) : base(DbExpressionKind.Property)
		{
			this.propertyName = propertyName;
			this.instance = instance;
		}
		
		public PropertyExpression(EdmMember owner, DbExpression instance) : this(owner.Name, instance)
		{
			this.owner = owner.DeclaringType.Name;
		}
		
		public string PropertyName
		{
			get
			{
				return this.propertyName;
			}
		}
		
		public DbExpression Instance
		{
			get
			{
				return this.instance;
			}
		}
		
		public string Owner
		{
			get
			{
				return this.owner;
			}
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitPropertyAccess(this);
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
