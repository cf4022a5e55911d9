/*
 * PostgreSQL name helpers. They quote names when needed and unquote them through PgSqlUtils, map
 * internal type aliases to SQL spellings, and test a name against a fixed set of type names.
 */
namespace Devart.Data.PostgreSql
{
	using System;
	using System.Runtime.CompilerServices;
	using Devart.Data;
	using Devart.Common;
	using Devart.Common.Entity;
	
	internal class PgSqlTypeHelper
	{
		internal const string ReturningCursorKeyword = "{BFD32F32-EEE4-4826-9725-C489B0EE1ACC}{90E2E41D-F88B-4691-8396-425B6AB8F575 RETURNING}";
		internal const string RefCursorKeyword = "{BFD32F32-EEE4-4826-9725-C489B0EE1ACC}{refcursor}";
		internal const string ReturningRefCursorKeyword = "{BFD32F32-EEE4-4826-9725-C489B0EE1ACC}{returning refcursor}";
		public static string QuoteNameIfNeeded(string name)
		{
			// When the shared third feature flag is set, names pass through unchanged. Otherwise
			// PgSqlUtils decides whether quoting is needed.
			if (ProviderRegistry.FeatureFlagsInstance().IsThirdFlag())
			{
				return name;
			}
			return PgSqlUtils.QuoteIfNeed(name);
		}


		public static string UnquoteName(string name)
		{
			return PgSqlUtils.UnQuoteName(name);
		}


		public static string MapTypeName(string typeName)
		{
			// Matching uses the current culture's lower case, but names that don't match come back
			// in their original spelling. For example, "INT8" gives "bigint" while "Text" stays
			// "Text". A null name throws NullReferenceException.
			switch (typeName.ToLower())
			{
				case "int4": 
				case "integer": 
				return "int";

				case "int2": 
				return "smallint";

				case "int8": 
				return "bigint";

				case "float4": 
				return "float";

				case "float8": 
				return "double precision";

				case "bool": 
				return "boolean";

				case "bit varying": 
				return "varbit";

				default: 
				return typeName;

			}
		}


		public static bool IsGeometricTypeName(string typeName)
		{
			// Case-insensitive; returns true for exactly the seven names listed, for example
			// "Point", and false for all others.
			switch (typeName.ToLower())
			{
				case "box": 
				case "bytea": 
				case "circle": 
				case "line": 
				case "lseg": 
				case "macaddr": 
				case "point": 
				{
					return true;
				}
			}
			return false;
		}
	}
}
