/*
 * Registers services into an Autofac ContainerBuilder.
 */
using Autofac;

namespace Dalrilin.Installers
{
    public interface IInstaller
    {
        void InstallServices(ContainerBuilder builder);
    }
}
