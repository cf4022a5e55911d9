/*
 * Query-kind command tree holding a root expression and its parameter list, both kept by
 * reference. ParameterRewriter walks Root and checks Parameters().Count before it starts.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Devart.Common.Entity
{
	
	internal partial class QueryCommandTree : CommandTreeBase
	{
		private DbExpression root;
		
		private int parameterCount;
		
		public QueryCommandTree(DbExpression root, List<ParameterReferenceExpression> parameters)
		{
			SetRoot(root);
			SetParameters(parameters);
		}
		
		[SpecialName]
		public DbExpression Root()
		{
			return this.root;
		}
		
		[SpecialName]
		public void SetRoot(DbExpression value)
		{
			this.root = value;
		}
		
		[SpecialName]
		public List<ParameterReferenceExpression> Parameters()
		{
			return this.parameters;
		}
		
		[SpecialName]
		private void SetParameters(List<ParameterReferenceExpression> value)
		{
			this.parameters = value;
		}
		
		[SpecialName]
		public override DbCommandTreeKind Kind()
		{
			return DbCommandTreeKind.Query;
		}
		
		[SpecialName]
		public int ParameterCount()
		{
			// Returns the value stored by SetParameterCount; it is not computed from Parameters(),
			// so the two can differ.
			return this.parameterCount;
		}
		
		[SpecialName]
		public void SetParameterCount(int value)
		{
			this.parameterCount = value;
		}
	}
}
