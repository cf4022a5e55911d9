/*
 * Common base for the deprecated reports: it keeps the repository service, the requested object
 * ids and the period, and renders a Stimulsoft template bound to the derived instance. Derived
 * classes gather their data into public properties first and then call GetReport here. GetReport
 * loads report_templates/<FileName>.mrt, registers the object under the name ReportData and
 * renders it.
 */
using Dalrilin.Domain.Repository;
using Stimulsoft.Base;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace Dalrilin.Reports.Deprecated
{
    public abstract class ReportBase
    {
        #region Static ctor
        /// <summary>
        /// Runs once before the first report is created and sets process-wide Stimulsoft options
        /// shared by all reports; property processing follows the Browsable attribute, which the
        /// [Browsable(false)] marks on the data classes act on.
        /// </summary>
        static ReportBase()
        {
            StiLicense.Key = "YOUR_STIMULSOFT_LICENSE_KEY";

            StiOptions.Dictionary.BusinessObjects.ColumnsSynchronizationMode = StiColumnsSynchronizationMode.RemoveAbsentColumns;
            StiOptions.Dictionary.BusinessObjects.MaxLevel = 4;
            StiOptions.Dictionary.BusinessObjects.AllowUseFields = false;
            StiOptions.Dictionary.BusinessObjects.PropertiesProcessingType = StiPropertiesProcessingType.Browsable;
            StiOptions.Dictionary.UseNullableDateTime = false;
            StiOptions.Dictionary.UseNullableTimeSpan = false;
            StiOptions.Appearance.ShowFormsHelp = false;
        }
        #endregion // Static ctor

        #region Private fields
        protected ReportParametersBase _parameters;

        protected System.DateTime _from;

        protected System.DateTime _till;

        /// <summary>
        /// Ids of the drivers or vehicles a derived report iterates; left null when the parameters
        /// constructor is used.
        /// </summary>
        protected List<int> _objects;
        #endregion // Private fields

        #region Properties
        protected abstract string FileName { get; }

        [Localizable(true)]
        public string Name { get; set; }

        public virtual DateTime FromTime => _from;

        public virtual DateTime ToTime => _till;

        protected string ProductionReportFile => Path.Combine("report_templates", Path.ChangeExtension(FileName, "mrt"));

        protected string DevelopmentReportFile => Path.Combine(@"..\..\report_templates", Path.ChangeExtension(FileName, "mrt"));

        public const int CommandTimeout = 300;

        public const int DegreeOfParallelism = 8;

        protected IReportHandlerAggregateService AggregateService;
        #endregion // Properties

        #region Constructor
        protected ReportBase(IReportHandlerAggregateService aggregateService, ReportParametersBase parameters)
        {
            AggregateService = aggregateService;
            _parameters = parameters;
        }

        /// <summary>
        /// Leaves _from and _till at default(DateTime); only the four-argument constructor sets the
        /// period.
        /// </summary>
        protected ReportBase(IReportHandlerAggregateService aggregateService, List<int> objects)
        {
            AggregateService = aggregateService;
            _objects = objects;
        }

        protected ReportBase(IReportHandlerAggregateService aggregateService, List<int> objects, DateTime from, DateTime till)
            : this(aggregateService, objects)
        {
            _from = from;
            // An end in the future is clamped to now cut to whole seconds, so 14:05:30.750 becomes
            // 14:05:30; an end in the past is kept as given.
            _till = till > DateTime.Now ? DateTime.Now.Date.AddSeconds((int)(DateTime.Now - DateTime.Now.Date).TotalSeconds) : till;
        }

        #endregion // Constructor        

        #region Public methods
        public virtual StiReport GetReport(string connectionString)
        {
            StiReport report = new StiReport();
            // The path is relative, so it resolves against the process's current directory.
            report.Load(ProductionReportFile);

            // Registering this instance lets the template read the derived class's public
            // properties, such as Objects.
            report.RegData(@"ReportData", this);
            report.Render(false);

            return report;
        }
        #endregion // Public methods

        #region Overrides
        public override string ToString()
        {
            return Name;
        }
        #endregion // Overrides
    }
}
