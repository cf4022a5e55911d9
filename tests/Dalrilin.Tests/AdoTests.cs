using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Dalrilin.Extensions;
using Devart.Data.PostgreSql;
using NetTopologySuite.Geometries;
using Xunit;

namespace Dalrilin.Tests
{
    /// <summary>
    /// The Devart ADO.NET types used the way 002's code uses them. The unit-of-work classes that save
    /// through PgSqlDataAdapter wait for their DataSets (issue 9), so their adapter set-up and their
    /// unique-violation parsing are repeated here against objects in a schema of the test's own.
    /// </summary>
    public class AdoTests
    {
        private readonly TestUser _user = new TestUser();
        private readonly string _schema;

        public AdoTests()
        {
            _schema = "ado_" + _user.Login;
            TestDatabase.Admin($@"CREATE SCHEMA {_schema} AUTHORIZATION ""{_user.AccountId}_{_user.Login}"";
                SET ROLE ""{_user.AccountId}_{_user.Login}"";
                CREATE TABLE {_schema}.items (item_id serial PRIMARY KEY, code text UNIQUE, name text);
                CREATE TABLE {_schema}.places (place_id serial PRIMARY KEY, geom geometry(Point, 4326));
                CREATE FUNCTION {_schema}.add_item(p_code text, p_name text) RETURNS TABLE(item_id int) LANGUAGE sql AS
                  $$ INSERT INTO {_schema}.items (code, name) VALUES (p_code, p_name) RETURNING item_id $$;
                CREATE FUNCTION {_schema}.edit_item(p_item_id int, p_name text) RETURNS TABLE(item_id int, name text) LANGUAGE sql AS
                  $$ UPDATE {_schema}.items i SET name = p_name WHERE i.item_id = p_item_id RETURNING i.item_id, i.name $$;
                CREATE FUNCTION {_schema}.sum_ids(p_ids int[]) RETURNS bigint LANGUAGE sql AS $$ SELECT sum(x) FROM unnest(p_ids) x $$;");
        }

        private PgSqlConnection Open()
        {
            var connection = new PgSqlConnection(_user.ConnectionString);
            connection.Open();
            return connection;
        }

        // The adapter as the unit-of-work classes set it up: inserts through a function whose result fills the
        // output parameter and so the row's key, edits through a function that returns a row, rows accepted only after commit.
        [Fact]
        public void AdapterInsertsThroughAFunctionAndTakesBackTheKey()
        {
            var table = new DataTable();
            table.Columns.Add("item_id", typeof(int));
            table.Columns.Add("code", typeof(string));
            table.Columns.Add("name", typeof(string));
            table.PrimaryKey = new[] { table.Columns["item_id"] };
            table.Columns["item_id"].AutoIncrement = true;
            table.Columns["item_id"].AutoIncrementSeed = -1;
            table.Columns["item_id"].AutoIncrementStep = -1;
            var first = table.Rows.Add(null, "A-1", "Первый");
            var second = table.Rows.Add(null, "A-2", "Второй");
            var updated = new List<(StatementType, DataRow)>();

            using (var connection = Open())
            {
                var transaction = connection.BeginTransaction(IsolationLevel.ReadCommitted);
                using (var adapter = new PgSqlDataAdapter { MissingSchemaAction = MissingSchemaAction.AddWithKey, AcceptChangesDuringUpdate = false })
                {
                    adapter.RowUpdated += (s, e) => updated.Add((e.StatementType, e.Row));
                    adapter.InsertCommand = new PgSqlCommand(_schema + ".add_item", connection) { CommandType = CommandType.StoredProcedure };
                    adapter.InsertCommand.UpdatedRowSource = UpdateRowSource.OutputParameters;
                    adapter.InsertCommand.Parameters.Add("p_code", PgSqlType.Text).SourceColumn = "code";
                    adapter.InsertCommand.Parameters.Add("p_name", PgSqlType.Text).SourceColumn = "name";
                    adapter.InsertCommand.Parameters.Add("item_id", PgSqlType.Integer).SourceColumn = "item_id";
                    adapter.InsertCommand.Parameters["item_id"].Direction = ParameterDirection.Output;
                    adapter.UpdateCommand = new PgSqlCommand(_schema + ".edit_item", connection) { CommandType = CommandType.StoredProcedure };
                    adapter.UpdateCommand.Parameters.Add("p_item_id", PgSqlType.Integer).SourceColumn = "item_id";
                    adapter.UpdateCommand.Parameters.Add("p_name", PgSqlType.Text).SourceColumn = "name";

                    adapter.Update(table);
                    transaction.Commit();
                    table.AcceptChanges();

                    second["name"] = "Второй бис";
                    adapter.Update(table);
                    table.AcceptChanges();
                }
            }

            var stored = TestDatabase.Admin($"SELECT string_agg(item_id || ':' || name, ',' ORDER BY item_id) FROM {_schema}.items");
            Assert.Equal($"{first["item_id"]}:Первый,{second["item_id"]}:Второй бис", stored);
            Assert.True((int)first["item_id"] > 0);
            Assert.Equal(new[] { (StatementType.Insert, first), (StatementType.Insert, second), (StatementType.Update, second) }, updated);
        }

        // Positional ? placeholders bind in the order the parameters were added, whatever their names;
        // a null, a null nullable or a value never set goes out as SQL NULL.
        [Fact]
        public void PlaceholdersBindInOrderAndNullsGoOutAsNull()
        {
            using (var connection = Open())
            using (var command = new PgSqlCommand("SELECT ?::int - ?::int, ? IS NULL, ? IS NULL, ? IS NULL", connection))
            {
                command.Parameters.Add("p_object_id", PgSqlType.Int).Value = 10;
                command.Parameters.Add("p_from_time", PgSqlType.Int).Value = 3L;
                command.Parameters.Add("p_null", PgSqlType.Text).Value = null;
                command.Parameters.Add("p_nullable", PgSqlType.TimeStampTZ).Value = (System.DateTime?)null;
                command.Parameters.Add("p_unset", PgSqlType.Int);
                using (var reader = command.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.Equal((7, true, true, true), ((int)reader[0], (bool)reader[1], (bool)reader[2], (bool)reader[3]));
                }
            }
        }

        // NumberOfTrips passes its long ids as a PgSqlArray of PgSqlType.Int to a function taking int[].
        [Fact]
        public void ArrayOfLongsReachesAnIntArrayFunction()
        {
            var ids = new List<long> { 4, 5, 33 };
            using (var connection = Open())
            using (var command = new PgSqlCommand(_schema + ".sum_ids", connection) { CommandType = CommandType.StoredProcedure })
            {
                command.Parameters.Add("p_ids", PgSqlType.Array).Value = new PgSqlArray(ids.Select(id => (object)id).ToArray(), PgSqlType.Int, 1, new[] { ids.Count });
                Assert.Equal(42L, command.ExecuteScalar());
            }
        }

        // The unit-of-work classes name the duplicate from the server's routine and detail with this regex.
        [Fact]
        public void UniqueViolationNamesTheRoutineAndTheDuplicate()
        {
            var regex = new Regex(@"\((?<name>.+)\)=\((?<id>.+)\)");
            using (var connection = Open())
            {
                PgSqlCommand Add() => new PgSqlCommand(_schema + ".add_item", connection) { CommandType = CommandType.StoredProcedure, Parameters = { { "p_code", PgSqlType.Text }, { "p_name", PgSqlType.Text } } };
                var command = Add();
                command.Parameters["p_code"].Value = "T-7";
                command.ExecuteNonQuery();

                var exception = Assert.Throws<PgSqlException>(() => command.ExecuteNonQuery());

                Assert.Equal("_bt_check_unique", exception.ProcedureName);
                Assert.True(regex.IsMatch(exception.DetailMessage));
                Assert.Equal("T-7", regex.Match(exception.DetailMessage).Groups["id"].Value);
                Assert.Equal("23505", exception.ErrorCode);
            }
        }

        // A geometry column comes back as WKB bytes that PgSqlDataReaderExtension parses with PostGisReader.
        [Fact]
        public void GeometryColumnIsReadThroughTheReaderExtension()
        {
            using (var connection = Open())
            {
                using (var insert = new PgSqlCommand($"INSERT INTO {_schema}.places (geom) VALUES (ST_SetSRID(ST_MakePoint(:x, :y), 4326)), (NULL)", connection))
                {
                    insert.Parameters.Add("x", PgSqlType.Double).Value = 37.62;
                    insert.Parameters.Add("y", PgSqlType.Double).Value = 55.75;
                    insert.ExecuteNonQuery();
                }
                using (var select = new PgSqlCommand($"SELECT geom FROM {_schema}.places ORDER BY place_id", connection))
                using (var reader = select.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    var point = Assert.IsType<Point>(reader.GetGeometry("geom"));
                    Assert.Equal((37.62, 55.75, 4326), (point.X, point.Y, point.SRID));
                    Assert.True(reader.Read());
                    Assert.Null(reader.GetGeometry("geom"));
                }
            }
        }
    }
}
