/*
 * Models an on/off sensor tied to a numbered channel. Its current state comes either from an
 * initial-state XML element or from digital events for its own channel, and it is shown as one of
 * two configurable state names. Historical active intervals are read from a PostgreSQL stored
 * procedure. They can be clipped to the requested window and merged when the gaps between them
 * stay within a timeout. GetRanges reuses GetStates with clipping on and no merging. Setters raise
 * change notifications for the display properties derived from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using Devart.Data.PostgreSql;
using Newtonsoft.Json;
using Dalrilin.Sensors.Events;
using Dalrilin.Sensors.Values;

namespace Dalrilin.Sensors
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class DigitalSensor : SensorBase, IDigitalSensor, ISensor
    {
        private int? _channel;
        private string _nameOfTheActiveState;
        private string _nameOfTheInactiveState;
        private DigitalSensorGroup _digitalSensorGroup;
        /// <summary>
        /// Last known state time and value, set by OnInitialStateChanged or Update; they stay null
        /// until one of those supplies them.
        /// </summary>
        protected DateTime? _time;
        protected bool? _state;

        public override string NameEx
        {
            get
            {
                // With a group assigned, the group name is prefixed in brackets, e.g. "[Doors]
                // Front".
                return (DigitalSensorGroup == null) ? base.NameEx : "[" + DigitalSensorGroup.Name + "] " + Name;
            }
        }

        [JsonProperty]
		public int? Channel
		{
		    get { return _channel; }
		    set
		    {
		        if (value == _channel)
		            return;

		        _channel = value;
		        OnPropertyChanged(nameof(Channel));
		    }
		}
        
        [JsonProperty]
        public string NameOfTheActiveState
        {
            get => _nameOfTheActiveState;
            set
            {
                if (value == _nameOfTheActiveState)
                    return;
                _nameOfTheActiveState = value;
                OnPropertyChanged(nameof(NameOfTheActiveState));
                // TextState is built from this name, so bound views must be told it changed too.
                OnPropertyChanged(nameof(TextState));
            }
        }

        [JsonProperty]
        public string NameOfTheInactiveState
        {
            get => _nameOfTheInactiveState;
            set
            {
                if (value == _nameOfTheInactiveState)
                    return;
                _nameOfTheInactiveState = value;
                OnPropertyChanged(nameof(NameOfTheInactiveState));
                OnPropertyChanged(nameof(TextState));
            }
        }
        
		[JsonProperty]
        public virtual DigitalSensorGroup DigitalSensorGroup
        {
            get { return _digitalSensorGroup; }
            set
            {
                if (Equals(value, _digitalSensorGroup))
                    return;

                _digitalSensorGroup = value;
                OnPropertyChanged(nameof(DigitalSensorGroup));
                // NameEx embeds the group name, so it has to be re-raised whenever the group
                // changes.
                OnPropertyChanged(nameof(NameEx));
            }
        }


        public override bool Unique
        {
            get { return false; }
        }

        public override bool ViewInObjectInfo
        {
            get { return true; }
        }

        public override string TextState
        {
            get
            {
                // Until any state is known, the base class text is shown instead of the active or
                // inactive name.
                if (_state == null)
                    return base.TextState;
                return !(bool) _state ? NameOfTheInactiveState : NameOfTheActiveState;
            }
        }

        public override int ProcessingPriority
        {
            get { return 1; }
        }

        public DigitalSensor()
        {
            Type = ESensorType.Digital;
        }

        public override void OnInitialStateChanged()
        {
            if (_initialState == null)
                return;

            // Either element may be absent, which leaves the matching field null; a present but
            // malformed value makes Parse throw.
            var time = _initialState.Element("dt_tm");
            _time = (time == null) ? (DateTime?)null : DateTime.Parse(time.Value);
            var state = _initialState.Element("state");
            _state = (state == null) ? (bool?)null : bool.Parse(state.Value);

            OnPropertyChanged(nameof(TextState));
        }

        /// <summary>
        /// Returns one StateBase per active interval that the stored procedure reports for this
        /// sensor between fromTime and tillTime.
        /// </summary>
        public List<StateBase> GetStates(PgSqlConnection connection, DateTime fromTime, DateTime tillTime,
            bool restrictByRequestTimeRange = true, TimeSpan? timeout = null)
        {
            var states = new List<StateBase>();
            using (var cmd = new PgSqlCommand("get_active_states_of_the_sensor", connection))
            {
                cmd.CommandTimeout = CommandTimeout;
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add("p_sensor_id", PgSqlType.Int).Value = SensorId;
                cmd.Parameters.Add("p_from_time", PgSqlType.TimeStampTZ).Value = fromTime;
                cmd.Parameters.Add("p_till_time", PgSqlType.TimeStampTZ).Value = tillTime;

                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var on_time = (DateTime)reader["on_time"];
                        // A null off_time means the interval is still open, so it is treated as
                        // ending at tillTime.
                        var off_time = reader.GetNullableValue<DateTime?>("off_time");
                        var state = new StateBase
                        {
                            Position = reader.GetGeometry("on_location"),
                            FinalPosition = reader.GetGeometry("off_location"),
                        };
                        if (restrictByRequestTimeRange)
                        {
                            // Clipping example: for a window of 10:00–12:00, a row with on 09:30
                            // and off null becomes 10:00–12:00.
                            state.Activated = (on_time < fromTime) ? fromTime : on_time;
                            // The cast only runs when off_time is non-null, because a null falls
                            // back to tillTime, which is not less than itself.
                            state.Deactivated = ((off_time ?? tillTime) < tillTime) ? (DateTime)off_time : tillTime;
                        }
                        else
                        {
                            state.Activated = on_time;
                            state.Deactivated = (off_time ?? tillTime);
                        }

                        states.Add(state);
                    }
                }
            }

            // Each state is compared only with the previous merged one, so merging is meaningful
            // only when rows arrive ordered by activation time.
            if (timeout != null)
            {
                StateBase resultState = null;
                var results = new List<StateBase>();
                foreach (var state in states)
                {
                    if (resultState == null)
                    {
                        resultState = state;
                        continue;
                    }
                    // With a 5-minute timeout, 10:00–10:10 and 10:13–10:20 merge into 10:00–10:20
                    // because the gap is 3 minutes. A later state at 10:30 then starts a new
                    // result. Merged states are modified in place.
                    if (state.Activated - resultState.Deactivated > timeout)
                    {
                        results.Add(resultState);
                        resultState = state;
                    }
                    else
                    {
                        resultState.Deactivated = state.Deactivated;
                        resultState.FinalPosition = state.FinalPosition;
                    }
                }
                // The last merged state is only added here, after the loop; if there were no rows,
                // the result is empty.
                if (resultState != null)
                    results.Add(resultState);

                return results;
            }

            return states;
        }

        public List<Range<DateTime>> GetRanges(PgSqlConnection connection, DateTime fromTime, DateTime tillTime)
        {
            // Uses the default clipping to the window and no merging.
            return GetStates(connection, fromTime, tillTime).Select(s => s.Range).ToList();
        }

        public override void Update(IEventData eventData)
        {
            var dEvent = eventData as DigitalEvent;
            // Events of another type, or for a channel other than this sensor's, leave the state
            // unchanged.
            if (dEvent == null || Channel != dEvent.Number)
                return;

            _time = dEvent.Time;
            _state = dEvent.Value;
            OnPropertyChanged(nameof(TextState));
        }
    }
}
