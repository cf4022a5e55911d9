/*
 * Holds the result model of a boat bunkering report. Each boat has a list of fuel operations: a
 * positive volume is a fill and a negative one is a transfer. The boat's totals and its
 * fill-versus-registered differences are computed from that list each time they are read. The
 * parameters class carries the chosen ship ids and the interval.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;

namespace Dalrilin.Reports.WelriZo.Boat.BoatBunkering
{
    public class BunkeringReportData : IReportData
    {
        public string FileName => "boat_bunkering";

        public DateTime From { get; set; }

        public DateTime Till { get; set; }

        public List<BoatData> Boats { get; set; }

        public class BoatData
        {
            public int BoatId { get; set; }

            public string Name { get; set; }


            public double? TankVolume { get; set; }

            public double? InitialVolume { get; set; }

            public double? FinalVolume { get; set; }

            public double? Consumption { get; set; }


            /// <summary>
            /// Sums only positive volumes; an operation with a null Volume is skipped because the
            /// lifted comparison is false.
            /// </summary>
            public double? Filled => Operations
                .Where(op => op.Volume > 0)
                .SumEx(op => op.Volume);

            public double? Registered => Operations.SumEx(op => op.Registered);

            /// <summary>
            /// Null sums count as zero here, so Filled 1000 with nothing registered gives a
            /// difference of 1000.
            /// </summary>
            public double? Difference => Filled.GetValueOrDefault() - Registered.GetValueOrDefault();

            public int FilledCount => Operations.Count(op => op.Volume > 0);

            public int RegisteredCount => Operations.Count(op => op.Registered != null);

            /// <summary>
            /// Example: three fills and two registered values give 1.
            /// </summary>
            public int QuantityDifference => FilledCount - RegisteredCount;

            public double? TransferVolume => Operations
                .Where(op => op.Volume < 0)
                .SumEx(op => op.Volume);


            public List<Operation> Operations { get; } = new List<Operation>();
        }

        public class Operation
        {
            public double? TankVolume { get; set; }

            public DateTime Beginning { get; set; }

            public DateTime End { get; set; }

            [Browsable(false)]
            public Range<DateTime> Range => new Range<DateTime>(Beginning, End);

            public double? InitialVolume { get; set; }

            public double? FinalVolume { get; set; }

            public double? Volume { get; set; }

            public double? Registered { get; set; }


            public double? Difference => Volume.GetValueOrDefault() - Registered.GetValueOrDefault();

            /// <summary>
            /// Gives the difference as a percent of tank capacity: Volume 500, Registered 480 and
            /// TankVolume 10000 give 20 * 100 / 10000 = 0.2. Transfers and unregistered operations
            /// give null, and a null TankVolume also makes the result null.
            /// </summary>
            public double? Error
            {
                get
                {
                    if (Volume < 0)
                        return null;

                    if (Registered == null)
                        return null;

                    return (Difference * 100) / TankVolume;
                }
            }
        }
    }

    public class BoatBunkeringReportParameters : ParametersBase
    {
        public long[] ShipIds { get; set; }

        public ReportInterval Interval { get; set; }
    }
}
