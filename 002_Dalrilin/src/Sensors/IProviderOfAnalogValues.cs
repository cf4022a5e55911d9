/*
 * Analog readings for a from–till window over a PostgreSQL connection, returned either as a value
 * list with an optional n or as an Indicator built using a timeOfRace list.
 */
using System;
using System.Collections.Generic;
using Devart.Data.PostgreSql;
using Dalrilin.Sensors.Values;

namespace Dalrilin.Sensors
{
    public interface IProviderOfAnalogValues : ISensor
    {
        List<AnalogValue> GetAnalogValues(PgSqlConnection connection, DateTime from, DateTime till, int? n = null);
        Indicator GetIndicator(PgSqlConnection connection, DateTime from, DateTime till, List<KeyValuePair<double, DateTime>> timeOfRace);
    }
}
