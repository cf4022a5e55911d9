/*
 * A modal WinForms dialog that either records a new manual refuelling for one given piece of
 * equipment or shows an existing fuel event and lets the user adjust it. Both constructors follow
 * the same steps: build the controls, wire the handlers, set which fields are editable or visible
 * for the mode, fill the fields, then validate once. Every field change re-runs ValidateForm,
 * which colours bad inputs red and enables OK only when all checks pass. The chosen group,
 * equipment, driver and product are held in the Tag of their text boxes, and ReadValuesFromUi
 * turns these into Result when OK is pressed.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Stimulsoft.Controls.Win.DotNetBar;
using Stimulsoft.Controls.Win.DotNetBar.Controls;
using Dalrilin.Extensions;
using Dalrilin.Domain.Model;
using Dalrilin.UI.Formatters;
using Dalrilin.UI.Models.FuelEvents;

namespace Dalrilin.UI.Administration {
    /// <summary>
    /// Диалог ручной заправки (создание) и просмотра существующей записи
    /// </summary>
    public class FuelEventEditForm : Form {

        /// <summary>
        /// Volume limits are in litres and tolerance limits are in minutes, matching the field
        /// labels. ValidateForm checks both ranges inclusively, and the default tolerance is used
        /// to fill a new record.
        /// </summary>
        private const int MinLiters = 5;
        private const int MaxLiters = 5000;
        private const int MinToleranceMn = 10;
        private const int MaxToleranceMn = 720;
        private const int DefaultToleranceMn = 60;

        /// <summary>
        /// Formats volumes with a dot as the decimal separator and a space as the group separator,
        /// so 1234.5 is shown as "1 234.5".
        /// </summary>
        private static readonly NumberFormatInfo NumberFormat = new NumberFormatInfo {NumberDecimalSeparator = ".", NumberGroupSeparator = " "};
        private static readonly Color ValidTextColor = SystemColors.WindowText;
        private static readonly Color InvalidTextColor = Color.Red;

        private readonly IUiAggregateService _uiService;
        private readonly FuelEventLookupsIndex _lookups;
        private readonly FuelEventKind _kind;
        private ContextMenuStrip _productMenu;
        /// <summary>
        /// While this is true, ValidateForm returns true without changing colours or the OK button.
        /// This way the TextChanged and ValueChanged events raised while the code fills the fields
        /// are ignored.
        /// </summary>
        private bool _suppressEvents;

        private System.ComponentModel.IContainer components;
        private Button okButton;
        private Button cancelButton;
        private TableLayoutPanel rootLayout;
        private GroupBox gbIdentity;
        private TableLayoutPanel identityLayout;
        private Label timeLabel;
        private Label timeToleranceLabel;
        private GroupBox gbFuel;
        private TableLayoutPanel fuelLayout;
        private Label volumeLabel;
        private Label productLabel;
        private GroupBox gbDescription;
        private TextBox descriptionTextBox;
        private GroupBox gbAssignments;
        private TableLayoutPanel assignmentsLayout;
        private Label groupLabel;
        private Label equipmentLabel;
        private Label driverLabel;
        private TextBoxX groupTextBox;
        private TextBoxX equipmentTextBox;
        private TextBoxX driverTextBox;
        private DateTimePicker timePicker;
        private TextBox timeToleranceTextBox;
        private TextBox volumeTextBox;
        private TextBoxX productTextBox;

        /// <summary>
        /// Итоговое значение — заполняется при DialogResult.OK
        /// </summary>
        public FuelEventEditValues Result { get; private set; }

        /// <summary>
        /// Создание ручной заправки
        /// </summary>
        public FuelEventEditForm(IUiAggregateService uiService, Equipment equipment) {
            // In creation mode the kind is always Manual and no lookups index is stored. The call
            // order matters: ApplyModeToUi must run before ApplyDefaultsToUi, because the Set
            // methods read ButtonCustom.Visible to decide whether to show the clear button.
            _uiService = uiService;
            _kind = FuelEventKind.Manual;
            InitializeComponent();
            InitIdentity();
            InitFuel();
            InitAssignments();
            ApplyModeToUi(null);
            ApplyDefaultsToUi();
            // The equipment id and text are written directly from the passed object instead of
            // through SetEquipment. The equipment pick button is hidden in this mode, so the user
            // cannot change it. A non-null Tag here is what lets the equipment check in
            // ValidateForm pass.
            equipmentTextBox.Tag = (int) equipment.Id;
            equipmentTextBox.Text = EquipmentFormatter.ToDisplayText(equipment);
            ValidateForm();
        }

        /// <summary>
        /// Просмотр существующей записи
        /// </summary>
        public FuelEventEditForm(IUiAggregateService uiService, FuelEventLookupsIndex lookups, FuelEventEditValues initial) {
            // View mode keeps the record's own kind, which ApplyModeToUi then uses to decide which
            // fields stay editable.
            _uiService = uiService;
            _lookups = lookups;
            _kind = initial.Kind;
            InitializeComponent();
            InitIdentity();
            InitFuel();
            InitAssignments();
            ApplyModeToUi(initial);
            ApplyValuesToUi(initial);
            ValidateForm();
        }

        private void InitIdentity() {
            // MaxDate is fixed at the moment the form is built, so later times cannot be picked.
            // An initial time later than that moment would be rejected by DateTimePicker when
            // ApplyValuesToUi assigns it.
            timePicker.MaxDate = DateTime.Now;
            timePicker.ValueChanged += (_, __) => ValidateForm();
            timeToleranceTextBox.TextChanged += (_, __) => ValidateForm();
            // SelectAll is posted through BeginInvoke so that it runs after focus and mouse-click
            // handling finish, since that handling would otherwise reset the selection.
            timeToleranceTextBox.Enter += (s, _) => BeginInvoke(new Action(((TextBox) s).SelectAll));
        }

        private void InitFuel() {
            volumeTextBox.TextChanged += (_, __) => ValidateForm();
            volumeTextBox.Enter += (s, _) => BeginInvoke(new Action(((TextBox) s).SelectAll));
            productTextBox.ButtonCustomClick += (_, __) => ShowProductMenu();
            // The second custom button works as the clear ("X") button and resets the product to
            // none.
            productTextBox.ButtonCustom2Click += (_, __) => {
                SetProduct(null);
                ValidateForm();
            };
        }

        private void InitAssignments() {
            groupTextBox.ButtonCustomClick += (_, __) => {
                // The group picker allows only one selection. If the dialog returns OK with
                // nothing selected, the group is cleared rather than left as it was.
                using (var dialog = new ObjectGroupSelectForm(_lookups.CardGroups) {Multiselect = false}) {
                    if (dialog.ShowDialog(this) != DialogResult.OK) return;
                    var selected = dialog.GetSelectedGroups();
                    SetGroup(selected.Any() ? selected.First() : (int?) null);
                    ValidateForm();
                }
            };
            groupTextBox.ButtonCustom2Click += (_, __) => {
                SetGroup(null);
                ValidateForm();
            };
            equipmentTextBox.ButtonCustomClick += (_, __) => {
                using (var dialog = new FormAssignEquipment(_uiService)) {
                    if (dialog.ShowDialog(this) != DialogResult.OK) return;
                    // Cancelling the dialog leaves the current equipment unchanged, while an OK
                    // with no id clears it.
                    SetEquipment(dialog.EquipmentId.HasValue ? (int) dialog.EquipmentId.Value : (int?) null);
                    ValidateForm();
                }
            };
            equipmentTextBox.ButtonCustom2Click += (_, __) => {
                SetEquipment(null);
                ValidateForm();
            };
            driverTextBox.ButtonCustomClick += (_, __) => {
                using (var dialog = new FormAssignDriver(_uiService)) {
                    if (dialog.ShowDialog(this) != DialogResult.OK) return;
                    SetDriver(dialog.DriverId.HasValue ? (int) dialog.DriverId.Value : (int?) null);
                    ValidateForm();
                }
            };
            driverTextBox.ButtonCustom2Click += (_, __) => {
                SetDriver(null);
                ValidateForm();
            };
        }

        /// <summary>
        /// Validation runs again here as a guard. Result is set only when it passes, and it is set
        /// before DialogResult closes the modal dialog.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e) {
            if (!ValidateForm()) return;
            Result = ReadValuesFromUi();
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// A null initial means creation mode. Time and product stay editable when creating and for
        /// Manual records, and volume becomes read-only only for non-manual records. The group and
        /// driver rows, and the equipment pick button, appear only in view mode. The title joins
        /// the kind's display text with the time in dd.MM.yyyy HH:mm format.
        /// </summary>
        private void ApplyModeToUi(FuelEventEditValues initial) {
            var view = initial != null;
            Text = view
                ? $"Заправка — {EnumFormatter.ToDisplayText(initial.Kind)} — {initial.Time:dd.MM.yyyy HH:mm}"
                : "Ручная заправка";
            timePicker.Enabled = !view || initial.Kind == FuelEventKind.Manual;
            volumeTextBox.ReadOnly = view && initial.Kind != FuelEventKind.Manual;
            productTextBox.ButtonCustom.Visible = !view || initial.Kind == FuelEventKind.Manual;
            productTextBox.ButtonCustom2.Visible = productTextBox.ButtonCustom.Visible && productTextBox.Tag != null;
            groupLabel.Visible = groupTextBox.Visible = view;
            driverLabel.Visible = driverTextBox.Visible = view;
            equipmentTextBox.ButtonCustom.Visible = view;
            equipmentTextBox.ButtonCustom2.Visible = equipmentTextBox.ButtonCustom.Visible && equipmentTextBox.Tag != null;
        }

        /// <summary>
        /// The try/finally ensures the suppression flag is always cleared, even if a setter throws.
        /// </summary>
        private void ApplyDefaultsToUi() {
            try {
                _suppressEvents = true;
                // Sets the time to the MaxDate captured in InitIdentity, which is the moment the
                // form was created.
                timePicker.Value = timePicker.MaxDate;
                timeToleranceTextBox.Text = DefaultToleranceMn.ToString();
                timeToleranceTextBox.ForeColor = ValidTextColor;
                volumeTextBox.Text = "";
                volumeTextBox.ForeColor = ValidTextColor;
                SetProduct(null);
                SetGroup(null);
                SetEquipment(null);
                SetDriver(null);
                descriptionTextBox.Text = "";
            }
            finally {
                _suppressEvents = false;
            }
        }

        private void ApplyValuesToUi(FuelEventEditValues values) {
            try {
                _suppressEvents = true;
                timePicker.Value = values.Time;
                timeToleranceTextBox.Text = values.TimeTolerance.ToString();
                timeToleranceTextBox.ForeColor = ValidTextColor;
                // The "#,0.##" format keeps at most two decimals, so 12.345 is shown as "12.35"
                // and 1500 as "1 500".
                volumeTextBox.Text = values.Volume.ToString("#,0.##", NumberFormat);
                volumeTextBox.ForeColor = ValidTextColor;
                SetProduct(values.Product);
                SetGroup(values.GroupId);
                SetEquipment(values.EquipmentId);
                SetDriver(values.DriverId);
                descriptionTextBox.Text = values.Description ?? "";
            }
            finally {
                _suppressEvents = false;
            }
        }

        /// <summary>
        /// Parse results are not checked here because this method runs only after ValidateForm has
        /// succeeded in okButton_Click. The Tags are unboxed to nullable types, which gives null
        /// for any field left unpicked.
        /// </summary>
        private FuelEventEditValues ReadValuesFromUi() {
            (timeToleranceTextBox.Text ?? "").TryParseInt(out var tol);
            (volumeTextBox.Text ?? "").TryParseDouble(out var liters);
            return new FuelEventEditValues {
                Kind = _kind,
                Time = timePicker.Value,
                GroupId = (int?) groupTextBox.Tag,
                EquipmentId = (int?) equipmentTextBox.Tag,
                DriverId = (int?) driverTextBox.Tag,
                Volume = liters,
                Product = (FuelProductKind?) productTextBox.Tag,
                TimeTolerance = tol,
                Description = descriptionTextBox.Text
            };
        }

        /// <summary>
        /// Returns whether the form can be saved and sets the OK button to match. Tolerance must be
        /// a whole number from 10 to 720, so "60" passes while "5" and "721" turn red. Volume is
        /// checked only when editable, within 5 to 5000 litres. A product is required only when its
        /// pick button is shown, and equipment is always required.
        /// </summary>
        private bool ValidateForm() {
            if (_suppressEvents) return true;
            var valid = true;
            var tolValid = (timeToleranceTextBox.Text ?? "").TryParseInt(out var tol) && tol >= MinToleranceMn && tol <= MaxToleranceMn;
            timeToleranceTextBox.ForeColor = tolValid ? ValidTextColor : InvalidTextColor;
            valid &= tolValid;
            if (!volumeTextBox.ReadOnly) {
                var volValid = (volumeTextBox.Text ?? "").TryParseDouble(out var liters) && liters >= MinLiters && liters <= MaxLiters;
                volumeTextBox.ForeColor = volValid ? ValidTextColor : InvalidTextColor;
                valid &= volValid;
            } else {
                // A read-only volume is reset to the normal colour and does not affect the result.
                volumeTextBox.ForeColor = ValidTextColor;
            }
            if (productTextBox.ButtonCustom.Visible) {
                var prodValid = productTextBox.Tag is FuelProductKind;
                productTextBox.ForeColor = prodValid ? ValidTextColor : InvalidTextColor;
                valid &= prodValid;
            } else {
                productTextBox.ForeColor = ValidTextColor;
            }
            var equipValid = equipmentTextBox.Tag != null;
            equipmentTextBox.ForeColor = equipValid ? ValidTextColor : InvalidTextColor;
            valid &= equipValid;
            okButton.Enabled = valid;
            return valid;
        }

        private void ShowProductMenu() {
            // The previous menu is disposed before a new one is built. The menu is rebuilt on each
            // opening so its check marks match the current product.
            _productMenu?.Dispose();
            _productMenu = BuildProductMenu();
            // The point (0, Height) in the text box's client coordinates is its bottom-left
            // corner, so the menu opens just below the field.
            var screenPoint = productTextBox.PointToScreen(new System.Drawing.Point(0, productTextBox.Height));
            _productMenu.Show(screenPoint);
        }

        private ContextMenuStrip BuildProductMenu() {
            var strip = new ContextMenuStrip();
            // The "Не выбрано" entry is checked when no product is set.
            var none = new ToolStripMenuItem("Не выбрано") {Checked = productTextBox.Tag == null};
            none.Click += (_, __) => {
                SetProduct(null);
                ValidateForm();
            };
            strip.Items.Add(none);
            strip.Items.Add(new ToolStripSeparator());
            foreach (FuelProductKind value in Enum.GetValues(typeof(FuelProductKind))) {
                var item = new ToolStripMenuItem(EnumFormatter.ToDisplayText(value)) {Tag = value};
                // Checks only the entry that matches the current product, so at most one enum
                // entry is checked.
                item.Checked = productTextBox.Tag is FuelProductKind current && current == value;
                item.Click += (_, __) => {
                    SetProduct((FuelProductKind?) item.Tag);
                    ValidateForm();
                };
                strip.Items.Add(item);
            }
            return strip;
        }

        /// <summary>
        /// Each Set method keeps the Tag as the value ReadValuesFromUi reads and updates the shown
        /// text to match. It shows the clear button only when the pick button is visible and a
        /// value is set.
        /// </summary>
        private void SetProduct(FuelProductKind? product) {
            productTextBox.Tag = product;
            productTextBox.Text = product.HasValue ? EnumFormatter.ToDisplayText(product.Value) : "";
            productTextBox.ButtonCustom2.Visible = productTextBox.ButtonCustom.Visible && product.HasValue;
        }

        private void SetGroup(int? groupId) {
            groupTextBox.Tag = groupId;
            // The display text comes from the lookups resolver, based on the given id.
            groupTextBox.Text = FuelEventLookupsResolver.ResolveGroup(_lookups, groupId);
            groupTextBox.ButtonCustom2.Visible = groupTextBox.ButtonCustom.Visible && groupId.HasValue;
        }

        private void SetEquipment(int? equipmentId) {
            equipmentTextBox.Tag = equipmentId;
            equipmentTextBox.Text = FuelEventLookupsResolver.ResolveEquipment(_lookups, equipmentId);
            equipmentTextBox.ButtonCustom2.Visible = equipmentTextBox.ButtonCustom.Visible && equipmentId.HasValue;
        }

        private void SetDriver(int? driverId) {
            driverTextBox.Tag = driverId;
            driverTextBox.Text = FuelEventLookupsResolver.ResolveDriver(_lookups, driverId);
            driverTextBox.ButtonCustom2.Visible = driverTextBox.ButtonCustom.Visible && driverId.HasValue;
        }

        /// <summary>
        /// Disposes the designer's component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout. OK starts disabled until the first ValidateForm call. Cancel
        /// returns DialogResult.Cancel and is also the form's CancelButton, so pressing Escape
        /// closes the dialog. Assignments sit in row 2 and the description in row 3 of the root
        /// layout, whatever order they are added in.
        /// </summary>
        private void InitializeComponent() {
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.rootLayout = new TableLayoutPanel();
            this.gbIdentity = new GroupBox();
            this.identityLayout = new TableLayoutPanel();
            this.timeToleranceTextBox = new TextBox();
            this.timeLabel = new Label();
            this.timeToleranceLabel = new Label();
            this.timePicker = new DateTimePicker();
            this.gbFuel = new GroupBox();
            this.fuelLayout = new TableLayoutPanel();
            this.volumeLabel = new Label();
            this.productLabel = new Label();
            this.volumeTextBox = new TextBox();
            this.productTextBox = new TextBoxX();
            this.gbDescription = new GroupBox();
            this.descriptionTextBox = new TextBox();
            this.gbAssignments = new GroupBox();
            this.assignmentsLayout = new TableLayoutPanel();
            this.groupLabel = new Label();
            this.equipmentLabel = new Label();
            this.driverLabel = new Label();
            this.groupTextBox = new TextBoxX();
            this.equipmentTextBox = new TextBoxX();
            this.driverTextBox = new TextBoxX();
            this.rootLayout.SuspendLayout();
            this.gbIdentity.SuspendLayout();
            this.identityLayout.SuspendLayout();
            this.gbFuel.SuspendLayout();
            this.fuelLayout.SuspendLayout();
            this.gbDescription.SuspendLayout();
            this.gbAssignments.SuspendLayout();
            this.assignmentsLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.Enabled = false;
            this.okButton.Location = new System.Drawing.Point(416, 426);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(497, 426);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Отмена";
            // 
            // rootLayout
            // 
            this.rootLayout.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.rootLayout.ColumnCount = 1;
            this.rootLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.rootLayout.Controls.Add(this.gbIdentity, 0, 0);
            this.rootLayout.Controls.Add(this.gbFuel, 0, 1);
            this.rootLayout.Controls.Add(this.gbDescription, 0, 3);
            this.rootLayout.Controls.Add(this.gbAssignments, 0, 2);
            this.rootLayout.Location = new System.Drawing.Point(12, 12);
            this.rootLayout.Name = "rootLayout";
            this.rootLayout.RowCount = 4;
            this.rootLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 92F));
            this.rootLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 92F));
            this.rootLayout.RowStyles.Add(new RowStyle());
            this.rootLayout.RowStyles.Add(new RowStyle());
            this.rootLayout.Size = new Size(560, 408);
            this.rootLayout.TabIndex = 0;
            // 
            // gbIdentity
            // 
            this.gbIdentity.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gbIdentity.Controls.Add(this.identityLayout);
            this.gbIdentity.Location = new System.Drawing.Point(3, 3);
            this.gbIdentity.Name = "gbIdentity";
            this.gbIdentity.Size = new Size(554, 86);
            this.gbIdentity.TabIndex = 0;
            this.gbIdentity.TabStop = false;
            this.gbIdentity.Text = "Событие";
            // 
            // identityLayout
            // 
            this.identityLayout.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.identityLayout.ColumnCount = 2;
            this.identityLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            this.identityLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.identityLayout.Controls.Add(this.timeToleranceTextBox, 1, 1);
            this.identityLayout.Controls.Add(this.timeLabel, 0, 0);
            this.identityLayout.Controls.Add(this.timeToleranceLabel, 0, 1);
            this.identityLayout.Controls.Add(this.timePicker, 1, 0);
            this.identityLayout.Location = new System.Drawing.Point(6, 19);
            this.identityLayout.Name = "identityLayout";
            this.identityLayout.RowCount = 3;
            this.identityLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.identityLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.identityLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.identityLayout.Size = new Size(542, 61);
            this.identityLayout.TabIndex = 0;
            // 
            // timeToleranceTextBox
            // 
            this.timeToleranceTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.timeToleranceTextBox.Location = new System.Drawing.Point(123, 35);
            this.timeToleranceTextBox.Name = "timeToleranceTextBox";
            this.timeToleranceTextBox.Size = new Size(416, 20);
            this.timeToleranceTextBox.TabIndex = 1;
            // 
            // timeLabel
            // 
            this.timeLabel.Anchor = AnchorStyles.Left;
            this.timeLabel.AutoSize = true;
            this.timeLabel.Location = new System.Drawing.Point(3, 8);
            this.timeLabel.Name = "timeLabel";
            this.timeLabel.Size = new Size(40, 13);
            this.timeLabel.TabIndex = 1;
            this.timeLabel.Text = "Время";
            // 
            // timeToleranceLabel
            // 
            this.timeToleranceLabel.Anchor = AnchorStyles.Left;
            this.timeToleranceLabel.AutoSize = true;
            this.timeToleranceLabel.Location = new System.Drawing.Point(3, 38);
            this.timeToleranceLabel.Name = "timeToleranceLabel";
            this.timeToleranceLabel.Size = new Size(71, 13);
            this.timeToleranceLabel.TabIndex = 2;
            this.timeToleranceLabel.Text = "Допуск, мин";
            // 
            // timePicker
            // 
            this.timePicker.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.timePicker.CustomFormat = "dd.MM.yyyy HH:mm";
            this.timePicker.Format = DateTimePickerFormat.Custom;
            this.timePicker.Location = new System.Drawing.Point(123, 5);
            this.timePicker.Name = "timePicker";
            this.timePicker.Size = new Size(416, 20);
            this.timePicker.TabIndex = 0;
            // 
            // gbFuel
            // 
            this.gbFuel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gbFuel.Controls.Add(this.fuelLayout);
            this.gbFuel.Location = new System.Drawing.Point(3, 95);
            this.gbFuel.Name = "gbFuel";
            this.gbFuel.Size = new Size(554, 86);
            this.gbFuel.TabIndex = 1;
            this.gbFuel.TabStop = false;
            this.gbFuel.Text = "Топливо";
            // 
            // fuelLayout
            // 
            this.fuelLayout.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.fuelLayout.ColumnCount = 2;
            this.fuelLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            this.fuelLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.fuelLayout.Controls.Add(this.volumeLabel, 0, 0);
            this.fuelLayout.Controls.Add(this.productLabel, 0, 1);
            this.fuelLayout.Controls.Add(this.volumeTextBox, 1, 0);
            this.fuelLayout.Controls.Add(this.productTextBox, 1, 1);
            this.fuelLayout.Location = new System.Drawing.Point(6, 19);
            this.fuelLayout.Name = "fuelLayout";
            this.fuelLayout.RowCount = 3;
            this.fuelLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.fuelLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.fuelLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.fuelLayout.Size = new Size(542, 61);
            this.fuelLayout.TabIndex = 0;
            // 
            // volumeLabel
            // 
            this.volumeLabel.Anchor = AnchorStyles.Left;
            this.volumeLabel.AutoSize = true;
            this.volumeLabel.Location = new System.Drawing.Point(3, 8);
            this.volumeLabel.Name = "volumeLabel";
            this.volumeLabel.Size = new Size(54, 13);
            this.volumeLabel.TabIndex = 2;
            this.volumeLabel.Text = "Объём, л";
            // 
            // productLabel
            // 
            this.productLabel.Anchor = AnchorStyles.Left;
            this.productLabel.AutoSize = true;
            this.productLabel.Location = new System.Drawing.Point(3, 38);
            this.productLabel.Name = "productLabel";
            this.productLabel.Size = new Size(50, 13);
            this.productLabel.TabIndex = 3;
            this.productLabel.Text = "Топливо";
            // 
            // volumeTextBox
            // 
            this.volumeTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.volumeTextBox.Location = new System.Drawing.Point(123, 5);
            this.volumeTextBox.Name = "volumeTextBox";
            this.volumeTextBox.Size = new Size(416, 20);
            this.volumeTextBox.TabIndex = 0;
            // 
            // productTextBox
            // 
            this.productTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.productTextBox.Border.Class = "TextBoxBorder";
            this.productTextBox.Border.CornerType = eCornerType.Square;
            this.productTextBox.ButtonCustom.Visible = true;
            this.productTextBox.ButtonCustom2.DisplayPosition = 1;
            this.productTextBox.ButtonCustom2.Text = "X";
            this.productTextBox.Location = new System.Drawing.Point(123, 35);
            this.productTextBox.Name = "productTextBox";
            this.productTextBox.ReadOnly = true;
            this.productTextBox.Size = new Size(416, 20);
            this.productTextBox.TabIndex = 1;
            this.productTextBox.WatermarkText = "Не выбрано";
            // 
            // gbDescription
            // 
            this.gbDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gbDescription.Controls.Add(this.descriptionTextBox);
            this.gbDescription.Location = new System.Drawing.Point(3, 307);
            this.gbDescription.Name = "gbDescription";
            this.gbDescription.Size = new Size(554, 101);
            this.gbDescription.TabIndex = 3;
            this.gbDescription.TabStop = false;
            this.gbDescription.Text = "Описание";
            // 
            // descriptionTextBox
            // 
            this.descriptionTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.descriptionTextBox.Location = new System.Drawing.Point(6, 19);
            this.descriptionTextBox.Multiline = true;
            this.descriptionTextBox.Name = "descriptionTextBox";
            this.descriptionTextBox.Size = new Size(542, 76);
            this.descriptionTextBox.TabIndex = 0;
            // 
            // gbAssignments
            // 
            this.gbAssignments.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gbAssignments.AutoSize = true;
            this.gbAssignments.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.gbAssignments.Controls.Add(this.assignmentsLayout);
            this.gbAssignments.Location = new System.Drawing.Point(3, 187);
            this.gbAssignments.Name = "gbAssignments";
            this.gbAssignments.Padding = new Padding(3, 3, 3, 6);
            this.gbAssignments.Size = new Size(554, 114);
            this.gbAssignments.TabIndex = 2;
            this.gbAssignments.TabStop = false;
            this.gbAssignments.Text = "Привязки";
            // 
            // assignmentsLayout
            // 
            this.assignmentsLayout.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.assignmentsLayout.AutoSize = true;
            this.assignmentsLayout.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.assignmentsLayout.ColumnCount = 2;
            this.assignmentsLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            this.assignmentsLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.assignmentsLayout.Controls.Add(this.groupLabel, 0, 0);
            this.assignmentsLayout.Controls.Add(this.equipmentLabel, 0, 1);
            this.assignmentsLayout.Controls.Add(this.driverLabel, 0, 2);
            this.assignmentsLayout.Controls.Add(this.groupTextBox, 1, 0);
            this.assignmentsLayout.Controls.Add(this.equipmentTextBox, 1, 1);
            this.assignmentsLayout.Controls.Add(this.driverTextBox, 1, 2);
            this.assignmentsLayout.Location = new System.Drawing.Point(6, 19);
            this.assignmentsLayout.Name = "assignmentsLayout";
            this.assignmentsLayout.RowCount = 3;
            this.assignmentsLayout.RowStyles.Add(new RowStyle());
            this.assignmentsLayout.RowStyles.Add(new RowStyle());
            this.assignmentsLayout.RowStyles.Add(new RowStyle());
            this.assignmentsLayout.Size = new Size(542, 90);
            this.assignmentsLayout.TabIndex = 0;
            // 
            // groupLabel
            // 
            this.groupLabel.Anchor = AnchorStyles.Left;
            this.groupLabel.AutoSize = true;
            this.groupLabel.Location = new System.Drawing.Point(3, 8);
            this.groupLabel.Margin = new Padding(3, 8, 3, 9);
            this.groupLabel.Name = "groupLabel";
            this.groupLabel.Size = new Size(68, 13);
            this.groupLabel.TabIndex = 3;
            this.groupLabel.Text = "Группа карт";
            // 
            // equipmentLabel
            // 
            this.equipmentLabel.Anchor = AnchorStyles.Left;
            this.equipmentLabel.AutoSize = true;
            this.equipmentLabel.Location = new System.Drawing.Point(3, 38);
            this.equipmentLabel.Margin = new Padding(3, 8, 3, 9);
            this.equipmentLabel.Name = "equipmentLabel";
            this.equipmentLabel.Size = new Size(49, 13);
            this.equipmentLabel.TabIndex = 4;
            this.equipmentLabel.Text = "Техника";
            // 
            // driverLabel
            // 
            this.driverLabel.Anchor = AnchorStyles.Left;
            this.driverLabel.AutoSize = true;
            this.driverLabel.Location = new System.Drawing.Point(3, 68);
            this.driverLabel.Margin = new Padding(3, 8, 3, 9);
            this.driverLabel.Name = "driverLabel";
            this.driverLabel.Size = new Size(55, 13);
            this.driverLabel.TabIndex = 5;
            this.driverLabel.Text = "Водитель";
            // 
            // groupTextBox
            // 
            this.groupTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.groupTextBox.Border.Class = "TextBoxBorder";
            this.groupTextBox.Border.CornerType = eCornerType.Square;
            this.groupTextBox.ButtonCustom.Visible = true;
            this.groupTextBox.ButtonCustom2.DisplayPosition = 1;
            this.groupTextBox.ButtonCustom2.Text = "X";
            this.groupTextBox.Location = new System.Drawing.Point(123, 5);
            this.groupTextBox.Name = "groupTextBox";
            this.groupTextBox.ReadOnly = true;
            this.groupTextBox.Size = new Size(416, 20);
            this.groupTextBox.TabIndex = 0;
            this.groupTextBox.WatermarkText = "Не выбрана";
            // 
            // equipmentTextBox
            // 
            this.equipmentTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.equipmentTextBox.Border.Class = "TextBoxBorder";
            this.equipmentTextBox.Border.CornerType = eCornerType.Square;
            this.equipmentTextBox.ButtonCustom.Visible = true;
            this.equipmentTextBox.ButtonCustom2.DisplayPosition = 1;
            this.equipmentTextBox.ButtonCustom2.Text = "X";
            this.equipmentTextBox.Location = new System.Drawing.Point(123, 35);
            this.equipmentTextBox.Name = "equipmentTextBox";
            this.equipmentTextBox.ReadOnly = true;
            this.equipmentTextBox.Size = new Size(416, 20);
            this.equipmentTextBox.TabIndex = 1;
            this.equipmentTextBox.WatermarkText = "Не выбрана";
            // 
            // driverTextBox
            // 
            this.driverTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.driverTextBox.Border.Class = "TextBoxBorder";
            this.driverTextBox.Border.CornerType = eCornerType.Square;
            this.driverTextBox.ButtonCustom.Visible = true;
            this.driverTextBox.ButtonCustom2.DisplayPosition = 1;
            this.driverTextBox.ButtonCustom2.Text = "X";
            this.driverTextBox.Location = new System.Drawing.Point(123, 65);
            this.driverTextBox.Name = "driverTextBox";
            this.driverTextBox.ReadOnly = true;
            this.driverTextBox.Size = new Size(416, 20);
            this.driverTextBox.TabIndex = 2;
            this.driverTextBox.WatermarkText = "Не выбран";
            // 
            // FuelEventEditForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(584, 461);
            this.Controls.Add(this.rootLayout);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FuelEventEditForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Ручная заправка";
            this.rootLayout.ResumeLayout(false);
            this.rootLayout.PerformLayout();
            this.gbIdentity.ResumeLayout(false);
            this.identityLayout.ResumeLayout(false);
            this.identityLayout.PerformLayout();
            this.gbFuel.ResumeLayout(false);
            this.fuelLayout.ResumeLayout(false);
            this.fuelLayout.PerformLayout();
            this.gbDescription.ResumeLayout(false);
            this.gbDescription.PerformLayout();
            this.gbAssignments.ResumeLayout(false);
            this.gbAssignments.PerformLayout();
            this.assignmentsLayout.ResumeLayout(false);
            this.assignmentsLayout.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
