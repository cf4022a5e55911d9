// Stand-in for the EntityFramework 4.1-5 DbContext API (not served by any registry): DbContext, DbSet, IDbSet and IObjectContextAdapter over the framework's ObjectContext.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity.Infrastructure;
using System.Data.Metadata.Edm;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;

namespace System.Data.Entity.Infrastructure
{
    public interface IObjectContextAdapter
    {
        ObjectContext ObjectContext { get; }
    }

    public class DbContextConfiguration
    {
        private readonly ObjectContextOptions _options;
        internal DbContextConfiguration(ObjectContextOptions options) { _options = options; }
        public bool ProxyCreationEnabled { get => _options.ProxyCreationEnabled; set => _options.ProxyCreationEnabled = value; }
    }

    public class DbEntityEntry<TEntity> where TEntity : class
    {
        private readonly DbContext _context;
        private readonly TEntity _entity;
        internal DbEntityEntry(DbContext context, TEntity entity) { _context = context; _entity = entity; }

        public EntityState State
        {
            // State reads the tracking entry without first detecting changes, so an edited
            // non-proxy entity can still report Unchanged. The real DbContext.Entry runs change
            // detection first.
            get => _context.ObjectContext.ObjectStateManager.TryGetObjectStateEntry(_entity, out var entry) ? entry.State : EntityState.Detached;
            set
            {
                var objectContext = _context.ObjectContext;
                if (!objectContext.ObjectStateManager.TryGetObjectStateEntry(_entity, out _))
                {
                    if (value == EntityState.Detached) return;
                    var setName = _context.EntitySetOf(ObjectContext.GetObjectType(_entity.GetType())).Name;
                    if (value == EntityState.Added) objectContext.AddObject(setName, _entity);
                    else objectContext.AttachTo(setName, _entity);
                }
                objectContext.ObjectStateManager.ChangeObjectState(_entity, value);
            }
        }
    }
}

namespace System.Data.Entity
{
    public class DbContext : IDisposable, IObjectContextAdapter
    {
        private readonly Dictionary<Type, object> _sets = new Dictionary<Type, object>();
        private readonly EntityContainer _container;

        internal ObjectContext ObjectContext { get; }
        ObjectContext IObjectContextAdapter.ObjectContext => ObjectContext;
        public DbContextConfiguration Configuration { get; }

        /// <param name="nameOrConnectionString">An EntityClient connection string (or name=...) naming the model's metadata.</param>
        protected DbContext(string nameOrConnectionString)
        {
            EdmSchemaResources.Supply();
            ObjectContext = new ObjectContext(nameOrConnectionString);
            // Single() throws unless the metadata has exactly one entity container, so the model
            // must come from EDM metadata. The real DbContext can instead build one by Code First.
            _container = ObjectContext.MetadataWorkspace.GetItems<EntityContainer>(DataSpace.CSpace).Single();
            ObjectContext.DefaultContainerName = _container.Name;
            ObjectContext.MetadataWorkspace.LoadFromAssembly(GetType().Assembly);
            ObjectContext.ContextOptions.LazyLoadingEnabled = true;
            Configuration = new DbContextConfiguration(ObjectContext.ContextOptions);
        }

        /// <summary>The entity set holding CLR type t and the CLR type of its element type (conceptual names equal CLR class names).</summary>
        internal (string Name, Type BaseType) EntitySetOf(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var set = _container.BaseEntitySets.OfType<EntitySet>().FirstOrDefault(s => s.ElementType.Name == t.Name);
                if (set != null) return (_container.Name + "." + set.Name, t);
            }
            throw new InvalidOperationException($"The entity type {type.Name} is not part of the model for the current context.");
        }

        public DbSet<TEntity> Set<TEntity>() where TEntity : class
        {
            if (!_sets.TryGetValue(typeof(TEntity), out var set)) _sets[typeof(TEntity)] = set = new DbSet<TEntity>(this);
            return (DbSet<TEntity>)set;
        }

        public DbEntityEntry<TEntity> Entry<TEntity>(TEntity entity) where TEntity : class => new DbEntityEntry<TEntity>(this, entity);

        /// <summary>
        /// Only the object context's save runs. Unlike the real DbContext, entities are not
        /// validated beforehand, so no DbEntityValidationException comes from here.
        /// </summary>
        public virtual int SaveChanges() => ObjectContext.SaveChanges();

        public void Dispose() => ObjectContext.Dispose();
    }

    public interface IDbSet<TEntity> : IQueryable<TEntity> where TEntity : class
    {
        TEntity Add(TEntity entity);
        TEntity Remove(TEntity entity);
        ObservableCollection<TEntity> Local { get; }
    }

    public class DbSet<TEntity> : IDbSet<TEntity> where TEntity : class
    {
        private readonly ObjectContext _objectContext;
        private readonly string _setName;
        private readonly IQueryable<TEntity> _query;

        internal DbSet(DbContext context)
        {
            _objectContext = context.ObjectContext;
            Type baseType;
            (_setName, baseType) = context.EntitySetOf(typeof(TEntity));
            // ObjectSet<Base>, narrowed with OfType<TEntity>() when TEntity derives from the set's element type.
            var set = typeof(ObjectContext).GetMethod(nameof(ObjectContext.CreateObjectSet), new[] { typeof(string) }).MakeGenericMethod(baseType).Invoke(_objectContext, new object[] { _setName });
            _query = (IQueryable<TEntity>)(baseType == typeof(TEntity) ? set : set.GetType().GetMethod("OfType").MakeGenericMethod(typeof(TEntity)).Invoke(set, null));
        }

        public TEntity Add(TEntity entity) { _objectContext.AddObject(_setName, entity); return entity; }
        public TEntity Remove(TEntity entity) { _objectContext.DeleteObject(entity); return entity; }

        /// <summary>A snapshot of the tracked Added, Unchanged and Modified entities of this type.</summary>
        public ObservableCollection<TEntity> Local
        {
            get
            {
                // Each read builds a new collection, so adding to or removing from it leaves the
                // context untouched. The real Local stays in sync with tracking.
                _objectContext.DetectChanges();
                return new ObservableCollection<TEntity>(_objectContext.ObjectStateManager
                    .GetObjectStateEntries(EntityState.Added | EntityState.Unchanged | EntityState.Modified)
                    .Where(e => !e.IsRelationship).Select(e => e.Entity).OfType<TEntity>());
            }
        }

        public Type ElementType => _query.ElementType;
        public Expression Expression => _query.Expression;
        public IQueryProvider Provider => _query.Provider;
        public IEnumerator<TEntity> GetEnumerator() => _query.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Mono's System.Data.Entity.dll lacks the EDM schema resources (System.Data.Resources.*.xsd); this assembly embeds them (from the EntityFramework 6.4.4 package) and hands them out when the framework asks.</summary>
    internal static class EdmSchemaResources
    {
        private static bool _supplied;

        internal static void Supply()
        {
            if (_supplied || typeof(ObjectContext).Assembly.GetManifestResourceStream("System.Data.Resources.CSDLSchema_1.xsd") != null) return;
            _supplied = true;
            AppDomain.CurrentDomain.ResourceResolve += (sender, args) => args.Name.StartsWith("System.Data.Resources.") ? typeof(EdmSchemaResources).Assembly : null;
        }
    }
}
