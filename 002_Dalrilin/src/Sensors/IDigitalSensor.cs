/*
 * Digital sensor read over an open PostgreSQL connection for a from–till window, either as state
 * objects or as date ranges. GetStates also takes a flag that defaults to true and an optional
 * timeout.
 */
using Devart.Data.PostgreSql;
using System;
using System.Collections.Generic;
using Dalrilin.Domain.Model;
using Dalrilin.Sensors.Values;

namespace Dalrilin.Sensors
{
    public interface IDigitalSensor : ISensor
    {
        List<StateBase> GetStates(PgSqlConnection connection, DateTime fromTime, DateTime tillTime, bool restrictByRequestTimeRange = true, TimeSpan? timeout = null);
        List<Range<DateTime>> GetRanges(PgSqlConnection connection, DateTime fromTime, DateTime tillTime);
    }
}
