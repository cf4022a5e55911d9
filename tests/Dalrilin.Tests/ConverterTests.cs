/*
 * Checks the pure formatting helpers, Russian plural choice, TimeSpan wording, timeout shorthand
 * and TimeSpan rounding, against fixed inputs and exact expected results.
 */
using System;
using Dalrilin.Extensions;
using Dalrilin.UI.Converters;
using Xunit;

namespace Dalrilin.Tests
{
    public class ConverterTests
    {
        /// <summary>
        /// The cases follow the Russian rule: a number ending in 11–14 takes the third form (11,
        /// 111, 112); otherwise a last digit 1 takes the first (1, 21) and 2–4 the second (3, 122).
        /// </summary>
        [Theory]
        [InlineData(1, "1 день")]
        [InlineData(3, "3 дня")]
        [InlineData(11, "11 дней")]
        [InlineData(21, "21 день")]
        [InlineData(111, "111 дней")]
        [InlineData(112, "112 дней")]
        [InlineData(122, "122 дня")]
        public void Convert_PicksTheRussianPluralForm(int value, string expected)
        {
            Assert.Equal(expected, ValueSmartConverter.Convert(value, "день", "дня", "дней"));
        }

        [Fact]
        public void Convert_TimeSpanJoinsTheLargestParts()
        {
            // Seconds drop out when days lead but stay when the span starts at minutes; a zero
            // span gives an empty string.
            Assert.Equal("2 дня 1 час 5 минут", ValueSmartConverter.Convert(new TimeSpan(2, 1, 5, 7)));
            Assert.Equal("5 минут 7 секунд", ValueSmartConverter.Convert(new TimeSpan(0, 0, 5, 7)));
            Assert.Equal(string.Empty, ValueSmartConverter.Convert(TimeSpan.Zero));
        }

        [Fact]
        public void FormatTimeout_UsesTheLargestWholeUnit()
        {
            Assert.Equal("1d", 86400.FormatTimeout());
            Assert.Equal("2h", 7200.FormatTimeout());
            // 90 seconds is no whole minute, so it stays a bare number.
            Assert.Equal("90", 90.FormatTimeout());
            Assert.Equal("0", 0.FormatTimeout());
        }

        [Fact]
        public void RoundToNearest_RoundsAnExactHalfDown()
        {
            var step = TimeSpan.FromMinutes(10);
            Assert.Equal(TimeSpan.Zero, TimeSpan.FromMinutes(5).RoundToNearest(step));
            Assert.Equal(step, TimeSpan.FromMinutes(6).RoundToNearest(step));
            Assert.Equal(TimeSpan.FromMinutes(30), TimeSpan.FromMinutes(30).RoundUp(TimeSpan.FromMinutes(15)));
        }
    }
}
