/*
 * Exposes an int[,] to WinForms data binding without copying it. The list items are the row
 * indexes 0 to n-1, and ITypedList gives one property descriptor for each second index, named "0",
 * "1", and so on. A bound grid reads or writes a cell by passing the row index to the descriptor,
 * which indexes the caller's array directly. The shape is fixed when the wrapper is built.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Box2015App.Map
{
    /// <summary>
    /// Shows an int[,] to a grid: a row for each first index and a column for each second index.
    /// The rows are the row indexes, and every cell reads and writes the array itself.
    /// </summary>
    public class Array2DWrapper : ReadOnlyCollection<int>, ITypedList
    {
        private readonly PropertyDescriptorCollection _columns;

        public Array2DWrapper(int[,] array)
            : base(Enumerable.Range(0, array.GetLength(0)).ToList())
        {
            // An 8×16 array gives 8 items, 0 to 7, and 16 columns named "0" to "15".
            _columns = new PropertyDescriptorCollection(Enumerable.Range(0, array.GetLength(1))
                .Select(column => (PropertyDescriptor)new CellDescriptor(array, column)).ToArray());
        }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // listAccessors is ignored, so every caller gets the same column set.
            return _columns;
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return string.Empty;
        }

        private class CellDescriptor : PropertyDescriptor
        {
            private readonly int[,] _array;
            private readonly int _column;

            public CellDescriptor(int[,] array, int column)
                : base(column.ToString(), null)
            {
                _array = array;
                _column = column;
            }

            public override Type ComponentType { get { return typeof(int); } }
            public override Type PropertyType { get { return typeof(int); } }
            public override bool IsReadOnly { get { return false; } }

            public override object GetValue(object component)
            {
                // The component is the list item, meaning the boxed row index.
                return _array[(int)component, _column];
            }

            public override void SetValue(object component, object value)
            {
                // The value must be a boxed int; any other type throws InvalidCastException.
                _array[(int)component, _column] = (int)value;
            }

            public override bool CanResetValue(object component)
            {
                // A cell has no default value to reset to, so ResetValue does nothing.
                return false;
            }

            public override void ResetValue(object component)
            {
            }

            public override bool ShouldSerializeValue(object component)
            {
                return false;
            }
        }
    }
}
