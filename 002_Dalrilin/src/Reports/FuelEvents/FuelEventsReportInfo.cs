/*
 * Registers the fuel-events report and builds its wizard pages. When the report is opened on
 * sensors, it shows only a period page whose Tag carries the sensor ids. Otherwise it shows an
 * equipment picker, preselected when opened on equipment, plus a period page with two settings.
 * SetParameters reads whichever pages exist back into Parameters, so the page layouts and the
 * order of the settings must match what it expects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Internal;
using Dalrilin.Domain.Model;
using Dalrilin.Reports.UI.Pages;
using Dalrilin.UI.Controls;

namespace Dalrilin.Reports.FuelEvents
{
    public class FuelEventsReportInfo : GenericReportInfo<FuelEventsReportParameters>
    {
        public override Guid Guid => new Guid("710E7262-AA0C-4AF2-B7D5-87EE4323884B");

        public override string Name => "Заправки и сливы";

        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService)
        {
            // Without a context item, the general layout with the equipment picker is built.
            return GetParametersPageControls(aggregateService, null, ItemType.None);
        }

        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService, IList<long> itemIds, ItemType itemType)
        {
            if (itemType == ItemType.Sensor && itemIds != null && itemIds.Count > 0)
            {
                var period = new WizardPagePeriod(aggregateService)
                {
                    Tag = itemIds,
                };

                return new WizardPageControlBase[] { period };
            }
            else
            {
                var pageControlEquipments = new WizardPageEquipments(aggregateService)
                {
                    InteriorPage = true,
                    PageTitle = "Выберите объекты"
                };

                if (itemType == ItemType.Equipment && itemIds != null && itemIds.Count > 0)
                {
                    itemIds.ForEach(id => pageControlEquipments.EquipmentIDs.Add(id));
                }

                var period = new WizardPagePeriod(aggregateService);
                // Settings order matters: SetParameters reads index 0 as Detailing and index 1 as
                // TankReport.
                period.AddSettingsControl("Детализация", false);
                period.AddSettingsControl("Отчет по цистерне", false);

                return new WizardPageControlBase[] { pageControlEquipments, period };
            }
        }

        public override void SetParameters(WizardPageControlBase[] pageControls)
        {
            var pageControlEquipments = pageControls.OfType<WizardPageEquipments>().FirstOrDefault();
            // First throws if no period page is present; both layouts include one.
            var pageControlPeriod = pageControls.OfType<WizardPagePeriod>().First();

            if (pageControlEquipments != null)
            {
                Parameters.EquipmentIds = pageControlEquipments.EquipmentIDs.ToArray();
            }
            else if (pageControlPeriod.Tag is IList<long> sensorIds)
            {
                // Only the first selected sensor is reported.
                Parameters.SensorId = sensorIds.FirstOrDefault();
            }

            Parameters.Detailing = pageControlPeriod.GetSettingsValue(0);
            Parameters.TankReport = pageControlPeriod.GetSettingsValue(1);

            // A specified period keeps explicit From and Till values; otherwise only the period
            // flags are carried in the interval.
            if (pageControlPeriod.Flags.HasFlag(PeriodFlags.Specified))
            {
                Parameters.Interval = new ReportInterval { From = pageControlPeriod.From, Till = pageControlPeriod.Till };
            }
            else
            {
                Parameters.Interval = new ReportInterval { Flags = pageControlPeriod.Flags };
            }
        }
    }
}
