/*
 * Describes the trips report to the wizard. It offers a unit selection page, optionally
 * preselected with the given ids, and a period page. It then copies the user's choices into
 * TripsReportParameters. The fixed Guid identifies the report.
 */
using System;
using System.Linq;
using Castle.Core.Internal;
using Dalrilin.Domain.Model;
using Dalrilin.Reports.UI.Pages;
using Dalrilin.UI.Controls;
using Range = Dalrilin.Domain.Model.Range<System.DateTime>;

namespace Dalrilin.Reports.Trips
{
	public class TripsReportInfo : GenericReportInfo<TripsReportParameters>
	{
		public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService)
		{
			return this.GetParametersPageControls(aggregateService, null, ItemType.None);
		}

		public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService,
			System.Collections.Generic.IList<long> itemIds, ItemType itemType)
		{
			var pageControlEquipments = new WizardPageEquipments(aggregateService)
			{
				InteriorPage = true,
				PageTitle = "Выберите объекты"
			};

			if (itemIds != null && itemIds.Count > 0)
			{
				itemIds.ForEach(id => pageControlEquipments.EquipmentIDs.Add(id));
			}

			var pagePeriod = new WizardPagePeriod(aggregateService);
			return new WizardPageControlBase[]
			{
				pageControlEquipments,
				pagePeriod
			};
		}

		public override void SetParameters(WizardPageControlBase[] pageControls)
		{
			// Takes the first page of each type, matching the pages built by
			// GetParametersPageControls.
			var equipments = pageControls.OfType<WizardPageEquipments>().First();
			var period = pageControls.OfType<WizardPagePeriod>().First();
			this.Parameters.EquipmentIds = equipments.EquipmentIDs.ToArray();

			// A specified period stores From and Till. Otherwise only the flags are stored, and
			// the interval is resolved from them.
			if (period.Flags.HasFlag(PeriodFlags.Specified))
			{
				this.Parameters.Interval = new ReportInterval
				{
					From = period.From,
					Till = period.Till
				};
			}
			else
			{
				this.Parameters.Interval = new ReportInterval
				{
					Flags = period.Flags
				};
			}
		}

		public override string Name
		{
			get { return "Поездки"; }
		}

		public override Guid Guid { get; } = new Guid("C11BCBAE-5437-4ACC-A229-71D64E8D12AC");
	}
}
