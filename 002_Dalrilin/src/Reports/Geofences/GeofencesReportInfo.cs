/*
 * Describes the geofence report to the wizard: its fixed identifier and display name, the pages it
 * shows and how their choices become GeofencesReportParameters. GetParametersPageControls builds
 * vehicle, geofence, filter and period pages and preselects any ids passed in. SetParameters later
 * finds those pages by type and copies their values into Parameters.
 */
using Castle.Core.Internal;
using Dalrilin.Domain.Model;
using Dalrilin.Reports.UI.Pages;
using Dalrilin.UI.Controls;
using Stimulsoft.Controls.Win.DotNetBar;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Dalrilin.Reports.Geofences
{
    public class GeofencesReportInfo : GenericReportInfo<GeofencesReportParameters>
    {
        /// <summary>
        /// A new Guid is built from the same string on each access, so the value never changes.
        /// </summary>
        public override Guid Guid => new Guid("7FC384B7-C9FF-45E5-8939-CED8BAF7DBEC");

        public override string Name => "Геозоны";

        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService)
        {
            // Builds the pages with nothing preselected.
            return GetParametersPageControls(aggregateService, null, ItemType.None);
        }

        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService, IList<long> itemIds, ItemType itemType)
        {
            var pageControlEquipments = new WizardPageEquipments(aggregateService)
            {
                InteriorPage = true,
                PageTitle = "Выберите объекты"
            };

            var pageControlZones = new WizardPageGeofences(aggregateService)
            {
                PageTitle = "Выберите геозоны",
                InteriorPage = true,
                AllowEmptyList = false,
                RelationsEnable = false,
                HelpButtonVisible = eWizardButtonState.True
            };

            if (itemIds != null)
            {
                // Each id goes to the vehicle or geofence page according to itemType. Ids of any
                // other type are ignored.
                if (itemIds.Count > 0)
                {
                    itemIds.ForEach(id =>
                    {
                        switch (itemType)
                        {
                            case ItemType.Equipment:
                                pageControlEquipments.EquipmentIDs.Add(id);
                                break;
                            case ItemType.Geofence:
                                pageControlZones.GeofenceIDs.Add(id);
                                break;
                        }
                    });
                }
            }

            // Duration limits are shown with a one-minute default minimum, and the mileage fields
            // are hidden.
            var pageControlFilter = new WizardPageFilter(aggregateService)
            {
                DurationVisible = true,
                MinDuration = TimeSpan.FromMinutes(1),
                MileageVisible = false
            };

            var pageControlPeriod = new WizardPagePeriod(aggregateService);
            // Adds the first settings entry, default false. SetParameters reads it by index 0 into
            // Detailing.
            pageControlPeriod.AddSettingsControl("Детализация", false);

            // When opened from geofences, the geofence page comes first. The other three pages
            // keep the same order.
            switch (itemType)
            {
                case ItemType.Geofence:
                    return new WizardPageControlBase[] { pageControlZones, pageControlEquipments, pageControlFilter, pageControlPeriod };
                default:
                    return new WizardPageControlBase[] { pageControlEquipments, pageControlZones, pageControlFilter, pageControlPeriod };
            }
        }

        public override void SetParameters(WizardPageControlBase[] pageControls)
        {
            // Pages are found by type, so their order does not matter. First throws if one of the
            // four is missing.
            var pageControlEquipments = pageControls.OfType<WizardPageEquipments>().First();
            var pageControlZones = pageControls.OfType<WizardPageGeofences>().First();
            var pageControlFilter = pageControls.OfType<WizardPageFilter>().First();
            var pageControlPeriod = pageControls.OfType<WizardPagePeriod>().First();

            Parameters.EquipmentIds = pageControlEquipments.EquipmentIDs.ToArray();
            Parameters.ZoneIds = pageControlZones.GeofenceIDs.ToArray();

            Parameters.MinDuration = pageControlFilter.MinDuration;
            Parameters.MaxDuration = pageControlFilter.MaxDuration;
            Parameters.MinMileage = pageControlFilter.MinMileage;
            Parameters.MaxMileage = pageControlFilter.MaxMileage;

            Parameters.Detailing = pageControlPeriod.GetSettingsValue(0);

            // An explicit range stores From and Till. Otherwise only the flags are kept, and the
            // handler gets times from GetFromTime and GetTillTime.
            if (pageControlPeriod.Flags.HasFlag(PeriodFlags.Specified))
            {
                Parameters.Interval = new ReportInterval
                {
                    From = pageControlPeriod.From,
                    Till = pageControlPeriod.Till
                };
            }
            else
            {
                Parameters.Interval = new ReportInterval
                {
                    Flags = pageControlPeriod.Flags
                };
            }
        }
    }
}
