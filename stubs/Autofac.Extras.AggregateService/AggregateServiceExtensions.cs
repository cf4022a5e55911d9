// Stand-in for Autofac.Extras.AggregateService (not served by any registry): an interface proxy whose getters resolve their types from the container.
using Castle.DynamicProxy;

namespace Autofac.Extras.AggregateService
{
    public static class ContainerBuilderExtensions
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();

        /// <summary>Registers T, an interface of get-only properties, as a proxy that resolves each property's type on every read.</summary>
        public static void RegisterAggregateService<T>(this ContainerBuilder builder) where T : class
        {
            builder.Register(c => Generator.CreateInterfaceProxyWithoutTarget<T>(new ResolvingInterceptor(c.Resolve<IComponentContext>()))).As<T>().InstancePerDependency();
        }

        private sealed class ResolvingInterceptor : IInterceptor
        {
            private readonly IComponentContext _context;

            public ResolvingInterceptor(IComponentContext context) { _context = context; }

            public void Intercept(IInvocation invocation)
            {
                invocation.ReturnValue = _context.Resolve(invocation.Method.ReturnType);
            }
        }
    }
}
