/*
 * Drives the administration forms of the WinForms client and checks the results either on the
 * forms or in the test database through TestDatabase.Admin, with queries filtered by the test
 * user's account. Private controls are reached by reflection through Field. Modal dialogs are
 * handled by OnModal: it starts a WinForms timer before the action that opens the modal, so the
 * timer's Tick, pumped by the modal's own message loop, can find the dialog, fill it and confirm
 * it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AutoMapper;
using Dalrilin.Data.Database;
using Dalrilin.Data.Repository;
using Dalrilin.Data.Service;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.EventBus;
using Dalrilin.Sensors;
using Dalrilin.Sensors.UI;
using Dalrilin.UI;
using Dalrilin.UI.Administration;
using Stimulsoft.Controls.Win.DotNetBar;
using Stimulsoft.Controls.Win.Editors;
using Xunit;

namespace Dalrilin.Tests
{
    /// <summary>
    /// Administration dialogs: the driver dialog saved through DriverUnitOfWork, the sensor wizard saving through
    /// SensorUnitOfWork, the calibration CSV round trip.
    /// </summary>
    public class AdministrationTests
    {
        /// <summary>A new map window is named through FormName: a blank name keeps OK off, the name is trimmed.</summary>
        [Theory]
        [InlineData("  Грузовики  ", true, "Грузовики")]
        [InlineData("   ", false, "")]
        public void NameDialogNeedsANonBlankName(string typed, bool okEnabled, string name)
        {
            using (var form = new FormName())
            {
                form.CreateControl();
                form.GroupName = typed;
                // Traced for both rows: "  Грузовики  " enables the accept button and reads back
                // trimmed as "Грузовики", while three spaces leave it disabled and read back as
                // "".
                Assert.Equal(okEnabled, ((Button)form.AcceptButton).Enabled);
                Assert.Equal(name, form.GroupName);
            }
        }

        /// <summary>Each tab of the vehicle dialog keeps its controls (the icon list, the colour button) inside the page.</summary>
        [Fact]
        public void EquipmentDialog_TabPagesHoldTheirControls()
        {
            // The fakes are given pairs of a member name and a value. The icon repository gets an
            // empty icon dictionary, and the UI service gets a driver unit of work and a marker
            // service holding that repository.
            var icons = MapToolsTests.Fake<IIconRepository>(("GetEquipmentIcons", new Dictionary<string, string>()));
            var ui = MapToolsTests.Fake<IUiAggregateService>(("DriverUnitOfWork", MapToolsTests.Fake<IDriverUnitOfWork>()),
                ("EquipmentMarkerAggregateService", MapToolsTests.Fake<IEquipmentMarkerAggregateService>(("IconRepository", icons))));
            using (var form = new FormEquipmentProperties(ui, new List<EquipmentGroup>(), null, null))
            {
                form.Show();
                // Every child's Bounds must lie inside its page's ClientRectangle. The failure
                // message names the control and both rectangles, so a control pushed out of its
                // page by the layout is identified.
                foreach (TabPage page in Field<TabControl>(form, "tabControl").TabPages)
                    Assert.All(page.Controls.Cast<Control>(), c => Assert.True(page.ClientRectangle.Contains(c.Bounds), $"{c.Name} {c.Bounds} in {page.ClientRectangle}"));
            }
        }

        /// <summary>
        /// A driver typed into FormDriverProperties is added as FormDrivers adds it and saved; a second driver with the
        /// same code is refused by the database, reported and rolled back.
        /// </summary>
        [Fact]
        public void DriverDialog_IsSavedByDriverUnitOfWork_AndADuplicateCodeIsRefused()
        {
            var user = new TestUser();
            // A random code ("C" plus 10 hex digits), so the first save cannot clash with a code
            // already stored by an earlier run.
            var code = "C" + Guid.NewGuid().ToString("N").Substring(0, 10);
            var unitOfWork = new DriverUnitOfWork(new DataLayerTests.TestConnectionStrings(user),
                new DriverDataRepository(new EventAggregator(), new MapperConfiguration(c => { }).CreateMapper()));
            unitOfWork.LoadDrivers();

            unitOfWork.DriverRepository.Add(Typed(unitOfWork, "Петров", code));
            // Capture runs SaveDrivers and gives the text of a message box shown meanwhile; null
            // here means the first save reported nothing.
            Assert.Null(DataLayerTests.MessageBoxes.Capture(unitOfWork.SaveDrivers));
            // The :'p1' placeholder takes the account id; for the code C1a2b3c4d5e the expected
            // row reads "Петров|C1a2b3c4d5e".
            Assert.Equal($"Петров|{code}", TestDatabase.Admin("SELECT driver_surname || '|' || driver_code FROM drivers WHERE account_id = :'p1'", user.AccountId));

            unitOfWork.DriverRepository.Add(Typed(unitOfWork, "Сидоров", code));
            // The second driver reuses the code, so the database refuses the save and the message
            // box text is what the user would see.
            var message = DataLayerTests.MessageBoxes.Capture(unitOfWork.SaveDrivers);

            Assert.Equal($"Водитель с таким уникальным кодом '{code}' уже создан в системе", message);
            // After the refusal both the repository in memory and the table hold only the first
            // driver: the failed add is undone on both sides, not just in the database.
            Assert.Single(unitOfWork.DriverRepository.GetAll());
            Assert.Equal("1", TestDatabase.Admin("SELECT count(*) FROM drivers WHERE account_id = :'p1'", user.AccountId));
        }

        private static Driver Typed(DriverUnitOfWork unitOfWork, string surname, string code)
        {
            // The dialog gets the current driver groups, and its GroupId becomes the driver's
            // ParentId.
            using (var form = new FormDriverProperties(unitOfWork.DriverGroupRepository.GetAll().ToArray()))
            {
                form.CreateControl();
                form.DriverSurname = surname;
                form.DriverFirstName = "Иван";
                form.DriverCode = code;
                // The Driver is built from the form's properties rather than the typed strings, so
                // whatever the form does to the input reaches the saved row. Fields left untyped
                // (patronymic, phone, description) take the form's values as they stand.
                return new Driver
                {
                    Surname = form.DriverSurname,
                    FirstName = form.DriverFirstName,
                    Patronymic = form.DriverPatronymic,
                    Phone = form.DriverPhone,
                    Code = form.DriverCode,
                    ParentId = form.GroupId,
                    Description = form.DriverDescription
                };
            }
        }

        /// <summary>
        /// The wizard in Add mode: the common page with the analog type, Next to the analog page, the calibration
        /// dialog filled and confirmed, Finish; the sensor it hands over is saved through SensorUnitOfWork.
        /// </summary>
        [Fact]
        public void SensorWizard_AddsAnAnalogSensorWithItsCalibration()
        {
            var user = new TestUser();
            // The sensor needs an equipment row of the test account; the id returned by RETURNING
            // is the object the wizard attaches the sensor to.
            var objectId = int.Parse(TestDatabase.Admin("INSERT INTO equipment (account_id, equipment_name) VALUES (:'p1', 'ТС') RETURNING equipment_id", user.AccountId));
            var factory = new SensorDbContextFactory(new DataLayerTests.TestConnectionStrings(user));
            using (var unitOfWork = new SensorUnitOfWork(factory.GetContext(false)))
            using (var form = new FormSensorWizard(unitOfWork.SensorRepository, unitOfWork.SensorGroupRepository, objectId, ";"))
            {
                form.Show();
                var wizard = Field<Wizard>(form, "wizardSensor");
                // Choosing the analog type on the common page is what makes Next go to the analog
                // page, as checked below.
                Field<ComboBox>(form, "comboBoxSensorType").SelectedValue = ESensorType.Analog;
                Field<TextBox>(form, "textBoxSensorName").Text = "Давление";
                wizard.NavigateNext();
                // The page index must equal that of wizardPageAnalog; landing on any other page
                // means the type choice did not steer the wizard.
                Assert.Equal(wizard.WizardPages.IndexOf(Field<WizardPage>(form, "wizardPageAnalog")), wizard.SelectedPageIndex);

                // Address 2 here is the 2 in the expected row at the end.
                Field<IntegerInput>(form, "integerInputAnalogSensorAddress").ValueObject = 2;
                // The button opens FormCalibration modally, so the finder looks for it in
                // Application.OpenForms. The handler fills metrics and two points, then presses
                // OK, which closes the dialog and lets PerformClick return.
                OnModal(() => Field<Button>(form, "buttonAnalogSensorCalibration").PerformClick(),
                    () => Application.OpenForms.OfType<FormCalibration>().FirstOrDefault(), calibration =>
                    {
                        calibration.Metrics = "бар";
                        calibration.Points = new[] { new KeyValuePair<double, double>(0, 0), new KeyValuePair<double, double>(1000, 10) };
                        Field<Button>(calibration, "btOk").PerformClick();
                    });
                // The finish button is searched for by its caption through the whole control tree
                // of the wizard; Single fails if none or more than one matches.
                All(wizard).OfType<Button>().Single(b => b.Text == "Готово").PerformClick();

                Assert.Equal(DialogResult.OK, form.DialogResult);
                // The wizard only hands over the Sensor; adding and saving it through the unit of
                // work is left to the caller, as done here.
                unitOfWork.SensorRepository.Add(form.Sensor);
                unitOfWork.Save();
            }

            // Traced: type Analog, name Давление, address 2, metrics бар, then the calibration
            // points ordered by raw value and joined as raw=value, giving 0=0,1000=10.
            Assert.Equal("Analog|Давление|2|бар|0=0,1000=10", TestDatabase.Admin(
                "SELECT sensor_type || '|' || name || '|' || address || '|' || metrics || '|' || " +
                "(SELECT string_agg(raw_value || '=' || value, ',' ORDER BY raw_value) FROM calibration_points c WHERE c.sensor_id = s.sensor_id) " +
                "FROM sensors s WHERE object_id = :'p1'", objectId));
        }

        /// <summary>Export writes the complete rows with the delimiter; import reads that file back into the table.</summary>
        [Fact]
        public void Calibration_ReadsBackTheCsvItWrote()
        {
            // The file dialogs list their folder: a folder of its own keeps other processes' pipes in the temp folder away.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "calibration-" + Guid.NewGuid().ToString("N"))).FullName;
            var path = Path.Combine(folder, "calibration.csv");
            var points = new[] { new KeyValuePair<double, double>(0, 0), new KeyValuePair<double, double>(2000, 250.5), new KeyValuePair<double, double>(4095, 500) };
            try
            {
                using (var form = new FormCalibration("ДУТ", ";"))
                {
                    form.Show();
                    form.Points = points;
                    InFileDialog(form, "saveFileDialog", path, "tStripButtonSave");
                    // One line per point, raw value and value separated by the ";" delimiter given
                    // to the form, so the three points give "0;0", "2000;250.5" and "4095;500".
                    Assert.Equal("0;0|2000;250.5|4095;500", string.Join("|", File.ReadAllLines(path)));

                    // The table is emptied first, so the points found after the import can only
                    // come from the file.
                    form.Points = new KeyValuePair<double, double>[0];
                    InFileDialog(form, "openFileDialog", path, "tStripButtonLoad");
                    // The array comparison is element by element, so the import must restore every
                    // pair in the same order.
                    Assert.Equal(points, form.Points);
                }
            }
            finally
            {
                // The recursive delete also removes the CSV, on success and on failure alike.
                Directory.Delete(folder, true);
            }
        }

        /// <summary>Presses the toolbar button and answers the file dialog it opens with the path.</summary>
        private static void InFileDialog(FormCalibration form, string dialogName, string path, string buttonName)
        {
            var dialog = Field<FileDialog>(form, dialogName);
            // Starting the dialog in the test's own folder limits what it lists to that folder.
            dialog.InitialDirectory = Path.GetDirectoryName(path);
            OnModal(() => Field<ToolStripButton>(form, buttonName).PerformClick(),
                () => Field<Form>(dialog, "form", typeof(FileDialog)) is Form f && f.Visible ? f : null, _ =>
                {
                    // Typing the full path into the file name box and pressing the dialog's own
                    // button confirms it as a user would.
                    Field<ComboBox>(dialog, "fileNameComboBox", typeof(FileDialog)).Text = path;
                    Field<Button>(dialog, "openSaveButton", typeof(FileDialog)).PerformClick();
                });
        }

        /// <summary>Runs an action that shows a modal form and handles that form once it is open.</summary>
        private static void OnModal<T>(Action open, Func<T> find, Action<T> handle) where T : Form
        {
            var handled = false;
            // Timer ticks run on the UI thread's message loop, which the modal dialog's loop keeps
            // pumping while open() is blocked inside it. The timer must therefore start before
            // open(), every 100 ms.
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    var modal = find();
                    // handled guards against a tick that is already queued, or a tick raised
                    // during handle's own nested loop, driving the dialog a second time.
                    if (modal == null || handled) return;
                    handled = true;
                    timer.Stop();
                    handle(modal);
                };
                timer.Start();
                open();
            }
            // If open() returns without the modal ever being found, handled stays false and the
            // test fails here.
            Assert.True(handled);
        }

        /// <summary>
        /// Depth first: each child is followed by all its descendants, then the next child, so
        /// controls nested in panels and pages are included.
        /// </summary>
        private static IEnumerable<Control> All(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>
        /// Reads a non-public instance field by name from the owner's runtime type, or from type
        /// when the field is declared on a base class. A wrong name makes GetField return null and
        /// the call throws NullReferenceException, and a wrong T throws InvalidCastException.
        /// </summary>
        internal static T Field<T>(object owner, string name, Type type = null) =>
            (T)(type ?? owner.GetType()).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }
}
