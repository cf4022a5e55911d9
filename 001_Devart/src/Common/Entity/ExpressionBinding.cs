/*
 * Pairs an input expression with the variable it is bound to. The variable is given either as a
 * plain name string or as a VariableReferenceExpression, and the latter takes priority once it is
 * set.
 */
using System;

namespace Devart.Common.Entity
{
	
	internal class ExpressionBinding
	{
		private string variableName;
		
		private DbExpression expression;
		
		private VariableReferenceExpression variable;
		
		public ExpressionBinding(DbExpression expression, string variableName)
		{
			Expression = expression;
			this.variableName = variableName;
		}
		
		public ExpressionBinding(DbExpression expression, VariableReferenceExpression variable)
		{
			Expression = expression;
			Variable = variable;
		}
		
		public DbExpression Expression
		{
			get
			{
				return this.expression;
			}
			set
			{
				this.expression = value;
			}
		}
		
		public VariableReferenceExpression Variable
		{
			get
			{
				return this.variable;
			}
			set
			{
				this.variable = value;
			}
		}
		
		public string VariableName
		{
			get
			{
				if (Variable != null)
				{
					// A set Variable wins over the stored string. For example, with "y" stored and
					// a variable named "x", the result is "x".
					return Variable.Name();
				}
				return this.variableName;
			}
			set
			{
				if (Variable != null)
				{
					// The name cannot be changed while a variable object exists, so the two cannot
					// drift apart.
					throw new InvalidOperationException("DbVariableReferenceExpression exists");
				}
				this.variableName = value;
			}
		}
	}
}
