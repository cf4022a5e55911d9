/*
 * Attaches an optional sequence description to a schema action of a subclass-fixed kind; the
 * reference is stored as given and null until set.
 */
namespace Devart.Common.Entity
{
    internal abstract class SequencedEntity : DdlAction
    {
        private SequenceInfo sequence;

        protected SequencedEntity(SchemaActionKind kind)
            : base(kind)
        {
        }

        public SequenceInfo Sequence()
        {
            return sequence;
        }

        public void SetSequence(SequenceInfo value)
        {
            sequence = value;
        }
    }
}
