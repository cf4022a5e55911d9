/*
 * Wraps a single label string for an object. Because the constructor is protected, outside code
 * gets instances through Create, and the label is null until SetLabel runs.
 */
using System;

namespace Devart.Common.Entity
{
    internal class NamedEntity : ObjectBase
    {
        private string label;

        protected NamedEntity()
        {
        }

        [Obsolete("Do not use this constructor explicitly. Use DbObjectFactory for creating an instance of this class.")]
        public static NamedEntity Create()
        {
            return new NamedEntity();
        }

        public string Label()
        {
            return label;
        }

        public void SetLabel(string value)
        {
            label = value;
        }
    }
}
