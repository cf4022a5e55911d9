/*
 * Draws a radio button as a flat push button with a white border. It takes the standard raised
 * style while checked and goes back to flat when unchecked.
 */
using System.Drawing;
using System.Windows.Forms;
using Enums = System.Windows.Forms.FlatStyle;

namespace Dalrilin.UI.Controls
{
    public class BorderlessRadioButton : RadioButton
    {
        public BorderlessRadioButton()
        {
            Appearance = Appearance.Button;
            FlatStyle = Enums.Flat;
            FlatAppearance.BorderColor = Color.White;
        }

        protected override void OnCheckedChanged(System.EventArgs e)
        {
            base.OnCheckedChanged(e);
            FlatStyle = Checked ? Enums.Standard : Enums.Flat;
        }
    }
}
