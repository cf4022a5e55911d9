using System.Xml.Linq;

namespace Dalrilin.Options
{
    /// <summary>
    /// The driver records' settings, kept in the settings file's RecordSettings element: when night time begins and
    /// ends (HH:mm).
    /// </summary>
    public class RecordSettings
    {
        private readonly XElement _element;

        public RecordSettings(XDocument settings)
        {
            _element = settings.Root.Element("RecordSettings");
            if (_element == null)
            {
                _element = GetDefaultSettings();
                settings.Root.Add(_element);
            }
        }

        public string NighttimeBegin => (string)_element.Element("NighttimeBegin");

        public string NighttimeEnd => (string)_element.Element("NighttimeEnd");

        public static XElement GetDefaultSettings()
        {
            return new XElement("RecordSettings",
                new XElement("NighttimeBegin", "22:00"),
                new XElement("NighttimeEnd", "06:00"));
        }
    }
}
