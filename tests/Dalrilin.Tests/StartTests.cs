using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Autofac;
using Dalrilin.Data.Network;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.EventBus;
using Dalrilin.Installers;
using Dalrilin.Options;
using Dalrilin.UI.Load;
using Dalrilin.UI.MainView;
using Xunit;

namespace Dalrilin.Tests
{
    /// <summary>
    /// Program start: the sign-in forms against the server stand-in (127.0.0.1:7011), with the application context the
    /// program uses (its settings are the defaults when the test user has none saved).
    /// </summary>
    public class StartTests
    {
        private readonly TestUser _user = new TestUser();
        private readonly DalrilinApplicationContext _context = DalrilinApplicationContext.Instance;

        /// <summary>
        /// Runs what the forms post (their awaits) on the pumping thread: Mono's WindowsFormsSynchronizationContext posts
        /// to a control made on the process's first UI thread, which an earlier test may have ended.
        /// </summary>
        internal sealed class Pump : SynchronizationContext
        {
            private readonly ConcurrentQueue<Action> _posted = new ConcurrentQueue<Action>();

            public override void Post(SendOrPostCallback d, object state) => _posted.Enqueue(() => d(state));

            public void Run()
            {
                while (_posted.TryDequeue(out var action)) action();
            }
        }

        /// <summary>
        /// Shows the form on an STA thread and pumps messages until done holds for the message shown so far or the form
        /// and the main window it opened are closed; closes message boxes, then the form and the context's main form,
        /// and returns the message. Like a program run, it has a container of its own, built as the context builds it:
        /// its one main window and connection are new, and the context's own are left as they were for the other tests.
        /// </summary>
        private string Run(Func<Form> create, Func<string, bool> done)
        {
            var field = typeof(DalrilinApplicationContext).GetField("<Container>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance);
            var saved = field.GetValue(_context);
            var builder = new ContainerBuilder();
            builder.RegisterType<EventAggregator>().As<IEventAggregator>().SingleInstance();
            builder.InstallServicesInAssembly();
            field.SetValue(_context, builder.Build());
            string text = null;
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    using (DataLayerTests.MessageBoxes.Closer(shown => text = shown))
                    {
                        var form = create();
                        // After the form's controls are made: each new control installs Mono's context again.
                        var pump = new Pump();
                        SynchronizationContext.SetSynchronizationContext(pump);
                        form.Show();
                        var until = DateTime.Now.AddSeconds(60);
                        while (!done(text) && !(form.IsDisposed && (_context.MainForm?.IsDisposed ?? true)) && DateTime.Now < until)
                        {
                            Application.DoEvents();
                            pump.Run();
                            Thread.Sleep(20);
                        }
                        if (!form.IsDisposed) form.Close();
                        if (!_context.MainForm.IsDisposed) _context.MainForm.Close();
                    }
                }
                catch (Exception e) { error = e; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromSeconds(90)), "the form did not finish");
            field.SetValue(_context, saved);
            if (error != null) throw error;
            return text;
        }

        /// <summary>A saved layout: monitoring on the left, the main map as the document, no dashboard.</summary>
        private const string Layout = @"<DockPanel FormatVersion='1.0' DockLeftPortion='310' DockRightPortion='0.25' DockTopPortion='0.25' DockBottomPortion='0.25'>
  <Contents Count='2'>
    <Content ID='0' PersistString='Dalrilin.UI.MainView.FormMonitoring' AutoHidePortion='310' IsHidden='False' IsFloat='False' />
    <Content ID='1' PersistString='{""type"":""Dalrilin.UI.MainView.FormLocationMap"",""name"":""Все объекты""}' AutoHidePortion='0.25' IsHidden='False' IsFloat='False' />
  </Contents>
  <Panes Count='2'>
    <Pane ID='0' DockState='DockLeft' ActiveContent='0'><Contents Count='1'><Content ID='0' RefID='0' /></Contents></Pane>
    <Pane ID='1' DockState='Document' ActiveContent='1'><Contents Count='1'><Content ID='0' RefID='1' /></Contents></Pane>
  </Panes>
  <DockWindows>
    <DockWindow ID='0' DockState='Document' ZOrderIndex='1'><NestedPanes Count='1'><Pane ID='0' RefID='1' PrevPane='-1' Alignment='Right' Proportion='0.5' /></NestedPanes></DockWindow>
    <DockWindow ID='1' DockState='DockLeft' ZOrderIndex='2'><NestedPanes Count='1'><Pane ID='0' RefID='0' PrevPane='-1' Alignment='Bottom' Proportion='0.5' /></NestedPanes></DockWindow>
    <DockWindow ID='2' DockState='DockRight' ZOrderIndex='3'><NestedPanes Count='0' /></DockWindow>
    <DockWindow ID='3' DockState='DockTop' ZOrderIndex='4'><NestedPanes Count='0' /></DockWindow>
    <DockWindow ID='4' DockState='DockBottom' ZOrderIndex='5'><NestedPanes Count='0' /></DockWindow>
  </DockWindows>
  <FloatWindows Count='0' />
</DockPanel>";

        private void SignInAs(string password)
        {
            _context.ServerHost = "127.0.0.1";
            _context.ServerPort = 7011;
            _context.Login = _user.Login;
            _context.Password = password;
        }

        /// <summary>
        /// The saved layout is restored.
        /// </summary>
        [Fact]
        public void FormLoadShowsTheServersRefusalThenOpensTheSavedLayoutWithTheAccountsVehicles()
        {
            var id = long.Parse(TestDatabase.Admin(
                "INSERT INTO equipment (account_id, equipment_name) VALUES (:'p1', 'КАМАЗ') RETURNING equipment_id", _user.AccountId));
            SignInAs("wrong");

            var refusal = Run(() => _context.MainForm = new FormLoad(_context), t => t != null);

            Assert.Equal("Неверное имя пользователя или пароль.", refusal);
            Assert.IsType<FormLoad>(_context.MainForm);

            SignInAs(_user.Password);
            _context.DockPanelState = XElement.Parse(Layout);
            string title = null;
            string[] panels = null;
            string seconds = null;
            long[] vehicles = null;

            var message = Run(() => _context.MainForm = new FormLoad(_context), _ =>
            {
                var main = _context.MainForm as MainForm;
                title = main?.Text;
                panels = main?.DockPanel.Contents.Select(c => c.GetType().Name).OrderBy(n => n).ToArray();
                // The status bar's degrees, minutes and seconds are rounded before they are split.
                main?.UpdateMouseLocation(new NetTopologySuite.Geometries.Point(37.6, 56.149999));
                seconds = main == null ? null : AdministrationTests.Field<ToolStripItem>(main, "tSMenuItemLatLon4").Text;
                // The monitoring tree and the map read the repository that sign-in fills.
                vehicles = _context.Container.Resolve<IEquipmentRepository>().GetAll().Select(e => e.Id).ToArray();
                return main != null;
            });

            Assert.Null(message);
            Assert.Equal("Навигатор - " + _user.Login, title);
            Assert.Equal(new[] { "FormLocationMap", "FormMonitoring" }, panels);
            Assert.Equal("Широта: 56°09'00.0\"с.ш. Долгота: 37°36'00.0\"в.д.", seconds);
            Assert.Contains(id, vehicles);
        }

        /// <summary>
        /// The main window closed just after data arrived, its blink timer due in a second: neither the timer nor a later
        /// connection event (a reconnect) posts to the closed window, and the close still stores the layout.
        /// </summary>
        [Fact]
        public void TheClosedMainWindowTakesNoLateBlinkOrConnectionEvent()
        {
            SignInAs(_user.Password);
            _context.DockPanelState = null;
            Connection connection = null;
            Exception late = null;

            var message = Run(() => _context.MainForm = new FormLoad(_context), _ =>
            {
                if (!(_context.MainForm is MainForm main)) return false;
                if (connection == null)
                {
                    // The test host swallows a thread-pool thread's exception, so the blink timer's is caught here.
                    var blinked = (TimerCallback)Delegate.CreateDelegate(typeof(TimerCallback), main, "Blinked");
                    typeof(MainForm).GetField("_timerBlink", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(main, new System.Threading.Timer(state => { try { blinked(state); } catch (Exception e) { late = e; } }));
                    connection = _context.Container.Resolve<Connection>();
                }
                return AdministrationTests.Field<ToolStripItem>(main, "tSStatusLabelConnectionStatus").Image == AdministrationTests.Field<object>(main, "_networkReceiveImage");
            });
            Thread.Sleep(1500);
            connection.Connected = true;
            connection.Connected = false;

            Assert.Null(message);
            Assert.Null(late);
            Assert.NotNull(_context.DockPanelState);
        }

        /// <summary>
        /// A settings file that loads but has no server port: the start warns and goes on with the defaults, port 7011.
        /// A context of its own reads the file; the shared one is left as it was.
        /// </summary>
        [Fact]
        public void SettingsWithoutAServerPortFallBackToTheDefaults()
        {
            var path = (string)typeof(DalrilinApplicationContext).GetField("_configPath", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var saved = File.Exists(path) ? File.ReadAllBytes(path) : null;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                new XElement("configuration", new XElement("Login", _user.Login),
                    new XElement("Connection", new XElement("Server", new XElement("Host", "127.0.0.1")), new ProxySettings().ToXElement())).Save(path);
                DalrilinApplicationContext context = null;

                var message = DataLayerTests.MessageBoxes.Capture(() => context = (DalrilinApplicationContext)Activator.CreateInstance(typeof(DalrilinApplicationContext), true));

                Assert.Equal("Произошла ошибка при загрузке настроек приложения.\nЗагрузка программы продолжится с настройками по умолчанию.", message);
                Assert.Equal(7011, context.ServerPort);
            }
            finally
            {
                if (saved != null) File.WriteAllBytes(path, saved);
                else File.Delete(path);
            }
        }

        [Fact]
        public void FormAuthRefusesAnEmptyPasswordBeforeConnecting()
        {
            SignInAs(_user.Password);

            var message = Run(() =>
            {
                var form = new FormAuth(_context);
                form.Shown += (s, e) => ((Button)form.AcceptButton).PerformClick();
                return form;
            }, t => t != null);

            Assert.Equal("Укажите сервер, имя пользователя и пароль.", message);
            // The form takes its values (the empty password too) only once they pass, then connects.
            Assert.Equal(_user.Password, _context.Password);
        }

        [Fact]
        public void FormAuthRefusesACustomProxyWithNoAddress()
        {
            SignInAs(_user.Password);

            var message = Run(() =>
            {
                var form = (FormAuth)(_context.MainForm = new FormAuth(_context));
                Control Field(string name) => AdministrationTests.Field<Control>(form, name);
                Field("tbPassword").Text = _user.Password;
                ((ComboBox)Field("cbProxyMode")).SelectedIndex = (int)ProxySettings.EProxyMode.CustomProxySettings;
                Field("tbProxyAddress").Text = " ";
                form.Shown += (s, e) => ((Button)form.AcceptButton).PerformClick();
                return form;
            }, t => t != null);

            Assert.Equal("Укажите адрес и порт прокси-сервера.", message);
        }

        [Fact]
        public void FormAuthClosesOnceTheMainWindowOpens()
        {
            SignInAs(_user.Password);
            FormAuth form = null;
            var closed = false;

            var message = Run(() =>
            {
                form = new FormAuth(_context);
                _context.MainForm = form;
                AdministrationTests.Field<Control>(form, "tbPassword").Text = _user.Password;
                form.Shown += (s, e) => ((Button)form.AcceptButton).PerformClick();
                return form;
            }, t => (closed = form.IsDisposed) || t != null || _context.MainForm is MainForm);

            Assert.Null(message);
            Assert.IsType<MainForm>(_context.MainForm);
            Assert.True(closed, "the sign-in form stayed open");
        }
    }
}
