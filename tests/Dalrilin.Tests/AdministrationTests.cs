using System.Windows.Forms;
using Dalrilin.UI;
using Xunit;

namespace Dalrilin.Tests
{
    /// <summary>
    /// Administration dialogs. Waiting for other issues (their classes are still out of the build): the driver
    /// dialog saved through DriverUnitOfWork with a duplicate code refused (DriverDataSet, issue 9), the sensor
    /// wizard saving through SensorUnitOfWork (EF, issue 10) and the calibration CSV round trip (ToolstripRenderer's
    /// colour table, issue 20).
    /// </summary>
    public class AdministrationTests
    {
        /// <summary>A new map window is named through FormName: a blank name keeps OK off, the name is trimmed.</summary>
        [Theory]
        [InlineData("  Грузовики  ", true, "Грузовики")]
        [InlineData("   ", false, "")]
        public void NameDialogNeedsANonBlankName(string typed, bool okEnabled, string name)
        {
            using (var form = new FormName())
            {
                form.CreateControl();
                form.GroupName = typed;
                Assert.Equal(okEnabled, ((Button)form.AcceptButton).Enabled);
                Assert.Equal(name, form.GroupName);
            }
        }
    }
}
