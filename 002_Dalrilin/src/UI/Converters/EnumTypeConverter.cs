/*
 * Converts enum values to and from strings. In both directions it prefers a member's Description
 * attribute text and falls back to the member name.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;


namespace Dalrilin.UI.Converters
{
    internal class EnumTypeConverter : EnumConverter
    {
        private readonly Type _enumType;
        
        public EnumTypeConverter(Type type) : base(type)
        {
            _enumType = type;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            // Only string targets are reported as supported.
            return destType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            // The value must be a named member of the enum, because its name is what finds the
            // field whose attribute is read.
            var fi = _enumType.GetField(Enum.GetName(_enumType, value));
            var dna = (DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof (DescriptionAttribute));

            if (dna != null)
                return dna.Description;

            return value.ToString();
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
        {
            return srcType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // The first field whose description equals the text wins. Fields without a description
            // are skipped.
            foreach (var fi in _enumType.GetFields())
            {
                var dna = (DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute));

                if ((dna!=null) && ((string)value == dna.Description))
                    return Enum.Parse(_enumType, fi.Name);
            }

            // Without a matching description, the text is parsed as a member name or number. Text
            // that matches neither makes Enum.Parse throw.
            return Enum.Parse(_enumType, (string) value);
        }
    }
}
