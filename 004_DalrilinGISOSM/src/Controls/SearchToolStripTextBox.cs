/*
 * A toolbar text box owns a borderless form, hidden from the taskbar, that holds a list of Place
 * suggestions and a drawn size grip. SetPlaces binds the array to the list. ToggleTreeView shows
 * the form just under the box or hides it. Losing list focus or pressing Escape hides the form and
 * records the time, so a toggle within 100 ms stays closed. Enter or double-click on a selected
 * Place raises ClickOnPlace. Dragging the grip resizes form, panel and list together.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Dalrilin.GIS.OSM.Geocoding;

namespace Dalrilin.GIS.OSM.Controls
{
	/// <summary> 
	/// A toolbar text box with a resizable drop-down list of suggested places
	/// </summary>
	[ToolboxBitmap(typeof(ToolStripTextBox))]
	public class SearchToolStripTextBox : ToolStripTextBox
	{
		/// <summary>
		/// Starting at construction time means a toggle in the first 100 ms does not open the list.
		/// </summary>
		DateTime _lostFocusTime = System.DateTime.Now;
		private Panel _panelListBox;
		private ListBox _listBoxSuggestion;
		private LabelEx _lblSizingGrip;
		private System.Windows.Forms.Form _frmListBox;
		/// <summary>
		/// Cursor distance from the form's bottom-right corner at grip press, added back while
		/// dragging so the corner does not jump to the cursor.
		/// </summary>
		private Point _dragOffset;

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		private static extern int SendMessage(IntPtr hWnd, int msg,
		  int wParam, string lParam);

		private const int EM_SETCUEBANNER = 0x1501;

		private string _cueBanner;

		[Localizable(true)]
		public string CueBanner
		{
			get
			{
				return _cueBanner;
			}
			set
			{
				_cueBanner = value;
				UpdateCueBanner();
			}
		}

		public event Action<Place> ClickOnPlace;

		public SearchToolStripTextBox()
		{
			TextBox.HandleCreated += new EventHandler(TextBox_HandleCreated);
			InitializeComponent();
		}

		void TextBox_HandleCreated(object sender, EventArgs e)
		{
			// A newly created native edit has no cue banner, so stored text is sent again.
			if (!string.IsNullOrEmpty(CueBanner))
			{
				UpdateCueBanner();
			}
		}

		void UpdateCueBanner()
		{
			SendMessage(TextBox.Handle, EM_SETCUEBANNER, 0, _cueBanner);
		}

		private void InitializeComponent()
		{
			this._lblSizingGrip = new LabelEx();
			this._lblSizingGrip.Size = new System.Drawing.Size(9, 9);
			this._lblSizingGrip.BackColor = System.Drawing.Color.Transparent;
			this._lblSizingGrip.Cursor = Cursors.SizeNWSE;
			this._lblSizingGrip.MouseMove += new MouseEventHandler(SizingGripMouseMove);
			this._lblSizingGrip.MouseDown += new MouseEventHandler(SizingGripMouseDown);

			this._frmListBox = new System.Windows.Forms.Form();
			this._frmListBox.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this._frmListBox.StartPosition = FormStartPosition.Manual;
			this._frmListBox.ShowInTaskbar = false;
			this._frmListBox.BackColor = SystemColors.Control;

			this._panelListBox = new Panel();
			this._panelListBox.BorderStyle = BorderStyle.FixedSingle;
			this._panelListBox.BackColor = System.Drawing.Color.White;

			this._listBoxSuggestion = new ListBox();
			this._listBoxSuggestion.BorderStyle = BorderStyle.None;
			this._listBoxSuggestion.Location = new System.Drawing.Point(0, 0);
			this._listBoxSuggestion.DisplayMember = "Name";
			this._listBoxSuggestion.LostFocus += new EventHandler(_listBoxSuggestion_LostFocus);
			this._listBoxSuggestion.MouseDoubleClick += new MouseEventHandler(_listBoxSuggestion_MouseDoubleClick);
			this._listBoxSuggestion.KeyDown += new KeyEventHandler(_listBoxSuggestion_KeyDown);

			this._panelListBox.Controls.Add(this._lblSizingGrip);
			this._panelListBox.Controls.Add(this._listBoxSuggestion);

			this._frmListBox.Controls.Add(this._panelListBox);

			this.Control.Layout += new LayoutEventHandler(Control_Layout);
		}

		void _listBoxSuggestion_KeyDown(object sender, KeyEventArgs e)
		{
			var selectedItem = _listBoxSuggestion.SelectedItem as Place;

			if (selectedItem != null && e.KeyCode == Keys.Enter)
			{
				if (ClickOnPlace != null)
				{
					ClickOnPlace(selectedItem);
				}
			}
			else if (e.KeyCode == Keys.Escape)
			{
				// Escape reuses the lost-focus path, which hides the form and stamps the time.
				_listBoxSuggestion_LostFocus(this, EventArgs.Empty);
			}
		}

		void _listBoxSuggestion_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			var selectedItem = _listBoxSuggestion.SelectedItem as Place;
			if (selectedItem != null)
			{
				if (ClickOnPlace != null)
				{
					ClickOnPlace(selectedItem);
				}
			}
		}

		private void RelocateGrip()
		{
			// Keeps the grip 1 px inside the bottom-right corner, clear of the panel border.
			_lblSizingGrip.Top = _frmListBox.Height - _lblSizingGrip.Height - 1;
			_lblSizingGrip.Left = _frmListBox.Width - _lblSizingGrip.Width - 1;
		}

		void Control_Layout(object sender, LayoutEventArgs e)
		{
			// Every layout resets the form to the box width and 200 px high, dropping any size set
			// by dragging.
			_frmListBox.Size = new Size(Width, 200);
			_panelListBox.Size = _frmListBox.Size;
			_listBoxSuggestion.Width = _frmListBox.Width - _lblSizingGrip.Width;
			_listBoxSuggestion.Height = _frmListBox.Height - _lblSizingGrip.Width;
			RelocateGrip();
		}

		void _listBoxSuggestion_LostFocus(object sender, EventArgs e)
		{
			_lostFocusTime = DateTime.Now;
			_frmListBox.Hide();
			Invalidate();
		}

		void SizingGripMouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				//Resize _frmListBox
				int wnew = Cursor.Position.X - _frmListBox.Location.X;
				// Example: form at X 100, press at 290 with right edge 300 gives offset 10; moving
				// to 390 yields width 290 + 10 = 300.
				wnew += _dragOffset.X;

				int hnew = Cursor.Position.Y - _frmListBox.Location.Y;
				hnew += _dragOffset.Y;

				// Width never drops below the text box width, and height never below 50.
				if (wnew < Width) wnew = Width;
				if (hnew < 50) hnew = 50;

				_frmListBox.Size = new Size(wnew, hnew);
				_panelListBox.Size = _frmListBox.Size;
				_listBoxSuggestion.Size = new Size(_frmListBox.Size.Width - _lblSizingGrip.Width,
					_frmListBox.Size.Height - _lblSizingGrip.Width);

				RelocateGrip();
			}
		}

		void SizingGripMouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				int wnew = Math.Abs(Cursor.Position.X - _frmListBox.RectangleToScreen(_frmListBox.ClientRectangle).Right);
				int hnew = Math.Abs(Cursor.Position.Y - _frmListBox.RectangleToScreen(_frmListBox.ClientRectangle).Bottom);
				_dragOffset = new Point(wnew, hnew);
			}
		}

		/// <summary>
		/// Toggle hide/show the suggestion list
		/// </summary> 
		public void ToggleTreeView(object sender, EventArgs e)
		{
			//wait at least 0.1 sec for the user to reopen the listbox
			if (!this._frmListBox.Visible && (DateTime.Now - _lostFocusTime).TotalMilliseconds > 100.0)
			{
				Rectangle rect = Control.RectangleToScreen(Control.ClientRectangle);
				// Places the form 2 px left of the box and 5 px below its bottom edge.
				_frmListBox.Location = new Point(rect.X - 2, rect.Y + Control.ClientRectangle.Height + 2 + 3);
				_frmListBox.Show();
				_frmListBox.BringToFront();
				RelocateGrip();
			}
			else
			{
				_frmListBox.Hide();
			}
			Invalidate();
		}

		/// <summary>
		/// Mono lays a hosted text box out at the box's preferred width, which is 0; a box that is
		/// not auto-sized keeps the size it was given.
		/// </summary>
		public override Size GetPreferredSize(Size constrainingSize)
		{
			return AutoSize ? base.GetPreferredSize(constrainingSize) : Size;
		}

		public void SetPlaces(Place[] places)
		{
			// With DisplayMember set to "Name", each row shows that property of its Place.
			_listBoxSuggestion.DataSource = places;
		}

		private class LabelEx : Label
		{
			public LabelEx()
			{
				// UserPaint lets OnPaint draw the size grip; double buffering avoids flicker.
				this.SetStyle(ControlStyles.UserPaint, true);
				this.SetStyle(ControlStyles.DoubleBuffer, true);
				this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			}

			protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
			{
				base.OnPaint(e);
				ControlPaint.DrawSizeGrip(e.Graphics, Color.Black, 1, 0, this.Size.Width, this.Size.Height);
			}
		}
	}
}
