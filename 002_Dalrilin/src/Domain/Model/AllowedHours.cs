using System;

namespace Dalrilin.Domain.Model
{
    /// <summary>
    /// One bit per hour of the day, 24 bits in all, so the values fit in an int.
    /// </summary>
    [Flags]
    public enum AllowedHours
    {
        /// <summary>
        /// No bit set means no hour is allowed.
        /// </summary>
        None = 0,

        /// <summary>
        /// С 0:00 до 1:00
        /// </summary>
        H00 = 1,

        /// <summary>
        /// С 1:00 до 2:00
        /// </summary>
        H01 = 2,

        /// <summary>
        /// С 2:00 до 3:00
        /// </summary>
        H02 = 4,

        /// <summary>
        /// С 3:00 до 4:00
        /// </summary>
        H03 = 8,

        /// <summary>
        /// С 4:00 до 5:00
        /// </summary>
        H04 = 16,

        /// <summary>
        /// С 5:00 до 6:00
        /// </summary>
        H05 = 32,

        /// <summary>
        /// С 6:00 до 7:00
        /// </summary>
        H06 = 64,

        /// <summary>
        /// С 7:00 до 8:00
        /// </summary>
        H07 = 128,

        /// <summary>
        /// С 8:00 до 9:00
        /// </summary>
        H08 = 256,

        /// <summary>
        /// С 9:00 до 10:00
        /// </summary>
        H09 = 512,

        /// <summary>
        /// С 10:00 до 11:00
        /// </summary>
        H10 = 1024,

        /// <summary>
        /// С 11:00 до 12:00
        /// </summary>
        H11 = 2048,

        /// <summary>
        /// С 12:00 до 13:00
        /// </summary>
        H12 = 4096,

        /// <summary>
        /// С 13:00 до 14:00
        /// </summary>
        H13 = 8192,

        /// <summary>
        /// С 14:00 до 15:00
        /// </summary>
        H14 = 16384,

        /// <summary>
        /// С 15:00 до 16:00
        /// </summary>
        H15 = 32768,

        /// <summary>
        /// С 16:00 до 17:00
        /// </summary>
        H16 = 65536,

        /// <summary>
        /// С 17:00 до 18:00
        /// </summary>
        H17 = 131072,

        /// <summary>
        /// С 18:00 до 19:00
        /// </summary>
        H18 = 262144,

        /// <summary>
        /// С 19:00 до 20:00
        /// </summary>
        H19 = 524288,

        /// <summary>
        /// С 20:00 до 21:00
        /// </summary>
        H20 = 1048576,

        /// <summary>
        /// С 21:00 до 22:00
        /// </summary>
        H21 = 2097152,

        /// <summary>
        /// С 22:00 до 23:00
        /// </summary>
        H22 = 4194304,

        /// <summary>
        /// С 23:00 до 00:00
        /// </summary>
        H23 = 8388608,

        /// <summary>
        /// Весь день
        /// </summary>
        All = H00 | H01 | H02 | H03 | H04 | H05 | H06 | H07 |
            H08 | H09 | H10 | H11 | H12 | H13 | H14 | H15 |
            H16 | H17 | H18 | H19 | H20 | H21 | H22 | H23

    }

}
