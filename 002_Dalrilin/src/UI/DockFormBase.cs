/*
 * Gives docked content a tab with an optional text colour and a right-click menu of four close
 * commands. Each command walks a copy of the dock panel's documents, or of the active pane's
 * contents, and for each item hides it when HideOnClose is set and closes it otherwise.
 * InitializeComponent builds the menu and attaches it as TabPageContextMenuStrip, so every derived
 * form gets the same tab menu.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking.Themes;

namespace Dalrilin.UI
{
    public class DockFormBase : WeifenLuo.WinFormsUI.Docking.DockContent, ITabLabelColor
    {
        private Color? _labelColor;
        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.ContextMenuStrip contextMenuStripTab;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemClose;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCloseTabsToTheRight;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCloseAllButThis;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCloseAll;

        public DockFormBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The colour the tab's text is drawn in; null keeps the default.
        /// </summary>
        public Color? LabelColor
        {
            get => _labelColor;
            set
            {
                _labelColor = value;
                // Repaints the owning pane so the tab shows the new colour at once; while the
                // content sits in no pane, only the field changes.
                Pane?.Invalidate();
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStripTab = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemClose = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCloseTabsToTheRight = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCloseAllButThis = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCloseAll = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStripTab
            // 
            this.contextMenuStripTab.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemClose,
            this.toolStripMenuItemCloseTabsToTheRight,
            this.toolStripMenuItemCloseAllButThis,
            this.toolStripMenuItemCloseAll});
            this.contextMenuStripTab.Name = "contextMenuStripTab";
            this.contextMenuStripTab.Size = new System.Drawing.Size(209, 92);
            // 
            // toolStripMenuItemClose
            // 
            this.toolStripMenuItemClose.Name = "toolStripMenuItemClose";
            this.toolStripMenuItemClose.Size = new System.Drawing.Size(208, 22);
            this.toolStripMenuItemClose.Text = "Закрыть вкладку";
            this.toolStripMenuItemClose.Click += new System.EventHandler(this.toolStripMenuItemClose_Click);
            // 
            // toolStripMenuItemCloseTabsToTheRight
            // 
            this.toolStripMenuItemCloseTabsToTheRight.Name = "toolStripMenuItemCloseTabsToTheRight";
            this.toolStripMenuItemCloseTabsToTheRight.Size = new System.Drawing.Size(208, 22);
            this.toolStripMenuItemCloseTabsToTheRight.Text = "Закрыть вкладки справа";
            this.toolStripMenuItemCloseTabsToTheRight.Click += new System.EventHandler(this.toolStripMenuItemCloseTabsToTheRight_Click);
            // 
            // toolStripMenuItemCloseAllButThis
            // 
            this.toolStripMenuItemCloseAllButThis.Name = "toolStripMenuItemCloseAllButThis";
            this.toolStripMenuItemCloseAllButThis.Size = new System.Drawing.Size(208, 22);
            this.toolStripMenuItemCloseAllButThis.Text = "Закрыть другие вкладки";
            this.toolStripMenuItemCloseAllButThis.Click += new System.EventHandler(this.toolStripMenuItemCloseAllButThis_Click);
            // 
            // toolStripMenuItemCloseAll
            // 
            this.toolStripMenuItemCloseAll.Name = "toolStripMenuItemCloseAll";
            this.toolStripMenuItemCloseAll.Size = new System.Drawing.Size(208, 22);
            this.toolStripMenuItemCloseAll.Text = "Закрыть все";
            this.toolStripMenuItemCloseAll.Click += new System.EventHandler(this.toolStripMenuItemCloseAll_Click);
            // 
            // DockFormBase
            // 
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "DockFormBase";
            this.TabPageContextMenuStrip = this.contextMenuStripTab;
            this.contextMenuStripTab.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void toolStripMenuItemClose_Click(object sender, EventArgs e)
        {
            if (this.DockHandler.HideOnClose)
            {
                this.DockHandler.Hide();
            }
            else
            {
                this.DockHandler.Close();
            }
        }

        private void toolStripMenuItemCloseTabsToTheRight_Click(object sender, EventArgs e)
        {
            bool canClose = false;

            // ToList takes a copy because hiding or closing a document changes Contents during the
            // loop. Contents are walked in pane order: items up to and including this one are
            // skipped, and each later one is hidden or closed. With tabs A, B, C, D and this being
            // B, only C and D are affected; if this is not in the active pane, nothing happens.
            foreach (var document in DalrilinApplicationContext.Instance.DockPanel.ActiveDocumentPane.Contents.ToList())
            {
                if (!canClose)
                {
                    canClose = document == this;
                }
                else
                {
                    if (document.DockHandler.HideOnClose)
                    {
                        document.DockHandler.Hide();
                    }
                    else
                    {
                        document.DockHandler.Close();
                    }
                }
            }
        }

        private void toolStripMenuItemCloseAllButThis_Click(object sender, EventArgs e)
        {
            // Covers every document in the panel, not only the active pane, and leaves out this
            // one.
            foreach (var document in DalrilinApplicationContext.Instance.DockPanel.Documents.ToList())
            {
                if (document != this)
                {
                    if (document.DockHandler.HideOnClose)
                    {
                        document.DockHandler.Hide();
                    }
                    else
                    {
                        document.DockHandler.Close();
                    }
                }
            }
        }

        private void toolStripMenuItemCloseAll_Click(object sender, EventArgs e)
        {
            foreach (var document in DalrilinApplicationContext.Instance.DockPanel.Documents.ToList())
            {

                if (document.DockHandler.HideOnClose)
                {
                    document.DockHandler.Hide();
                }
                else
                {
                    document.DockHandler.Close();
                }
            }
        }
    }
}
