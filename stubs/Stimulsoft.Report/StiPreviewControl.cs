// Stand-in for the Stimulsoft report viewer (not served by any registry): shows a rendered StiReport's pages as text and tables.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Events;
using Stimulsoft.Report.Viewer;

namespace Stimulsoft.Report.Components
{
    /// <summary>A text cell of a rendered page.</summary>
    public class StiText
    {
        public string Text { get; set; }
        public object HyperlinkValue { get; set; }
        public object TagValue { get; set; }
    }
}

namespace Stimulsoft.Report.Events
{
    /// <summary>Given with ClickComponent: the data item of the clicked row.</summary>
    public class StiClickEventArgs : EventArgs
    {
        public object Row { get; set; }
    }
}

namespace Stimulsoft.Report.Viewer
{
    public enum StiPageViewMode { SinglePage, Continuous, MultiplePages }
}

namespace Stimulsoft.Report.Render
{
    /// <summary>Shows the report's pages in order, one under the other: the header lines, images, then each table in a grid.</summary>
    public class StiPreviewControl : UserControl
    {
        private readonly FlowLayoutPanel _pages = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false, BackColor = Color.White };
        private StiReport _report;

        public StiPreviewControl()
        {
            Controls.Add(_pages);
            _pages.ClientSizeChanged += (s, e) => { foreach (var grid in _pages.Controls.OfType<DataGridView>()) grid.Width = GridWidth; };
        }

        private int GridWidth => Math.Max(200, _pages.ClientSize.Width - 20);

        /// <summary>Raised on a click in a table cell; sender is a StiText whose TagValue and HyperlinkValue are the row's Tag (null when the row has none).</summary>
        public event EventHandler ClickComponent;

        /// <summary>
        /// PageViewMode and all the Show… and ThumbsPanelEnabled flags are only stored in this stub
        /// and change nothing on screen. In the real Stimulsoft viewer, they switch toolbar buttons
        /// and panels and change how pages are laid out.
        /// </summary>
        public StiPageViewMode PageViewMode { get; set; } = StiPageViewMode.Continuous;
        public bool ShowDotMatrixModeButton { get; set; } = true;
        public bool ShowEditor { get; set; } = true;
        public bool ShowFind { get; set; } = true;
        public bool ShowFullScreen { get; set; } = true;
        public bool ShowOpen { get; set; } = true;
        public bool ShowPageDelete { get; set; } = true;
        public bool ShowPageDesign { get; set; } = true;
        public bool ShowPageNew { get; set; } = true;
        public bool ShowPageSize { get; set; } = true;
        public bool ShowParametersButton { get; set; } = true;
        public bool ShowResourcesButton { get; set; } = true;
        public bool ShowSendEMail { get; set; } = true;
        public bool ShowSendEMailDocumentFile { get; set; } = true;
        public bool ShowThumbsPanel { get; set; } = true;
        public bool ShowZoom { get; set; } = true;
        public bool ThumbsPanelEnabled { get; set; } = true;

        /// <summary>The report shown; one not yet rendered is rendered here.</summary>
        public StiReport Report
        {
            get => _report;
            set
            {
                _report = value;
                if (value != null && value.RenderedPages.Count == 0) value.Render(false);
                ShowPages();
            }
        }

        public void FirstPage()
        {
            _pages.AutoScrollPosition = Point.Empty;
        }

        private void ShowPages()
        {
            _pages.SuspendLayout();
            _pages.Controls.Clear();
            foreach (var page in _report?.RenderedPages ?? Enumerable.Empty<StiPage>())
            {
                _pages.Controls.Add(new Label { AutoSize = true, Font = new Font(Font.FontFamily, 11, FontStyle.Bold), Text = page.Name, Margin = new Padding(8, 16, 8, 4) });
                if (page.Header.Count > 0)
                    _pages.Controls.Add(new Label { AutoSize = true, Margin = new Padding(8, 0, 8, 4), Text = string.Join(Environment.NewLine, page.Header.Select(h => h.Key + ": " + h.Value)) });
                foreach (var image in page.Images)
                    _pages.Controls.Add(new PictureBox { Image = image, SizeMode = PictureBoxSizeMode.AutoSize, Margin = new Padding(8) });
                foreach (var table in page.Tables)
                {
                    _pages.Controls.Add(new Label { AutoSize = true, Font = new Font(Font, FontStyle.Bold), Text = table.Caption, Margin = new Padding(8, 8, 8, 2) });
                    _pages.Controls.Add(Grid(table));
                }
            }
            _pages.ResumeLayout();
        }

        private DataGridView Grid(StiTable table)
        {
            var grid = new DataGridView { ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, BackgroundColor = Color.White, Width = GridWidth, Margin = new Padding(8, 0, 8, 4) };
            foreach (var column in table.Columns)
                grid.Columns.Add(column, column);
            for (var i = 0; i < table.Rows.Count; i++)
            {
                var row = grid.Rows[grid.Rows.Add(table.Rows[i])];
                row.Tag = table.Items[i];
                if (StiTable.TagOf(row.Tag) != null) row.DefaultCellStyle.ForeColor = Color.Blue;
            }
            grid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(225, 235, 250);
            grid.DefaultCellStyle.SelectionForeColor = Color.Black;
            grid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            grid.Height = Math.Min(600, grid.ColumnHeadersHeight + table.Rows.Count * grid.RowTemplate.Height + 4);
            grid.CellClick += (s, e) =>
            {
                if (e.RowIndex < 0) return;
                var row = grid.Rows[e.RowIndex];
                var tag = StiTable.TagOf(row.Tag);
                var text = new StiText { Text = Convert.ToString(row.Cells[e.ColumnIndex].Value), TagValue = tag, HyperlinkValue = tag };
                ClickComponent?.Invoke(text, new StiClickEventArgs { Row = row.Tag });
            };
            return grid;
        }
    }
}
