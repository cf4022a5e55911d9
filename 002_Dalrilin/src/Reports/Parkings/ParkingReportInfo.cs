/*
 * Describes the parking report to the wizard. It builds three pages: vehicle choice, minimum
 * duration and zones, and the period with a detailing checkbox. Each page is filled from the
 * current Parameters or from the item ids passed in. SetParameters then reads the finished pages
 * back into Parameters, finding each page by its type.
 */
using System;
using System.Collections.Generic;
using Dalrilin.Domain.Model;
using System.Linq;
using Castle.Core.Internal;
using Dalrilin.Notifications.UI;
using Dalrilin.UI.Controls;
using Dalrilin.Reports.UI.Pages;

namespace Dalrilin.Reports.Parkings
{
    public class ParkingReportInfo : GenericReportInfo<ParkingReportParameters>
    {
        /// <summary>
        /// A new Guid is made on each read, but from a fixed string, so the report's identity never
        /// changes.
        /// </summary>
        public override Guid Guid => new Guid("A001509D-A94F-4A5A-ACDD-D285CF21700B");

        //Стоянки
        public override string Name => "Стоянки";

        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService)
        {
            // With no items passed in, the vehicle page starts empty.
            return GetParametersPageControls(aggregateService, null, ItemType.None);
        }
        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService, IList<long> itemIds, ItemType itemType)
        {

            var pageControlUnits = new WizardPageEquipments(aggregateService)
            {//Выберите объекты
                InteriorPage = true,
                PageTitle = "Выберите объекты"
            };

            // Vehicles passed in, for example the ones chosen in the calling screen, are ticked in
            // advance on the vehicle page.
            if (itemIds != null && itemIds.Count > 0)
                itemIds.ForEach(id =>
                {
                    pageControlUnits.EquipmentIDs.Add(id);
                });


            //Настройки
            var pageControlOptions = new WizardPageStateParameters(aggregateService)
            {
                LimitText = "Минимальная длительность",
                Limit = Parameters.UIDuration,
                MaxLimit = 1440,
                LimitDimensionText = "мин.",

                RelationsEnable = true
            };


            // InsideZone is copied to the page only when zones were saved before. Otherwise the
            // page keeps its own default.
            if (Parameters.ZoneIds != null && Parameters.ZoneIds.Any())
            {
                Parameters.ZoneIds.ToList().ForEach(id =>
                {
                    pageControlOptions.ZoneIds.Add(id);
                });
                pageControlOptions.InsideZone = Parameters.InsideZone;
            }

            // An empty zone list is only allowed when no zones were chosen in advance.
            pageControlOptions.AllowEmptyList = !pageControlOptions.ZoneIds.Any();

            var pageControlSettings = new WizardPagePeriod(aggregateService); //Настройки
            // This adds one checkbox to the period page, unchecked by default. SetParameters reads
            // it back as setting index 0.
            pageControlSettings.AddSettingsControl("Детализация", false);


            return new WizardPageControlBase[]
            {
                pageControlUnits,
                pageControlOptions,
                pageControlSettings
            };

        }

        public override void SetParameters(WizardPageControlBase[] pageControls)
        {
            // First throws if any of the three pages is missing, so the array must include the
            // pages made by GetParametersPageControls.
            var wizardPageEquipments = pageControls.OfType<WizardPageEquipments>().First();
            var wizardPageOptions = pageControls.OfType<WizardPageStateParameters>().First();
            var WizardPageSettings = pageControls.OfType<WizardPagePeriod>().First();


            Parameters.UnitIds = wizardPageEquipments.EquipmentIDs.ToArray();
            // Limit is nullable, and reading Value throws if the page has no limit.
            Parameters.UIDuration = wizardPageOptions.Limit.Value;

            Parameters.ZoneIds = wizardPageOptions.ZoneIds.ToArray();
            Parameters.InsideZone = wizardPageOptions.InsideZone;
            Parameters.Detailing = WizardPageSettings.GetSettingsValue(0); // Детализация

            // A period the user typed in is stored as explicit From and Till. Otherwise only the
            // flags are kept, and ReportInterval works out the times when the report runs.
            if (WizardPageSettings.Flags.HasFlag(PeriodFlags.Specified))
                Parameters.Interval = new ReportInterval { From = WizardPageSettings.From, Till = WizardPageSettings.Till };
            else
                Parameters.Interval = new ReportInterval { Flags = WizardPageSettings.Flags };
        }
    }
}
