/*
 * Finds every concrete IInstaller type in the assembly that holds Program, creates each one with
 * its parameterless constructor, and lets it add its registrations to the builder.
 */
using System;
using System.Linq;
using System.Reflection;
using Autofac;

namespace Dalrilin.Installers
{
    public static class InstallerExtensions
    {
        public static void InstallServicesInAssembly(this ContainerBuilder builder)
        {
            var installers = Assembly.GetAssembly(typeof(Program)).GetTypes()
                .Where(x => typeof(IInstaller).IsAssignableFrom(x) && !x.IsInterface && !x.IsAbstract)
                    .Select(Activator.CreateInstance).Cast<IInstaller>().ToList();
            // The installers run in GetTypes order.
            installers.ForEach(installer => installer.InstallServices(builder));
        }
    }
}
