/*
 * Describes the reefer temperature report to the wizard. It builds three pages: vehicle choice, a
 * duration filter, and the period with a detailing checkbox. SetParameters then reads the finished
 * pages back into ReeferTemperatureParameters, finding each page by its type.
 */
using Castle.Core.Internal;
using Dalrilin.Domain.Model;
using Dalrilin.Reports.UI.Pages;
using Dalrilin.UI.Controls;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrilin.Reports.ReeferTemperature
{
    public class ReeferTemperatureReportInfo : GenericReportInfo<ReeferTemperatureParameters>
    {
        /// <summary>
        /// The Guid is made once and stays fixed, and it identifies this report.
        /// </summary>
        public override Guid Guid { get; } = new Guid("6da16027-be37-4eb1-9293-ece5174e5022");
        public override string Name => "Температура рефрижератора";

        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService)
        {
            // With no items passed in, the vehicle page starts empty.
            return GetParametersPageControls(aggregateService, null, ItemType.None);
        }
        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService, IList<long> itemIds, ItemType itemType)
        {

            var pageControlEquipments = new WizardPageEquipments(aggregateService)
            {//Выберите объекты
                InteriorPage = true,
                PageTitle = "Выберите объекты"
            };

            // Vehicles passed in from the calling screen are ticked in advance on the vehicle
            // page.
            if (itemIds != null && itemIds.Count > 0)
                itemIds.ForEach(id => {
                    pageControlEquipments.EquipmentIDs.Add(id);
                });

            // Only the duration filter is shown, starting at a 60-minute minimum. The mileage
            // setting is hidden, and MaxDuration is left at the page's default.
            var pageControlOptions = new WizardPageFilter(aggregateService)
            {
                DurationVisible = true,
                MinDuration = TimeSpan.FromMinutes(60),

                MileageVisible = false,
                MinMileage = 1
            };

            var pageControlSettings = new WizardPagePeriod(aggregateService); //Настройки
            // One detailing checkbox, unchecked by default, is read back as setting index 0.
            pageControlSettings.AddSettingsControl("Детализация", false);


            return new WizardPageControlBase[]
            {
                pageControlEquipments,
                pageControlOptions,
                pageControlSettings
            };

        }

        public override void SetParameters(WizardPageControlBase[] pageControls)
        {
            // First throws if any of the three pages is missing from the array.
            var wizardPageEquipments = pageControls.OfType<WizardPageEquipments>().First();
            var wizardPageFilter = pageControls.OfType<WizardPageFilter>().First();
            var WizardPageSettings = pageControls.OfType<WizardPagePeriod>().First();


            Parameters.EquipmentIds = wizardPageEquipments.EquipmentIDs.ToArray();
            // Both durations are nullable and are copied as they are, so a filter that was left
            // empty stays null in the parameters.
            Parameters.MinDuration = wizardPageFilter.MinDuration;
            Parameters.MaxDuration = wizardPageFilter.MaxDuration;
            Parameters.Detailing = WizardPageSettings.GetSettingsValue(0); // Детализация

            // A period the user typed in becomes explicit From and Till. Otherwise only the flags
            // are stored, and the times are worked out when the report runs.
            if (WizardPageSettings.Flags.HasFlag(PeriodFlags.Specified))
                Parameters.Interval = new ReportInterval { From = WizardPageSettings.From, Till = WizardPageSettings.Till };
            else
                Parameters.Interval = new ReportInterval { Flags = WizardPageSettings.Flags };
        }
    }
}
