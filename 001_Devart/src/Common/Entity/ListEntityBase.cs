/*
 * Gives derived objects a list of names that starts empty; SetNames replaces the list reference as
 * given, and null is accepted.
 */
using System.Collections.Generic;

namespace Devart.Common.Entity
{
    internal abstract class ListEntityBase : ObjectBase
    {
        private List<string> names;

        protected ListEntityBase()
        {
            SetNames(new List<string>());
        }

        public List<string> Names()
        {
            return names;
        }

        public void SetNames(List<string> value)
        {
            names = value;
        }
    }
}
