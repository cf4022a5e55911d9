using System.Drawing;

namespace Dalrilin.UI
{
    /// <summary>
    /// The colours of the tool strips: a light vertical gradient with a shadow line, and blue gradients for hovered
    /// and pressed buttons.
    /// </summary>
    public static class VS2008ColorTable
    {
        public static readonly Color clrVerBG_White = Color.FromArgb(250, 250, 253);
        public static readonly Color clrVerBG_GrayBlue = Color.FromArgb(196, 203, 219);
        public static readonly Color clrVerBG_Shadow = Color.FromArgb(181, 190, 206);

        public static readonly Color clrToolstripBtnGrad_White = Color.FromArgb(255, 252, 242);
        public static readonly Color clrToolstripBtnGrad_Blue = Color.FromArgb(255, 236, 181);
        public static readonly Color clrToolstripBtnGrad_White_Pressed = Color.FromArgb(255, 231, 162);
        public static readonly Color clrToolstripBtnGrad_Blue_Pressed = Color.FromArgb(255, 208, 120);
        public static readonly Color clrToolstripBtn_Border = Color.FromArgb(229, 195, 101);
    }
}
