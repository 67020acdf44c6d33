// Stands in for the DevExpress WinForms control library: the grid views (DevExpress.XtraGrid.Views.*).
// GridView fills the DataGridView of its GridControl and paints every cell itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ScrollVisibility
    {
        Auto,
        Always
    }

    public enum ShowFilterPanelMode
    {
        Default,
        Never
    }

    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column)
        {
            RowHandle = rowHandle;
            Column = column;
        }

        public int RowHandle { get; }

        public GridColumn Column { get; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class PrintInitializeEventArgs : EventArgs
    {
        public PrintInitializeEventArgs(PrintingSystemBase printingSystem)
        {
            PrintingSystem = printingSystem;
        }

        public PrintingSystemBase PrintingSystem { get; }
    }

    public delegate void PrintInitializeEventHandler(object sender, PrintInitializeEventArgs e);

    /// <summary>Raised while a cell paints: set Appearance (ForeColor, Font) or draw on Cache.</summary>
    public class RowCellCustomDrawEventArgs : EventArgs
    {
        /// <summary>
        /// These args carry no Handled, CellValue or DisplayText, and the stub paints the cell's
        /// background, buttons and text after the handler returns. Only Appearance.Font and
        /// Appearance.ForeColor set by the handler change the output, whereas DevExpress lets a
        /// handler set Handled to replace the default painting.
        /// </summary>
        public RowCellCustomDrawEventArgs(int rowHandle, GridColumn column, Rectangle bounds, GraphicsCache cache)
        {
            RowHandle = rowHandle;
            Column = column;
            Bounds = bounds;
            Cache = cache;
        }

        public int RowHandle { get; }

        public GridColumn Column { get; }

        public Rectangle Bounds { get; }

        public GraphicsCache Cache { get; }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    public abstract class BaseView : Component, ISupportInitialize
    {
        private GridControl gridControl;

        public event EventHandler Click;

        public event KeyEventHandler KeyDown;

        public event PrintInitializeEventHandler PrintInitialize;

        public event BaseContainerValidateEditorEventHandler ValidatingEditor;

        public string Name { get; set; }

        public GridControl GridControl
        {
            get { return gridControl; }
            set
            {
                if (gridControl == value)
                {
                    return;
                }
                gridControl = value;
                if (value != null && value.MainView != this)
                {
                    value.MainView = this;
                }
                Attached();
            }
        }

        internal virtual void Attached()
        {
        }

        internal virtual void Initializing()
        {
        }

        internal virtual void Initialized()
        {
        }

        internal void RaiseClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }

        internal void RaiseKeyDown(KeyEventArgs e)
        {
            KeyDown?.Invoke(this, e);
        }

        internal void RaisePrintInitialize(PrintInitializeEventArgs e)
        {
            PrintInitialize?.Invoke(this, e);
        }

        internal void RaiseValidatingEditor(BaseContainerValidateEditorEventArgs e)
        {
            ValidatingEditor?.Invoke(this, e);
        }

        void ISupportInitialize.BeginInit()
        {
            Initializing();
        }

        void ISupportInitialize.EndInit()
        {
            Initialized();
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridCellInfo
    {
        internal GridCellInfo(Rectangle bounds)
        {
            Bounds = bounds;
        }

        /// <summary>The cell's rectangle in grid-control coordinates.</summary>
        public Rectangle Bounds { get; }
    }

    public class GridViewInfo
    {
        private readonly GridView view;

        internal GridViewInfo(GridView view)
        {
            this.view = view;
        }

        /// <summary>The on-screen cell, or null when the row or column is not shown.</summary>
        public GridCellInfo GetGridCellInfo(int rowHandle, GridColumn column)
        {
            Rectangle? bounds = view.CellBounds(rowHandle, column);
            return bounds.HasValue ? new GridCellInfo(bounds.Value) : null;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMultiSelectMode
    {
        RowSelect,
        CheckBoxRowSelect
    }

    public class GridOptionsPrint
    {
        public bool AutoWidth { get; set; } = true;

        public bool EnableAppearanceOddRow { get; set; }

        /// <summary>RTF text printed, as plain text, above the exported rows.</summary>
        public string RtfPageHeader { get; set; } = "";
    }

    public class GridOptionsSelection
    {
        public int CheckBoxSelectorColumnWidth { get; set; } = 30;

        public bool MultiSelect { get; set; }

        public GridMultiSelectMode MultiSelectMode { get; set; }

        /// <summary>True adds the check-box column (a check mark per selected row) to exports.</summary>
        public DefaultBoolean ShowCheckBoxSelectorInPrintExport { get; set; }
    }

    public class GridOptionsView
    {
        public bool ColumnAutoWidth { get; set; } = true;

        /// <summary>
        /// ShowAutoFilterRow, ShowFilterPanelMode and ShowGroupPanel are only stored in this stub;
        /// no auto-filter row, filter panel or group panel is ever drawn, unlike DevExpress, which
        /// shows those elements according to these options.
        /// </summary>
        public bool ShowAutoFilterRow { get; set; }

        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }

        public bool ShowGroupPanel { get; set; } = true;
    }

    public class GridViewAppearances
    {
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
    }

    /// <summary>
    /// The table view. A row handle is the row's index in the data source; the shown rows are the rows
    /// matching ActiveFilterString, in data-source order. Check-box selection only holds shown rows.
    /// </summary>
    public class GridView : BaseView
    {
        private const int ButtonWidth = 18;
        private readonly List<GridColumn> visibleColumns = new List<GridColumn>();
        private readonly HashSet<int> selected = new HashSet<int>();
        private readonly ToolTip errorTip = new ToolTip();
        private List<int> shown = new List<int>();
        private string filter = "";
        private int focusedHandle = int.MinValue;
        private GridColumn focusedColumn;
        private bool syncing;
        private bool headerClick;
        private DataGridView hooked;
        private int downRow = -2;
        private int downColumn = -2;
        private bool downOnCurrent;
        private string editOriginal;
        private bool pendingEdit;
        private object pendingValue;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
        }

        public event CellValueChangedEventHandler CellValueChanged;

        public event RowCellCustomDrawEventHandler CustomDrawCell;

        public event SelectionChangedEventHandler SelectionChanged;

        public event CancelEventHandler ShowingEditor;

        public GridColumnCollection Columns { get; }

        public GridViewAppearances Appearance { get; } = new GridViewAppearances();

        public GridOptionsPrint OptionsPrint { get; } = new GridOptionsPrint();

        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();

        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        /// <summary>
        /// SortInfo is only stored: nothing here reads it, and every column is created NotSortable,
        /// so rows always appear in data-source order and header clicks never sort. DevExpress
        /// sorts the view's rows by SortInfo and sorts on header clicks.
        /// </summary>
        public GridColumnSortInfoCollection SortInfo { get; } = new GridColumnSortInfoCollection();

        /// <summary>
        /// HorzScrollVisibility is only stored here; the DataGridView decides on its own scroll
        /// bars, while in DevExpress this setting controls when the view's horizontal scroll bar
        /// appears.
        /// </summary>
        public ScrollVisibility HorzScrollVisibility { get; set; }

        /// <summary>Rows in the data source (shown or not); handles run from 0 to DataRowCount - 1.</summary>
        public int DataRowCount => List?.Count ?? 0;

        public int SelectedRowsCount => selected.Count;

        /// <summary>False while a cell editor is open or a column header is being clicked.</summary>
        public bool IsDefaultState => !headerClick && !(GridControl?.Grid.IsCurrentCellInEditMode ?? false);

        /// <summary>Filter of the form <c>[Field] = 'value'</c>, several joined by AND; "" shows every row.</summary>
        public string ActiveFilterString
        {
            get { return filter; }
            set
            {
                filter = value ?? "";
                Rebuild();
            }
        }

        public int FocusedRowHandle
        {
            get { return focusedHandle; }
            set
            {
                if (shown.Contains(value))
                {
                    focusedHandle = value;
                    ShowFocus();
                }
            }
        }

        public GridColumn FocusedColumn
        {
            get { return focusedColumn; }
            set
            {
                focusedColumn = value;
                ShowFocus();
            }
        }

        public object FocusedValue => focusedColumn == null ? null : GetRowCellValue(focusedHandle, focusedColumn.FieldName);

        private IList List => GridControl?.List;

        private bool CheckBoxMode => OptionsSelection.MultiSelect && OptionsSelection.MultiSelectMode == GridMultiSelectMode.CheckBoxRowSelect;

        /// <summary>
        /// The handle indexes the data source directly, so handle 3 is always List[3] even when a
        /// filter hides rows 0 to 2. In DevExpress, data row handles follow the rows' order in the
        /// view, and GetDataSourceRowIndex maps a handle to its data-source index.
        /// </summary>
        public object GetRow(int rowHandle)
        {
            return IsValidRowHandle(rowHandle) ? List[rowHandle] : null;
        }

        public object GetFocusedRow()
        {
            return GetRow(focusedHandle);
        }

        public bool IsValidRowHandle(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < DataRowCount;
        }

        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            object row = GetRow(rowHandle);
            return Property(row, fieldName)?.GetValue(row);
        }

        public object GetFocusedRowCellValue(string fieldName)
        {
            return GetRowCellValue(focusedHandle, fieldName);
        }

        /// <summary>
        /// Writes the row's property (converted to its type), repaints the row and raises CellValueChanged
        /// when a column shows that field.
        /// </summary>
        public void SetRowCellValue(int rowHandle, string fieldName, object value)
        {
            object row = GetRow(rowHandle);
            PropertyDescriptor property = Property(row, fieldName);
            if (property == null || property.IsReadOnly || !TryConvert(value, property.PropertyType, out object converted))
            {
                return;
            }
            property.SetValue(row, converted);
            RefreshRow(rowHandle);
            GridColumn column = Columns[fieldName];
            if (column != null)
            {
                CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column));
            }
        }

        public void SetFocusedRowCellValue(string fieldName, object value)
        {
            SetRowCellValue(focusedHandle, fieldName, value);
        }

        public void RefreshRow(int rowHandle)
        {
            DataGridView grid = GridControl?.Grid;
            int index = shown.IndexOf(rowHandle);
            if (grid == null || syncing || index < 0 || index >= grid.Rows.Count)
            {
                return;
            }
            FillRow(grid, index);
            grid.InvalidateRow(index);
        }

        public void RefreshRowCell(int rowHandle, GridColumn column)
        {
            RefreshRow(rowHandle);
        }

        /// <summary>Posts the open cell editor's value (if valid) and closes it.</summary>
        public void CloseEditor()
        {
            DataGridView grid = GridControl?.Grid;
            if (grid != null && grid.IsCurrentCellInEditMode)
            {
                grid.EndEdit();
            }
        }

        /// <summary>
        /// Selection here comes only from SelectRow, UnselectRow, ClearSelection and the check-box
        /// column, so the focused row is never counted, and in RowSelect mode clicks select
        /// nothing. In DevExpress, when multi-select is off, the focused row counts as the
        /// selection, and RowSelect mode lets Ctrl and Shift clicks select rows.
        /// </summary>
        public int[] GetSelectedRows()
        {
            return shown.Where(selected.Contains).ToArray();
        }

        public void SelectRow(int rowHandle)
        {
            if (shown.Contains(rowHandle) && selected.Add(rowHandle))
            {
                SelectionDone();
            }
        }

        public void UnselectRow(int rowHandle)
        {
            if (selected.Remove(rowHandle))
            {
                SelectionDone();
            }
        }

        public void ClearSelection()
        {
            if (selected.Count > 0)
            {
                selected.Clear();
                SelectionDone();
            }
        }

        public void ClearColumnsFilter()
        {
            ActiveFilterString = "";
        }

        public GridViewInfo GetViewInfo()
        {
            return new GridViewInfo(this);
        }

        public void ExportToPdf(string filePath)
        {
            GridExport.WritePdf(filePath, ExportTable(out XtraPageSettingsBase page), page, OptionsPrint);
        }

        public void ExportToXlsx(string filePath)
        {
            GridExport.WriteXlsx(filePath, ExportTable(out XtraPageSettingsBase page), page);
        }

        // ---- columns ----

        /// <summary>True between BeginInit and EndInit: column visibility is then only stored.</summary>
        internal bool IsInitializing { get; private set; }

        internal int VisibleIndexOf(GridColumn column)
        {
            return visibleColumns.IndexOf(column);
        }

        internal void ColumnAdded(GridColumn column)
        {
            column.View = this;
            if (!IsInitializing && column.StoredVisible)
            {
                int index = column.StoredVisibleIndex;
                visibleColumns.Insert(index >= 0 ? Math.Min(index, visibleColumns.Count) : visibleColumns.Count, column);
                LayoutChanged();
            }
        }

        internal void SetColumnVisible(GridColumn column, bool visible)
        {
            if (visible == visibleColumns.Contains(column))
            {
                return;
            }
            if (visible)
            {
                visibleColumns.Add(column);
            }
            else
            {
                visibleColumns.Remove(column);
            }
            LayoutChanged();
        }

        internal void MoveColumn(GridColumn column, int index)
        {
            visibleColumns.Remove(column);
            if (index >= 0)
            {
                visibleColumns.Insert(Math.Min(index, visibleColumns.Count), column);
            }
            LayoutChanged();
        }

        internal void LayoutChanged()
        {
            if (focusedColumn != null && !visibleColumns.Contains(focusedColumn))
            {
                focusedColumn = visibleColumns.FirstOrDefault();
            }
            SyncGrid();
        }

        // ---- rows ----

        internal override void Attached()
        {
            Rebuild();
        }

        internal override void Initializing()
        {
            IsInitializing = true;
        }

        /// <summary>Orders the visible columns by the VisibleIndex values stored during initialisation.</summary>
        internal override void Initialized()
        {
            if (IsInitializing)
            {
                IsInitializing = false;
                visibleColumns.Clear();
                visibleColumns.AddRange(Columns.Items.Where(c => c.StoredVisible)
                    .OrderBy(c => c.StoredVisibleIndex < 0 ? int.MaxValue : c.StoredVisibleIndex));
            }
            Rebuild();
        }

        internal void DataSourceChanged()
        {
            bool hadSelection = selected.Count > 0;
            selected.Clear();
            focusedHandle = int.MinValue;
            Rebuild();
            if (hadSelection)
            {
                SelectionDone();
            }
        }

        /// <summary>Recomputes the shown rows (filter) and refills the DataGridView.</summary>
        internal void Rebuild()
        {
            IList list = List;
            var conditions = ParseFilter(filter);
            shown = new List<int>();
            for (int handle = 0; list != null && handle < list.Count; handle++)
            {
                if (conditions.All(c => Matches(handle, c.Key, c.Value)))
                {
                    shown.Add(handle);
                }
            }
            if (!shown.Contains(focusedHandle))
            {
                focusedHandle = shown.Count > 0 ? shown[0] : int.MinValue;
            }
            if (focusedColumn == null || !visibleColumns.Contains(focusedColumn))
            {
                focusedColumn = visibleColumns.FirstOrDefault();
            }
            int before = selected.Count;
            selected.IntersectWith(shown);
            SyncGrid();
            if (selected.Count != before)
            {
                SelectionDone();
            }
        }

        private static List<KeyValuePair<string, string>> ParseFilter(string text)
        {
            var result = new List<KeyValuePair<string, string>>();
            foreach (string part in Regex.Split(text ?? "", @"\s+AND\s+", RegexOptions.IgnoreCase))
            {
                // Only terms of the exact form [Field] = 'value' are kept; any other term (another
                // operator, OR, parentheses, a function) fails this match and is dropped without
                // an error, so it filters nothing. DevExpress parses its full criteria language in
                // ActiveFilterString.
                Match m = Regex.Match(part, @"^\s*\[(?<f>[^\]]+)\]\s*=\s*'(?<v>(?:[^']|'')*)'\s*$");
                if (m.Success)
                {
                    result.Add(new KeyValuePair<string, string>(m.Groups["f"].Value, m.Groups["v"].Value.Replace("''", "'")));
                }
            }
            return result;
        }

        private bool Matches(int handle, string field, string text)
        {
            object value = GetRowCellValue(handle, field);
            return Convert.ToString(value, CultureInfo.CurrentCulture) == text
                || Convert.ToString(value, CultureInfo.InvariantCulture) == text
                || FormatValue(value, null) == text;
        }

        // ---- values ----

        private static PropertyDescriptor Property(object row, string fieldName)
        {
            return row == null || string.IsNullOrEmpty(fieldName) ? null : TypeDescriptor.GetProperties(row)[fieldName];
        }

        /// <summary>"" or null into a nullable gives null; strings and numbers are converted to the property type.</summary>
        private static bool TryConvert(object value, Type type, out object result)
        {
            Type underlying = Nullable.GetUnderlyingType(type);
            Type target = underlying ?? type;
            result = null;
            if (value == null || value is DBNull || (value is string empty && empty.Length == 0 && target != typeof(string)))
            {
                if (target.IsValueType && underlying == null)
                {
                    return value == null && (result = Activator.CreateInstance(type)) != null;
                }
                return true;
            }
            if (target.IsInstanceOfType(value))
            {
                result = value;
                return true;
            }
            try
            {
                if (target.IsEnum)
                {
                    result = value is string name ? Enum.Parse(target, name) : Enum.ToObject(target, value);
                    return true;
                }
                if (value is IConvertible)
                {
                    try
                    {
                        result = Convert.ChangeType(value, target, CultureInfo.CurrentCulture);
                    }
                    catch (FormatException)
                    {
                        result = Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
                    }
                    return true;
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException)
            {
            }
            return false;
        }

        internal string DisplayText(int handle, GridColumn column)
        {
            return FormatValue(GetRowCellValue(handle, column.FieldName), column);
        }

        private static string FormatValue(object value, GridColumn column)
        {
            if (value == null || value is DBNull)
            {
                return "";
            }
            FormatInfo format = column?.DisplayFormat;
            if (format != null && format.FormatType == FormatType.Numeric && !string.IsNullOrEmpty(format.FormatString)
                && value is IFormattable formattable && IsNumber(value))
            {
                return formattable.ToString(format.FormatString, CultureInfo.CurrentCulture);
            }
            if (value is DateTime date)
            {
                return date.ToString(date.TimeOfDay == TimeSpan.Zero ? "d" : "g", CultureInfo.CurrentCulture);
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        private static bool IsNumber(object value)
        {
            TypeCode code = Type.GetTypeCode(value.GetType());
            return code >= TypeCode.SByte && code <= TypeCode.Decimal;
        }

        private static string Caption(GridColumn column)
        {
            return Regex.Replace(column.FieldName ?? column.Name ?? "", "(?<=[a-z0-9])(?=[A-Z])", " ");
        }

        private bool Editable(GridColumn column)
        {
            return column.OptionsColumn.AllowEdit
                && !(column.ColumnEdit is RepositoryItemButtonEdit edit && edit.TextEditStyle == TextEditStyles.HideTextEditor);
        }

        private void SelectionDone()
        {
            GridControl?.Grid.Invalidate();
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
        }

        // ---- the DataGridView ----

        private void SyncGrid()
        {
            DataGridView grid = GridControl?.Grid;
            if (grid == null)
            {
                return;
            }
            Hook(grid);
            syncing = true;
            try
            {
                if (grid.IsCurrentCellInEditMode)
                {
                    grid.CancelEdit();
                    grid.EndEdit();
                }
                grid.Rows.Clear();
                grid.Columns.Clear();
                grid.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
                grid.ColumnHeadersDefaultCellStyle.Alignment = Appearance.HeaderPanel.TextOptions.HAlignment == HorzAlignment.Center
                    ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft;
                if (CheckBoxMode)
                {
                    grid.Columns.Add(new DataGridViewTextBoxColumn
                    {
                        HeaderText = "",
                        Width = OptionsSelection.CheckBoxSelectorColumnWidth,
                        ReadOnly = true,
                        Resizable = DataGridViewTriState.False,
                        SortMode = DataGridViewColumnSortMode.NotSortable,
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.None
                    });
                }
                foreach (GridColumn column in visibleColumns)
                {
                    grid.Columns.Add(new DataGridViewTextBoxColumn
                    {
                        HeaderText = Caption(column),
                        Width = Math.Max(column.Width, 5),
                        MinimumWidth = Math.Max(column.MinWidth, 5),
                        ReadOnly = !Editable(column),
                        SortMode = DataGridViewColumnSortMode.NotSortable,
                        Tag = column
                    });
                }
                if (shown.Count > 0 && grid.Columns.Count > 0)
                {
                    grid.Rows.Add(shown.Count);
                    for (int i = 0; i < shown.Count; i++)
                    {
                        FillRow(grid, i);
                    }
                }
            }
            finally
            {
                syncing = false;
            }
            ShowFocus();
        }

        private void Hook(DataGridView grid)
        {
            if (hooked == grid)
            {
                return;
            }
            hooked = grid;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToResizeRows = false;
            grid.AllowUserToOrderColumns = false;
            grid.RowHeadersVisible = false;
            grid.MultiSelect = false;
            grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
            grid.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            grid.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
            grid.BackgroundColor = Color.White;
            grid.CellPainting += OnCellPainting;
            grid.CurrentCellChanged += OnCurrentCellChanged;
            grid.MouseDown += OnMouseDown;
            grid.MouseUp += OnMouseUp;
            grid.KeyDown += (s, e) => RaiseKeyDown(e);
            grid.CellBeginEdit += OnCellBeginEdit;
            grid.CellValidating += OnCellValidating;
            grid.CellEndEdit += OnCellEndEdit;
            grid.EditingControlShowing += OnEditingControlShowing;
            grid.ColumnWidthChanged += (s, e) =>
            {
                if (!syncing && e.Column.Tag is GridColumn column)
                {
                    column.Width = e.Column.Width;
                }
            };
            grid.HandleCreated += (s, e) => SyncGrid();
        }

        private void FillRow(DataGridView grid, int index)
        {
            DataGridViewRow row = grid.Rows[index];
            for (int c = 0; c < grid.Columns.Count; c++)
            {
                if (grid.Columns[c].Tag is GridColumn column)
                {
                    row.Cells[c].Value = FormatValue(GetRowCellValue(shown[index], column.FieldName), null);
                }
            }
        }

        private int GridColumnIndex(DataGridView grid, GridColumn column)
        {
            for (int c = 0; c < grid.Columns.Count; c++)
            {
                if (grid.Columns[c].Tag == column)
                {
                    return c;
                }
            }
            return -1;
        }

        private void ShowFocus()
        {
            DataGridView grid = GridControl?.Grid;
            int row = shown.IndexOf(focusedHandle);
            if (grid == null || row < 0 || row >= grid.Rows.Count || focusedColumn == null)
            {
                return;
            }
            int column = GridColumnIndex(grid, focusedColumn);
            if (column < 0)
            {
                return;
            }
            syncing = true;
            try
            {
                if (grid.CurrentCell == null || grid.CurrentCell.RowIndex != row || grid.CurrentCell.ColumnIndex != column)
                {
                    grid.CurrentCell = grid[column, row];
                }
            }
            catch (InvalidOperationException)
            {
            }
            finally
            {
                syncing = false;
            }
            grid.Invalidate();
        }

        internal Rectangle? CellBounds(int rowHandle, GridColumn column)
        {
            DataGridView grid = GridControl?.Grid;
            int row = shown.IndexOf(rowHandle);
            int col = grid == null || column == null ? -1 : GridColumnIndex(grid, column);
            if (row < 0 || col < 0 || row >= grid.Rows.Count)
            {
                return null;
            }
            Rectangle bounds = grid.GetCellDisplayRectangle(col, row, false);
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return null;
            }
            bounds.Offset(grid.Location);
            return bounds;
        }

        private void OnCurrentCellChanged(object sender, EventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            if (syncing || grid.CurrentCell == null || grid.CurrentCell.RowIndex >= shown.Count)
            {
                return;
            }
            focusedHandle = shown[grid.CurrentCell.RowIndex];
            if (grid.Columns[grid.CurrentCell.ColumnIndex].Tag is GridColumn column)
            {
                focusedColumn = column;
            }
            grid.Invalidate();
        }

        private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            if (e.ColumnIndex < 0 || e.RowIndex >= shown.Count)
            {
                return;
            }
            Graphics g = e.Graphics;
            Rectangle r = e.CellBounds;
            GridColumn column = grid.Columns[e.ColumnIndex].Tag as GridColumn;
            if (e.RowIndex < 0)
            {
                if (column == null)
                {
                    g.FillRectangle(SystemBrushes.Control, r);
                    g.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                    bool all = shown.Count > 0 && selected.Count == shown.Count;
                    DrawCheck(g, r, all);
                    e.Handled = true;
                }
                return;
            }
            int handle = shown[e.RowIndex];
            var cache = new GraphicsCache(g);
            var args = new RowCellCustomDrawEventArgs(handle, column, new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1), cache);
            if (column != null)
            {
                CustomDrawCell?.Invoke(this, args);
            }
            bool isSelected = selected.Contains(handle);
            bool focusedRow = handle == focusedHandle;
            Color back = isSelected ? Color.FromArgb(205, 225, 250) : Color.White;
            if (focusedRow)
            {
                back = isSelected ? Color.FromArgb(180, 208, 245) : Color.FromArgb(230, 238, 250);
            }
            if (focusedRow && column != null && column == focusedColumn && grid.Focused)
            {
                back = Color.FromArgb(160, 195, 240);
            }
            using (var brush = new SolidBrush(back))
            {
                g.FillRectangle(brush, r);
            }
            using (var pen = new Pen(grid.GridColor))
            {
                g.DrawLine(pen, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
                g.DrawLine(pen, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
            }
            if (column == null)
            {
                DrawCheck(g, r, isSelected);
                e.Handled = true;
                return;
            }
            var textBounds = new Rectangle(r.X + 2, r.Y, r.Width - 5, r.Height - 1);
            if (column.ColumnEdit is RepositoryItemButtonEdit buttonEdit)
            {
                List<EditorButton> buttons = buttonEdit.Buttons.Items;
                for (int i = 0; i < buttons.Count; i++)
                {
                    Rectangle button = ButtonBounds(r, buttons.Count, i);
                    ControlPaint.DrawButton(g, button, ButtonState.Normal);
                    TextRenderer.DrawText(g, Glyph(buttons[i].Kind), grid.Font, button, Color.Black,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                }
                textBounds.Width -= buttons.Count * ButtonWidth;
            }
            AppearanceObject cell = column.AppearanceCell;
            Font font = args.Appearance.Font ?? cell.Font ?? grid.Font;
            Color fore = !args.Appearance.ForeColor.IsEmpty ? args.Appearance.ForeColor : !cell.ForeColor.IsEmpty ? cell.ForeColor : grid.ForeColor;
            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
            HorzAlignment align = cell.TextOptions.HAlignment;
            flags |= align == HorzAlignment.Far ? TextFormatFlags.Right : align == HorzAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left;
            TextRenderer.DrawText(g, DisplayText(handle, column), font, textBounds, fore, flags);
            cache.Flush();
            e.Handled = true;
        }

        private static void DrawCheck(Graphics g, Rectangle r, bool isChecked)
        {
            var box = new Rectangle(r.X + (r.Width - 13) / 2, r.Y + (r.Height - 13) / 2, 13, 13);
            ControlPaint.DrawCheckBox(g, box, ButtonState.Flat | (isChecked ? ButtonState.Checked : ButtonState.Normal));
        }

        private static Rectangle ButtonBounds(Rectangle cell, int count, int index)
        {
            return new Rectangle(cell.Right - 1 - (count - index) * ButtonWidth, cell.Y + 1, ButtonWidth, cell.Height - 3);
        }

        private static string Glyph(ButtonPredefines kind)
        {
            return kind == ButtonPredefines.Plus ? "+" : kind == ButtonPredefines.Delete ? "x" : "...";
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            DataGridView.HitTestInfo hit = grid.HitTest(e.X, e.Y);
            downRow = hit.RowIndex;
            downColumn = hit.ColumnIndex;
            downOnCurrent = grid.CurrentCell != null && grid.CurrentCell.RowIndex == hit.RowIndex && grid.CurrentCell.ColumnIndex == hit.ColumnIndex;
            if (e.Button == MouseButtons.Right && hit.Type == DataGridViewHitTestType.Cell && hit.RowIndex < shown.Count)
            {
                focusedHandle = shown[hit.RowIndex];
                focusedColumn = grid.Columns[hit.ColumnIndex].Tag as GridColumn ?? focusedColumn;
                ShowFocus();
            }
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            DataGridView.HitTestInfo hit = grid.HitTest(e.X, e.Y);
            if (e.Button != MouseButtons.Left || hit.RowIndex != downRow || hit.ColumnIndex != downColumn || hit.ColumnIndex < 0)
            {
                return;
            }
            GridColumn column = grid.Columns[hit.ColumnIndex].Tag as GridColumn;
            if (hit.Type == DataGridViewHitTestType.ColumnHeader)
            {
                headerClick = true;
                try
                {
                    RaiseClick();
                }
                finally
                {
                    headerClick = false;
                }
                if (column == null)
                {
                    bool all = shown.Count > 0 && selected.Count == shown.Count;
                    selected.Clear();
                    if (!all)
                    {
                        selected.UnionWith(shown);
                    }
                    SelectionDone();
                }
                return;
            }
            if (hit.Type != DataGridViewHitTestType.Cell || hit.RowIndex >= shown.Count)
            {
                return;
            }
            int handle = shown[hit.RowIndex];
            RaiseClick();
            if (column == null)
            {
                if (selected.Contains(handle))
                {
                    UnselectRow(handle);
                }
                else
                {
                    SelectRow(handle);
                }
                return;
            }
            focusedHandle = handle;
            focusedColumn = column;
            ShowFocus();
            if (column.ColumnEdit is RepositoryItemButtonEdit buttonEdit && column.OptionsColumn.AllowEdit)
            {
                Rectangle cell = grid.GetCellDisplayRectangle(hit.ColumnIndex, hit.RowIndex, false);
                List<EditorButton> buttons = buttonEdit.Buttons.Items;
                for (int i = 0; i < buttons.Count; i++)
                {
                    if (ButtonBounds(cell, buttons.Count, i).Contains(e.Location))
                    {
                        if (!CancelEditor())
                        {
                            buttonEdit.RaiseButtonClick(buttonEdit, buttons[i]);
                        }
                        return;
                    }
                }
            }
            if (downOnCurrent && Editable(column))
            {
                grid.BeginEdit(true);
            }
        }

        /// <summary>Raises ShowingEditor; true when a handler cancelled it (the cell stays read-only).</summary>
        private bool CancelEditor()
        {
            var e = new CancelEventArgs();
            ShowingEditor?.Invoke(this, e);
            return e.Cancel;
        }

        private void OnCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            GridColumn column = grid.Columns[e.ColumnIndex].Tag as GridColumn;
            if (syncing || column == null || !Editable(column) || CancelEditor())
            {
                e.Cancel = true;
                return;
            }
            pendingEdit = false;
            editOriginal = FormatValue(GetRowCellValue(shown[e.RowIndex], column.FieldName), null);
            grid[e.ColumnIndex, e.RowIndex].Value = editOriginal;
        }

        private void OnEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            if (e.Control is TextBox box)
            {
                var edit = (grid.CurrentCell?.OwningColumn.Tag as GridColumn)?.ColumnEdit as RepositoryItemTextEdit;
                box.MaxLength = edit != null && edit.MaxLength > 0 ? edit.MaxLength : 32767;
            }
        }

        private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            if (syncing || !grid.IsCurrentCellInEditMode)
            {
                return;
            }
            string text = Convert.ToString(e.FormattedValue, CultureInfo.CurrentCulture);
            if (text == editOriginal)
            {
                return;
            }
            var args = new BaseContainerValidateEditorEventArgs(text);
            RaiseValidatingEditor(args);
            if (!args.Valid)
            {
                e.Cancel = true;
                Rectangle cell = grid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
                errorTip.Show(string.IsNullOrEmpty(args.ErrorText) ? "Invalid value" : args.ErrorText, grid, cell.Left, cell.Bottom, 3000);
                return;
            }
            errorTip.Hide(grid);
            pendingEdit = true;
            pendingValue = args.Value;
        }

        private void OnCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            if (syncing || e.RowIndex < 0 || e.RowIndex >= shown.Count)
            {
                return;
            }
            int handle = shown[e.RowIndex];
            if (pendingEdit && grid.Columns[e.ColumnIndex].Tag is GridColumn column)
            {
                pendingEdit = false;
                SetRowCellValue(handle, column.FieldName, pendingValue);
            }
            RefreshRow(handle);
        }

        // ---- export ----

        private ExportTable ExportTable(out XtraPageSettingsBase page)
        {
            var printing = new PrintingSystemBase();
            RaisePrintInitialize(new PrintInitializeEventArgs(printing));
            page = printing.PageSettings;
            List<GridColumn> columns = visibleColumns.Where(c => c.OptionsColumn.Printable != DefaultBoolean.False).ToList();
            bool checks = CheckBoxMode && OptionsSelection.ShowCheckBoxSelectorInPrintExport == DefaultBoolean.True;
            var table = new ExportTable { Header = GridExport.RtfToText(OptionsPrint.RtfPageHeader) };
            if (checks)
            {
                table.Captions.Add("");
                table.Widths.Add(OptionsSelection.CheckBoxSelectorColumnWidth);
                table.RightAligned.Add(false);
            }
            foreach (GridColumn column in columns)
            {
                table.Captions.Add(Caption(column));
                table.Widths.Add(column.Width);
                table.RightAligned.Add(column.AppearanceCell.TextOptions.HAlignment == HorzAlignment.Far);
            }
            foreach (int handle in shown)
            {
                var cells = new List<object>();
                if (checks)
                {
                    cells.Add(selected.Contains(handle) ? "\u2713" : "");
                }
                foreach (GridColumn column in columns)
                {
                    object value = GetRowCellValue(handle, column.FieldName);
                    cells.Add(value != null && IsNumber(value) && column.DisplayFormat.FormatType != FormatType.Numeric
                        ? value : FormatValue(value, column));
                }
                table.Rows.Add(cells.ToArray());
            }
            return table;
        }
    }
}
