/*
 * Describes one report type for the wizard: its identifier and name, the parameter pages to show
 * (optionally for given items of a type), and the transfer of values between those pages and
 * ParametersBase.
 */
using System;
using System.Collections.Generic;
using Dalrilin.Domain.Model;
using Dalrilin.UI.Controls;

namespace Dalrilin.Reports
{
	public abstract class ReportInfo
    {
        public abstract Guid Guid { get; }
        public abstract string Name { get; }
        public abstract WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService);
        public abstract WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService, IList<long> itemIds, ItemType itemType);
		public abstract void SetParameters(WizardPageControlBase[] pageControls);
		public abstract ParametersBase GetParameters();
    }
}
