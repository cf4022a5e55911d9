/*
 * Models a burner as a digital sensor with an Output value that is saved to JSON and raises a
 * change notification when it changes.
 */
using Newtonsoft.Json;

namespace Dalrilin.Sensors
{
    [JsonObject(MemberSerialization.OptIn)]
    public class BurnerSensor:DigitalSensor
    {
        private double _output;

        [JsonProperty]
        public double Output
        {
            get { return _output; }
            set
            {
                // double.Equals counts NaN as equal to NaN, so assigning NaN twice notifies only
                // once.
                if(value.Equals(_output))
                    return;
                _output = value;
                OnPropertyChanged(nameof(Output));
            }
        }

        public BurnerSensor()
        {
            Type = ESensorType.Burner;
        }
    }
}
