/*
 * Holds one sensor's activations. Count, total duration and mileage are derived from States on
 * each read.
 */
using System.Collections.Generic;
using System.Linq;
using Dalrilin.Extensions;
using System;

namespace Dalrilin.Reports.DigitalSensors
{
    public class SensorData
    {
        public int SensorId { get; set; }

        public string SensorName { get; set; }

        public int ActivationsCount => this.States.Count;

        public TimeSpan Duration
        {
            get
            {
                // The nullable cast and the ?? fallback give TimeSpan.Zero for an empty list.
                // States of 5 and 10 minutes give 15 minutes.
                return this.States.Sum(state => (TimeSpan?) state.Duration) ?? TimeSpan.Zero;
            }
        }

        public double Mileage => this.States.Sum(state => state.Mileage);
        
        public List<State> States { get; set; } = new List<State>();
    }
}
