/*
 * Tests a PostgreSQL Entity Framework provider through an ObjectContext built from inline
 * conceptual, store and mapping models. It checks that the context scripts, creates, detects and
 * deletes its schema, and that text, aggregate and string functions translate to SQL and return
 * the expected rows. Tests that create tables put them in a schema named after the test user. They
 * first grant that user's role CREATE on the database through the admin helper, and a finally
 * block drops the schema and revokes the grant. The function tests insert rows through the same
 * helper and read them back with LINQ or Entity SQL.
 */
using System;
using System.Data.EntityClient;
using System.Data.Mapping;
using System.Data.Metadata.Edm;
using System.Data.Objects;
using System.IO;
using System.Linq;
using System.Xml;
using Dalrilin.Data.Service;
using Dalrilin.Domain.Service;
using Devart.Data.PostgreSql;
using Devart.Data.PostgreSql.Entity;
using Xunit;

namespace Dalrilin.Tests
{
    /// <summary>
    /// 001_Devart's other jobs: database objects from a model (script, create, exists, delete)
    /// and the LINQ function classes.
    /// </summary>
    public class DevartProviderTests
    {
        /// <summary>
        /// Conceptual model: Author has an identity Int32 key, and Book has an Int64 key and a
        /// required AuthorId; the one-to-many AuthorBooks association gives Book the Author
        /// navigation property that the LINQ tests join through.
        /// </summary>
        private const string Csdl = @"<Schema Namespace='Library' xmlns='http://schemas.microsoft.com/ado/2008/09/edm' xmlns:a='http://schemas.microsoft.com/ado/2009/02/edm/annotation'>
  <EntityContainer Name='LibraryEntities'>
    <EntitySet Name='Authors' EntityType='Library.Author' /><EntitySet Name='Books' EntityType='Library.Book' />
    <AssociationSet Name='AuthorBooks' Association='Library.AuthorBooks'><End Role='Author' EntitySet='Authors' /><End Role='Book' EntitySet='Books' /></AssociationSet>
  </EntityContainer>
  <EntityType Name='Author'><Key><PropertyRef Name='Id' /></Key><Property Name='Id' Type='Int32' Nullable='false' a:StoreGeneratedPattern='Identity' /><Property Name='Name' Type='String' Nullable='false' MaxLength='100' /></EntityType>
  <EntityType Name='Book'><Key><PropertyRef Name='Id' /></Key><Property Name='Id' Type='Int64' Nullable='false' /><Property Name='Title' Type='String' /><Property Name='AuthorId' Type='Int32' Nullable='false' /><NavigationProperty Name='Author' Relationship='Library.AuthorBooks' FromRole='Book' ToRole='Author' /></EntityType>
  <Association Name='AuthorBooks'><End Role='Author' Type='Library.Author' Multiplicity='1' /><End Role='Book' Type='Library.Book' Multiplicity='*' />
    <ReferentialConstraint><Principal Role='Author'><PropertyRef Name='Id' /></Principal><Dependent Role='Book'><PropertyRef Name='AuthorId' /></Dependent></ReferentialConstraint></Association>
</Schema>";

        /// <summary>
        /// Store model: every EntitySet carries the literal token SCHEMA, which LibraryContext
        /// replaces, so the same model can target lib for scripting or a per-user schema for real
        /// tables; the script test expects the identity int to become serial and the Cascade
        /// OnDelete to become ON DELETE CASCADE.
        /// </summary>
        private const string Ssdl = @"<Schema Namespace='Library.Store' Provider='Devart.Data.PostgreSql' ProviderManifestToken='PostgreSQL' xmlns='http://schemas.microsoft.com/ado/2009/02/edm/ssdl'>
  <EntityContainer Name='LibraryStore'>
    <EntitySet Name='authors' EntityType='Library.Store.authors' Schema='SCHEMA' /><EntitySet Name='books' EntityType='Library.Store.books' Schema='SCHEMA' />
    <AssociationSet Name='books_author_fk' Association='Library.Store.books_author_fk'><End Role='authors' EntitySet='authors' /><End Role='books' EntitySet='books' /></AssociationSet>
  </EntityContainer>
  <EntityType Name='authors'><Key><PropertyRef Name='id' /></Key><Property Name='id' Type='int' Nullable='false' StoreGeneratedPattern='Identity' /><Property Name='name' Type='varchar' Nullable='false' MaxLength='100' /></EntityType>
  <EntityType Name='books'><Key><PropertyRef Name='id' /></Key><Property Name='id' Type='bigint' Nullable='false' /><Property Name='title' Type='text' /><Property Name='author_id' Type='int' Nullable='false' /></EntityType>
  <Association Name='books_author_fk'><End Role='authors' Type='Library.Store.authors' Multiplicity='1'><OnDelete Action='Cascade' /></End><End Role='books' Type='Library.Store.books' Multiplicity='*' />
    <ReferentialConstraint><Principal Role='authors'><PropertyRef Name='id' /></Principal><Dependent Role='books'><PropertyRef Name='author_id' /></Dependent></ReferentialConstraint></Association>
</Schema>";

        /// <summary>
        /// Pairs each conceptual property with its column, for example AuthorId with author_id.
        /// </summary>
        private const string Msl = @"<Mapping Space='C-S' xmlns='http://schemas.microsoft.com/ado/2008/09/mapping/cs'>
  <EntityContainerMapping StorageEntityContainer='LibraryStore' CdmEntityContainer='LibraryEntities'>
    <EntitySetMapping Name='Authors' StoreEntitySet='authors' TypeName='Library.Author'><ScalarProperty Name='Id' ColumnName='id' /><ScalarProperty Name='Name' ColumnName='name' /></EntitySetMapping>
    <EntitySetMapping Name='Books' StoreEntitySet='books' TypeName='Library.Book'><ScalarProperty Name='Id' ColumnName='id' /><ScalarProperty Name='Title' ColumnName='title' /><ScalarProperty Name='AuthorId' ColumnName='author_id' /></EntitySetMapping>
  </EntityContainerMapping>
</Mapping>";

        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own TestUser,
        /// whose login, account id and connection string name the role, schema and rows it uses.
        /// </summary>
        private readonly TestUser _user = new TestUser();

        /// <summary>
        /// Runs once before any test; the handler supplies an assembly only for names starting with
        /// System.Data.Resources., and returning null leaves every other lookup to fail as usual.
        /// </summary>
        static DevartProviderTests()
        {
            // Mono's System.Data.Entity lacks the EDM schema resources; the DbContext replacement's
            // assembly holds them.
            AppDomain.CurrentDomain.ResourceResolve += (sender, args) => args.Name.StartsWith("System.Data.Resources.") ? typeof(System.Data.Entity.DbContext).Assembly : null;
        }

        /// <summary>
        /// Builds the metadata workspace by hand, because the models are strings and not embedded
        /// resources; the mapping collection is built from the conceptual and store collections, so
        /// those two must exist first.
        /// </summary>
        private ObjectContext LibraryContext(string schema)
        {
            var edm = new EdmItemCollection(new[] { XmlReader.Create(new StringReader(Csdl)) });
            var store = new StoreItemCollection(new[] { XmlReader.Create(new StringReader(Ssdl.Replace("SCHEMA", schema))) });
            var mapping = new StorageMappingItemCollection(edm, store, new[] { XmlReader.Create(new StringReader(Msl)) });
            var workspace = new MetadataWorkspace();
            workspace.RegisterItemCollection(edm);
            workspace.RegisterItemCollection(store);
            workspace.RegisterItemCollection(mapping);
            // Lets CreateObjectSet find the CLR classes Author and Book, which are matched to the
            // conceptual types by name.
            workspace.RegisterItemCollection(new ObjectItemCollection());
            // The connection runs as the test user, so created tables belong to that role.
            return new ObjectContext(new EntityConnection(workspace, new PgSqlConnection(_user.ConnectionString)));
        }

        [Fact]
        public void CreateDatabaseScript_HoldsTablesKeysAndForeignKeys()
        {
            // Scripting reads only the metadata and creates nothing, so the fixed schema name lib
            // needs no grant or cleanup.
            var script = LibraryContext("lib").CreateDatabaseScript();

            Assert.Contains("CREATE SCHEMA IF NOT EXISTS lib", script);
            Assert.Contains("CREATE TABLE lib.authors", script);
            Assert.Contains("id serial NOT NULL", script);
            Assert.Contains("name varchar(100) NOT NULL", script);
            Assert.Contains("CREATE TABLE lib.books", script);
            Assert.Contains("PRIMARY KEY (id)", script);
            // The ReferentialConstraint becomes this foreign key, qualified with the substituted
            // schema.
            Assert.Contains("FOREIGN KEY (author_id) REFERENCES lib.authors (id)", script);
            Assert.Contains("ON DELETE CASCADE", script);
        }

        [Fact]
        public void CreateExistsDelete_RoundTrip()
        {
            // Lower-cased because the generated SQL writes identifiers unquoted, as the script
            // test shows, and PostgreSQL folds unquoted names to lower case.
            var schema = "lib_" + _user.Login.ToLowerInvariant();
            // The role name is the account id and the login joined by an underscore; in psql
            // variable syntax :"p1" is inserted as an identifier and :'p1' as a literal.
            TestDatabase.Admin("GRANT CREATE ON DATABASE dalrilin TO :\"p1\"", $"{_user.AccountId}_{_user.Login}");
            try
            {
                var context = LibraryContext(schema);
                // Fails if a schema from an earlier run remains, which is why the finally block
                // always drops it.
                Assert.False(context.DatabaseExists());

                context.CreateDatabase();
                Assert.True(context.DatabaseExists());
                // Exactly two tables, authors and books, must appear in the new schema; the admin
                // helper returns the count as text.
                Assert.Equal("2", TestDatabase.Admin("SELECT count(*) FROM information_schema.tables WHERE table_schema = :'p1'", schema));

                context.DeleteDatabase();
                Assert.False(context.DatabaseExists());
            }
            finally
            {
                // Runs even when an assertion fails; p1 is the schema and p2 the role.
                TestDatabase.Admin("DROP SCHEMA IF EXISTS :\"p1\" CASCADE; REVOKE CREATE ON DATABASE dalrilin FROM :\"p2\"", schema, $"{_user.AccountId}_{_user.Login}");
            }
        }

        /// <summary>
        /// Gives SensorDbContextFactory the test user's connection string.
        /// </summary>
        private sealed class ConnectionStringProvider : IConnectionStringProvider
        {
            public string ConnectionString { get; set; }
        }

        [Fact]
        public void TextAndAggregateFunctions_TranslateAndRun()
        {
            // Each RETURNING id comes back as text and is parsed; the two sensor names differ so
            // that only one matches the full-text query.
            var objectId = int.Parse(TestDatabase.Admin("INSERT INTO equipment (account_id, equipment_name) VALUES (:'p1', 'ТС') RETURNING equipment_id", _user.AccountId));
            var first = int.Parse(TestDatabase.Admin("INSERT INTO sensors (sensor_type, object_id, name) VALUES ('ExternalPower', :'p1', 'fuel pump') RETURNING sensor_id", objectId));
            var second = int.Parse(TestDatabase.Admin("INSERT INTO sensors (sensor_type, object_id, name) VALUES ('ExternalPower', :'p1', 'door') RETURNING sensor_id", objectId));
            var factory = new SensorDbContextFactory(new ConnectionStringProvider { ConnectionString = _user.ConnectionString });

            using (var context = factory.GetContext())
            {
                // Only the name 'fuel pump' holds the lexeme fuel, so the match keeps just the
                // first sensor.
                var matching = context.Sensors.Where(s => s.ObjectId == objectId && PgSqlTextFunctions.Match(PgSqlTextFunctions.ToTsVector(s.Name), PgSqlTextFunctions.ToTsQuery("fuel")));
                // ToTraceString returns the generated SQL without running it, which shows the
                // match became PostgreSQL's @@ operator.
                Assert.Contains("@@ to_tsquery(", ((ObjectQuery)matching).ToTraceString());
                Assert.Equal(new[] { first }, matching.Select(s => s.SensorId).ToList());

                // All sensors share one ObjectId, so grouping yields one group, and Max over its
                // ids is the larger of the two inserted ids.
                var max = from s in context.Sensors
                          where s.ObjectId == objectId
                          group s by s.ObjectId into g
                          select PgSqlAggregateFunctions.Max(g.Select(x => x.SensorId));
                Assert.Contains("max(", ((ObjectQuery)max).ToTraceString());
                Assert.Equal(Math.Max(first, second), max.Single());
            }
        }

        [Fact]
        public void NavigationAnyAndLpad_ReadTheRows()
        {
            var schema = "lib_" + _user.Login.ToLowerInvariant();
            TestDatabase.Admin("GRANT CREATE ON DATABASE dalrilin TO :\"p1\"", _user.AccountId + "_" + _user.Login);
            try
            {
                var context = LibraryContext(schema);
                context.CreateDatabase();
                // Serial ids start at 1 in a fresh schema, so author_id 1 and 2 point to the two
                // authors in insert order.
                TestDatabase.Admin("INSERT INTO :\"p1\".authors (name) VALUES ('Пушкин'), ('Гоголь'); INSERT INTO :\"p1\".books VALUES (1, 'hello', 1), (2, 'door', 2)", schema);
                var books = context.CreateObjectSet<Book>();

                // Filtering on the Author navigation property makes the query join books to
                // authors, and the concatenation is done in SQL.
                Assert.Equal(new[] { "Гоголь:door" }, books.Where(b => b.Author.Name == "Гоголь").Select(b => b.Author.Name + ":" + b.Title).ToList());
                // The ids are 1 and 2, so Any is true for Id > 1 and false for Id > 2.
                Assert.True(books.Any(b => b.Id > 1));
                Assert.False(books.Any(b => b.Id > 2));
                // Lpad to length 3 also cuts longer strings: 'hello' becomes 'hel' and 'door'
                // becomes 'doo'.
                Assert.Equal(new[] { "hel", "doo" }, books.OrderBy(b => b.Id).Select(b => PgSqlFunctions.Lpad(b.Title, 3)).ToList());
                // Decode with escape turns the title into bytes, and Md5 hashes them on the
                // server; the result is compared with a fixed hex digest.
                Assert.Equal("5d41402abc4b2a76b9719d911017c592", books.Where(b => b.Id == 1).Select(b => PgSqlFunctions.Md5(PgSqlFunctions.Decode(b.Title, "escape"))).Single());
            }
            finally
            {
                TestDatabase.Admin("DROP SCHEMA IF EXISTS :\"p1\" CASCADE; REVOKE CREATE ON DATABASE dalrilin FROM :\"p2\"", schema, _user.AccountId + "_" + _user.Login);
            }
        }

        // LINQ writes EndsWith as position(Reverse(...)), so the provider's EndsWith is reached through Entity SQL.
        [Fact]
        public void EndsWithAndMillisecond_ReadTheRows()
        {
            var schema = "lib_" + _user.Login.ToLowerInvariant();
            TestDatabase.Admin("GRANT CREATE ON DATABASE dalrilin TO :\"p1\"", _user.AccountId + "_" + _user.Login);
            try
            {
                var context = LibraryContext(schema);
                context.CreateDatabase();
                // The author name 'ab' is a suffix of the title 'abab', so EndsWith must return
                // true.
                TestDatabase.Admin("INSERT INTO :\"p1\".authors (name) VALUES ('ab'); INSERT INTO :\"p1\".books VALUES (1, 'abab', 1)", schema);
                var books = context.CreateObjectSet<Book>();

                // EndsWith is the Entity SQL canonical function, and b.Author.Name makes the query
                // follow the association.
                Assert.Equal(new[] { true }, context.CreateQuery<bool>("SELECT VALUE EndsWith(b.Title, b.Author.Name) FROM LibraryEntities.Books AS b").ToList());
                // The 5.25 seconds carry 250 milliseconds; the single book row gives a single
                // result.
                Assert.Equal(new[] { 250 }, books.Select(b => EntityFunctions.CreateDateTime(2020, 1, 2, 3, 4, 5.25).Value.Millisecond).ToList());
            }
            finally
            {
                TestDatabase.Admin("DROP SCHEMA IF EXISTS :\"p1\" CASCADE; REVOKE CREATE ON DATABASE dalrilin FROM :\"p2\"", schema, _user.AccountId + "_" + _user.Login);
            }
        }
    }

    /// <summary>
    /// Named like the conceptual type so that ObjectItemCollection matches it.
    /// </summary>
    public class Author { public int Id { get; set; } public string Name { get; set; } }

    /// <summary>
    /// Id is long to match the Int64 key in the conceptual model.
    /// </summary>
    public class Book { public long Id { get; set; } public string Title { get; set; } public int AuthorId { get; set; } public Author Author { get; set; } }
}
