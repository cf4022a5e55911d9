/*
 * Base of function nodes. It holds a name, an argument list that starts empty, and the result's
 * primitive kind and provider type code, all filled in through setters after construction. The
 * paired accessors read and write the same fields: FunctionName and GetName return one name,
 * SetFunctionName and SetName write it, and Arguments and GetArguments return the same list.
 */
using System.Collections.Generic;

namespace Devart.Common.Entity
{
	/// <summary>
	/// Call of a named function with arguments; the result has a primitive kind and a provider
	/// type code.
	/// </summary>
	internal abstract class FunctionExpressionInfo : DbExpression, TypeFacetBase
	{
		private string functionName;
		
		/// <summary>
		/// Created per instance, so a caller can add arguments straight to the list returned by
		/// Arguments.
		/// </summary>
		private List<DbExpression> arguments = new List<DbExpression>();
		
		private PrimitiveTypeKind primitiveType;
		
		private int databaseSpecificType;
		
		/// <summary>
		/// The kind is always Function. Subclasses supply the name, arguments and types afterwards
		/// through the setters.
		/// </summary>
		protected FunctionExpressionInfo() : base(DbExpressionKind.Function)
		{
		}
		
		public string FunctionName()
		{
			return this.functionName;
		}
		
		public void SetFunctionName(string value)
		{
			this.functionName = value;
		}
		
		public void SetName(string value)
		{
			this.functionName = value;
		}
		
		public string GetName()
		{
			return this.functionName;
		}
		
		public List<DbExpression> Arguments()
		{
			return this.arguments;
		}
		
		public List<DbExpression> GetArguments()
		{
			return this.arguments;
		}
		
		public void SetPrimitiveType(PrimitiveTypeKind value)
		{
			this.primitiveType = value;
		}
		
		public void SetDatabaseSpecificType(int value)
		{
			this.databaseSpecificType = value;
		}
		
		/// <summary>
		/// Reads whatever SetPrimitiveType last stored, or the enum default if it was never called.
		/// </summary>
		public PrimitiveTypeKind PrimitiveTypeKind
		{
			get
			{
				return this.primitiveType;
			}
		}
		
		public int Size
		{
			get
			{
				return this.databaseSpecificType;
			}
		}
		
		public int DatabaseSpecificType
		{
			get
			{
				return this.databaseSpecificType;
			}
		}
	}
}
