/*
 * Models the bunkering report: for each ship, a list of pumping operations plus ship-level figures
 * derived from it on every read. Start and end levels come from the earliest- and latest-started
 * operations. Quantities, crew-reported quantities and their differences are summed across
 * operations through SumEx, with volume and weight handled side by side.
 */
namespace Dalrilin.Reports.WelriZo.Cargo.Bunkering
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Dalrilin.Domain.Model;
    using Dalrilin.Extensions;

    public class BunkeringReportData : IReportData
    {
        public string FileName => @"ship_bunkering";

        public DateTime From { get; set; }

        public DateTime Till { get; set; }

        /// <summary>
        /// Unlike the auxiliary engine report, this list has no initializer and stays null until
        /// assigned.
        /// </summary>
        public List<ShipData> Ships { get; set; }

        public class ShipData
        {
            public int ShipId { get; set; }

            public string Name { get; set; }

            public string VolumeMetrics { get; set; }

            /// <summary>
            /// OrderBy is stable, so among equal start times the first operation added wins here
            /// and the last one added wins in FinalVolume; with no operations the result is null.
            /// Starts of 08:00 (initial 100) and 14:00 (final 220) give 100 and 220.
            /// </summary>
            public double? InitialVolume => Operations.OrderBy(op => op.PumpingStarted).FirstOrDefault()?.InitialVolume;

            public double? FinalVolume => Operations.OrderBy(op => op.PumpingStarted).LastOrDefault()?.FinalVolume;

            /// <summary>
            /// Only positive quantities are summed; zero or negative operations are left out, while
            /// the crew-report and difference totals take every operation.
            /// </summary>
            public double? VolumeQuantity
                => Operations.Where(op => op.VolumeQuantity > 0).SumEx(op => (double?)op.VolumeQuantity);

            public double? VolumeQuantityAsPerCrewReport => Operations.SumEx(op => op.VolumeQuantityAsPerCrewReport);

            public double? VolumeDifference => Operations.SumEx(op => op.VolumeDifference);

            public string WeightMetrics { get; set; }

            public double? InitialWeight => Operations.OrderBy(op => op.PumpingStarted).FirstOrDefault()?.InitialWeight;

            public double? FinalWeight => Operations.OrderBy(op => op.PumpingStarted).LastOrDefault()?.FinalWeight;

            /// <summary>
            /// A null weight fails the &gt; 0 test, so operations without a weight quantity are
            /// excluded.
            /// </summary>
            public double? WeightQuantity
                => Operations.Where(op => op.WeightQuantity > 0).SumEx(op => op.WeightQuantity);

            public double? WeightQuantityAsPerCrewReport => Operations.SumEx(op => op.WeightQuantityAsPerCrewReport);

            public double? WeightDifference => Operations.SumEx(op => op.WeightDifference);
            
            public List<Operation> Operations { get; } = new List<Operation>();
        }

        public class Operation
        {
            public DateTime PumpingStarted { get; set; }

            public DateTime PumpingFinished { get; set; }

            public Range<DateTime> Range => new Range<DateTime>(PumpingStarted, PumpingFinished);

            public double InitialVolume { get; set; }

            public double FinalVolume { get; set; }

            public double VolumeQuantity { get; set; }

            public double? VolumeQuantityAsPerCrewReport { get; set; }
            
            /// <summary>
            /// Null when the crew gave no figure; a pumped 50 against a reported 48 gives 2.
            /// </summary>
            public double? VolumeDifference 
                => VolumeQuantityAsPerCrewReport.HasValue ? VolumeQuantity - VolumeQuantityAsPerCrewReport : null;
            
            public double? InitialWeight { get; set; }

            public double? FinalWeight { get; set; }

            public double? WeightQuantity { get; set; }

            public double? WeightQuantityAsPerCrewReport { get; set; }

            /// <summary>
            /// Needs both weights; if either is missing the result is null.
            /// </summary>
            public double? WeightDifference
                => WeightQuantity.HasValue && WeightQuantityAsPerCrewReport.HasValue ? WeightQuantity - WeightQuantityAsPerCrewReport : null;
        }
    }
}
