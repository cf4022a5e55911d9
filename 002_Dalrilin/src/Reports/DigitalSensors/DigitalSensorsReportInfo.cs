/*
 * Report descriptor for the digital sensors report. It builds three wizard pages: equipments, a
 * filter for name and duration, and a period page with a detailing switch. The pages can be
 * pre-filled from the items the wizard was opened for. For sensor items it looks the sensors up in
 * the database and preselects the equipments they belong to. SetParameters copies the values of
 * the pages into DigitalSensorsReportParameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Internal;
using Dalrilin.Domain.Model;
using Dalrilin.Reports.UI.Pages;
using Dalrilin.Sensors;
using Dalrilin.UI.Controls;

namespace Dalrilin.Reports.DigitalSensors
{
    public class DigitalSensorsReportInfo : GenericReportInfo<DigitalSensorsReportParameters>
    {
        public override string Name
        {
            get { return "Цифровые датчики"; }
        }
        
        public override Guid Guid { get; } = new Guid("933460bd-ea2d-406e-9c53-6f80c15c51d9");
        
        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService)
        {
            return GetParametersPageControls(aggregateService, null, ItemType.None);
        }

        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService, IList<long> itemIds, ItemType itemType)
        {
            var pageControlEquipments = new WizardPageEquipments(aggregateService)
            {
                InteriorPage = true,
                PageTitle = "Выберите объекты"
            };
            // The filter starts with a one-minute minimum duration and shows no mileage field.
            var pageFilter = new WizardPageFilter(aggregateService)
            {
                NameMaskVisible = true,
                DurationVisible = true,
                MinDuration = TimeSpan.FromMinutes(1),
                MileageVisible = false
            };
            var pagePeriod = new WizardPagePeriod(aggregateService);
            // This setting is off by default. SetParameters reads settings index 0 as Detailing,
            // which matches this control as long as it is the only one added.
            pagePeriod.AddSettingsControl("Детализация", false);

            // A null or empty itemIds leaves every page at its defaults. Item types other than
            // Equipment and Sensor are ignored.
            if (itemIds?.Count > 0)
            {
                switch (itemType)
                {
                    case ItemType.Equipment:
                        itemIds.ForEach(id => { pageControlEquipments.EquipmentIDs.Add(id); });
                        break;
                    // The IDs are looked up as sensors, and only DigitalSensor rows are kept. The
                    // ObjectId of each sensor is preselected as an equipment.
                    case ItemType.Sensor:
                        try
                        {
                            using (var dbContext = aggregateService.DbContextFactory.GetContext(true))
                            {
                                var sensorRepository = new Data.Repository.GenericRepository<SensorBase>(dbContext);
                                var sensors = sensorRepository.Query(x => itemIds.Contains(x.SensorId))
                                    .OfType<DigitalSensor>().ToList();
                                sensors.ForEach(s => { pageControlEquipments.EquipmentIDs.Add(s.ObjectId); });
                                // The name mask is filled in only when exactly one sensor was
                                // found, and it uses that sensor's lower-cased name.
                                if (sensors.Count == 1)
                                {
                                    var sensor = sensors.FirstOrDefault();
                                    if (sensor != null)
                                    {
                                        pageFilter.NameMask = sensor.Name.ToLower();
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                        // Any failure while loading sensors is caught and ignored, so the pages
                        // are still returned with whatever equipment IDs were added before the
                        // failure.
                        break;
                }
            }

            return new WizardPageControlBase[] { pageControlEquipments, pageFilter, pagePeriod };
        }

        public override void SetParameters(WizardPageControlBase[] pageControls)
        {
            // All three pages are required, and First throws if any of them is missing. pageFilter
            // is the equipments page, and pageFilter1 is the filter page.
            var pageFilter = pageControls.OfType<WizardPageEquipments>().First();
            var pageFilter1 = pageControls.OfType<WizardPageFilter>().First();
            var pagePeriod = pageControls.OfType<WizardPagePeriod>().First();

            Parameters.EquipmentIds = pageFilter.EquipmentIDs.ToArray();
            Parameters.NameMask = pageFilter1.NameMask;
            Parameters.MinDuration = pageFilter1.MinDuration;
            Parameters.MaxDuration = pageFilter1.MaxDuration;
            Parameters.Detailing = pagePeriod.GetSettingsValue(0);

            // A specified period stores From and Till; any other period keeps only its flags.
            if (pagePeriod.Flags.HasFlag(PeriodFlags.Specified))
            {
                Parameters.Interval = new ReportInterval
                {
                    From = pagePeriod.From,
                    Till = pagePeriod.Till
                };
            }
            else
            {
                Parameters.Interval = new ReportInterval
                {
                    Flags = pagePeriod.Flags
                };
            }
        }
    }
}
