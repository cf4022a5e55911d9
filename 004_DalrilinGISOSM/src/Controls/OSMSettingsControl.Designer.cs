namespace Dalrilin.GIS.OSM.Controls
{
    partial class OSMSettingsControl
    {
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Обязательный метод для поддержки конструктора - не изменяйте 
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxMode = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.radioButtonServerOnly = new System.Windows.Forms.RadioButton();
            this.radioButtonServerAndCache = new System.Windows.Forms.RadioButton();
            this.radioButtonCacheOnly = new System.Windows.Forms.RadioButton();
            this.groupBoxMapList = new System.Windows.Forms.GroupBox();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonAdd = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDel = new System.Windows.Forms.ToolStripButton();
            this.checkedListBoxMapList = new System.Windows.Forms.CheckedListBox();
            this.groupBoxMode.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBoxMapList.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxMode
            // 
            this.groupBoxMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxMode.Controls.Add(this.tableLayoutPanel1);
            this.groupBoxMode.Location = new System.Drawing.Point(6, 6);
            this.groupBoxMode.Name = "groupBoxMode";
            this.groupBoxMode.Size = new System.Drawing.Size(457, 117);
            this.groupBoxMode.TabIndex = 0;
            this.groupBoxMode.TabStop = false;
            this.groupBoxMode.Text = "Режим работы";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.radioButtonServerOnly, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.radioButtonServerAndCache, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.radioButtonCacheOnly, 0, 2);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(6, 19);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(445, 92);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // radioButtonServerOnly
            // 
            this.radioButtonServerOnly.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.radioButtonServerOnly.AutoSize = true;
            this.radioButtonServerOnly.Location = new System.Drawing.Point(3, 6);
            this.radioButtonServerOnly.Name = "radioButtonServerOnly";
            this.radioButtonServerOnly.Size = new System.Drawing.Size(112, 17);
            this.radioButtonServerOnly.TabIndex = 0;
            this.radioButtonServerOnly.TabStop = true;
            this.radioButtonServerOnly.Text = "Интернет-сервер";
            this.radioButtonServerOnly.UseVisualStyleBackColor = true;
            // 
            // radioButtonServerAndCache
            // 
            this.radioButtonServerAndCache.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.radioButtonServerAndCache.AutoSize = true;
            this.radioButtonServerAndCache.Location = new System.Drawing.Point(3, 36);
            this.radioButtonServerAndCache.Name = "radioButtonServerAndCache";
            this.radioButtonServerAndCache.Size = new System.Drawing.Size(228, 17);
            this.radioButtonServerAndCache.TabIndex = 1;
            this.radioButtonServerAndCache.TabStop = true;
            this.radioButtonServerAndCache.Text = "Интернет-сервер затем локальный кэш";
            this.radioButtonServerAndCache.UseVisualStyleBackColor = true;
            // 
            // radioButtonCacheOnly
            // 
            this.radioButtonCacheOnly.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.radioButtonCacheOnly.AutoSize = true;
            this.radioButtonCacheOnly.Location = new System.Drawing.Point(3, 66);
            this.radioButtonCacheOnly.Name = "radioButtonCacheOnly";
            this.radioButtonCacheOnly.Size = new System.Drawing.Size(106, 17);
            this.radioButtonCacheOnly.TabIndex = 2;
            this.radioButtonCacheOnly.TabStop = true;
            this.radioButtonCacheOnly.Text = "Локальный кэш";
            this.radioButtonCacheOnly.UseVisualStyleBackColor = true;
            // 
            // groupBoxMapList
            // 
            this.groupBoxMapList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxMapList.Controls.Add(this.toolStrip);
            this.groupBoxMapList.Controls.Add(this.checkedListBoxMapList);
            this.groupBoxMapList.Location = new System.Drawing.Point(6, 129);
            this.groupBoxMapList.Name = "groupBoxMapList";
            this.groupBoxMapList.Size = new System.Drawing.Size(457, 208);
            this.groupBoxMapList.TabIndex = 1;
            this.groupBoxMapList.TabStop = false;
            this.groupBoxMapList.Text = "Список карт";
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonAdd,
            this.toolStripButtonDel});
            this.toolStrip.Location = new System.Drawing.Point(3, 16);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(451, 25);
            this.toolStrip.TabIndex = 6;
            this.toolStrip.Text = "toolStrip";
            // 
            // toolStripButtonAdd
            // 
            this.toolStripButtonAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAdd.Name = "toolStripButtonAdd";
            this.toolStripButtonAdd.Size = new System.Drawing.Size(79, 22);
            this.toolStripButtonAdd.Text = "Новый слой";
            this.toolStripButtonAdd.Click += new System.EventHandler(this.toolStripButtonAdd_Click);
            // 
            // toolStripButtonDel
            // 
            this.toolStripButtonDel.Enabled = false;
            this.toolStripButtonDel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDel.Name = "toolStripButtonDel";
            this.toolStripButtonDel.Size = new System.Drawing.Size(55, 22);
            this.toolStripButtonDel.Text = "Удалить";
            this.toolStripButtonDel.Click += new System.EventHandler(this.toolStripButtonDel_Click);
            // 
            // checkedListBoxMapList
            // 
            this.checkedListBoxMapList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.checkedListBoxMapList.FormattingEnabled = true;
            this.checkedListBoxMapList.Location = new System.Drawing.Point(6, 49);
            this.checkedListBoxMapList.Name = "checkedListBoxMapList";
            this.checkedListBoxMapList.Size = new System.Drawing.Size(445, 154);
            this.checkedListBoxMapList.TabIndex = 0;
            this.checkedListBoxMapList.SelectedIndexChanged += new System.EventHandler(this.checkedListBoxMapList_SelectedIndexChanged);
            // 
            // OSMSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxMapList);
            this.Controls.Add(this.groupBoxMode);
            this.Name = "OSMSettingsControl";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(469, 343);
            this.groupBoxMode.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.groupBoxMapList.ResumeLayout(false);
            this.groupBoxMapList.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxMode;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.RadioButton radioButtonServerOnly;
        private System.Windows.Forms.RadioButton radioButtonServerAndCache;
        private System.Windows.Forms.RadioButton radioButtonCacheOnly;
        private System.Windows.Forms.GroupBox groupBoxMapList;
        private System.Windows.Forms.CheckedListBox checkedListBoxMapList;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonAdd;
        private System.Windows.Forms.ToolStripButton toolStripButtonDel;

    }
}
