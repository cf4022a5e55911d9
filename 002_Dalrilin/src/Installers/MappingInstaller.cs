using System;
using System.Linq;
using System.Reflection;
using AutoMapper;
using AutoMapper.Mappers;
using Autofac;

namespace Dalrilin.Installers
{
    public class MappingInstaller : IInstaller
    {
        public void InstallServices(ContainerBuilder builder)
        {
            // A single store for the whole container; profiles are added once, when it is first
            // activated.
            builder.Register(ctx => new ConfigurationStore(new TypeMapFactory(), MapperRegistry.Mappers))
                .AsImplementedInterfaces()
                .SingleInstance().OnActivating(x =>
                {
                    var types = Assembly.GetAssembly(typeof (Program)).GetTypes()
                        .Where(t => !t.IsAbstract);
                    foreach (var type in types)
                    {
                        // Only direct subclasses of Profile are added; a profile deriving from
                        // another profile is skipped.
                        if (type.BaseType != typeof (Profile))
                            continue;
                        var parameterBase = (Profile) Activator.CreateInstance(type);
                        x.Instance.AddProfile(parameterBase);
                    }
                });

            builder.RegisterType<MappingEngine>().As<IMappingEngine>();
        }
    }
}
