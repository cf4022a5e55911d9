/*
 * Holds an icon's url and integer color for JSON, where opt-in mode means only these two
 * properties are read or written, and raises PropertyChanged when either setter stores a new
 * value.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace Dalrilin.GIS.Layers
{
    [JsonObject(MemberSerialization.OptIn)]
    public class EquipmentIcon : INotifyPropertyChanged
    {
        private string _url;
        private int _color;

        [JsonProperty("url")]
        public string Url
        {
            get
            {
                return _url;
            }
            set
            {
                // Assigning an equal value returns early, so no notification fires.
                if (value == _url) return;
                _url = value;
                OnPropertyChanged();
            }
        }

        [JsonProperty("color")]
        public int Color
        {
            get
            {
                return _color;
            }
            set
            {
                if (value == _color) return;
                _color = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills propertyName with the calling setter's property name, such as
            // Url or Color.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
