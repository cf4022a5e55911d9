using System.Xml.Linq;

namespace Dalrilin.Options
{
  /// <summary>
  /// Настройки отчётов (элемент RecordSettings файла настроек).
  /// </summary>
  public class RecordSettings
  {
    private readonly XElement _element;

    /// <summary>
    /// Начало ночного времени (ЧЧ:ММ).
    /// </summary>
    public string NighttimeBegin
    {
      get { return _element.Element("NighttimeBegin").Value; }
      set { _element.Element("NighttimeBegin").Value = value; }
    }

    /// <summary>
    /// Окончание ночного времени (ЧЧ:ММ).
    /// </summary>
    public string NighttimeEnd
    {
      get { return _element.Element("NighttimeEnd").Value; }
      set { _element.Element("NighttimeEnd").Value = value; }
    }

    public RecordSettings(XDocument settings)
    {
      // A settings file saved without the element gets the defaults.
      _element = settings.Root.Element("RecordSettings");
      if (_element == null)
      {
        _element = GetDefaultSettings();
        settings.Root.Add(_element);
      }
    }

    /// <summary>
    /// Элемент настроек по умолчанию: ночное время с 22:00 до 06:00.
    /// </summary>
    public static XElement GetDefaultSettings()
    {
      return new XElement("RecordSettings",
        new XElement("NighttimeBegin", "22:00"),
        new XElement("NighttimeEnd", "06:00")
      );
    }
  }
}
