// Stand-in for Devart's Devart.Data.dll (dotConnect common base types; not served by any registry): the base classes 001_Devart names.
using System.Data;
using System.Data.Common;

namespace Devart.Common
{
    public abstract class DbConnectionBase : DbConnection
    {
        // Sealed here so PgSqlConnection can declare a settable Database.
        public sealed override string Database => GetDatabase();
        protected abstract string GetDatabase();
    }

    public abstract class DbCommandBase : DbCommand { }

    public abstract class DbParameterBase : DbParameter { }

    public class DbDataTable : DataTable { }
}
