/*
 * Edits a calibration table of input/value pairs in a dialog and plots it as a line chart. Each
 * pair is a row of two text boxes and a delete picture in tableLayoutPanel, and the panel's last
 * row is always an empty filler, so data rows run from 0 to RowCount - 2. Typing, adding or
 * removing rows, clearing and importing all lead to UpdateUI. UpdateUI reparses every row, paints
 * bad or duplicate cells red, redraws the chart and enables Save and OK. Points reads and writes
 * the table as pairs sorted by input, and export and import move the same pairs through delimited
 * UTF-8 text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Dalrilin.Extensions;
using Dalrilin.Properties;
using Dalrilin.UI;

namespace Dalrilin.Sensors.UI
{
	public class FormCalibration : Form
	{
		public string Metrics
		{
			get { return tbMetrics.Text?.Trim(); }
			set { tbMetrics.Text = value; }
		}

		public int Precision
		{
			get { return (int)nUpDownPrecision.Value; }
			set { nUpDownPrecision.Value = value; }
		}

		public IList<KeyValuePair<double, double>> Points
		{
			get
			{
				// Rows where either cell fails to parse are dropped, and duplicates are kept. For
				// example, rows ("2","a") and ("1","5") yield [(1,5)].
				return GetRawPoints()
					.Where(point => point.Key.HasValue && point.Value.HasValue)
					.Select(point => new KeyValuePair<double, double>(point.Key.Value, point.Value.Value))
					.OrderBy(point => point.Key)
					.ToList();
			}
			set
			{
				// Rows get their text before their TextChanged handlers are attached, so setting
				// Points does not refresh the chart. If it is set before the form loads,
				// FormCalibration_Load redraws it.
				ClearRows();
				tableLayoutPanel.SuspendLayout();
				foreach (KeyValuePair<double, double> point in value.OrderBy(point => point.Key))
				{
					AddRow(point.Key.Format(_numberFormat), point.Value.Format(_numberFormat));
				}
				tableLayoutPanel.ResumeLayout();
			}
		}

		/// <summary>
		/// Fixed separators make parsing and export independent of the current culture: '.' for
		/// decimals and a space for grouping.
		/// </summary>
		private readonly NumberFormatInfo _numberFormat = new NumberFormatInfo
		{
			NumberDecimalSeparator = ".",
			NumberGroupSeparator = " ",
		};

		/// <summary>
		/// Exponents are not allowed, so text such as "1e3" counts as invalid.
		/// </summary>
		private readonly NumberStyles _numberStyle = NumberStyles.AllowLeadingWhite   |
		                                             NumberStyles.AllowTrailingWhite  |
		                                             NumberStyles.AllowLeadingSign    |
		                                             NumberStyles.AllowDecimalPoint   |
		                                             NumberStyles.AllowThousands;

		/// <summary>
		/// One static image is shared by the delete picture of every row.
		/// </summary>
		private static readonly Image DeleteImage = Resources.delete_row_16;

		private readonly string _exportFileName;
		private readonly string _delimiter;

		public FormCalibration(string exportFileName, string delimiter)
		{
			_exportFileName = exportFileName;
			_delimiter = delimiter;

			InitializeComponent();
			toolStrip.Renderer = new ToolstripRenderer();

			// Right padding as wide as a vertical scrollbar keeps the header columns aligned with
			// the data columns while no scrollbar is shown.
			tableLayoutPanelHeader.Padding = new Padding(0, 0, SystemInformation.VerticalScrollBarWidth, 0);
			tableLayoutPanel.Padding = new Padding(0, 0, SystemInformation.VerticalScrollBarWidth, 0);
			tableLayoutPanel.ClientSizeChanged += tableLayoutPanel_ClientSizeChanged;
		}

		private void FormCalibration_Load(object sender, EventArgs e)
		{
			UpdateUI();
		}

		private void FormCalibration_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Insert)
			{
				tStripButtonAddPoint.PerformClick();
			}
		}

		private void tableLayoutPanel_ClientSizeChanged(object sender, EventArgs e)
		{
			// When the vertical scrollbar is visible it takes that width itself, so the padding is
			// dropped. Otherwise it is restored.
			if (tableLayoutPanel.HorizontalScroll.Visible || !tableLayoutPanel.VerticalScroll.Visible)
			{
				tableLayoutPanel.Padding = new Padding(0, 0, SystemInformation.VerticalScrollBarWidth, 0);
			}
			else
			{
				tableLayoutPanel.Padding = Padding.Empty;
			}
		}

		private void tStripButtonAddPoint_Click(object sender, EventArgs e)
		{
			UpdateUI();

			// Rows are read in table order, not sorted by input. Only the value cells must parse
			// before extrapolating.
			IList<KeyValuePair<double?, double?>> rawPoints = GetRawPoints();
			if (rawPoints.Count >= 2 && !rawPoints.Any(point => !point.Value.HasValue))
			{
				int lastPointIndex = rawPoints.Count - 1;
				// The new value continues the step between the last two values. For values 10 and
				// 15 the step is 5 and "20" is prefilled; a step of 0 leaves the value blank.
				double step = rawPoints[lastPointIndex].Value.Value - rawPoints[lastPointIndex - 1].Value.Value;
				string y = (rawPoints[lastPointIndex].Value.Value + step).ToString(_numberFormat);
				AddRow(null, step != 0 ? y : null);
			}
			else
			{
				AddRow();
			}

			// The new row's input is empty, so the table cannot be valid until the user fills it
			// in.
			tStripButtonSave.Enabled = false;
			btOk.Enabled = false;
		}

		private void pictureBoxClear_Click(object sender, EventArgs e)
		{
			// Confirmation is asked only when at least one data row exists.
			if (tableLayoutPanel.RowCount > 1 &&
				MessageBox.Show("Вы уверены, что хотите полностью очистить таблицу?", "Очистка таблицы",
				                MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) ==
				DialogResult.OK)
			{
				ClearRows();
				UpdateUI();
			}
		}

		private void AddRow(string x = null, string y = null)
		{
			tableLayoutPanel.RowCount++;
			// The new style is inserted before the filler row's style, so the filler stays last
			// and the new row's index is RowCount - 2.
			tableLayoutPanel.RowStyles.Insert(tableLayoutPanel.RowCount - 2, new RowStyle(SizeType.Absolute, 30f));

			TextBox tb1 = new TextBox {Anchor = AnchorStyles.Left | AnchorStyles.Right, Text = x};
			tb1.TextChanged += textBox_TextChanged;
			tb1.KeyDown += textBox_KeyDown;
			tableLayoutPanel.Controls.Add(tb1, 0, tableLayoutPanel.RowCount - 2);

			TextBox tb2 = new TextBox {Anchor = AnchorStyles.Left | AnchorStyles.Right, Text = y};
			tb2.TextChanged += textBox_TextChanged;
			tb2.KeyDown += textBox_KeyDown;
			tableLayoutPanel.Controls.Add(tb2, 1, tableLayoutPanel.RowCount - 2);

			PictureBox pb = new PictureBox
			{
				Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
				Image = DeleteImage,
				SizeMode = PictureBoxSizeMode.CenterImage,
			};
			// The row is looked up from the clicked control at click time rather than captured,
			// because RemoveRow shifts later rows up.
			pb.Click += (o, args) =>
			{
				TableLayoutPanelCellPosition position = tableLayoutPanel.GetPositionFromControl((Control) o);
				RemoveRow(position.Row);
				UpdateUI();
			};
			tableLayoutPanel.Controls.Add(pb, 2, tableLayoutPanel.RowCount - 2);

			// fix AutoScroll bug
			tableLayoutPanel.AutoScroll = tableLayoutPanel.PreferredSize.Height > tableLayoutPanel.ClientSize.Height;

			// Only rows without a preset input are focused and scrolled into view, so import and
			// the Points setter do not move focus.
			if (x == null)
			{
				tableLayoutPanel.ScrollControlIntoView(tb1);
				tb1.Select();
			}
		}

		/// <summary>
		/// Removes the row's style and its three controls, then moves every control below up one
		/// row before shrinking RowCount. rowIndex must be a data row, not the filler.
		/// </summary>
		private void RemoveRow(int rowIndex)
		{
			tableLayoutPanel.RowStyles.RemoveAt(rowIndex);
			for (int column = 0; column < tableLayoutPanel.ColumnCount; column++)
			{
				Control control = tableLayoutPanel.GetControlFromPosition(column, rowIndex);
				tableLayoutPanel.Controls.Remove(control);
			}
			for (int i = rowIndex + 1; i < tableLayoutPanel.RowCount; i++)
			{
				for (int column = 0; column < tableLayoutPanel.ColumnCount; column++)
				{
					Control control = tableLayoutPanel.GetControlFromPosition(column, i);
					if (control != null)
					{
						tableLayoutPanel.SetRow(control, i - 1);
					}
				}
			}
			tableLayoutPanel.RowCount--;

			// fix AutoScroll bug
			if (tableLayoutPanel.PreferredSize.Height > tableLayoutPanel.ClientSize.Height)
			{
				tableLayoutPanel.AutoScroll = false;
				tableLayoutPanel.AutoScroll = true;
			}
			else
			{
				tableLayoutPanel.AutoScroll = false;
			}
		}

		private void ClearRows()
		{
			tableLayoutPanel.SuspendLayout();
			// The last data row is removed repeatedly until only the filler remains. Layout is
			// suspended so the panel is laid out once.
			while (tableLayoutPanel.RowCount > 1)
			{
				RemoveRow(tableLayoutPanel.RowCount - 2);
			}
			tableLayoutPanel.ResumeLayout();
		}

		private void textBox_TextChanged(object sender, EventArgs e)
		{
			TextBox tb = sender as TextBox;
			if (tb != null)
			{
				double? value = Parse(tb.Text);
				// Only the edited box is recoloured here, and duplicates are not checked.
				tb.ForeColor = value == default(double?) ? Color.Red : Color.Black;

				TableLayoutPanelCellPosition position = tableLayoutPanel.GetPositionFromControl(tb);
				Control tb1 = tableLayoutPanel.GetControlFromPosition(0, position.Row);
				Control tb2 = tableLayoutPanel.GetControlFromPosition(1, position.Row);
				double? x = Parse(tb1.Text);
				double? y = Parse(tb2.Text);

				// A full refresh runs only when both cells of this row parse. An incomplete row
				// just blocks Save and OK and leaves the chart as it was.
				if (x != default(double?) && y != default(double?))
				{
					UpdateUI();
				}
				else
				{
					tStripButtonSave.Enabled = false;
					btOk.Enabled = false;
				}
			}
		}

		private void textBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				TextBox tboxSender = sender as TextBox;
				if (tboxSender != null)
				{
					TableLayoutPanelCellPosition position = tableLayoutPanel.GetPositionFromControl(tboxSender);
					// Enter acts only on the last data row.
					if (position.Row == tableLayoutPanel.RowCount - 2)
					{
						Control tb1 = tableLayoutPanel.GetControlFromPosition(0, position.Row);
						Control tb2 = tableLayoutPanel.GetControlFromPosition(1, position.Row);

						double? x = Parse(tb1.Text);
						double? y = Parse(tb2.Text);

						// With both cells valid, Enter adds a new row as the toolbar button does.
						// With only the input valid, focus moves to the value box.
						if (x != default(double?) && y != default(double?))
						{
							tStripButtonAddPoint.PerformClick();
						}
						else
						{
							if (tboxSender == tb1 && x != default(double?))
							{
								tb2.Select();
							}
						}
					}
				}
			}
		}

		private void tStripButtonExport_Click(object sender, EventArgs e)
		{
			string fileName = string.Format("{0}_{1:yyyy-MM-dd_hh-mm}.csv",
											_exportFileName ?? "", DateTime.Now);
			// Double spaces are collapsed, spaces become underscores and RemoveInvalidChars is
			// applied. A prefix of "Tank  1" becomes "Tank_1_" followed by the time.
			fileName = fileName.Replace("  ", " ").Replace(" ", "_").RemoveInvalidChars();
			saveFileDialog.FileName = fileName;

			if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
					using (FileStream fs = new FileStream(saveFileDialog.FileName, FileMode.Create))
					using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
					{
						// Export goes through Points, so only fully parsed rows are written,
						// sorted by input. Each line is x, the delimiter and y with '.' decimals.
						foreach (KeyValuePair<double, double> point in Points)
						{
							sw.WriteLine(point.Key.ToString(_numberFormat) + _delimiter + point.Value.ToString(_numberFormat));
						}
					}
				}
				catch (Exception exc)
				{
					MessageBox.Show(string.Format("Ошибка при экспорте:{0}{1}", Environment.NewLine, exc),
						"Экспорт градуировочной таблицы", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}

		private void tStripButtonImport_Click(object sender, EventArgs e)
		{
			if (openFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
					string[][] lines = openFileDialog.FileName.WriteSafeReadAllLines(Encoding.UTF8)
							.Where(l => !string.IsNullOrWhiteSpace(l))
							.Select(l => l.Split(new [] {_delimiter}, StringSplitOptions.RemoveEmptyEntries))
							.ToArray();
					// The file is accepted only if it has more than one non-blank line and every
					// line splits into exactly two non-empty pieces. Otherwise the table is left
					// unchanged.
					if (lines.Length > 1 && lines.All(l => l.Length == 2))
					{
						ClearRows();
						tableLayoutPanel.SuspendLayout();
						foreach (string[] words in lines)
						{
							double? xCand = Parse(words[0]);
							double? yCand = Parse(words[1]);

							// Lines whose pieces do not parse are skipped without a message.
							if (xCand != null && yCand != null)
							{
								AddRow(xCand.Value.ToString(_numberFormat), yCand.Value.ToString(_numberFormat));
							}
						}
						tableLayoutPanel.ResumeLayout();
					}
					else
					{
						MessageBox.Show("Файл не содержит корректных данных", "Импорт градуировочной таблицы",
										MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
				catch (Exception exc)
				{
					// Any read or parse exception leaves the table empty rather than half filled.
					ClearRows();
					MessageBox.Show(string.Format("Ошибка при импорте:{0}{1}", Environment.NewLine, exc),
						"Импорт градуировочной таблицы", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				UpdateUI();
			}
		}

		/// <summary>
		/// Any unparsable cell sets hasErrors, as does any input or value that appears in more than
		/// one row. For inputs 1, 2, 2, errXs is [2] and both "2" cells turn red.
		/// </summary>
		private void UpdateUI()
		{
			chart.Series["CalibrationCurve"].Points.Clear();

			var points = GetRawPoints().Select(point => new { x = point.Key, y = point.Value }).ToList();
			bool hasErrors = points.Any(point => !point.x.HasValue || !point.y.HasValue);
			List<double> errXs = points.GroupBy(point => point.x).Where(g => g.Key.HasValue && g.Count() > 1).Select(g => g.Key.Value).ToList();
			List<double> errYs = points.GroupBy(point => point.y).Where(g => g.Key.HasValue && g.Count() > 1).Select(g => g.Key.Value).ToList();
			hasErrors |= errXs.Any() | errYs.Any();

			for (int i = 0; i < tableLayoutPanel.RowCount - 1; i++)
			{
				TextBox tb1 = tableLayoutPanel.GetControlFromPosition(0, i) as TextBox;
				TextBox tb2 = tableLayoutPanel.GetControlFromPosition(1, i) as TextBox;
				double? x = Parse(tb1.Text);
				double? y = Parse(tb2.Text);
				tb1.ForeColor = x == null || errXs.Contains(x.Value) ? Color.Red : Color.Black;
				tb2.ForeColor = y == null || errYs.Contains(y.Value) ? Color.Red : Color.Black;
			}

			// The chart needs at least two rows and no errors. Points are drawn sorted by input,
			// with values rounded to Precision digits.
			if (!hasErrors && points.Count > 1)
			{
				points.OrderBy(p => p.x).ToList().ForEach(point =>
				{
					chart.Series["CalibrationCurve"].Points.AddXY(point.x.Value, Math.Round(point.y.Value, Precision));
				});
				foreach (DataPoint dataPoint in chart.Series["CalibrationCurve"].Points)
				{
					// #VALX and #VAL are chart keywords that the chart replaces with each point's
					// X and Y.
					dataPoint.ToolTip = string.Format("Вход: #VALX{0}Значение: #VAL", Environment.NewLine);
				}
			}

			tStripButtonSave.Enabled = !hasErrors && points.Count >= 2;
			// OK is also enabled when the table has no rows, whereas Save needs two or more valid
			// rows.
			btOk.Enabled = (!hasErrors && points.Count >= 2) || points.Count == 0;
		}

		/// <summary>
		/// Returns every data row in table order, with null for a cell that does not parse.
		/// </summary>
		private IList<KeyValuePair<double?, double?>> GetRawPoints()
		{
			List<KeyValuePair<double?, double?>> retVal = new List<KeyValuePair<double?, double?>>();
			for (int i = 0; i < tableLayoutPanel.RowCount - 1; i++)
			{
				Control tb1 = tableLayoutPanel.GetControlFromPosition(0, i);
				string x = (tb1 as TextBox)?.Text ?? tb1.Text;

				Control tb2 = tableLayoutPanel.GetControlFromPosition(1, i);
				string y = (tb2 as TextBox)?.Text ?? tb2.Text;

				retVal.Add(new KeyValuePair<double?, double?>(Parse(x), Parse(y)));
			}
			return retVal;
		}

		private double? Parse(string text)
		{
			double v;
			// Commas are turned into dots first, so "1,5" and "1.5" both give 1.5. A failed parse
			// returns null.
			if (double.TryParse(text.Replace(",", "."), _numberStyle, _numberFormat, out v))
			{
				return v;
			}
			return default(double?);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The precision spinner allows 0 to 3, which bounds the digits passed to Math.Round.
		/// tableLayoutPanel starts with RowCount 1 and one auto-size style, which form the filler
		/// row that AddRow inserts before.
		/// </summary>
		private void InitializeComponent()
		{
			ChartArea chartArea = new ChartArea();
			Series series = new Series();
			btOk = new Button();
			btCancel = new Button();
			chart = new Chart();
			openFileDialog = new OpenFileDialog();
			saveFileDialog = new SaveFileDialog();
			toolStrip = new ToolStrip();
			tStripButtonAddPoint = new ToolStripButton();
			toolStripSeparator = new ToolStripSeparator();
			tStripButtonSave = new ToolStripButton();
			tStripButtonLoad = new ToolStripButton();
			tableLayoutPanelProperties = new TableLayoutPanel();
			lbMetrics = new System.Windows.Forms.Label();
			lbPrecision = new System.Windows.Forms.Label();
			nUpDownPrecision = new NumericUpDown();
			tbMetrics = new TextBox();
			tableLayoutPanel = new TableLayoutPanel();
			tableLayoutPanelHeader = new TableLayoutPanel();
			label1 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			pictureBoxClear = new PictureBox();
			((ISupportInitialize)chart).BeginInit();
			toolStrip.SuspendLayout();
			tableLayoutPanelProperties.SuspendLayout();
			((ISupportInitialize)nUpDownPrecision).BeginInit();
			tableLayoutPanelHeader.SuspendLayout();
			((ISupportInitialize)pictureBoxClear).BeginInit();
			SuspendLayout();
			//
			// btOk
			//
			btOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btOk.DialogResult = DialogResult.OK;
			btOk.Location = new Point(576, 436);
			btOk.Name = "btOk";
			btOk.Size = new Size(75, 24);
			btOk.TabIndex = 0;
			btOk.Text = "ОК";
			btOk.UseVisualStyleBackColor = true;
			//
			// btCancel
			//
			btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btCancel.DialogResult = DialogResult.Cancel;
			btCancel.Location = new Point(657, 436);
			btCancel.Name = "btCancel";
			btCancel.Size = new Size(75, 24);
			btCancel.TabIndex = 1;
			btCancel.Text = "Отмена";
			btCancel.UseVisualStyleBackColor = true;
			//
			// chart
			//
			chart.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			chart.BorderlineColor = Color.Black;
			chart.BorderlineDashStyle = ChartDashStyle.Solid;
			chartArea.AxisX.IsStartedFromZero = false;
			chartArea.AxisX.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
			chartArea.AxisX.Title = "Вход";
			chartArea.AxisX.TitleFont = new Font("Microsoft Sans Serif", 10f);
			chartArea.AxisY.IsStartedFromZero = false;
			chartArea.AxisY.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
			chartArea.AxisY.Title = "Значение";
			chartArea.AxisY.TitleFont = new Font("Microsoft Sans Serif", 10f);
			chartArea.Name = "ChartArea1";
			chart.ChartAreas.Add(chartArea);
			chart.Location = new Point(310, 65);
			chart.Name = "chart";
			series.BorderWidth = 2;
			series.ChartArea = "ChartArea1";
			series.ChartType = SeriesChartType.Line;
			series.Color = Color.Red;
			series.MarkerBorderColor = Color.Black;
			series.MarkerColor = Color.Yellow;
			series.MarkerSize = 8;
			series.MarkerStyle = MarkerStyle.Circle;
			series.Name = "CalibrationCurve";
			chart.Series.Add(series);
			chart.Size = new Size(422, 365);
			chart.TabIndex = 3;
			//
			// openFileDialog
			//
			openFileDialog.DefaultExt = "csv";
			openFileDialog.Filter = "Текст CSV (*.csv)|*.csv|Все файлы (*.*)|*.*";
			openFileDialog.RestoreDirectory = true;
			openFileDialog.Title = "Открыть";
			//
			// saveFileDialog
			//
			saveFileDialog.FileName = "csv";
			saveFileDialog.Filter = "Текст CSV (*.csv)|*.csv|Все файлы (*.*)|*.*";
			saveFileDialog.RestoreDirectory = true;
			saveFileDialog.Title = "Сохранить";
			//
			// toolStrip
			//
			toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			toolStrip.Items.AddRange(new ToolStripItem[] {tStripButtonAddPoint, toolStripSeparator, tStripButtonSave, tStripButtonLoad});
			toolStrip.Location = new Point(0, 0);
			toolStrip.Name = "toolStrip";
			toolStrip.Size = new Size(744, 25);
			toolStrip.TabIndex = 9;
			toolStrip.Text = "toolStrip1";
			//
			// tStripButtonAddPoint
			//
			tStripButtonAddPoint.Image = Resources.add_row_16;
			tStripButtonAddPoint.ImageTransparentColor = Color.Magenta;
			tStripButtonAddPoint.Name = "tStripButtonAddPoint";
			tStripButtonAddPoint.Size = new Size(79, 22);
			tStripButtonAddPoint.Text = "Добавить";
			tStripButtonAddPoint.ToolTipText = "Добавить измерение";
			tStripButtonAddPoint.Click += tStripButtonAddPoint_Click;
			//
			// toolStripSeparator
			//
			toolStripSeparator.Name = "toolStripSeparator";
			toolStripSeparator.Size = new Size(6, 25);
			//
			// tStripButtonSave
			//
			tStripButtonSave.Image = Resources.export_16;
			tStripButtonSave.ImageTransparentColor = Color.Magenta;
			tStripButtonSave.Name = "tStripButtonSave";
			tStripButtonSave.Size = new Size(86, 22);
			tStripButtonSave.Text = "Сохранить";
			tStripButtonSave.ToolTipText = "Экспортировать в CSV";
			tStripButtonSave.Click += tStripButtonExport_Click;
			//
			// tStripButtonLoad
			//
			tStripButtonLoad.Image = Resources.import_16;
			tStripButtonLoad.ImageTransparentColor = Color.Magenta;
			tStripButtonLoad.Name = "tStripButtonLoad";
			tStripButtonLoad.Size = new Size(81, 22);
			tStripButtonLoad.Text = "Загрузить";
			tStripButtonLoad.ToolTipText = "Импортировать из CSV файла";
			tStripButtonLoad.Click += tStripButtonImport_Click;
			//
			// tableLayoutPanelProperties
			//
			tableLayoutPanelProperties.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			tableLayoutPanelProperties.ColumnCount = 4;
			tableLayoutPanelProperties.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
			tableLayoutPanelProperties.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
			tableLayoutPanelProperties.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
			tableLayoutPanelProperties.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
			tableLayoutPanelProperties.Controls.Add(lbMetrics, 0, 0);
			tableLayoutPanelProperties.Controls.Add(lbPrecision, 2, 0);
			tableLayoutPanelProperties.Controls.Add(nUpDownPrecision, 3, 0);
			tableLayoutPanelProperties.Controls.Add(tbMetrics, 1, 0);
			tableLayoutPanelProperties.Location = new Point(12, 28);
			tableLayoutPanelProperties.Name = "tableLayoutPanelProperties";
			tableLayoutPanelProperties.RowCount = 2;
			tableLayoutPanelProperties.RowStyles.Add(new RowStyle(SizeType.Absolute, 30f));
			tableLayoutPanelProperties.RowStyles.Add(new RowStyle(SizeType.Absolute, 30f));
			tableLayoutPanelProperties.Size = new Size(720, 31);
			tableLayoutPanelProperties.TabIndex = 0;
			//
			// lbMetrics
			//
			lbMetrics.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			lbMetrics.AutoSize = true;
			lbMetrics.Location = new Point(3, 8);
			lbMetrics.Name = "lbMetrics";
			lbMetrics.Size = new Size(174, 13);
			lbMetrics.TabIndex = 0;
			lbMetrics.Text = "Единица измерения:";
			//
			// lbPrecision
			//
			lbPrecision.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			lbPrecision.AutoSize = true;
			lbPrecision.Location = new Point(363, 8);
			lbPrecision.Name = "lbPrecision";
			lbPrecision.Size = new Size(174, 13);
			lbPrecision.TabIndex = 1;
			lbPrecision.Text = "Дробная часть:";
			//
			// nUpDownPrecision
			//
			nUpDownPrecision.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			nUpDownPrecision.Location = new Point(543, 5);
			nUpDownPrecision.Maximum = 3;
			nUpDownPrecision.Name = "nUpDownPrecision";
			nUpDownPrecision.Size = new Size(174, 20);
			nUpDownPrecision.TabIndex = 2;
			//
			// tbMetrics
			//
			tbMetrics.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			tbMetrics.Location = new Point(183, 5);
			tbMetrics.Name = "tbMetrics";
			tbMetrics.Size = new Size(174, 20);
			tbMetrics.TabIndex = 3;
			//
			// tableLayoutPanel
			//
			tableLayoutPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			tableLayoutPanel.ColumnCount = 3;
			tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
			tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
			tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40f));
			tableLayoutPanel.Location = new Point(12, 102);
			tableLayoutPanel.Name = "tableLayoutPanel";
			tableLayoutPanel.RowCount = 1;
			tableLayoutPanel.RowStyles.Add(new RowStyle());
			tableLayoutPanel.Size = new Size(292, 328);
			tableLayoutPanel.TabIndex = 10;
			//
			// tableLayoutPanelHeader
			//
			tableLayoutPanelHeader.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			tableLayoutPanelHeader.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
			tableLayoutPanelHeader.ColumnCount = 3;
			tableLayoutPanelHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
			tableLayoutPanelHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
			tableLayoutPanelHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40f));
			tableLayoutPanelHeader.Controls.Add(label1, 1, 0);
			tableLayoutPanelHeader.Controls.Add(label2, 0, 0);
			tableLayoutPanelHeader.Controls.Add(pictureBoxClear, 2, 0);
			tableLayoutPanelHeader.Location = new Point(12, 65);
			tableLayoutPanelHeader.Name = "tableLayoutPanelHeader";
			tableLayoutPanelHeader.RowCount = 2;
			tableLayoutPanelHeader.RowStyles.Add(new RowStyle(SizeType.Absolute, 30f));
			tableLayoutPanelHeader.RowStyles.Add(new RowStyle());
			tableLayoutPanelHeader.Size = new Size(292, 31);
			tableLayoutPanelHeader.TabIndex = 11;
			//
			// label1
			//
			label1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			label1.AutoSize = true;
			label1.Location = new Point(129, 9);
			label1.Name = "label1";
			label1.Size = new Size(118, 13);
			label1.TabIndex = 1;
			label1.Text = "Значение";
			label1.TextAlign = ContentAlignment.MiddleCenter;
			//
			// label2
			//
			label2.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			label2.AutoSize = true;
			label2.Location = new Point(4, 9);
			label2.Name = "label2";
			label2.Size = new Size(118, 13);
			label2.TabIndex = 0;
			label2.Text = "Вход";
			label2.TextAlign = ContentAlignment.MiddleCenter;
			//
			// pictureBoxClear
			//
			pictureBoxClear.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			pictureBoxClear.Image = Resources.delete_row_16;
			pictureBoxClear.Location = new Point(254, 4);
			pictureBoxClear.Name = "pictureBoxClear";
			pictureBoxClear.Size = new Size(34, 24);
			pictureBoxClear.SizeMode = PictureBoxSizeMode.CenterImage;
			pictureBoxClear.TabIndex = 2;
			pictureBoxClear.TabStop = false;
			pictureBoxClear.Click += pictureBoxClear_Click;
			//
			// FormCalibration
			//
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = btCancel;
			ClientSize = new Size(744, 472);
			Controls.Add(tableLayoutPanelHeader);
			Controls.Add(tableLayoutPanel);
			Controls.Add(tableLayoutPanelProperties);
			Controls.Add(toolStrip);
			Controls.Add(chart);
			Controls.Add(btCancel);
			Controls.Add(btOk);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			KeyPreview = true;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FormCalibration";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Градуировочная таблица";
			Load += FormCalibration_Load;
			KeyDown += FormCalibration_KeyDown;
			((ISupportInitialize)chart).EndInit();
			toolStrip.ResumeLayout(false);
			toolStrip.PerformLayout();
			tableLayoutPanelProperties.ResumeLayout(false);
			tableLayoutPanelProperties.PerformLayout();
			((ISupportInitialize)nUpDownPrecision).EndInit();
			tableLayoutPanelHeader.ResumeLayout(false);
			tableLayoutPanelHeader.PerformLayout();
			((ISupportInitialize)pictureBoxClear).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		private IContainer components;
		private Button btOk;
		private Button btCancel;
		private Chart chart;
		private OpenFileDialog openFileDialog;
		private SaveFileDialog saveFileDialog;
		private ToolStrip toolStrip;
		private ToolStripButton tStripButtonAddPoint;
		private ToolStripSeparator toolStripSeparator;
		private ToolStripButton tStripButtonSave;
		private ToolStripButton tStripButtonLoad;
		private TableLayoutPanel tableLayoutPanelProperties;
		private System.Windows.Forms.Label lbMetrics;
		private System.Windows.Forms.Label lbPrecision;
		private NumericUpDown nUpDownPrecision;
		private TextBox tbMetrics;
		private TableLayoutPanel tableLayoutPanel;
		private TableLayoutPanel tableLayoutPanelHeader;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private PictureBox pictureBoxClear;
	}
}
