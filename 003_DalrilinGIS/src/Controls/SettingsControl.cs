using System.Windows.Forms;

namespace Dalrilin.GIS.Controls
{
    /// <summary>
    /// A plug-in's settings page; the host calls BeginEdit when it is shown, then EndEdit or CancelEdit.
    /// </summary>
    public class SettingsControl : UserControl
    {
        public virtual void BeginEdit()
        {
        }

        public virtual void CancelEdit()
        {
        }

        public virtual void EndEdit()
        {
        }
    }
}
