/*
 * Holds the process-wide application context. It is a lazily created singleton that loads an XML
 * settings document from the user's local application data folder. When that file is missing or
 * unreadable, it builds a default document instead. Typed properties read and write elements of
 * that document in memory. The constructor fills the connection fields from the document, passes
 * the same document to the track and record settings objects, and then builds the Autofac
 * container. Nothing reaches disk until SaveSettings writes the proxy element back and saves the
 * whole file, which Program calls after the message loop ends.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Autofac;
using NLog;
using Dalrilin.Data.Network;
using Dalrilin.EventBus;
using Dalrilin.Installers;
using Dalrilin.Options;
using WeifenLuo.WinFormsUI.Docking;
using wyDay.Controls;

namespace Dalrilin
{
    /// <summary>
    /// Application class.
    /// </summary>
    public class DalrilinApplicationContext : ApplicationContext
    {
        #region Fields

        /// <summary>
        /// The settings file lives under local application data, named after the executable. For
        /// example, Dalrilin.exe in that folder uses Dalrilin.xml.
        /// </summary>
        private static readonly string _configDirectory = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            Application.CompanyName, Application.ProductName);

        /// <summary>
        /// Only the executable's file name is kept, with its extension replaced, so a renamed
        /// executable reads and writes a different settings file.
        /// </summary>
        private static readonly string _configPath = Path.Combine(_configDirectory,
            Path.ChangeExtension(Path.GetFileName(Application.ExecutablePath), "xml"));

        /// <summary>
        /// Lock object for the double-checked creation in Instance.
        /// </summary>
        private static readonly object _sync = new object();
        
        /// <summary>
        /// The loaded or default settings tree; every settings property below reads and writes it
        /// directly, and TrackSettings and RecordSettings are constructed from this same instance.
        /// </summary>
        public XDocument Settings;
        /// <summary>
        /// Volatile so that a thread seeing a non-null reference in Instance's unlocked check also
        /// sees the fully constructed object.
        /// </summary>
        private static volatile DalrilinApplicationContext _instance;
        private static Logger _logger = LogManager.GetLogger("DALRILIN");

        #endregion Fields

        #region Properties

        /// <summary>Container.</summary>
        public IContainer Container { get; }

        /// EventHandler PositionDataFormatChanged
        public event EventHandler PositionDataFormatChanged;
        
        /// <summary>Server host name.</summary>
        public string ServerHost { get; set; }

        /// <summary>server port.</summary>
        public int ServerPort { get; set; }

        /// <summary>Login.</summary>
        public string Login { get; set; }
        
        /// <summary>Password.</summary>
        public string Password { get; set; }

        /// <summary>Connection string.</summary>
        public string ConnectionString
        {
            get
            {
                // The User part joins the current session's account id and the login: account 5
                // with login admin gives User=5_admin. So this value only makes sense once the
                // resolved Connection has a session with an account.
                var session = Container.Resolve<Connection>();
                return $"Host={ServerHost};User={session.Session.Account.Id}_{Login};Password={Password};Connection Timeout=30;Database=dalrilin;Unicode=True;Pooling=true";
            }
        }

        /// <summary>
        /// The Set methods update both the settings element and the matching property. Assigning
        /// ServerHost, ServerPort or Login directly, as Program does for command-line values,
        /// changes only the running value and is not saved.
        /// </summary>
        public void SetHost(string value)
        {
            Settings.Root.Element("Connection").Element("Server").Element("Host").Value = value;
            ServerHost = value;
        }

        public void SetPort(int value)
        {
            Settings.Root.Element("Connection").Element("Server").Element("Port").Value = value.ToString();
            ServerPort = value;
        }

        public void SetUserName(string value)
        {
            Settings.Root.Element("Login").Value = value;
            Login = value;
        }

        /// <summary>
        /// Double-checked lazy creation: the unlocked check avoids taking the lock once the context
        /// exists. The second check inside the lock stops two threads that both saw null from
        /// building two contexts.
        /// </summary>
        public static DalrilinApplicationContext Instance
        {
            get
            {
                if(_instance != null)
                {
                    return _instance;
                }
                
                lock(_sync)
                {
                    if(_instance == null)
                    {
                        _instance = new DalrilinApplicationContext();
                    }
                }

                return _instance;
            }
        }

        public int PositionDataFormat
        {
            get
            {
                // Parses the stored text on every read, so a missing element or a non-numeric
                // value throws here rather than at load time.
                return Int32.Parse(Settings.Root.Element("PositionDataFormat").Value);
            }
            set
            {
                // Writes the value and then raises PositionDataFormatChanged, even when the new
                // value equals the old one.
                Settings.Root.Element("PositionDataFormat").Value = value.ToString();
                OnPositionDataFormatChanged(EventArgs.Empty);
            }
        }

        public XElement DockPanelState
        {
            get { return Settings.Root?.Element("DockPanel"); }
            set
            {
                // Removes the current layout element before appending the new one, so repeated
                // saves keep a single DockPanel element in the tree.
                DockPanelState?.Remove();
                Settings.Root?.Add(value);
            }
        }

        public UpdateType UpdateType
        {
            get
            {
                // A missing Update/Type element or an unrecognised name falls back to Automatic
                // instead of throwing. The setter stores the enum name, for example Automatic,
                // which Enum.Parse reads back, but it needs the Update/Type element to exist.
                try
                {
                    return (UpdateType)Enum.Parse(typeof(UpdateType), Settings.Root.Element("Update").Element("Type").Value);
                }
                catch
                {
                    return UpdateType.Automatic;
                }
            }
            set
            {
                Settings.Root.Element("Update").Element("Type").Value = Enum.GetName(typeof(UpdateType), value);
            }
        }

        /// <summary>
        /// Initialised with defaults here and replaced in the constructor only when a settings file
        /// loads successfully; SaveSettings serialises it back under Connection.
        /// </summary>
        public ProxySettings ProxySettings { get; } = new ProxySettings();

        public DockPanel DockPanel
        {
            get
            {
                DockPanel dockPanel = null;
                // Scans open forms in order and takes the first whose type has a public property
                // of type DockPanel, reading that property by reflection. Returns null when no
                // open form has one.
                foreach (var form in Application.OpenForms)
                {
                    var prop = form.GetType().GetProperties().FirstOrDefault(p => p.PropertyType == typeof(DockPanel));
                    if (prop != null)
                    {
                        dockPanel = (DockPanel)prop.GetValue(form, null);
                        break;
                    }
                }

                return dockPanel;
            }
        }

        public bool PlaySoundForEvents
        {
            get
            {
                var elem = Settings.Root?.Element("PlaySoundForEvents");
                // A missing element counts as enabled, matching the default document. Any text
                // other than exactly "true" counts as disabled.
                return elem == null || elem.Value == "true";
            }
            set
            {
                var elem = Settings.Root?.Element("PlaySoundForEvents");

                // Creates and attaches the element on first write when the loaded file lacks it.
                if (elem == null)
                {
                    elem = new XElement("PlaySoundForEvents");
                    Settings.Root?.Add(elem);
                }

                elem.Value = value ? "true" : "false";
            }
        }

        public bool AutomaticallyDisplayEvents
        {
            get
            {
                var elem = Settings.Root?.Element("AutomaticallyDisplayEvents");
                // Same rule as PlaySoundForEvents: an absent element means true.
                return elem == null || elem.Value == "true";
            }
            set
            {
                var elem = Settings.Root?.Element("AutomaticallyDisplayEvents");

                if (elem == null)
                {
                    elem = new XElement("AutomaticallyDisplayEvents");
                    Settings.Root?.Add(elem);
                }

                elem.Value = value ? "true" : "false";
            }
        }

        public string Delimiter
        {
            get
            {
                var elem = Settings.Root?.Element("Delimiter");
                // Null when the element is absent; no default is substituted here, unlike the
                // semicolon in the default document.
                return elem?.Value;
            }
            set
            {
                var elem = Settings.Root?.Element("Delimiter");
                if (elem == null)
                {
                    elem = new XElement("Delimiter");
                    Settings.Root?.Add(elem);
                }

                elem.Value = value;
            }
        }

        public bool ShowGeozoneLayer
        {
            get
            {
                // Unlike the other flags, a missing element reads as false here, while the setter
                // expects LayersSettings/ShowGeozoneLayer to already exist.
                return Settings.Root?.Element("LayersSettings")?.Element("ShowGeozoneLayer")?.Value == "true";
            }
            set
            {
                Settings.Root.Element("LayersSettings").Element("ShowGeozoneLayer").Value = value ? "true" : "false";
            }
        }

        public TrackSettings SingleTrackFormSettings { get; }

        public RecordSettings RecordSettings { get; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        private DalrilinApplicationContext()
        {
            // A file that fails to parse, or lacks the Connection or Server/Port elements, throws
            // inside the try. The catch logs the error, warns the user with a message box and
            // replaces the whole document with defaults, so a partly broken file is discarded
            // entirely.
            if (File.Exists(_configPath))
            {
                try
                {
                    Settings = new XDocument(
                        new XDeclaration("1.0", "utf-8", "yes"),
                        XElement.Load(_configPath)
                    );
                    ProxySettings = ProxySettings.Parse(Settings.Root.Element("Connection").Element("Proxy"));
                    ServerPort = Int32.Parse(Settings.Root.Element("Connection").Element("Server").Element("Port").Value);
                }
                catch(Exception ex)
                {
                    _logger.Warn(ex, "Произошла ошибка при загрузке настроек приложения.");
                    MessageBox.Show("Произошла ошибка при загрузке настроек приложения.\nЗагрузка программы продолжится с настройками по умолчанию.", @"Ошибка",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    CreateDefaultSettings();
                }
            }
            else
            {
                CreateDefaultSettings();
            }

            // Runs for both loaded and default documents. The host may be null if absent, while
            // the port must exist and be an integer; the default document guarantees this with
            // 7011.
            ServerHost = Settings.Root?.Element("Connection")?.Element("Server")?.Element("Host")?.Value;
            ServerPort = Int32.Parse(Settings.Root.Element("Connection").Element("Server").Element("Port").Value);
            Login      = Settings.Root.Element("Login")?.Value;

            // Both are constructed from the same settings document that SaveSettings later writes.
            SingleTrackFormSettings = new TrackSettings(Settings);
            RecordSettings = new RecordSettings(Settings);

            // The container is built last. EventAggregator is registered as one shared instance,
            // and InstallServicesInAssembly adds the remaining registrations.
            var builder = new ContainerBuilder();
            builder.RegisterType<EventAggregator>().As<IEventAggregator>().SingleInstance();
            builder.InstallServicesInAssembly();
            Container = builder.Build();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Default document: login Administrator, empty password and host, port 7011, automatic
        /// updates and position format 1. It also enables sound and auto-display, sets a semicolon
        /// delimiter, shows the geozone layer, and adds the track and record defaults from those
        /// classes. No Proxy element is created; the in-memory ProxySettings keeps its defaults
        /// until SaveSettings adds one.
        /// </summary>
        private void CreateDefaultSettings()
        {
            Settings = new XDocument(
                new XDeclaration("1.0", "utf-8", "yes"),
                new XElement("configuration",
                    new XElement("Login", "Administrator"),
                    new XElement("Password"),
                    new XElement("Connection",
                        new XElement("Server",
                            new XElement("Host", ""),
                            new XElement("Port", "7011")
                        )
                    ),
                    new XElement("Update",
                        new XElement("Type", "Automatic")
                    ),
                    new XElement("PositionDataFormat", "1"),
                    TrackSettings.GetDefaultSettings(),
                    new XElement("PlaySoundForEvents", "true"),
                    new XElement("AutomaticallyDisplayEvents", "true"),
                    new XElement("Delimiter", ";"),
                    new XElement("LayersSettings",
                        new XElement("ShowGeozoneLayer", "true")
                    ),
                    RecordSettings.GetDefaultSettings()
                )
            );
        }

        /// <summary>
        /// Method for saving the settings of the application.
        /// </summary>
        public void SaveSettings()
        {
            try
            {
                // Replaces any Proxy elements with one built from the current ProxySettings, so
                // changes made through that object are persisted. The other settings are already
                // current because their setters edit the tree directly.
                Settings.Root?.Element("Connection")?.Elements("Proxy").Remove();
                Settings.Root?.Element("Connection")?.Add(ProxySettings.ToXElement());

                // Creates the per-user folder on first save. Failures here or in Save are logged
                // as warnings and not rethrown, so callers never see them.
                if (!Directory.Exists(_configDirectory))
                {
                    Directory.CreateDirectory(_configDirectory);
                }

                Settings.Save(_configPath);
            }
            catch(Exception ex)
            {
                _logger.Warn(ex, "Ошибка в процессе сохранения настроек приложения.");
            }
        }

        private void OnPositionDataFormatChanged(EventArgs e)
        {
            // The sender is the DalrilinApplicationContext type object, not the instance.
            PositionDataFormatChanged?.Invoke(typeof(DalrilinApplicationContext), e);
        }

        #endregion Methods
    }
}
