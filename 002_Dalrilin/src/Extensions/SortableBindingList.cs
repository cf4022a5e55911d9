using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Dalrilin.Extensions
{
    /// <summary>
    /// A binding list a grid can sort by clicking a column header.
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>, ITypedList where T : class
    {
        private bool _isSorted;
        private ListSortDirection _sortDirection;
        private PropertyDescriptor _sortProperty;

        public SortableBindingList(List<T> list) : base(list)
        {
        }

        protected override bool SupportsSortingCore => true;

        protected override bool IsSortedCore => _isSorted;

        protected override ListSortDirection SortDirectionCore => _sortDirection;

        protected override PropertyDescriptor SortPropertyCore => _sortProperty;

        protected override void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
        {
            var sorted = direction == ListSortDirection.Ascending
                ? Items.OrderBy(property.GetValue).ToList()
                : Items.OrderByDescending(property.GetValue).ToList();
            Items.Clear();
            foreach (var item in sorted) Items.Add(item);
            _sortProperty = property;
            _sortDirection = direction;
            _isSorted = true;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            _isSorted = false;
        }

        /// <summary>
        /// The items are described by T, as .NET does for a typed list; Mono would take the type of
        /// the first item, and a grid of mixed subtypes then fails on the others.
        /// </summary>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return TypeDescriptor.GetProperties(typeof(T), new Attribute[] { BrowsableAttribute.Yes });
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return typeof(T).Name;
        }
    }
}
