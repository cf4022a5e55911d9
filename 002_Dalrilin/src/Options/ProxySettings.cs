using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using System.Xml.Serialization;
using NLog;

namespace Dalrilin.Options
{
  /// <summary>
  /// Параметры прокси-сервера.
  /// </summary>
  [XmlRoot("Proxy")]
  public class ProxySettings
  {
    #region Nested types

    /// <summary>
    /// Режим работы прокси-сервера.
    /// </summary>
    public enum EProxyMode
    {
      /// <summary>
      /// Не использовать прокси-сервер.
      /// </summary>
      WithoutProxyServer = 0,

      /// <summary>
      /// Использовать заданный в настройках компьютера.
      /// </summary>
      DefaultProxy = 1,

      /// <summary>
      /// Использовать пользовательские настройки.
      /// </summary>
      CustomProxySettings = 2
    }

    #endregion Nested types

    /// <summary>
    /// Protect and Unprotect must get the same entropy, or every saved password stops decrypting
    /// and is reset to empty.
    /// </summary>
    private static readonly byte[] _entropy = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

    private static Logger _logger = LogManager.GetLogger("DALRILIN");

    /// <summary>
    /// Режим работы сервера.
    /// </summary>
    public EProxyMode Mode { get; set; } = EProxyMode.DefaultProxy;

    /// <summary>
    /// Адрес прокси-сервера.
    /// </summary>
    public string Address { get; set; }

    /// <summary>
    /// Порт прокси-сервера.
    /// </summary>
    public int Port { get; set; }

    /// <summary>
    /// Использовать аутентификацию.
    /// </summary>
    public bool UseAuthentication { get; set; }

    /// <summary>
    /// Имя пользователя.
    /// </summary>
    public string User { get; set; }

    /// <summary>
    /// Шифрованный пароль.
    /// </summary>
    public string EncPassword
    {
      get
      {
        // An empty password is saved as an empty string, with no ciphertext.
        if (!String.IsNullOrEmpty(Password))
        {
          // CurrentUser scope means only the same Windows account can decrypt the saved value.
          byte[] ciphertext = ProtectedData.Protect(Encoding.UTF8.GetBytes(Password), _entropy, DataProtectionScope.CurrentUser);
          return Convert.ToBase64String(ciphertext);
        }

        return String.Empty;
      }
      set
      {
        // A bad Base64 string, or data encrypted by another Windows user or with other entropy,
        // lands here instead of failing the whole settings load.
        try
        {
          // An empty stored value means no password, so it is never passed to Unprotect.
          Password = String.IsNullOrEmpty(value) ?
            String.Empty :
            Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(value), _entropy, DataProtectionScope.CurrentUser));
        }
        catch (Exception exception)
        {
          // On failure the password is reset to empty and the user must enter it again.
          Password = String.Empty;
          _logger.Warn(exception, "Ошибка при восстановлении пароля прокси-сервера.");
        }
      }
    }

    /// <summary>
    /// Пароль.
    /// </summary>
    [XmlIgnore]
    public string Password { get; set; } = String.Empty;

    /// <summary>
    /// Сохранить настройки в <see cref="XElement"/>.
    /// </summary>
    /// <returns><see cref="XElement"/>, содержащий настройки.</returns>
    public XElement ToXElement()
    {
      XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
      // The empty prefix and namespace keep the xsi and xsd declarations off the root element.
      ns.Add(String.Empty, String.Empty);

      XmlSerializer xmlSerializer = new XmlSerializer(GetType());

      StringBuilder sb = new StringBuilder();
      using (StringWriter sw = new StringWriter(sb, CultureInfo.InvariantCulture))
      {
        xmlSerializer.Serialize(sw, this, ns);
        return XElement.Parse(sb.ToString());
      }
    }

    /// <summary>
    /// Создать экземпляр настроек из <see cref="XElement"/>.
    /// </summary>
    /// <param name="element"><see cref="XElement"/>, содержащий настройки.</param>
    /// <returns>Экземпляр настроек, восстановленный из <see cref="XElement"/>-а.</returns>
    public static ProxySettings Parse(XElement element)
    {
      using (StringReader sr = new StringReader(element.ToString()))
      {
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(ProxySettings));
        // Password is excluded from XML, so it is restored only through the EncPassword setter
        // during deserialization.
        return (ProxySettings)xmlSerializer.Deserialize(sr);
      }
    }
  }
}
