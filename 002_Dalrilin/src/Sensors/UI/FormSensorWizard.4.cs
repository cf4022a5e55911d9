using System.Windows.Forms;
using Dalrilin.GIS.Repository;
using Dalrilin.GIS.UI;
using Dalrilin.Sensors.Model;

namespace Dalrilin.Sensors.UI
{
	public partial class FormSensorWizard : Form
	{
		/// <summary>
		/// Chooses whether the wizard creates a new sensor or edits an existing one.
		/// </summary>
		private enum Mode { Add, Edit }
	}
}
