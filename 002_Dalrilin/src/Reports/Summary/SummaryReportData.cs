/*
 * Carries the settings of a summary report: the template file name, the date range and time-of-day
 * bounds, an optional shift start and end, and the per-equipment data. Only the file name is fixed
 * at construction; the rest is set afterwards.
 */
using System;
using System.Collections.Generic;
using Dalrilin.Domain.Model;

namespace Dalrilin.Reports.Summary
{
    public class SummaryReportData : IReportData
    {
        public string FileName { get; }

        public DateTime From { get; set; }

        public DateTime Till { get; set; }

        public DateTime FromTime { get; set; }

        public DateTime TillTime { get; set; }

        public TimeSpan? StartShift { get; set; }

        public TimeSpan? EndShift { get; set; }

        public List<EquipmentData> Equipments { get; set; }

        public SummaryReportData(string fileName)
        {
            FileName = fileName;
        }
    }
}
