/*
 * Converts raw readings into measured values by linear interpolation between calibration points.
 * The interpolation is built on the first GetValue call and then reused.
 */
using MathNet.Numerics.Interpolation;
using System.Collections.Generic;
using System.Linq;

namespace Dalrilin.Sensors
{
    public class Calibration : List<CalibrationPoint>
    {
        private IInterpolation _interpolation;

        /// <summary>
        ///     Получить значение по входному напряжению.
        /// </summary>
        /// <param name="rawValue">напряжение</param>
        /// <returns>значение измеряемой величины</returns>
        public double GetValue(double rawValue)
        {
            if (_interpolation == null)
                BuildSpline();

            // With fewer than two points there is no interpolation, and the raw value is returned
            // unchanged.
            return _interpolation != null ? _interpolation.Interpolate(rawValue) : rawValue;
        }

        private void BuildSpline()
        {
            _interpolation = null;

            if (Count >= 2)
            {
                // Two extra points are added, one unit below the lowest and one above the highest
                // raw value, each repeating its neighbour's value, so the outermost segments are
                // flat.
                var nOfPoints = Count + 2;
                var x = new double[nOfPoints];
                var y = new double[nOfPoints];

                for (var i = 0; i < Count; i++)
                {
                    x[i] = this[i].RawValue;
                    y[i] = this[i].Value;
                }

                var sortedPoints = this.OrderBy(p => p.RawValue).ToArray();
                x[nOfPoints - 2] = sortedPoints.First().RawValue - 1.0;
                y[nOfPoints - 2] = sortedPoints.First().Value;
                x[nOfPoints - 1] = sortedPoints.Last().RawValue + 1.0;
                y[nOfPoints - 1] = sortedPoints.Last().Value;
                _interpolation = MathNet.Numerics.Interpolate.Linear(x, y);
            }
        }
    }
}
