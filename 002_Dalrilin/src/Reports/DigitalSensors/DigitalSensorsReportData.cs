/*
 * Is the result of the digital sensor report. FileName is fixed at construction, and the handler
 * picks the detailed or summary name.
 */
using System;
using System.Collections.Generic;

namespace Dalrilin.Reports.DigitalSensors
{
    public class DigitalSensorsReportData : IReportData
    {
        public string FileName { get; }

        public DateTime From { get; set; }

        public DateTime Till { get; set; }

        public List<EquipmentData> Equipments { get; set; }

        public DigitalSensorsReportData(string fileName)
        {
            FileName = fileName;
        }
    }
}
