/*
 * Describes a work shift as a time-of-day range with an inclusive flag for each end, and decides
 * which calendar date a zone belongs to under that shift. Only the six JsonProperty members are
 * serialized. Both public constructors move Till past midnight when it is earlier than From, so
 * ShiftDate can compare times of day against one continuous range.
 */
using System;
using Newtonsoft.Json;

namespace Dalrilin.Reports.Deprecated
{
    [JsonObject(MemberSerialization.OptIn)]
    public class Shift
    {
        #region Properties
        [JsonProperty]
        public int Number { get; private set; }

        [JsonProperty]
        public string Name { get; private set; }

        [JsonProperty]
        public TimeSpan From { get; private set; }

        [JsonProperty]
        public bool FromInclusive { get; private set; }

        [JsonProperty]
        public TimeSpan Till { get; private set; }

        [JsonProperty]
        public bool TillInclusive { get; private set; }
        #endregion

        #region Constructors
        private Shift()
        {

        }
        public Shift(int number, TimeSpan from, TimeSpan till, string name)
        {
            Number = number;
            From = from;
            FromInclusive = true;
            // A Till earlier than From means the shift crosses midnight. For example, 22:00 to
            // 06:00 stores Till as 1.06:00, which is 30 hours.
            Till = till < from ? till.Add(TimeSpan.FromDays(1)) : till;
            TillInclusive = true;
            Name = name;
        }

        public Shift(int number,
                     TimeSpan from, bool fromInclusive,
                     TimeSpan till, bool tillInclusive,
                     string name)
        {
            Number = number;
            From = from;
            FromInclusive = fromInclusive;
            Till = till < from ? till.Add(TimeSpan.FromDays(1)) : till;
            TillInclusive = tillInclusive;
            Name = name;
        }
        #endregion

        #region ShiftDate
        /// <summary>
        /// Определение даты смены из даты начала и окончания зоны
        /// </summary>
        /// <param name="startTime">Дата начала зоны</param>
        /// <param name="tillTime">Дата окончания зоны</param>
        /// <returns>Дата смены или null, если зона не попадает в смену</returns>
        public DateTime? ShiftDate(DateTime startTime, DateTime tillTime)
        {
            DateTime? r = null;
            
            // With both ends inclusive, the whole zone must fit inside the shift. The second check
            // moves the start forward a day to test whether the zone belongs to a shift that began
            // the day before, and overrides the first result when it matches. Example for 22:00 to
            // 06:00: a zone from 02:00 to 03:00 on day D fails the first check. In the second,
            // 26:00 plus one hour is 27:00, within 30:00, so the result is D minus one day.
            if (FromInclusive && TillInclusive)
            {
                if (startTime.TimeOfDay >= From && startTime.TimeOfDay + (tillTime - startTime) <= Till)
                {
                    r = startTime.Date;
                }
                if (startTime.TimeOfDay.Add(TimeSpan.FromDays(1)) >= From)
                {
                    if (startTime.TimeOfDay.Add(TimeSpan.FromDays(1)) + (tillTime - startTime) <= Till)
                    {
                        r = startTime.Date.AddDays(-1);
                    }
                }
            }
            else if (TillInclusive)
            {
                // Only the end of the zone is tested here, so the date follows when the zone ends.
                if (tillTime.TimeOfDay >= From && tillTime.TimeOfDay <= Till)
                {
                    r = tillTime.Date;
                }
                if (tillTime.TimeOfDay.Add(TimeSpan.FromDays(1)) >= From)
                {
                    if (tillTime.TimeOfDay.Add(TimeSpan.FromDays(1)) <= Till)
                    {
                        r = tillTime.Date.AddDays(-1);
                    }
                }
            }
            else if (FromInclusive)
            {
                // Only the start of the zone is tested here, so the date follows when the zone
                // starts.
                if (startTime.TimeOfDay >= From && startTime.TimeOfDay <= Till)
                {
                    r = startTime.Date;
                }
                if (startTime.TimeOfDay.Add(TimeSpan.FromDays(1)) >= From)
                {
                    if (startTime.TimeOfDay.Add(TimeSpan.FromDays(1)) <= Till)
                    {
                        r = startTime.Date.AddDays(-1);
                    }
                }
            }
            // When neither end is inclusive, no branch runs and the result is null.
            return r;
        }
        #endregion
    }
}
