// Stand-in for the DotNetBar library (not served by any registry): Wizard, WizardPage and their event types, on plain WinForms.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Stimulsoft.Controls.Win.DotNetBar
{
    public enum eWizardButtonState { Auto, True, False, Hidden, Visible }
    public enum eWizardPageChangeSource { BackButton, NextButton, Code }
    public enum eWizardFormAcceptButton { Finish, FinishAndNext }

    public class WizardPageChangeEventArgs : EventArgs
    {
        public WizardPageChangeEventArgs(WizardPage newPage, WizardPage oldPage, eWizardPageChangeSource source) { NewPage = newPage; OldPage = oldPage; PageChangeSource = source; }
        public WizardPage NewPage { get; }
        public WizardPage OldPage { get; }
        public eWizardPageChangeSource PageChangeSource { get; }
    }

    public class WizardCancelPageChangeEventArgs : CancelEventArgs
    {
        public WizardCancelPageChangeEventArgs(WizardPage newPage, WizardPage oldPage, eWizardPageChangeSource source) { NewPage = newPage; OldPage = oldPage; PageChangeSource = source; }
        public WizardPage NewPage { get; set; }
        public WizardPage OldPage { get; }
        public eWizardPageChangeSource PageChangeSource { get; }
    }

    public delegate void WizardCancelPageChangeEventHandler(object sender, WizardCancelPageChangeEventArgs e);
    public delegate void WizardPageChangeEventHandler(object sender, WizardPageChangeEventArgs e);

    /// <summary>One page of a <see cref="Wizard"/>; its button states drive the wizard's buttons.</summary>
    public class WizardPage : Panel
    {
        bool _interior = true;
        string _title, _description;
        eWizardButtonState _next, _finish, _helpEnabled, _helpVisible;
        internal Wizard Owner;

        public WizardPage() { BindingFollow.Attach(this, false); }

        public event WizardCancelPageChangeEventHandler BeforePageDisplayed;
        public event WizardPageChangeEventHandler AfterPageDisplayed;
        public event CancelEventHandler FinishButtonClick;

        public bool InteriorPage { get => _interior; set => Set(ref _interior, value); }
        public string PageTitle { get => _title; set => Set(ref _title, value); }
        public string PageDescription { get => _description; set => Set(ref _description, value); }
        public eWizardButtonState NextButtonEnabled { get => _next; set => Set(ref _next, value); }
        public eWizardButtonState FinishButtonEnabled { get => _finish; set => Set(ref _finish, value); }
        public eWizardButtonState HelpButtonEnabled { get => _helpEnabled; set => Set(ref _helpEnabled, value); }
        public eWizardButtonState HelpButtonVisible { get => _helpVisible; set => Set(ref _helpVisible, value); }

        void Set<T>(ref T field, T value) { field = value; Owner?.RefreshState(); }

        internal void RaiseBefore(WizardCancelPageChangeEventArgs e) => BeforePageDisplayed?.Invoke(this, e);
        internal void RaiseAfter(WizardPageChangeEventArgs e) => AfterPageDisplayed?.Invoke(this, e);
        internal void RaiseFinish(CancelEventArgs e) => FinishButtonClick?.Invoke(this, e);
    }

    /// <summary>Pages of a wizard; adding parents the page (hidden) so its data bindings activate.</summary>
    public class WizardPageCollection : Collection<WizardPage>
    {
        readonly Wizard _owner;
        internal WizardPageCollection(Wizard owner) { _owner = owner; }

        protected override void InsertItem(int index, WizardPage page)
        {
            base.InsertItem(index, page);
            _owner.Attach(page);
        }

        protected override void RemoveItem(int index)
        {
            var page = this[index];
            base.RemoveItem(index);
            _owner.Detach(page);
        }
    }

    /// <summary>Header (page title), page area and a footer with Back / Next / Finish / Cancel / Help.</summary>
    public class Wizard : UserControl
    {
        readonly Panel _header = new Panel { Dock = DockStyle.Top }, _footer = new Panel { Dock = DockStyle.Bottom, Height = 46 }, _body = new Panel { Dock = DockStyle.Fill };
        /// <summary>
        /// _help gets no Click handler, so pressing Help does nothing here. The library's Wizard
        /// raises a help button click event for it.
        /// </summary>
        readonly Button _back = new Button(), _next = new Button(), _finish = new Button(), _cancel = new Button(), _help = new Button();
        WizardPage _page;
        bool _helpVisible = true, _finishAlways, _nextShown = true, _finishShown, _helpShown;
        int _headerHeight = 60, _descriptionIndent = 16;

        public Wizard()
        {
            WizardPages = new WizardPageCollection(this);
            _header.Height = _headerHeight;
            _header.Paint += PaintHeader;
            _footer.Paint += (s, e) => PaintBorder(e.Graphics, FooterStyle, _footer, true);
            _back.Text = "< Back"; _next.Text = "Next >"; _finish.Text = "Finish"; _cancel.Text = "Cancel"; _help.Text = "Help";
            foreach (var b in new[] { _back, _next, _finish, _cancel, _help }) { b.Size = new Size(75, 23); _footer.Controls.Add(b); }
            _footer.Layout += (s, e) => LayoutButtons();
            _back.Click += (s, e) => { if (_back.Enabled) NavigateBack(); };
            _next.Click += (s, e) => { if (_next.Enabled && _nextShown) NavigateNext(); };
            _finish.Click += (s, e) => { if (_finish.Enabled && _finishShown) Finish(); };
            _cancel.Click += (s, e) => Cancel();
            Controls.Add(_body); Controls.Add(_footer); Controls.Add(_header);
            RefreshState();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public WizardPageCollection WizardPages { get; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ElementStyle HeaderStyle { get; } = new ElementStyle();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ElementStyle FooterStyle { get; } = new ElementStyle();

        public event CancelEventHandler NextButtonClick, FinishButtonClick, CancelButtonClick;
        public event WizardCancelPageChangeEventHandler WizardPageChanging;
        public event WizardPageChangeEventHandler WizardPageChanged;

        public string BackButtonText { get => _back.Text; set => _back.Text = value; }
        public string NextButtonText { get => _next.Text; set => _next.Text = value; }
        public string FinishButtonText { get => _finish.Text; set => _finish.Text = value; }
        public string CancelButtonText { get => _cancel.Text; set => _cancel.Text = value; }
        public string HelpButtonText { get => _help.Text; set => _help.Text = value; }
        public int FinishButtonTabIndex { get => _finish.TabIndex; set => _finish.TabIndex = value; }
        public bool FinishButtonAlwaysVisible { get => _finishAlways; set { _finishAlways = value; RefreshState(); } }
        public bool HelpButtonVisible { get => _helpVisible; set { _helpVisible = value; RefreshState(); } }
        public eWizardFormAcceptButton FormAcceptButton { get; set; }
        public Font HeaderCaptionFont { get; set; } = new Font(SystemFonts.DefaultFont, FontStyle.Bold);
        public Font HeaderDescriptionFont { get; set; } = SystemFonts.DefaultFont;
        public int HeaderDescriptionIndent { get => _descriptionIndent; set { _descriptionIndent = value; _header.Invalidate(); } }
        public bool HeaderDescriptionVisible { get; set; } = true;
        /// <summary>
        /// HeaderImageVisible is only stored, and PaintHeader draws no image at all, whereas the
        /// library's Wizard can show a header image.
        /// </summary>
        public bool HeaderImageVisible { get; set; } = true;
        public int HeaderHeight { get => _headerHeight; set { _headerHeight = value; RefreshState(); } }

        [Browsable(false)]
        public int SelectedPageIndex => _page == null ? -1 : WizardPages.IndexOf(_page);

        /// <summary>Same as pressing Next: NextButtonClick first (old page still selected), then the page change.</summary>
        public void NavigateNext()
        {
            var e = new CancelEventArgs();
            NextButtonClick?.Invoke(this, e);
            int i = SelectedPageIndex + 1;
            if (!e.Cancel && i < WizardPages.Count) ChangePage(WizardPages[i], eWizardPageChangeSource.NextButton);
        }

        /// <summary>
        /// Back raises no cancelable back-button event before changing page, unlike the library's
        /// Wizard, which offers BackButtonClick alongside NextButtonClick.
        /// </summary>
        public void NavigateBack()
        {
            int i = SelectedPageIndex - 1;
            if (i >= 0) ChangePage(WizardPages[i], eWizardPageChangeSource.BackButton);
        }

        void ChangePage(WizardPage page, eWizardPageChangeSource source)
        {
            var old = _page;
            var e = new WizardCancelPageChangeEventArgs(page, old, source);
            WizardPageChanging?.Invoke(this, e);
            if (e.Cancel || e.NewPage == null || !WizardPages.Contains(e.NewPage)) return;
            page = e.NewPage;
            page.RaiseBefore(e);
            if (e.Cancel) return;
            Display(page);
            var changed = new WizardPageChangeEventArgs(page, old, source);
            page.RaiseAfter(changed);
            WizardPageChanged?.Invoke(this, changed);
        }

        void Display(WizardPage page)
        {
            var old = _page;
            _page = page;
            if (page != null) { page.Visible = true; page.BringToFront(); }
            if (old != null && old != page) old.Visible = false;
            RefreshState();
        }

        void Finish()
        {
            var e = new CancelEventArgs();
            _page?.RaiseFinish(e);
            if (!e.Cancel) FinishButtonClick?.Invoke(this, e);
        }

        void Cancel()
        {
            var e = new CancelEventArgs();
            CancelButtonClick?.Invoke(this, e);
            var form = FindForm();
            if (e.Cancel || form == null) return;
            form.DialogResult = DialogResult.Cancel;
            if (!form.Modal) form.Close();
        }

        internal void Attach(WizardPage page)
        {
            page.Owner = this;
            page.Visible = false;
            page.Dock = DockStyle.Fill;
            _body.Controls.Add(page);
            page.BindingContext = BindingContext; // Mono activates the bindings of a control parented while hidden only on an explicit context
            if (_page == null) Display(page); else RefreshState();
        }

        internal void Detach(WizardPage page)
        {
            page.Owner = null;
            _body.Controls.Remove(page);
            if (_page == page) Display(WizardPages.Count > 0 ? WizardPages[0] : null); else RefreshState();
        }

        static bool On(eWizardButtonState s) => s == eWizardButtonState.Auto || s == eWizardButtonState.True || s == eWizardButtonState.Visible;

        /// <summary>Re-reads the current page's button states, title and header.</summary>
        internal void RefreshState()
        {
            var p = _page;
            bool last = p != null && SelectedPageIndex == WizardPages.Count - 1;
            _back.Enabled = SelectedPageIndex > 0;
            _next.Visible = _nextShown = p == null || p.NextButtonEnabled != eWizardButtonState.Hidden;
            _next.Enabled = p != null && On(p.NextButtonEnabled);
            _finish.Visible = _finishShown = _finishAlways || (last && p.FinishButtonEnabled != eWizardButtonState.Hidden);
            _finish.Enabled = p != null && On(p.FinishButtonEnabled);
            _help.Visible = _helpShown = _helpVisible && (p == null || On(p.HelpButtonVisible));
            _help.Enabled = p != null && On(p.HelpButtonEnabled);
            // A page with InteriorPage false only loses the header here. The library's Wizard
            // gives such exterior pages their own welcome-page layout.
            _header.Visible = p == null || p.InteriorPage;
            _header.Height = _headerHeight;
            _header.Invalidate();
            var form = FindForm();
            if (form != null)
                form.AcceptButton = FormAcceptButton == eWizardFormAcceptButton.FinishAndNext && _nextShown && _next.Enabled ? _next : _finish;
            LayoutButtons();
        }

        protected override void OnParentChanged(EventArgs e) { base.OnParentChanged(e); RefreshState(); }

        void LayoutButtons()
        {
            int x = _footer.ClientSize.Width - 8, y = (_footer.Height - 23) / 2;
            foreach (var b in new[] { _help, _cancel, _finish, _next, _back })
            {
                if (b == _help && !_helpShown || b == _finish && !_finishShown || b == _next && !_nextShown) continue;
                x -= b.Width; b.Location = new Point(x, y); x -= b == _next ? 0 : 6;
            }
        }

        void PaintHeader(object sender, PaintEventArgs e)
        {
            PaintBorder(e.Graphics, HeaderStyle, _header, false);
            if (_page == null) return;
            var g = e.Graphics;
            using (var brush = new SolidBrush(ForeColor))
            {
                g.DrawString(_page.PageTitle ?? "", HeaderCaptionFont, brush, 8, 6);
                if (HeaderDescriptionVisible)
                    g.DrawString(_page.PageDescription ?? "", HeaderDescriptionFont, brush, new RectangleF(8 + _descriptionIndent, 8 + HeaderCaptionFont.Height, Math.Max(1, _header.Width - 16 - _descriptionIndent), Math.Max(1, _header.Height - 10 - HeaderCaptionFont.Height)));
            }
        }

        static void PaintBorder(Graphics g, ElementStyle style, Control c, bool top)
        {
            if (!style.BackColor.IsEmpty) g.Clear(style.BackColor);
            if ((top ? style.BorderTop : style.BorderBottom) != eStyleBorderType.Etched) return;
            int y = top ? 0 : c.Height - 2;
            g.DrawLine(SystemPens.ControlDark, 0, y, c.Width, y);
            g.DrawLine(SystemPens.ControlLightLight, 0, y + 1, c.Width, y + 1);
        }
    }
}
