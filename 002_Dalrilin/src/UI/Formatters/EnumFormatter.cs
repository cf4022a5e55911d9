using System;

using Dalrilin.UI.Converters;

namespace Dalrilin.UI.Formatters
{
    /// <summary>
    /// Текст значения перечисления для пользователя: Description члена через
    /// <see cref="EnumTypeConverter"/>, иначе его имя.
    /// </summary>
    public static class EnumFormatter
    {
        /// <summary>
        /// A value with no named member (an unknown code or a combination of flags) is shown as
        /// Enum.ToString gives it, since the converter cannot look it up.
        /// </summary>
        public static string ToDisplayText(Enum value)
        {
            if (value == null) return "";

            Type type = value.GetType();
            if (!Enum.IsDefined(type, value)) return value.ToString();

            return new EnumTypeConverter(type).ConvertToString(value);
        }
    }
}
