/*
 * Registers one AutoMapper configuration and one IMapper for the container. The configuration's
 * profiles come from scanning the assembly that holds Program.
 */
using System;
using System.Linq;
using System.Reflection;
using AutoMapper;
using Autofac;

namespace Dalrilin.Installers
{
    public class MappingInstaller : IInstaller
    {
        public void InstallServices(ContainerBuilder builder)
        {
            // A single configuration for the whole container; profiles are added once, when it is
            // first resolved.
            builder.Register(ctx => new MapperConfiguration(x =>
                {
                    // The scan runs inside the lambda, so it happens when the configuration is
                    // first resolved, not when it is registered.
                    var types = Assembly.GetAssembly(typeof (Program)).GetTypes()
                        .Where(t => !t.IsAbstract);
                    foreach (var type in types)
                    {
                        // Only direct subclasses of Profile pass this check. A profile that
                        // derives from another profile class is skipped, and each one needs a
                        // parameterless constructor.
                        if (type.BaseType != typeof (Profile))
                            continue;
                        var parameterBase = (Profile) Activator.CreateInstance(type);
                        x.AddProfile(parameterBase);
                    }
                }))
                .AsSelf()
                .SingleInstance();

            // The mapper is built once from the shared configuration, and all consumers reuse it.
            builder.Register(ctx => ctx.Resolve<MapperConfiguration>().CreateMapper()).As<IMapper>().SingleInstance();
        }
    }
}
