/*
 * Loads the .mrt template named after the data's FileName from the report_templates folder. It
 * registers the data as the business object ReportData and synchronizes the dictionary, then opens
 * the designer or renders the report. The static constructor sets library options once, before any
 * report is built.
 */
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using System.IO;

namespace Dalrilin.Reports
{
    public class ReportRenderer : IReportRenderer
    {
        static ReportRenderer()
        {
            // Business object properties are filtered by the Browsable attribute, so members
            // marked Browsable(false), such as Operation.Range, stay out of templates.
            StiOptions.Dictionary.BusinessObjects.PropertiesProcessingType = StiPropertiesProcessingType.Browsable;
            Stimulsoft.Base.StiLicense.Key = "YOUR_STIMULSOFT_LICENSE_KEY";
        }

        /// <summary>
        /// Sets how deep nested business object properties are synchronized.
        /// </summary>
        private int _maxLevel = 3;
        private string _reportDir = "report_templates";

        public void Design(IReportData data, bool clearDs = false)
        {
            var rep = new StiReport();
            var fullName = Path.Combine(_reportDir, Path.ChangeExtension(data.FileName, ".mrt"));
            // Without a template file, the designer opens on an empty report. The clearDs option
            // drops the loaded data definitions so they are rebuilt from the registered object.
            if (File.Exists(fullName))
            {
                rep.Load(fullName);
                if (clearDs)
                {
                    rep.Dictionary.DataSources.Clear();
                    rep.Dictionary.DataStore.Clear();
                    rep.Dictionary.BusinessObjects.Clear();
                }
            }
            rep.RegBusinessObject("ReportData", data);
            rep.Dictionary.SynchronizeBusinessObjects(_maxLevel);
            rep.Dictionary.Synchronize();
            rep.Design();
        }

        public StiReport Render(IReportData data)
        {
            var rep = new StiReport();
            var fullName = Path.Combine(_reportDir, Path.ChangeExtension(data.FileName, ".mrt"));
            rep.Load(fullName);
            rep.RegBusinessObject("ReportData", data);
            rep.Dictionary.SynchronizeBusinessObjects(_maxLevel);
            rep.Dictionary.Synchronize();
            rep.Dictionary.Synchronize();
            // Renders without a progress window and returns the rendered report to the caller.
            rep.Render(false);
            return rep;
        }
    }
}
