/*
 * Runs samples one at a time through a finite-impulse-response filter. Each call writes the input
 * into the head of the delay line Z and returns the sum of Z times the coefficients, index by
 * index. It then shifts Z one slot toward its end, so the oldest sample falls off. Z carries
 * history between calls, so calls on one instance must feed a single stream in order.
 */
using System;
using System.Linq;

namespace Dalrilin.Sensors
{
    public class FIR
    {
        private double[] _h;

        public double[] Z { get; }

        public FIR()
        {
            _h = new[]
            {
                0.054765259551, 0.0546583088117, 0.0543408767646, 0.0538152457996, 0.0530857427405,
                0.0521593310785, 0.0510419688671, 0.0497463493948, 0.0482833070626, 0.0466648472595,
                0.0449058569844, 0.0430193822459, 0.0410245874456, 0.0389373254534, 0.0367735390207,
                0.0345523850695, 0.0322895752351, 0.03000611967265, 0.02771751058401, 0.02543792441356,
                0.0231854631529, 0.02097250415642, 0.01881694322325, 0.01672960442994, 0.01471985827881,
                0.01280385537198, 0.01098831663707, 0.00928618498918, 0.00770008426542, 0.00622994435473,
                0.00488786363657, 0.0036689217258, 0.002579323736983, 0.001612551442295, 0.000759809733745,
                0.0000422088691881, -0.000559149424265, -0.001039655503104, -0.00141933782668, -0.001735792959393,
                -0.00190617270552, -0.002020786606469, -0.002052340081055, -0.002015172550145, -0.01546047380252
            };
            Z = new double[_h.Length];
        }

        /// <summary>
        /// Z is kept by reference, so the caller's array holds the filter state and sees every
        /// change.
        /// </summary>
        public FIR(double[] h, double[] z)
        {
            if (h == null)
                throw new ArgumentNullException(nameof(h));
            if (z == null)
                throw new ArgumentNullException(nameof(z));
            if (h.Length != z.Length)
                throw new ArgumentException("h.Length != z.Length");

            _h = h;
            Z = z;
        }

        public double Calculate(double input)
        {
            Z[0] = input;
            var sum = Z.Select((t, i) => _h[i] * t).Sum();

            // Runs from the end so each sample is moved before it is overwritten. With h={0.5,0.5}
            // and Z={0,0}, input 2 returns 1 and leaves Z={2,2}; input 4 then sees Z={4,2} and
            // returns 3.
            for (var i = Z.Length - 2; i >= 0; i--)
                Z[i + 1] = Z[i];

            return sum;
        }

        /// <summary>
        /// Same step on caller-owned state with no length check, so z must not be longer than h.
        /// </summary>
        public static double Calculate(double input, double[] z, double[] h)
        {
            z[0] = input;
            var sum = z.Select((t, i) => h[i] * t).Sum();

            for (var i = z.Length - 2; i >= 0; i--)
                z[i + 1] = z[i];

            return sum;
        }
    }
}
