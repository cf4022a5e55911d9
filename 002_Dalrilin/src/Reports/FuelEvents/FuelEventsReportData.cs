/*
 * Fuel-event report payload: the per-equipment results for the interval, a flattened view of all
 * their operations, and a file name fixed at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrilin.Reports.FuelEvents
{
    public class FuelEventsReportData : IReportData
    {
        public string FileName { get; }

        public DateTime From { get; set; }
        public DateTime Till { get; set; }

        public List<EquipmentData> Equipments { get; set; }
        /// <summary>
        /// Builds a new flattened list on every read, so changes to the returned list do not reach
        /// Equipments.
        /// </summary>
        public List<OperationDetail> Operations { get => Equipments.SelectMany(data => data.Operations).ToList(); }

        public FuelEventsReportData(string fileName)
        {
            FileName = fileName;
        }
    }
}
