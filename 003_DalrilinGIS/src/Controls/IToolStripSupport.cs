/*
 * Lets a component supply WinForms tool-strip items for a host to show.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Dalrilin.GIS.Controls
{
    public interface IToolStripSupport
    {
        List<ToolStripItem> Items { get; }
    }
}
