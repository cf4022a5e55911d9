using System;

namespace Dalrilin.Domain.Model
{
    /// <summary>
    /// Bit flags in a byte, so at most eight features can be defined.
    /// </summary>
    [Flags]
    public enum FuelCardFeatures : byte
    {
        None = 0,
        /// <summary>
        /// Считывает ключи из mifare 1k, в 2 блоке
        /// </summary>
        DualId = 1 << 0,
    }
}
