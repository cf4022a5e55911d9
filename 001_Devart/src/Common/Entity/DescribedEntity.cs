/*
 * Holds a free-text description for a schema action whose kind the subclass fixes through the
 * constructor; the description is null until set.
 */
namespace Devart.Common.Entity
{
    internal abstract class DescribedEntity : DdlAction
    {
        private string description;

        protected DescribedEntity(SchemaActionKind kind)
            : base(kind)
        {
        }

        public string Description()
        {
            return description;
        }

        public void SetDescription(string value)
        {
            description = value;
        }
    }
}
