/*
 * Checks a fresh Map2DView's one-row grid and how key presses change its selected cells, keeping
 * them within 0 to 255.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Box2015App.Map;
using DevExpress.XtraGrid;
using Xunit;

namespace Box2015App.Tests
{
    [Collection("Forms")]
    public class Map2DViewTests
    {
        private readonly Map2DView _view = new Map2DView();
        private readonly GridControl _grid;

        public Map2DViewTests()
        {
            _grid = _view.Controls.OfType<GridControl>().Single();
        }

        /// <summary>
        /// Selects the given columns of row 0, then calls the protected OnKeyPress through
        /// reflection so the grid handles the key without focus or real input.
        /// </summary>
        private void Press(char key, params int[] columns)
        {
            _grid.ClearSelection();
            foreach (var column in columns)
                _grid[column, 0].Selected = true;
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(_grid, new object[] { new KeyPressEventArgs(key) });
        }

        [Fact]
        public void GridShowsTheCellsOfTheRow()
        {
            Assert.Equal(16, _grid.ColumnCount);
            Assert.Equal(1, _grid.RowCount);
            Assert.Equal(7, _grid[7, 0].Value);
            Assert.Equal("20.0", _grid.Columns[3].HeaderText);
        }

        [Fact]
        public void KeysEditTheSelectedCellsWithinTheirBounds()
        {
            Press('+', 2, 5);
            // Cells start at their column index, and '+' raises only the selected cells 2 and 5 by
            // one; the grid shows the new value.
            Assert.Equal(new[] { 0, 1, 3, 3, 4, 6, 6 }, Enumerable.Range(0, 7).Select(i => _view.MapCells[0, i]));
            Assert.Equal(3, _grid[2, 0].Value);

            Press('*', 4);
            Press('=', 4);
            Press('-', 1);
            Press('-', 0);
            // '-' stops at 0 for cell 0 and takes cell 1 from 1 to 0, while '*' then '=' turn cell
            // 4 from 4 into 129.
            Assert.Equal(new[] { 0, 0, 129 }, new[] { _view.MapCells[0, 0], _view.MapCells[0, 1], _view.MapCells[0, 4] });

            _view.MapCells[0, 9] = 255;
            Press('+', 9);
            // At 255, the upper bound, '+' leaves the cell unchanged.
            Assert.Equal(255, _view.MapCells[0, 9]);

            Press('0', 3, 6);
            Press('x', 7);
            // '0' sets the selected cells 3 and 6 to 0, while 'x' leaves cell 7 at 7.
            Assert.Equal(new[] { 0, 0, 7 }, new[] { _view.MapCells[0, 3], _view.MapCells[0, 6], _view.MapCells[0, 7] });
        }
    }
}
