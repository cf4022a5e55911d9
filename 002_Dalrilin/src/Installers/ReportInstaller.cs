/*
 * Registers the report components with Autofac: the available-reports provider as the reports
 * repository, two aggregate-service proxies and the report dispatcher. Each uses Autofac's default
 * lifetime, which gives a new instance on each resolution.
 */
using Autofac;
using Autofac.Extras.AggregateService;
using Dalrilin.Data.Service;
using Dalrilin.Domain.Repository;
using Dalrilin.Reports;

namespace Dalrilin.Installers
{
    public class ReportInstaller : IInstaller
    {
        public void InstallServices(ContainerBuilder builder)
        {
            builder.RegisterType<AvailableReportsProvider>().As<IReportsRepository>();

            builder.RegisterAggregateService<IWizardPageAggregateService>();
            builder.RegisterAggregateService<IReportHandlerAggregateService>();
            builder.RegisterType<ReportDispatcher>().As<IReportDispatcher>();
        }
    }
}
