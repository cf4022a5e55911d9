/*
 * Builds, but does not throw, an InvalidOperationException naming an unexpected server type; the
 * caller throws it.
 */
namespace Devart.Data.PostgreSql
{
	using System;
	
	using Devart.Data.PostgreSql.Entity;

	
	internal static class ServerTypeErrors
	{
		public static Exception UnexpectedServerType(PgSqlServerType serverType)
		{
			return new InvalidOperationException(string.Format("Unexpected server type '{0}'.", serverType));
		}
	}
}
