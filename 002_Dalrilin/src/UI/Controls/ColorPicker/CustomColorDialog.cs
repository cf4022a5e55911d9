using Stimulsoft.Controls.Win.DotNetBar;

namespace Dalrilin.UI.Controls.ColorPicker
{
    /// <summary>
    /// Диалог выбора цвета ярлыка вкладки; его кнопки и подписи открыты, чтобы их можно было
    /// перевести (FormLocationMap.LocalizeDialog).
    /// </summary>
    public class CustomColorDialog : ColorPickerDialog
    {
    }
}
