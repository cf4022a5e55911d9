// Stand-in for the DotNetBar library (not served by any registry): helper so the stand-in controls' data bindings behave under Mono as under .NET.
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Stimulsoft.Controls.Win.DotNetBar
{
    internal static class BindingFollow
    {
        /// <summary>Mono's Binding follows only "&lt;Property&gt;Changed" events of a data source, not INotifyPropertyChanged:
        /// re-read a binding of <paramref name="control"/> when its source reports the bound property changed.
        /// With <paramref name="nullForEmpty"/> an empty control value is written as null (Mono would write DBNull, which a nullable property rejects).</summary>
        internal static void Attach(Control control, bool nullForEmpty)
        {
            control.DataBindings.CollectionChanged += (s, e) =>
            {
                if (e.Action != CollectionChangeAction.Add || !(e.Element is Binding b)) return;
                if (nullForEmpty) b.DataSourceNullValue = null;
                if (b.DataSource is INotifyPropertyChanged source)
                    source.PropertyChanged += (o, a) =>
                    {
                        if (control.DataBindings.Cast<Binding>().Contains(b) && (string.IsNullOrEmpty(a.PropertyName) || a.PropertyName == b.BindingMemberInfo.BindingField)) b.ReadValue();
                    };
            };
        }
    }
}
