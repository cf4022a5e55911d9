/*
 * Adds an enabled flag and a comment to the name list inherited from the base class, which starts
 * empty. Instances come from Create because the constructor is protected; the flag is false and
 * the comment is null until their setters run.
 */
using System;

namespace Devart.Common.Entity
{
    internal class ObjectOptions : ListEntityBase
    {
        private bool isEnabled;
        private string comment;

        protected ObjectOptions()
        {
        }

        [Obsolete("Do not use this constructor explicitly. Use DbObjectFactory for creating an instance of this class.")]
        public static ObjectOptions Create()
        {
            return new ObjectOptions();
        }

        public bool IsEnabled()
        {
            return isEnabled;
        }

        public void SetIsEnabled(bool value)
        {
            isEnabled = value;
        }

        public string Comment()
        {
            return comment;
        }

        public void SetComment(string value)
        {
            comment = value;
        }
    }
}
