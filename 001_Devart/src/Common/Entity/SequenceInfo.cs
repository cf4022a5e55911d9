/*
 * Stores the settings of a sequence as plain values: a start, a step, a cycle flag and two
 * optional bounds. Nothing is checked here, so a zero step or a minimum above the maximum is kept
 * as given. Instances come from Create. Until the setters run, the start and step are 0, cycling
 * is off and both bounds are null.
 */
using System;

namespace Devart.Common.Entity
{
    internal class SequenceInfo : OptionsBase2
    {
        private long startValue;
        /// <summary>
        /// The step is an int while the start and bounds are long, so a step outside the int range
        /// cannot be stored.
        /// </summary>
        private int increment;
        private bool isCycled;
        private long? minValue;
        private long? maxValue;

        protected SequenceInfo()
        {
        }

        [Obsolete("Do not use this constructor explicitly. Use DbObjectFactory for creating an instance of this class.")]
        public static SequenceInfo Create()
        {
            return new SequenceInfo();
        }

        public long StartValue()
        {
            return startValue;
        }

        public void SetStartValue(long value)
        {
            startValue = value;
        }

        public int Increment()
        {
            return increment;
        }

        public void SetIncrement(int value)
        {
            increment = value;
        }

        public bool IsCycled()
        {
            return isCycled;
        }

        public void SetIsCycled(bool value)
        {
            isCycled = value;
        }

        public long? MinValue()
        {
            return minValue;
        }

        public void SetMinValue(long? value)
        {
            minValue = value;
        }

        public long? MaxValue()
        {
            return maxValue;
        }

        public void SetMaxValue(long? value)
        {
            maxValue = value;
        }
    }
}
