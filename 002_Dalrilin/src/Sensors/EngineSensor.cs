/*
 * A unique engine sensor that takes the time and on/off state from digital events on its own
 * channel and exposes them as change-notifying properties. It is hidden from object info and has
 * no text state.
 */
using System;
using Dalrilin.Sensors.Events;
using Newtonsoft.Json;

namespace Dalrilin.Sensors
{
    [JsonObject(MemberSerialization.OptIn)]
    public class EngineSensor : DigitalSensor
    {
        public override bool Unique { get { return true; } }

        public override bool ViewInObjectInfo
        {
            get { return false; }
        }
        public override string TextState
        {
            get
            {
                // Reading TextState on this sensor always throws, so callers must not display it
                // for this type.
                throw new InvalidOperationException();
            }
        }

        public EngineSensor()
        {
            Type = ESensorType.Engine;
        }

        public DateTime? Time
        {
            get
            {
                return _time;
            }
            private set
            {
                if (value.Equals(_time)) return;
                _time = value;
                OnPropertyChanged();
            }
        }
        public bool? State
        {
            get
            {
                return _state;
            }
            private set
            {
                if (value == _state) return;
                _state = value;
                OnPropertyChanged();
            }
        }

        public override void Update(IEventData eventData)
        {
            var digitalEvent = eventData as DigitalEvent;
            // Events of another type or for another channel are ignored and leave Time and State
            // unchanged.
            if (digitalEvent == null || Channel != digitalEvent.Number) return;
            Time = digitalEvent.Time;
            State = digitalEvent.Value;
        }
    }
}
