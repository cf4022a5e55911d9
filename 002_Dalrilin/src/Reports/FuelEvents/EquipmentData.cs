/*
 * Collects one equipment's fuel operations and tank readings and derives its totals from
 * Operations. Positive volumes count as fills and negative ones as transfers, and registered
 * amounts are compared with fills both by volume and by count.
 */
using System.Collections.Generic;
using System.Linq;
using Dalrilin.Extensions;

namespace Dalrilin.Reports.FuelEvents
{
    public class EquipmentData
    {
        public long EquipmentId { get; set; }

        public string Name { get; set; }

        public string Label { get; set; }

        /// <summary>
        /// The list is getter-only and created empty, so callers add to it rather than replace it.
        /// </summary>
        public List<OperationDetail> Operations { get; } = new List<OperationDetail>();

        public double? TankVolume { get; set; }

        public double? InitialVolume { get; set; }
        public double? FinalVolume { get; set; }

        public double? Consumption { get; set; }

        public double? Filled => (from op in Operations where op.Volume > 0 select op).SumEx(op => op.Volume);
        public double? Registered => Operations.SumEx(op => op.Registered);

        /// <summary>
        /// Missing totals count as zero here, so the difference is always a number even though the
        /// type allows null.
        /// </summary>
        public double? Difference => Filled.GetValueOrDefault() - Registered.GetValueOrDefault();

        public int FilledCount => (from op in Operations where op.Volume > 0 select op).Count();
        public int RegisteredCount => (from op in Operations where op.Registered.HasValue select op).Count();

        public int QuantityDifference => FilledCount - RegisteredCount;

        public double? TransferVolume => (from op in Operations where op.Volume < 0 select op).SumEx(op => op.Volume);
    }
}
