// Stand-in for the DotNetBar library (not served by any registry): style settings, LabelX and ExpandableSplitter on plain WinForms.
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Stimulsoft.Controls.Win.DotNetBar
{
    public enum eStyleBorderType { None, Etched }
    public enum eCornerType { Square }
    public enum eStyleTextAlignment { Near, Center }
    public enum eDotNetBarStyle { VS2005, Office2007, Office2010 }
    public enum eSplitterStyle { Office2007 }
    public enum eColorSchemePart { None, PanelText, PanelBorder, PanelBackground, ItemText, ItemPressedText, BarBackground, ItemPressedBackground, ItemPressedBackground2 }

    /// <summary>Look settings the designers set; the Wizard paints header/footer BackColor and etched borders, the rest is kept only.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ElementStyle
    {
        public string Class { get; set; }
        public Color BackColor { get; set; }
        public int BackColorGradientAngle { get; set; }
        public Color BorderColor { get; set; }
        public Color BorderTopColor { get; set; }
        public eStyleBorderType BorderTop { get; set; }
        public eStyleBorderType BorderBottom { get; set; }
        public int BorderTopWidth { get; set; }
        public int BorderBottomWidth { get; set; }
        public int BorderLeftWidth { get; set; }
        public int BorderRightWidth { get; set; }
        public eCornerType CornerType { get; set; }
        public eStyleTextAlignment TextAlignment { get; set; }
        public eColorSchemePart TextColorSchemePart { get; set; }
    }

    /// <summary>Label; the simple markup of the original (e.g. &lt;font color=..&gt;) is stripped from the shown text.</summary>
    public class LabelX : Label
    {
        /// <summary>
        /// BackgroundStyle and Style are only stored. This stub never paints from them, while the
        /// library's LabelX draws its background, border and look from these settings.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
        public eDotNetBarStyle Style { get; set; }
        public override string Text { get => base.Text; set => base.Text = value == null ? null : Regex.Replace(value, "<[^>]*>", ""); }
    }

    /// <summary>Plain splitter; the colour settings are kept, BackColor2 is not painted.</summary>
    public class ExpandableSplitter : Splitter
    {
        /// <summary>
        /// Expandable and the colour settings are only stored. This stub draws no expand button and
        /// never collapses a neighbouring control, which the library's ExpandableSplitter can do.
        /// </summary>
        public bool Expandable { get; set; } = true;
        public eSplitterStyle Style { get; set; }
        public Color BackColor2 { get; set; }
        public eColorSchemePart BackColorSchemePart { get; set; }
        public eColorSchemePart BackColor2SchemePart { get; set; }
        public Color ExpandFillColor { get; set; }
        public eColorSchemePart ExpandFillColorSchemePart { get; set; }
        public Color ExpandLineColor { get; set; }
        public eColorSchemePart ExpandLineColorSchemePart { get; set; }
        public Color GripDarkColor { get; set; }
        public eColorSchemePart GripDarkColorSchemePart { get; set; }
        public Color GripLightColor { get; set; }
        public eColorSchemePart GripLightColorSchemePart { get; set; }
        public Color HotBackColor { get; set; }
        public eColorSchemePart HotBackColorSchemePart { get; set; }
        public Color HotBackColor2 { get; set; }
        public eColorSchemePart HotBackColor2SchemePart { get; set; }
        public Color HotExpandFillColor { get; set; }
        public eColorSchemePart HotExpandFillColorSchemePart { get; set; }
        public Color HotExpandLineColor { get; set; }
        public eColorSchemePart HotExpandLineColorSchemePart { get; set; }
        public Color HotGripDarkColor { get; set; }
        public eColorSchemePart HotGripDarkColorSchemePart { get; set; }
        public Color HotGripLightColor { get; set; }
        public eColorSchemePart HotGripLightColorSchemePart { get; set; }
    }
}
