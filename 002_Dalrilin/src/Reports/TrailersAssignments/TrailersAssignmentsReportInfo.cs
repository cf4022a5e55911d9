using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Internal;
using Dalrilin.Reports.UI.Pages;
using Dalrilin.UI.Controls;
using ItemType = Dalrilin.Domain.Model.ItemType;

namespace Dalrilin.Reports.TrailersAssignments
{
	/// <summary>
	/// Информация по отчету "Регистрации прицепов".
	/// </summary>
	public class TrailersAssignmentsReportInfo : GenericReportInfo<TrailersAssignmentsReportParameters>
	{
        public override Guid Guid
        {
            // The same identifier is returned on every call and marks this report type.
            get { return new Guid("29CCBD04-D406-4B23-B927-731454609D1B"); }
        }

        public override string Name
        {
            get { return "Регистрации прицепов"; }
        }

        /// <summary>
        /// Возвращает локальный порядок отображения страниц мастера настройки параметров отчета (при отсутствии itemIds и itemType)
        /// </summary>
        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService)
        {
            // Used when no objects are preselected.
            return GetParametersPageControls(aggregateService, null, ItemType.None);
        }

        /// <summary>
        /// Возвращает локальный порядок отображения страниц мастера настройки параметров отчета
        /// </summary>
        /// <param name="itemIds">Идентификаторы объектов для отображения в мастере настройки</param>
        /// <param name="itemType">Тип объектов для отображения в мастере настройки</param>
        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService, IList<long> itemIds, ItemType itemType)
        {
            var pageControlUnits = new WizardPageEquipments(aggregateService)
            {
                InteriorPage = true,
                PageTitle = "Выберите объекты"
            };
            // Preselects the given vehicles; null or an empty list leaves the selection empty.
            if (itemIds != null && itemIds.Count > 0)
            {
                itemIds.ForEach(id => pageControlUnits.EquipmentIDs.Add(id));
            }

            var pagePeriod = new WizardPagePeriod(aggregateService);

            // Vehicles page first, then period. SetParameters finds the pages by type, not by
            // position.
            return new WizardPageControlBase[] { pageControlUnits, pagePeriod };
        }

        /// <summary>
        /// Устанавливает параметры отчета, исходя из настроек пользователя.
        /// </summary>
        /// <param name="pageControls">Контролы страниц мастера настройки.</param>
        public override void SetParameters(WizardPageControlBase[] pageControls)
        {
            // First throws if either page is missing from the array.
            var pageUnits = pageControls.OfType<WizardPageEquipments>().First();
            var pagePeriod = pageControls.OfType<WizardPagePeriod>().First();
            Parameters.UnitIds = pageUnits.EquipmentIDs.ToArray();
            // Explicit bounds are stored only for a specified period. Otherwise only the flags are
            // kept, and the handler gets the bounds through GetFromTime and GetTillTime.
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
                Parameters.Interval =
                    new ReportInterval
                    {
                        Flags = pagePeriod.Flags
                    };
            }
        }
	}
}
