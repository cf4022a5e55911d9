/*
 * Abstract layer whose shapes can be edited as an ICollection of ShapeBase, with subclasses
 * supplying the storage as well as change tracking through HasChanges, Save and CancelEdit.
 */
using Dalrilin.GIS.Shapes;
using System.Collections.Generic;

namespace Dalrilin.GIS.Layers
{
    public abstract class EditableLayer : LayerBase, ICollection<ShapeBase>
    {
        public abstract bool HasChanges { get; }

        public abstract void Save();
        public abstract void CancelEdit();

        protected EditableLayer(string layerName, bool enabled) : base(layerName, enabled)
        {
        }

        public abstract IEnumerator<ShapeBase> GetEnumerator();
        /// <summary>
        /// Non-generic enumeration delegates to the abstract generic enumerator, so both interfaces
        /// walk the same sequence that the subclass provides.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public abstract void Add(ShapeBase item);

        public abstract void Clear();

        public abstract bool Contains(ShapeBase item);

        public abstract void CopyTo(ShapeBase[] array, int arrayIndex);

        public abstract int Count { get; }
        public abstract bool IsReadOnly { get; }

        public abstract bool Remove(ShapeBase item);
    }
}
