/*
 * Holds one raw sensor reading and its calibrated value, raising a change notification when either
 * changes. With opt-in JSON, only RawValue and Value are serialized; Id and Sensor are not.
 */
using System;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using System.ComponentModel;

namespace Dalrilin.Sensors
{
    [JsonObject(MemberSerialization.OptIn)]
    public class CalibrationPoint : INotifyPropertyChanged
    {
        private double _value;
        private double _rawValue;
        public int Id { get; set; }

        [JsonProperty]
        public double RawValue
        {
            get { return _rawValue; }
            set
            {
                // Equals is used rather than ==, so assigning NaN over NaN counts as no change and
                // raises no event.
                if (value.Equals(_rawValue)) return;
                _rawValue = value;
                NotifyPropertyChanged();
            }
        }

        public virtual SensorBase Sensor { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName]string propertyName = null)
        {
            // CallerMemberName fills in the calling property's name, so listeners receive
            // "RawValue" or "Value" without it being passed explicitly.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        [JsonProperty]
        public double Value
        {
            get { return _value; }
            set
            {
                if (value.Equals(_value)) return;
                _value = value;
                NotifyPropertyChanged();
            }
        }
    }
}
