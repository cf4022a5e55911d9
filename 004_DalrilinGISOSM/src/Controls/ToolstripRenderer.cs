using System.Windows.Forms;

namespace Dalrilin.GIS.OSM.Controls
{
	/// <summary>
	/// Tool strips of this plug-in with square corners; the application's own renderer is out of
	/// this assembly's reach.
	/// </summary>
	internal class ToolstripRenderer : ToolStripProfessionalRenderer
	{
		public ToolstripRenderer()
		{
			RoundedEdges = false;
		}
	}
}
