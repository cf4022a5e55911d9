using System;
using System.Xml.Linq;

namespace Dalrilin.Options
{
  /// <summary>
  /// Настройки окна трека (элемент TrackSettings файла настроек).
  /// </summary>
  public class TrackSettings
  {
    private readonly XElement _element;

    /// <summary>
    /// Индекс скорости воспроизведения в списке скоростей окна трека.
    /// </summary>
    public int PlaySpeed
    {
      get { return Int32.Parse(_element.Element("PlaySpeed").Value); }
      set { _element.Element("PlaySpeed").Value = value.ToString(); }
    }

    /// <summary>
    /// Высота панели графиков.
    /// </summary>
    public int ChartHeight
    {
      get { return Int32.Parse(_element.Element("ChartHeight").Value); }
      set { _element.Element("ChartHeight").Value = value.ToString(); }
    }

    /// <summary>
    /// Показывать информационные точки.
    /// </summary>
    public bool ShowInformationPoints
    {
      get { return Boolean.Parse(_element.Element("ShowInformationPoints").Value); }
      set { _element.Element("ShowInformationPoints").Value = value ? "true" : "false"; }
    }

    /// <summary>
    /// Показывать графики.
    /// </summary>
    public bool ShowCharts
    {
      get { return Boolean.Parse(_element.Element("ShowCharts").Value); }
      set { _element.Element("ShowCharts").Value = value ? "true" : "false"; }
    }

    public TrackSettings(XDocument settings)
    {
      // A settings file saved without the element gets the defaults.
      _element = settings.Root.Element("TrackSettings");
      if (_element == null)
      {
        _element = GetDefaultSettings();
        settings.Root.Add(_element);
      }
    }

    /// <summary>
    /// Элемент настроек по умолчанию: скорость 60x, графики высотой 300 показаны.
    /// </summary>
    public static XElement GetDefaultSettings()
    {
      return new XElement("TrackSettings",
        new XElement("PlaySpeed", "4"),
        new XElement("ChartHeight", "300"),
        new XElement("ShowInformationPoints", "true"),
        new XElement("ShowCharts", "true")
      );
    }
  }
}
