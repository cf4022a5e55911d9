using System.Xml.Linq;

namespace Dalrilin.Options
{
    /// <summary>
    /// The track windows' settings, kept in the settings file's TrackSettings element.
    /// </summary>
    public class TrackSettings
    {
        private readonly XElement _element;

        public TrackSettings(XDocument settings)
        {
            _element = settings.Root.Element("TrackSettings");
            if (_element == null)
            {
                _element = GetDefaultSettings();
                settings.Root.Add(_element);
            }
        }

        /// <summary>Index of the playback speed in the speed list.</summary>
        public int PlaySpeed
        {
            get => (int)_element.Element("PlaySpeed");
            set => _element.SetElementValue("PlaySpeed", value);
        }

        public int ChartHeight
        {
            get => (int)_element.Element("ChartHeight");
            set => _element.SetElementValue("ChartHeight", value);
        }

        public bool ShowInformationPoints
        {
            get => (bool)_element.Element("ShowInformationPoints");
            set => _element.SetElementValue("ShowInformationPoints", value);
        }

        public bool ShowCharts
        {
            get => (bool)_element.Element("ShowCharts");
            set => _element.SetElementValue("ShowCharts", value);
        }

        public static XElement GetDefaultSettings()
        {
            return new XElement("TrackSettings",
                new XElement("PlaySpeed", 0),
                new XElement("ChartHeight", 200),
                new XElement("ShowInformationPoints", true),
                new XElement("ShowCharts", true));
        }
    }
}
