/*
 * Shows a 1x16 grid of integers in a DevExpress grid through Array2DWrapper and lets the user
 * change the selected cells from the keyboard. Values live in MapCells, and every column is
 * read-only in the grid, so only the key handler and direct writes change them. Column captions
 * run as percentages from 0.0 to 100.0.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace Box2015App.Map
{
    internal class Map2dPresenter
    {
    }

    public partial class Map2DView : UserControl
    {
        private int[,] _mapCells;

        public int[,] MapCells
        {
            get { return _mapCells; }
            private set { _mapCells = value; }
        }

        public Map2DView()
        {
            InitializeComponent();
            // The single row starts at 0 through 15, each cell equal to its column index.
            MapCells = new int[1, 16];
            for (int i = 0; i < MapCells.GetLength(0); i++)
            {
                for (int j = 0; j < MapCells.GetLength(1); j++)
                {
                    MapCells[i, j] = i + j;
                }
            }

            gridControl1.DataSource = new Array2DWrapper(MapCells);

            // This loop runs after binding, over whatever columns the grid holds at that point.
            for (int i = 0; i < gridView1.Columns.Count; i++)
            {
                var column1 = gridView1.Columns[i];
                column1.Width = 35;
                column1.OptionsColumn.FixedWidth = true;
                column1.OptionsColumn.AllowSize = false;
                // Column i is labelled i/15*100, so column 0 shows "0.0", column 1 "6.7" and
                // column 15 "100.0".
                column1.Caption = ((i * 1.0 / 15) * 100).ToString("0.0");
                column1.OptionsColumn.ReadOnly = true;
                column1.OptionsColumn.AllowEdit = false;
                column1.AppearanceCell.TextOptions.HAlignment =
                    DevExpress.Utils.HorzAlignment.Center;

            }
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            // No refresh is requested here; RefreshCells shows the change.
            MapCells[0, 0] = 1000;
        }

        private void gridView1_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {

        }


        private void gridControl1_KeyPress(object sender, KeyPressEventArgs e)
        {
            string s = "+-=0*";
            // Only '+', '=', '-', '0' and '*' are handled; other keys return at once.
            if (!s.Contains(e.KeyChar.ToString())) return;
            var gcs = gridView1.GetSelectedCells();
            for (int i = 0; i < gcs.Length; i++)
            {
                var gc = gcs[i];
                var colHandle = gc.Column.ColumnHandle;
                // The row handle is used directly as the array row index.
                var rowHandle = gc.RowHandle;
                switch (e.KeyChar)
                {
                    case '+':
                    case '=':
                        // Increments stop at 255 and decrements stop at 0, so '+' on 255 leaves it
                        // at 255.
                        if (MapCells[rowHandle, colHandle] < 255)
                            MapCells[rowHandle, colHandle]++;
                        break;
                    case '-':
                        if (MapCells[rowHandle, colHandle] > 0)
                            MapCells[rowHandle, colHandle]--;
                        break;
                    case '0':
                        MapCells[rowHandle, colHandle] = 0;
                        break;
                    case '*':
                        MapCells[rowHandle, colHandle] = 128;
                        break;
                }

                // Each changed cell is repainted on its own.
                gridView1.RefreshRowCell(rowHandle, gc.Column);

            }

        }

        public void RefreshCells()
        {
            // Re-reads all cells, which is needed after MapCells changes outside the key handler.
            gridView1.RefreshData();
            
        }

        private void gridView1_CellMerge(object sender, DevExpress.XtraGrid.Views.Grid.CellMergeEventArgs e)
        {
            // Merging is allowed only when both rows are row 0 and the column handle is odd (1, 3
            // … 15).
            if (e.RowHandle1 == 0 && e.RowHandle2 == 0 && e.Column.ColumnHandle%2==1)
                e.Merge = true;
        }
    }
}
