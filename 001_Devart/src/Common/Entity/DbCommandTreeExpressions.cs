using System.Collections.Generic;
using System.Data.Metadata.Edm;

namespace Devart.Common.Entity
{
	/// <summary>
	/// A row built from named values (the projection of a query); each initializer binds a value
	/// to its column name.
	/// </summary>
	internal class DbNewInstanceExpressionEx : DbExpression
	{
		private List<ExpressionBinding> initializers;
		
		public DbNewInstanceExpressionEx(List<ExpressionBinding> initializers) : base(DbExpressionKind.NewInstance)
		{
			this.initializers = initializers;
		}
		
		public List<ExpressionBinding> GetInitializers()
		{
			return this.initializers;
		}
		
		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitRow(this);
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
	
	/// <summary>
	/// CASE node whose branches the rewriter may replace in place.
	/// </summary>
	internal class DbCaseExpressionEx : CaseExpression
	{
		private DbExpression elseExpression;
		
		public DbCaseExpressionEx(IList<DbExpression> when, IList<DbExpression> then, DbExpression elseExpression) : base(when, then, elseExpression)
		{
			this.elseExpression = elseExpression;
		}
		
		public IList<DbExpression> GetWhen()
		{
			return When();
		}
		
		public DbExpression GetElse()
		{
			return this.elseExpression;
		}
		
		public void SetElse(DbExpression value)
		{
			this.elseExpression = value;
		}
		
		public override DbExpression Else()
		{
			return this.elseExpression;
		}
	}
	
	/// <summary>
	/// LIKE node whose operator and matched operand the rewriter may replace.
	/// </summary>
	internal class DbLikeExpressionEx : LikeExpression
	{
		public DbLikeExpressionEx(DbExpression argument, DbExpression pattern, DbExpression escape) : base(argument, pattern, escape, Entity.LikeOperator.Like)
		{
		}
		
		public DbExpression GetResultExpression()
		{
			return Argument();
		}
		
		public void SetResultExpression(DbExpression value)
		{
			SetArgument(value);
		}
	}
	
	/// <summary>
	/// UNION ALL node that keeps the collection result type of the framework node.
	/// </summary>
	internal class DbUnionAllExpressionEx : XorExpression
	{
		private TypeUsage resultType;
		
		public DbUnionAllExpressionEx(DbExpression left, DbExpression right) : base(left, right)
		{
		}
		
		public TypeUsage ResultType()
		{
			return this.resultType;
		}
		
		public void SetResultType(TypeUsage value)
		{
			this.resultType = value;
		}
	}
}
