namespace Dalrilin.UI.Settings
{
    partial class FormSettings
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.GroupBox gBoxUpdate;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelUpdate;
        private System.Windows.Forms.RadioButton rbUpdateTypeOnlyCheck;
        private System.Windows.Forms.RadioButton rbUpdateTypeAutomatic;
        private System.Windows.Forms.RadioButton rbUpdateTypeCheckAndDownload;
        private System.Windows.Forms.RadioButton rbUpdateTypeDoNothing;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelCommon;
        private System.Windows.Forms.CheckBox checkBoxAutomaticallyDisplayEvents;
        private System.Windows.Forms.CheckBox checkBoxBlurInactive;
        private System.Windows.Forms.CheckBox checkBoxUseStateIcons;
        private System.Windows.Forms.Panel panelInactiveIcon;
        private System.Windows.Forms.Panel panelParkingIcon;
        private System.Windows.Forms.Panel panelMovingIcon;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelStateIcons;
        private System.Windows.Forms.Label labelInactive;
        private System.Windows.Forms.Label labelParking;
        private System.Windows.Forms.Label labelMoving;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripRemoveIcon;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRemoveIcon;
        private System.Windows.Forms.GroupBox groupBoxDelimiter;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelDelimiter;
        private System.Windows.Forms.RadioButton rbComma;
        private System.Windows.Forms.RadioButton rbSemicolon;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelButtons;
        private UI.Controls.BorderlessRadioButton rbCommon;
        private UI.Controls.BorderlessRadioButton rbEquipments;
        private UI.Controls.BorderlessRadioButton rbGeocoding;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageCommon;
        private System.Windows.Forms.TabPage tabPageEquipment;
        private System.Windows.Forms.Panel panelTabs;
        private System.Windows.Forms.TabPage tabPageGeocoding;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelEquipment;
        private System.Windows.Forms.CheckBox cbAddGeofenceDescriptionToAddress;
        private System.Windows.Forms.CheckBox cbUseGeofencesForAddresses;
        private System.Windows.Forms.TextBox tbAddress;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelGeocoding;
        private System.Windows.Forms.GroupBox groupBoxAddress;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelAddress;
        private System.Windows.Forms.TextBox tbAddressElements;
        
        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSettings));
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.tableLayoutPanelStateIcons = new System.Windows.Forms.TableLayoutPanel();
            this.labelInactive = new System.Windows.Forms.Label();
            this.labelParking = new System.Windows.Forms.Label();
            this.labelMoving = new System.Windows.Forms.Label();
            this.panelMovingIcon = new System.Windows.Forms.Panel();
            this.panelParkingIcon = new System.Windows.Forms.Panel();
            this.panelInactiveIcon = new System.Windows.Forms.Panel();
            this.contextMenuStripRemoveIcon = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemRemoveIcon = new System.Windows.Forms.ToolStripMenuItem();
            this.checkBoxBlurInactive = new System.Windows.Forms.CheckBox();
            this.checkBoxUseStateIcons = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanelCommon = new System.Windows.Forms.TableLayoutPanel();
            this.gBoxUpdate = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelUpdate = new System.Windows.Forms.TableLayoutPanel();
            this.rbUpdateTypeOnlyCheck = new System.Windows.Forms.RadioButton();
            this.rbUpdateTypeAutomatic = new System.Windows.Forms.RadioButton();
            this.rbUpdateTypeCheckAndDownload = new System.Windows.Forms.RadioButton();
            this.rbUpdateTypeDoNothing = new System.Windows.Forms.RadioButton();
            this.checkBoxAutomaticallyDisplayEvents = new System.Windows.Forms.CheckBox();
            this.groupBoxDelimiter = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelDelimiter = new System.Windows.Forms.TableLayoutPanel();
            this.rbComma = new System.Windows.Forms.RadioButton();
            this.rbSemicolon = new System.Windows.Forms.RadioButton();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.tableLayoutPanelButtons = new System.Windows.Forms.TableLayoutPanel();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageCommon = new System.Windows.Forms.TabPage();
            this.tabPageEquipment = new System.Windows.Forms.TabPage();
            this.panelTabs = new System.Windows.Forms.Panel();
            this.tabPageGeocoding = new System.Windows.Forms.TabPage();
            this.tableLayoutPanelEquipment = new System.Windows.Forms.TableLayoutPanel();
            this.cbUseGeofencesForAddresses = new System.Windows.Forms.CheckBox();
            this.cbAddGeofenceDescriptionToAddress = new System.Windows.Forms.CheckBox();
            this.tbAddress = new System.Windows.Forms.TextBox();
            this.tableLayoutPanelGeocoding = new System.Windows.Forms.TableLayoutPanel();
            this.rbGeocoding = new Dalrilin.UI.Controls.BorderlessRadioButton();
            this.rbEquipments = new Dalrilin.UI.Controls.BorderlessRadioButton();
            this.rbCommon = new Dalrilin.UI.Controls.BorderlessRadioButton();
            this.groupBoxAddress = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelAddress = new System.Windows.Forms.TableLayoutPanel();
            this.tbAddressElements = new System.Windows.Forms.TextBox();
            this.tableLayoutPanelStateIcons.SuspendLayout();
            this.contextMenuStripRemoveIcon.SuspendLayout();
            this.tableLayoutPanelCommon.SuspendLayout();
            this.gBoxUpdate.SuspendLayout();
            this.tableLayoutPanelUpdate.SuspendLayout();
            this.groupBoxDelimiter.SuspendLayout();
            this.tableLayoutPanelDelimiter.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.tableLayoutPanelButtons.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageCommon.SuspendLayout();
            this.tabPageEquipment.SuspendLayout();
            this.panelTabs.SuspendLayout();
            this.tabPageGeocoding.SuspendLayout();
            this.tableLayoutPanelEquipment.SuspendLayout();
            this.tableLayoutPanelGeocoding.SuspendLayout();
            this.groupBoxAddress.SuspendLayout();
            this.tableLayoutPanelAddress.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(516, 376);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 2;
            this.buttonOk.Text = "ОК";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(597, 376);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Отмена";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanelStateIcons
            // 
            this.tableLayoutPanelStateIcons.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanelStateIcons.ColumnCount = 3;
            this.tableLayoutPanelStateIcons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanelStateIcons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanelStateIcons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanelStateIcons.Controls.Add(this.labelInactive, 2, 0);
            this.tableLayoutPanelStateIcons.Controls.Add(this.labelParking, 1, 0);
            this.tableLayoutPanelStateIcons.Controls.Add(this.labelMoving, 0, 0);
            this.tableLayoutPanelStateIcons.Controls.Add(this.panelMovingIcon, 0, 1);
            this.tableLayoutPanelStateIcons.Controls.Add(this.panelParkingIcon, 1, 1);
            this.tableLayoutPanelStateIcons.Controls.Add(this.panelInactiveIcon, 2, 1);
            this.tableLayoutPanelStateIcons.Location = new System.Drawing.Point(3, 33);
            this.tableLayoutPanelStateIcons.Name = "tableLayoutPanelStateIcons";
            this.tableLayoutPanelStateIcons.RowCount = 2;
            this.tableLayoutPanelStateIcons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelStateIcons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelStateIcons.Size = new System.Drawing.Size(463, 168);
            this.tableLayoutPanelStateIcons.TabIndex = 11;
            // 
            // labelInactive
            // 
            this.labelInactive.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelInactive.AutoSize = true;
            this.labelInactive.Location = new System.Drawing.Point(351, 8);
            this.labelInactive.Name = "labelInactive";
            this.labelInactive.Size = new System.Drawing.Size(68, 13);
            this.labelInactive.TabIndex = 14;
            this.labelInactive.Text = "неактивный";
            // 
            // labelParking
            // 
            this.labelParking.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelParking.AutoSize = true;
            this.labelParking.Location = new System.Drawing.Point(207, 8);
            this.labelParking.Name = "labelParking";
            this.labelParking.Size = new System.Drawing.Size(48, 13);
            this.labelParking.TabIndex = 13;
            this.labelParking.Text = "стоянка";
            // 
            // labelMoving
            // 
            this.labelMoving.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelMoving.AutoSize = true;
            this.labelMoving.Location = new System.Drawing.Point(48, 8);
            this.labelMoving.Name = "labelMoving";
            this.labelMoving.Size = new System.Drawing.Size(57, 13);
            this.labelMoving.TabIndex = 12;
            this.labelMoving.Text = "движение";
            // 
            // panelMovingIcon
            // 
            this.panelMovingIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMovingIcon.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelMovingIcon.Location = new System.Drawing.Point(3, 33);
            this.panelMovingIcon.Name = "panelMovingIcon";
            this.panelMovingIcon.Size = new System.Drawing.Size(148, 132);
            this.panelMovingIcon.TabIndex = 6;
            this.panelMovingIcon.Paint += new System.Windows.Forms.PaintEventHandler(this.panelMovingIcon_Paint);
            this.panelMovingIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panelMovingIcon_MouseClick);
            // 
            // panelParkingIcon
            // 
            this.panelParkingIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.panelParkingIcon.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelParkingIcon.Location = new System.Drawing.Point(157, 33);
            this.panelParkingIcon.Name = "panelParkingIcon";
            this.panelParkingIcon.Size = new System.Drawing.Size(148, 132);
            this.panelParkingIcon.TabIndex = 7;
            this.panelParkingIcon.Paint += new System.Windows.Forms.PaintEventHandler(this.panelParkingIcon_Paint);
            this.panelParkingIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panelParkingIcon_MouseClick);
            // 
            // panelInactiveIcon
            // 
            this.panelInactiveIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.panelInactiveIcon.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelInactiveIcon.ContextMenuStrip = this.contextMenuStripRemoveIcon;
            this.panelInactiveIcon.Location = new System.Drawing.Point(311, 33);
            this.panelInactiveIcon.Name = "panelInactiveIcon";
            this.panelInactiveIcon.Size = new System.Drawing.Size(149, 132);
            this.panelInactiveIcon.TabIndex = 8;
            this.panelInactiveIcon.Paint += new System.Windows.Forms.PaintEventHandler(this.panelInactiveIcon_Paint);
            this.panelInactiveIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panelInactiveIcon_MouseClick);
            // 
            // contextMenuStripRemoveIcon
            // 
            this.contextMenuStripRemoveIcon.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemRemoveIcon});
            this.contextMenuStripRemoveIcon.Name = "contextMenuStripRemoveIcon";
            this.contextMenuStripRemoveIcon.Size = new System.Drawing.Size(119, 26);
            // 
            // toolStripMenuItemRemoveIcon
            // 
            this.toolStripMenuItemRemoveIcon.Name = "toolStripMenuItemRemoveIcon";
            this.toolStripMenuItemRemoveIcon.Size = new System.Drawing.Size(118, 22);
            this.toolStripMenuItemRemoveIcon.Text = "Удалить";
            this.toolStripMenuItemRemoveIcon.Click += new System.EventHandler(this.toolStripMenuItemRemoveIcon_Click);
            // 
            // checkBoxBlurInactive
            // 
            this.checkBoxBlurInactive.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBoxBlurInactive.AutoSize = true;
            this.checkBoxBlurInactive.Location = new System.Drawing.Point(3, 210);
            this.checkBoxBlurInactive.Name = "checkBoxBlurInactive";
            this.checkBoxBlurInactive.Size = new System.Drawing.Size(237, 17);
            this.checkBoxBlurInactive.TabIndex = 10;
            this.checkBoxBlurInactive.Text = "Размывать иконки неактивных объектов";
            this.checkBoxBlurInactive.UseVisualStyleBackColor = true;
            // 
            // checkBoxUseStateIcons
            // 
            this.checkBoxUseStateIcons.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBoxUseStateIcons.AutoSize = true;
            this.checkBoxUseStateIcons.Location = new System.Drawing.Point(3, 6);
            this.checkBoxUseStateIcons.Name = "checkBoxUseStateIcons";
            this.checkBoxUseStateIcons.Size = new System.Drawing.Size(322, 17);
            this.checkBoxUseStateIcons.TabIndex = 9;
            this.checkBoxUseStateIcons.Text = "Заменять иконки объектов знаками состояния движения";
            this.checkBoxUseStateIcons.UseVisualStyleBackColor = true;
            this.checkBoxUseStateIcons.CheckedChanged += new System.EventHandler(this.checkBoxUseStateIcons_CheckedChanged);
            // 
            // tableLayoutPanelCommon
            // 
            this.tableLayoutPanelCommon.ColumnCount = 1;
            this.tableLayoutPanelCommon.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelCommon.Controls.Add(this.gBoxUpdate, 0, 0);
            this.tableLayoutPanelCommon.Controls.Add(this.checkBoxAutomaticallyDisplayEvents, 0, 2);
            this.tableLayoutPanelCommon.Controls.Add(this.groupBoxDelimiter, 0, 1);
            this.tableLayoutPanelCommon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelCommon.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanelCommon.Name = "tableLayoutPanelCommon";
            this.tableLayoutPanelCommon.RowCount = 4;
            this.tableLayoutPanelCommon.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelCommon.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelCommon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelCommon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelCommon.Size = new System.Drawing.Size(469, 341);
            this.tableLayoutPanelCommon.TabIndex = 4;
            // 
            // gBoxUpdate
            // 
            this.gBoxUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.gBoxUpdate.Controls.Add(this.tableLayoutPanelUpdate);
            this.gBoxUpdate.Location = new System.Drawing.Point(3, 3);
            this.gBoxUpdate.Name = "gBoxUpdate";
            this.gBoxUpdate.Size = new System.Drawing.Size(463, 147);
            this.gBoxUpdate.TabIndex = 3;
            this.gBoxUpdate.TabStop = false;
            this.gBoxUpdate.Text = "Обновления";
            // 
            // tableLayoutPanelUpdate
            // 
            this.tableLayoutPanelUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanelUpdate.ColumnCount = 1;
            this.tableLayoutPanelUpdate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelUpdate.Controls.Add(this.rbUpdateTypeOnlyCheck, 0, 2);
            this.tableLayoutPanelUpdate.Controls.Add(this.rbUpdateTypeAutomatic, 0, 0);
            this.tableLayoutPanelUpdate.Controls.Add(this.rbUpdateTypeCheckAndDownload, 0, 1);
            this.tableLayoutPanelUpdate.Controls.Add(this.rbUpdateTypeDoNothing, 0, 3);
            this.tableLayoutPanelUpdate.Location = new System.Drawing.Point(6, 19);
            this.tableLayoutPanelUpdate.Name = "tableLayoutPanelUpdate";
            this.tableLayoutPanelUpdate.RowCount = 5;
            this.tableLayoutPanelUpdate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelUpdate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelUpdate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelUpdate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelUpdate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelUpdate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelUpdate.Size = new System.Drawing.Size(451, 122);
            this.tableLayoutPanelUpdate.TabIndex = 9;
            // 
            // rbUpdateTypeOnlyCheck
            // 
            this.rbUpdateTypeOnlyCheck.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbUpdateTypeOnlyCheck.AutoSize = true;
            this.rbUpdateTypeOnlyCheck.Location = new System.Drawing.Point(3, 66);
            this.rbUpdateTypeOnlyCheck.Name = "rbUpdateTypeOnlyCheck";
            this.rbUpdateTypeOnlyCheck.Size = new System.Drawing.Size(411, 17);
            this.rbUpdateTypeOnlyCheck.TabIndex = 7;
            this.rbUpdateTypeOnlyCheck.Text = "Искать обновления, но решение о загрузке и установке принимается мной";
            this.rbUpdateTypeOnlyCheck.UseVisualStyleBackColor = true;
            // 
            // rbUpdateTypeAutomatic
            // 
            this.rbUpdateTypeAutomatic.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbUpdateTypeAutomatic.AutoSize = true;
            this.rbUpdateTypeAutomatic.Checked = true;
            this.rbUpdateTypeAutomatic.Location = new System.Drawing.Point(3, 6);
            this.rbUpdateTypeAutomatic.Name = "rbUpdateTypeAutomatic";
            this.rbUpdateTypeAutomatic.Size = new System.Drawing.Size(333, 17);
            this.rbUpdateTypeAutomatic.TabIndex = 5;
            this.rbUpdateTypeAutomatic.TabStop = true;
            this.rbUpdateTypeAutomatic.Text = "Устанавливать обновления автоматически (рекомендуется)";
            this.rbUpdateTypeAutomatic.UseVisualStyleBackColor = true;
            // 
            // rbUpdateTypeCheckAndDownload
            // 
            this.rbUpdateTypeCheckAndDownload.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbUpdateTypeCheckAndDownload.AutoSize = true;
            this.rbUpdateTypeCheckAndDownload.Location = new System.Drawing.Point(3, 36);
            this.rbUpdateTypeCheckAndDownload.Name = "rbUpdateTypeCheckAndDownload";
            this.rbUpdateTypeCheckAndDownload.Size = new System.Drawing.Size(376, 17);
            this.rbUpdateTypeCheckAndDownload.TabIndex = 6;
            this.rbUpdateTypeCheckAndDownload.Text = "Загружать обновления, но решение об установке принимается мной";
            this.rbUpdateTypeCheckAndDownload.UseVisualStyleBackColor = true;
            // 
            // rbUpdateTypeDoNothing
            // 
            this.rbUpdateTypeDoNothing.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbUpdateTypeDoNothing.AutoSize = true;
            this.rbUpdateTypeDoNothing.Location = new System.Drawing.Point(3, 96);
            this.rbUpdateTypeDoNothing.Name = "rbUpdateTypeDoNothing";
            this.rbUpdateTypeDoNothing.Size = new System.Drawing.Size(304, 17);
            this.rbUpdateTypeDoNothing.TabIndex = 8;
            this.rbUpdateTypeDoNothing.Text = "Не проверять наличие обновлений (не рекомендуется)";
            this.rbUpdateTypeDoNothing.UseVisualStyleBackColor = true;
            // 
            // checkBoxAutomaticallyDisplayEvents
            // 
            this.checkBoxAutomaticallyDisplayEvents.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBoxAutomaticallyDisplayEvents.Location = new System.Drawing.Point(3, 220);
            this.checkBoxAutomaticallyDisplayEvents.Name = "checkBoxAutomaticallyDisplayEvents";
            this.checkBoxAutomaticallyDisplayEvents.Size = new System.Drawing.Size(229, 17);
            this.checkBoxAutomaticallyDisplayEvents.TabIndex = 4;
            this.checkBoxAutomaticallyDisplayEvents.Text = " Автоматическое отображение событий";
            this.checkBoxAutomaticallyDisplayEvents.UseVisualStyleBackColor = true;
            // 
            // groupBoxDelimiter
            // 
            this.groupBoxDelimiter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxDelimiter.Controls.Add(this.tableLayoutPanelDelimiter);
            this.groupBoxDelimiter.Location = new System.Drawing.Point(3, 156);
            this.groupBoxDelimiter.Name = "groupBoxDelimiter";
            this.groupBoxDelimiter.Size = new System.Drawing.Size(463, 55);
            this.groupBoxDelimiter.TabIndex = 5;
            this.groupBoxDelimiter.TabStop = false;
            this.groupBoxDelimiter.Text = "Параметры разделителя";
            // 
            // tableLayoutPanelDelimiter
            // 
            this.tableLayoutPanelDelimiter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanelDelimiter.ColumnCount = 2;
            this.tableLayoutPanelDelimiter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelDelimiter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelDelimiter.Controls.Add(this.rbComma, 1, 0);
            this.tableLayoutPanelDelimiter.Controls.Add(this.rbSemicolon, 0, 0);
            this.tableLayoutPanelDelimiter.Location = new System.Drawing.Point(6, 17);
            this.tableLayoutPanelDelimiter.Name = "tableLayoutPanelDelimiter";
            this.tableLayoutPanelDelimiter.RowCount = 2;
            this.tableLayoutPanelDelimiter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelDelimiter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelDelimiter.Size = new System.Drawing.Size(451, 32);
            this.tableLayoutPanelDelimiter.TabIndex = 0;
            // 
            // rbComma
            // 
            this.rbComma.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbComma.AutoSize = true;
            this.rbComma.Location = new System.Drawing.Point(228, 6);
            this.rbComma.Name = "rbComma";
            this.rbComma.Size = new System.Drawing.Size(67, 17);
            this.rbComma.TabIndex = 1;
            this.rbComma.Text = "Запятая";
            this.rbComma.UseVisualStyleBackColor = true;
            // 
            // rbSemicolon
            // 
            this.rbSemicolon.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbSemicolon.AutoSize = true;
            this.rbSemicolon.Location = new System.Drawing.Point(3, 6);
            this.rbSemicolon.Name = "rbSemicolon";
            this.rbSemicolon.Size = new System.Drawing.Size(108, 17);
            this.rbSemicolon.TabIndex = 0;
            this.rbSemicolon.Text = "Точка с запятой";
            this.rbSemicolon.UseVisualStyleBackColor = true;
            // 
            // panelButtons
            // 
            this.panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.panelButtons.BackColor = System.Drawing.Color.White;
            this.panelButtons.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelButtons.Controls.Add(this.tableLayoutPanelButtons);
            this.panelButtons.Location = new System.Drawing.Point(12, 12);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(169, 358);
            this.panelButtons.TabIndex = 6;
            // 
            // tableLayoutPanelButtons
            // 
            this.tableLayoutPanelButtons.ColumnCount = 1;
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelButtons.Controls.Add(this.rbGeocoding, 0, 2);
            this.tableLayoutPanelButtons.Controls.Add(this.rbEquipments, 0, 1);
            this.tableLayoutPanelButtons.Controls.Add(this.rbCommon, 0, 0);
            this.tableLayoutPanelButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelButtons.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelButtons.Name = "tableLayoutPanelButtons";
            this.tableLayoutPanelButtons.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.tableLayoutPanelButtons.RowCount = 5;
            this.tableLayoutPanelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tableLayoutPanelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tableLayoutPanelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tableLayoutPanelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tableLayoutPanelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tableLayoutPanelButtons.Size = new System.Drawing.Size(167, 356);
            this.tableLayoutPanelButtons.TabIndex = 0;
            // 
            // tabControl
            // 
            this.tabControl.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            this.tabControl.Controls.Add(this.tabPageCommon);
            this.tabControl.Controls.Add(this.tabPageEquipment);
            this.tabControl.Controls.Add(this.tabPageGeocoding);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.ItemSize = new System.Drawing.Size(0, 1);
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(483, 356);
            this.tabControl.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabControl.TabIndex = 12;
            // 
            // tabPageCommon
            // 
            this.tabPageCommon.Controls.Add(this.tableLayoutPanelCommon);
            this.tabPageCommon.Location = new System.Drawing.Point(4, 5);
            this.tabPageCommon.Name = "tabPageCommon";
            this.tabPageCommon.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageCommon.Size = new System.Drawing.Size(475, 347);
            this.tabPageCommon.TabIndex = 0;
            this.tabPageCommon.Text = "tabPage1";
            this.tabPageCommon.UseVisualStyleBackColor = true;
            // 
            // tabPageEquipment
            // 
            this.tabPageEquipment.Controls.Add(this.tableLayoutPanelEquipment);
            this.tabPageEquipment.Location = new System.Drawing.Point(4, 5);
            this.tabPageEquipment.Name = "tabPageEquipment";
            this.tabPageEquipment.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageEquipment.Size = new System.Drawing.Size(475, 347);
            this.tabPageEquipment.TabIndex = 1;
            this.tabPageEquipment.Text = "tabPage2";
            this.tabPageEquipment.UseVisualStyleBackColor = true;
            // 
            // panelTabs
            // 
            this.panelTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.panelTabs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelTabs.Controls.Add(this.tabControl);
            this.panelTabs.Location = new System.Drawing.Point(187, 12);
            this.panelTabs.Name = "panelTabs";
            this.panelTabs.Size = new System.Drawing.Size(485, 358);
            this.panelTabs.TabIndex = 13;
            // 
            // tabPageGeocoding
            // 
            this.tabPageGeocoding.Controls.Add(this.tableLayoutPanelGeocoding);
            this.tabPageGeocoding.Location = new System.Drawing.Point(4, 5);
            this.tabPageGeocoding.Name = "tabPageGeocoding";
            this.tabPageGeocoding.Size = new System.Drawing.Size(475, 347);
            this.tabPageGeocoding.TabIndex = 2;
            this.tabPageGeocoding.Text = "tabPage3";
            this.tabPageGeocoding.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanelEquipment
            // 
            this.tableLayoutPanelEquipment.ColumnCount = 1;
            this.tableLayoutPanelEquipment.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelEquipment.Controls.Add(this.checkBoxUseStateIcons, 0, 0);
            this.tableLayoutPanelEquipment.Controls.Add(this.checkBoxBlurInactive, 0, 2);
            this.tableLayoutPanelEquipment.Controls.Add(this.tableLayoutPanelStateIcons, 0, 1);
            this.tableLayoutPanelEquipment.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelEquipment.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanelEquipment.Name = "tableLayoutPanelEquipment";
            this.tableLayoutPanelEquipment.RowCount = 4;
            this.tableLayoutPanelEquipment.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelEquipment.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelEquipment.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelEquipment.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelEquipment.Size = new System.Drawing.Size(469, 341);
            this.tableLayoutPanelEquipment.TabIndex = 10;
            // 
            // cbUseGeofencesForAddresses
            // 
            this.cbUseGeofencesForAddresses.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbUseGeofencesForAddresses.AutoSize = true;
            this.cbUseGeofencesForAddresses.Location = new System.Drawing.Point(3, 292);
            this.cbUseGeofencesForAddresses.Name = "cbUseGeofencesForAddresses";
            this.cbUseGeofencesForAddresses.Size = new System.Drawing.Size(173, 17);
            this.cbUseGeofencesForAddresses.TabIndex = 0;
            this.cbUseGeofencesForAddresses.Text = "Геозоны в качестве адресов";
            this.cbUseGeofencesForAddresses.UseVisualStyleBackColor = true;
            this.cbUseGeofencesForAddresses.CheckedChanged += new System.EventHandler(this.cbUseGeofencesForAddresses_CheckedChanged);
            // 
            // cbAddGeofenceDescriptionToAddress
            // 
            this.cbAddGeofenceDescriptionToAddress.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbAddGeofenceDescriptionToAddress.AutoSize = true;
            this.cbAddGeofenceDescriptionToAddress.Location = new System.Drawing.Point(3, 322);
            this.cbAddGeofenceDescriptionToAddress.Name = "cbAddGeofenceDescriptionToAddress";
            this.cbAddGeofenceDescriptionToAddress.Size = new System.Drawing.Size(201, 17);
            this.cbAddGeofenceDescriptionToAddress.TabIndex = 1;
            this.cbAddGeofenceDescriptionToAddress.Text = "Добавить поле описания к адресу";
            this.cbAddGeofenceDescriptionToAddress.UseVisualStyleBackColor = true;
            // 
            // tbAddress
            // 
            this.tbAddress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tbAddress.Location = new System.Drawing.Point(3, 5);
            this.tbAddress.Name = "tbAddress";
            this.tbAddress.Size = new System.Drawing.Size(451, 23);
            this.tbAddress.TabIndex = 2;
            // 
            // tableLayoutPanelGeocoding
            // 
            this.tableLayoutPanelGeocoding.ColumnCount = 1;
            this.tableLayoutPanelGeocoding.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelGeocoding.Controls.Add(this.cbAddGeofenceDescriptionToAddress, 0, 2);
            this.tableLayoutPanelGeocoding.Controls.Add(this.cbUseGeofencesForAddresses, 0, 1);
            this.tableLayoutPanelGeocoding.Controls.Add(this.groupBoxAddress, 0, 0);
            this.tableLayoutPanelGeocoding.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelGeocoding.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelGeocoding.Name = "tableLayoutPanelGeocoding";
            this.tableLayoutPanelGeocoding.RowCount = 4;
            this.tableLayoutPanelGeocoding.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelGeocoding.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelGeocoding.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelGeocoding.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelGeocoding.Size = new System.Drawing.Size(475, 347);
            this.tableLayoutPanelGeocoding.TabIndex = 3;
            // 
            // rbGeocoding
            // 
            this.rbGeocoding.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.rbGeocoding.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbGeocoding.AutoSize = true;
            this.rbGeocoding.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.rbGeocoding.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbGeocoding.Location = new System.Drawing.Point(4, 75);
            this.rbGeocoding.Name = "rbGeocoding";
            this.rbGeocoding.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.rbGeocoding.Size = new System.Drawing.Size(159, 30);
            this.rbGeocoding.TabIndex = 2;
            this.rbGeocoding.Text = "Адреса";
            this.rbGeocoding.UseVisualStyleBackColor = true;
            this.rbGeocoding.CheckedChanged += new System.EventHandler(this.rbGeocoding_CheckedChanged);
            // 
            // rbEquipments
            // 
            this.rbEquipments.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.rbEquipments.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbEquipments.AutoSize = true;
            this.rbEquipments.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.rbEquipments.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbEquipments.Location = new System.Drawing.Point(4, 39);
            this.rbEquipments.Name = "rbEquipments";
            this.rbEquipments.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.rbEquipments.Size = new System.Drawing.Size(159, 30);
            this.rbEquipments.TabIndex = 1;
            this.rbEquipments.Text = "Объекты";
            this.rbEquipments.UseVisualStyleBackColor = true;
            this.rbEquipments.CheckedChanged += new System.EventHandler(this.rbEquipments_CheckedChanged);
            // 
            // rbCommon
            // 
            this.rbCommon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.rbCommon.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbCommon.AutoSize = true;
            this.rbCommon.Checked = true;
            this.rbCommon.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.rbCommon.Location = new System.Drawing.Point(4, 3);
            this.rbCommon.Name = "rbCommon";
            this.rbCommon.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.rbCommon.Size = new System.Drawing.Size(159, 29);
            this.rbCommon.TabIndex = 0;
            this.rbCommon.TabStop = true;
            this.rbCommon.Text = "Общие";
            this.rbCommon.UseVisualStyleBackColor = true;
            this.rbCommon.CheckedChanged += new System.EventHandler(this.rbCommon_CheckedChanged);
            // 
            // groupBoxAddress
            // 
            this.groupBoxAddress.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxAddress.Controls.Add(this.tableLayoutPanelAddress);
            this.groupBoxAddress.Location = new System.Drawing.Point(3, 3);
            this.groupBoxAddress.Name = "groupBoxAddress";
            this.groupBoxAddress.Size = new System.Drawing.Size(469, 280);
            this.groupBoxAddress.TabIndex = 4;
            this.groupBoxAddress.TabStop = false;
            this.groupBoxAddress.Text = "Формат отображения адреса";
            // 
            // tableLayoutPanelAddress
            // 
            this.tableLayoutPanelAddress.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanelAddress.ColumnCount = 1;
            this.tableLayoutPanelAddress.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelAddress.Controls.Add(this.tbAddressElements, 0, 1);
            this.tableLayoutPanelAddress.Controls.Add(this.tbAddress, 0, 0);
            this.tableLayoutPanelAddress.Location = new System.Drawing.Point(6, 19);
            this.tableLayoutPanelAddress.Name = "tableLayoutPanelAddress";
            this.tableLayoutPanelAddress.RowCount = 2;
            this.tableLayoutPanelAddress.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableLayoutPanelAddress.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelAddress.Size = new System.Drawing.Size(457, 255);
            this.tableLayoutPanelAddress.TabIndex = 0;
            // 
            // tbAddressElements
            // 
            this.tbAddressElements.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbAddressElements.Location = new System.Drawing.Point(3, 37);
            this.tbAddressElements.Multiline = true;
            this.tbAddressElements.Name = "tbAddressElements";
            this.tbAddressElements.ReadOnly = true;
            this.tbAddressElements.Size = new System.Drawing.Size(451, 215);
            this.tbAddressElements.TabIndex = 3;
            this.tbAddressElements.Text = resources.GetString("tbAddressElements.Text");
            // 
            // FormSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(684, 411);
            this.Controls.Add(this.panelTabs);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Настройки программы";
            this.Load += new System.EventHandler(this.FormSettings_Load);
            this.tableLayoutPanelStateIcons.ResumeLayout(false);
            this.tableLayoutPanelStateIcons.PerformLayout();
            this.contextMenuStripRemoveIcon.ResumeLayout(false);
            this.tableLayoutPanelCommon.ResumeLayout(false);
            this.gBoxUpdate.ResumeLayout(false);
            this.tableLayoutPanelUpdate.ResumeLayout(false);
            this.tableLayoutPanelUpdate.PerformLayout();
            this.groupBoxDelimiter.ResumeLayout(false);
            this.tableLayoutPanelDelimiter.ResumeLayout(false);
            this.tableLayoutPanelDelimiter.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.tableLayoutPanelButtons.ResumeLayout(false);
            this.tableLayoutPanelButtons.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tabPageCommon.ResumeLayout(false);
            this.tabPageEquipment.ResumeLayout(false);
            this.panelTabs.ResumeLayout(false);
            this.tabPageGeocoding.ResumeLayout(false);
            this.tableLayoutPanelEquipment.ResumeLayout(false);
            this.tableLayoutPanelEquipment.PerformLayout();
            this.tableLayoutPanelGeocoding.ResumeLayout(false);
            this.tableLayoutPanelGeocoding.PerformLayout();
            this.groupBoxAddress.ResumeLayout(false);
            this.tableLayoutPanelAddress.ResumeLayout(false);
            this.tableLayoutPanelAddress.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
