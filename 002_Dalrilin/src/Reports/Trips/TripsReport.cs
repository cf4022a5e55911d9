/*
 * Holds the trips report result: a period and, for each piece of equipment, its list of trips. The
 * equipment totals are computed on each read by summing the trips. The consumption averages on
 * both levels use one formula and return null when nothing was consumed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using IGeometry = NetTopologySuite.Geometries.Geometry;


namespace Dalrilin.Reports.Trips
{
    public class TripsReportData : IReportData
    {
        public String FileName
        {
            get { return "trips"; }
        }

        public DateTime From { get; set; }

        public DateTime Till { get; set; }

        public List<EquipmentData> Equipments { get; set; }
    }

    public class EquipmentData
    {
        public List<Trip> Trips { get; } = new List<Trip>();

        public long EquipmentId { get; set; }
        public string Name { get; set; }
        public string Label { get; set; }


        /// <summary>
        /// Summing seconds as doubles and rebuilding the TimeSpan adds up the trip durations; an
        /// empty list gives zero.
        /// </summary>
        public TimeSpan Duration => TimeSpan.FromSeconds(Trips.Sum(trip => trip.Duration.TotalSeconds));

        public Double Mileage => Trips.Sum(trip => trip.Mileage);

        /// <summary>
        /// Summing nullable values skips the nulls and yields 0 rather than null when the list is
        /// empty or every trip lacks data.
        /// </summary>
        public Double? Consumed => Trips.Sum(trip => trip.Consumed);

        public Double? AvgConsumption
        {
            get
            {
                // The value is read once because Consumed re-sums the trips on every access.
                var consumed = Consumed;

                if (consumed != null && consumed > Double.Epsilon)
                {
                    // Scaling by 100 000 gives litres per 100 km when Mileage is in metres. For
                    // example, 12 L over 150 000 m gives 12 × 100 000 / 150 000 = 8.
                    consumed = consumed * 100 * 1000;
                    return consumed / Mileage;
                }

                // Consumption at or below Double.Epsilon reports no average, and this includes the
                // zero that an empty trip list produces.
                return null;
            }
        }

        public Int32 TripsCount => Trips.Count;
    }

    public class Trip : TripBase
    {
        /// <summary>
        /// Начальное положение
        /// </summary>
        [Browsable(false)]
        public IGeometry InitialPosition { get; set; }
        /// <summary>
        /// Начальое местоположение
        /// </summary>
        public String InitialLocation { get; set; }
        /// <summary>
        /// Конечное положение
        /// </summary>
        [Browsable(false)]
        public IGeometry FinalPosition { get; set; }
        /// <summary>
        /// Конечное местоположение
        /// </summary>
        public String FinalLocation { get; set; }
        /// <summary>
        /// Начальный уровень топлива
        /// </summary>
        public Double? InitialFuelLevel { get; set; }
        /// <summary>
        /// Конечный уровень топлива
        /// </summary>
        public Double? FinalFuelLevel { get; set; }
        /// <summary>
        /// Максимальный уровень топлива
        /// </summary>
        public Double? MaxFuelLevel { get; set; }
        /// <summary>
        /// Минимальный уровень топлива
        /// </summary>
        public Double? MinFuelLevel { get; set; }
        /// <summary>
        /// Израсходовано, л
        /// </summary>
        public Double? Consumed { get; set; }
        /// <summary>
        /// Средний расход, л/100км
        /// </summary>
        public Double? AvgConsumption
        {
            get
            {
                var consumed = Consumed;

                if (consumed != null && consumed > Double.Epsilon)
                {
                    // Applies the same scaling as the equipment total to this trip's own Consumed
                    // and Mileage.
                    consumed = consumed * 100 * 1000;
                    return consumed / Mileage;
                }
                
                return null;
            }
        }
    }
}
