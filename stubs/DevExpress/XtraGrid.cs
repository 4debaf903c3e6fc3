// Stand-in for the DevExpress XtraGrid grid that Map2DView uses (DevExpress is commercial and no
// package registry serves it): only the members that Map2DView calls, on WinForms' DataGridView,
// which shows the cells, selects several of them and raises KeyPress.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Repository;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid
{
    public class GridControl : DataGridView
    {
        public GridControl()
        {
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            ViewCollection = new List<BaseView>();
            AutoGenerateColumns = false;
        }

        public BaseView MainView { get; set; }
        public List<BaseView> ViewCollection { get; private set; }

        /// <summary>
        /// Makes a column for each property of the items at once, so the main view's columns
        /// exist as soon as this returns and stay when the grid binds again.
        /// </summary>
        public new object DataSource
        {
            get { return base.DataSource; }
            set
            {
                Columns.Clear();
                foreach (PropertyDescriptor property in ListBindingHelper.GetListItemProperties(value))
                {
                    Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = property.Name, HeaderText = property.DisplayName });
                }
                base.DataSource = value;
            }
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>
    /// A view of one DataGridView column; every member reads or writes that column.
    /// </summary>
    public class GridColumn
    {
        private readonly DataGridViewColumn _column;

        public GridColumn(DataGridViewColumn column)
        {
            _column = column;
            OptionsColumn = new ColumnOptions(column);
            AppearanceCell = new AppearanceObject(column.DefaultCellStyle);
        }

        public int ColumnHandle
        {
            get { return _column.Index; }
        }

        public int Width
        {
            get { return _column.Width; }
            set { _column.Width = value; }
        }

        public string Caption
        {
            get { return _column.HeaderText; }
            set { _column.HeaderText = value; }
        }

        public ColumnOptions OptionsColumn { get; private set; }
        public AppearanceObject AppearanceCell { get; private set; }
    }

    public class GridColumnCollection
    {
        private readonly DataGridView _grid;

        public GridColumnCollection(DataGridView grid)
        {
            _grid = grid;
        }

        public int Count
        {
            get { return _grid.Columns.Count; }
        }

        public GridColumn this[int index]
        {
            get { return new GridColumn(_grid.Columns[index]); }
        }
    }
}

namespace DevExpress.XtraGrid.Repository
{
    public class ColumnOptions
    {
        private readonly DataGridViewColumn _column;

        public ColumnOptions(DataGridViewColumn column)
        {
            _column = column;
        }

        /// <summary>
        /// A fixed width is kept when the grid sizes its columns.
        /// </summary>
        public bool FixedWidth
        {
            get { return _column.AutoSizeMode == DataGridViewAutoSizeColumnMode.None; }
            set { _column.AutoSizeMode = value ? DataGridViewAutoSizeColumnMode.None : DataGridViewAutoSizeColumnMode.NotSet; }
        }

        public bool AllowSize
        {
            get { return _column.Resizable == DataGridViewTriState.True; }
            set { _column.Resizable = value ? DataGridViewTriState.True : DataGridViewTriState.False; }
        }

        public bool ReadOnly
        {
            get { return _column.ReadOnly; }
            set { _column.ReadOnly = value; }
        }

        public bool AllowEdit
        {
            get { return !_column.ReadOnly; }
            set { _column.ReadOnly = !value; }
        }
    }
}

namespace DevExpress.XtraGrid.Views
{
    public class CustomizationOptions
    {
        public bool AllowColumnMoving { get; set; }
        public bool AllowColumnResizing { get; set; }
        public bool AllowFilter { get; set; }
        public bool AllowGroup { get; set; }
        public bool AllowSort { get; set; }
    }

    /// <summary>
    /// DataGridView has none of these menus; the flags are kept only.
    /// </summary>
    public class MenuOptions
    {
        public bool EnableColumnMenu { get; set; }
        public bool EnableFooterMenu { get; set; }
        public bool EnableGroupPanelMenu { get; set; }
    }

    public class SelectionOptions
    {
        public bool MultiSelect { get; set; }
        public Grid.GridMultiSelectMode MultiSelectMode { get; set; }
        public bool UseIndicatorForSelection { get; set; }
    }

    public class ViewOptions
    {
        public bool ColumnAutoWidth { get; set; }
        public bool ShowGroupPanel { get; set; }
        public bool ShowIndicator { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ScrollVisibility
    {
        Auto,
        Always,
        Never,
    }

    public abstract class BaseView
    {
        public GridControl GridControl { get; set; }
        public string Name { get; set; }
    }

    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    public class RowCellCustomDrawEventArgs : EventArgs
    {
        public RowCellCustomDrawEventArgs(int rowHandle, GridColumn column)
        {
            RowHandle = rowHandle;
            Column = column;
        }

        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMultiSelectMode
    {
        RowSelect,
        CellSelect,
    }

    public enum ScrollStyleFlags
    {
        None,
    }

    public delegate void CellMergeEventHandler(object sender, CellMergeEventArgs e);

    /// <summary>
    /// Asks whether a cell merges with the one above it in the same column.
    /// </summary>
    public class CellMergeEventArgs : EventArgs
    {
        public CellMergeEventArgs(int rowHandle1, int rowHandle2, GridColumn column)
        {
            RowHandle1 = rowHandle1;
            RowHandle2 = rowHandle2;
            Column = column;
        }

        public int RowHandle1 { get; private set; }
        public int RowHandle2 { get; private set; }
        public GridColumn Column { get; private set; }
        public bool Merge { get; set; }
    }

    /// <summary>
    /// Its options are set between BeginInit and EndInit, and EndInit applies them to its grid.
    /// </summary>
    public class GridView : BaseView, ISupportInitialize
    {
        public GridView()
        {
            OptionsCustomization = new CustomizationOptions();
            OptionsMenu = new MenuOptions();
            OptionsSelection = new SelectionOptions();
            OptionsView = new ViewOptions();
        }

        public int RowHeight { get; set; }
        public ScrollVisibility HorzScrollVisibility { get; set; }
        public ScrollVisibility VertScrollVisibility { get; set; }
        public ScrollStyleFlags ScrollStyle { get; set; }
        public CustomizationOptions OptionsCustomization { get; private set; }
        public MenuOptions OptionsMenu { get; private set; }
        public SelectionOptions OptionsSelection { get; private set; }
        public ViewOptions OptionsView { get; private set; }

        public event CellMergeEventHandler CellMerge;
        public event RowCellCustomDrawEventHandler CustomDrawCell;

        public GridColumnCollection Columns
        {
            // Each read wraps the grid's columns anew, and each indexer read makes a new
            // GridColumn, unlike DevExpress, where the view keeps one column object per column; so
            // comparing columns by reference fails here.
            get { return new GridColumnCollection(GridControl); }
        }

        public void BeginInit()
        {
        }

        /// <summary>
        /// Options are applied only here; later changes have no effect, unlike DevExpress, where
        /// option changes take effect at once. Filter, group and sort flags, ShowGroupPanel,
        /// ScrollStyle and UseIndicatorForSelection are not applied at all.
        /// </summary>
        public void EndInit()
        {
            var grid = GridControl;
            grid.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
            grid.AllowUserToResizeColumns = OptionsCustomization.AllowColumnResizing;
            grid.MultiSelect = OptionsSelection.MultiSelect;
            grid.SelectionMode = OptionsSelection.MultiSelectMode == GridMultiSelectMode.CellSelect
                ? DataGridViewSelectionMode.CellSelect
                : DataGridViewSelectionMode.FullRowSelect;
            grid.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth
                ? DataGridViewAutoSizeColumnsMode.Fill
                : DataGridViewAutoSizeColumnsMode.None;
            grid.RowHeadersVisible = OptionsView.ShowIndicator;
            if (RowHeight > 0)
                grid.RowTemplate.Height = RowHeight;
            grid.ScrollBars = (HorzScrollVisibility == ScrollVisibility.Never ? ScrollBars.None : ScrollBars.Horizontal)
                | (VertScrollVisibility == ScrollVisibility.Never ? ScrollBars.None : ScrollBars.Vertical);
            grid.CellPainting += Grid_CellPainting;
        }

        /// <summary>
        /// Raises CustomDrawCell for each cell, and CellMerge for each cell below another; a merged
        /// cell is drawn as the blank lower part of the one above.
        /// </summary>
        private void Grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            var column = Columns[e.ColumnIndex];
            // The args carry only the row and the column, with no graphics, bounds or Handled as
            // in DevExpress, so a handler cannot draw the cell.
            CustomDrawCell?.Invoke(this, new RowCellCustomDrawEventArgs(e.RowIndex, column));
            // CellMerge is raised whenever a handler is attached, while DevExpress raises it only
            // when cell merging is turned on in the view's options.
            if (e.RowIndex == 0 || CellMerge == null) return;
            var merge = new CellMergeEventArgs(e.RowIndex - 1, e.RowIndex, column);
            CellMerge(this, merge);
            if (!merge.Merge) return;
            e.AdvancedBorderStyle.Top = DataGridViewAdvancedCellBorderStyle.None;
            e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border);
            e.Handled = true;
        }

        public GridCell[] GetSelectedCells()
        {
            return GridControl.SelectedCells.Cast<DataGridViewCell>()
                .Select(cell => new GridCell(Columns[cell.ColumnIndex], cell.RowIndex))
                .ToArray();
        }

        public void RefreshRowCell(int rowHandle, GridColumn column)
        {
            GridControl.InvalidateCell(column.ColumnHandle, rowHandle);
        }

        /// <summary>
        /// This only repaints the grid, while DevExpress' RefreshData reloads the data from the
        /// source.
        /// </summary>
        public void RefreshData()
        {
            GridControl.Invalidate();
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>
    /// One selected cell: its column and its row.
    /// </summary>
    public class GridCell
    {
        public GridCell(GridColumn column, int rowHandle)
        {
            Column = column;
            RowHandle = rowHandle;
        }

        public GridColumn Column { get; private set; }
        public int RowHandle { get; private set; }
    }
}
