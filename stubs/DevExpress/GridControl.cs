// Stands in for the DevExpress WinForms control library: the grid control (DevExpress.XtraGrid) and its
// columns (DevExpress.XtraGrid.Columns). GridControl hosts a WinForms DataGridView that its GridView fills.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    /// <summary>The grid: shows the rows of DataSource (a BindingSource or a list) through MainView.</summary>
    public class GridControl : UserControl, ISupportInitialize
    {
        internal readonly DataGridView Grid = new DataGridView();
        private object dataSource;
        private BaseView mainView;

        public GridControl()
        {
            Grid.Dock = DockStyle.Fill;
            Controls.Add(Grid);
        }

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                if (dataSource is IBindingList oldList)
                {
                    oldList.ListChanged -= OnListChanged;
                }
                dataSource = value;
                // Only a source that is itself an IBindingList gets a ListChanged subscription
                // here. A DataTable or other IListSource is not one, so its row changes show only
                // after the next rebuild, while the DevExpress grid follows such changes as they
                // happen.
                if (dataSource is IBindingList newList)
                {
                    newList.ListChanged += OnListChanged;
                }
                (mainView as GridView)?.DataSourceChanged();
            }
        }

        public BaseView MainView
        {
            get { return mainView; }
            set
            {
                mainView = value;
                if (value != null && value.GridControl != this)
                {
                    value.GridControl = this;
                }
                (value as GridView)?.Rebuild();
            }
        }

        public ViewRepositoryCollection ViewCollection { get; } = new ViewRepositoryCollection();

        /// <summary>The rows: the BindingSource's list or the list itself.</summary>
        internal IList List
        {
            get
            {
                if (dataSource is IListSource source)
                {
                    return source.GetList();
                }
                return dataSource as IList;
            }
        }

        public void ForceInitialize()
        {
            (mainView as GridView)?.Rebuild();
        }

        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            base.OnContextMenuStripChanged(e);
            Grid.ContextMenuStrip = ContextMenuStrip;
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            (mainView as GridView)?.Rebuild();
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            (mainView as GridView)?.Rebuild();
        }
    }

    public class ViewRepositoryCollection
    {
        internal readonly List<BaseView> Items = new List<BaseView>();

        public void AddRange(BaseView[] views)
        {
            Items.AddRange(views);
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>
    /// A grid column bound to the row property FieldName. Visible/VisibleIndex follow the grid's rule:
    /// showing a column appends it, setting VisibleIndex moves it to that place (a negative index hides it).
    /// </summary>
    public class GridColumn
    {
        internal GridView View;
        private bool visible;
        private int visibleIndex = -1;
        private int width = 75;

        public string FieldName { get; set; }

        public string Name { get; set; }

        public object Tag { get; set; }

        public int MinWidth { get; set; }

        public int Width
        {
            get { return width; }
            set { width = value; View?.LayoutChanged(); }
        }

        public bool Visible
        {
            get { return Live ? View.VisibleIndexOf(this) >= 0 : visible; }
            set
            {
                visible = value;
                if (Live)
                {
                    View.SetColumnVisible(this, value);
                }
            }
        }

        public int VisibleIndex
        {
            get { return Live ? View.VisibleIndexOf(this) : StoredVisibleIndex; }
            set
            {
                visibleIndex = value;
                visible = value >= 0;
                if (Live)
                {
                    View.MoveColumn(this, value);
                }
            }
        }

        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();

        public RepositoryItem ColumnEdit { get; set; }

        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();

        public FormatInfo DisplayFormat { get; } = new FormatInfo();

        private bool Live => View != null && !View.IsInitializing;

        internal int StoredVisibleIndex => visible ? visibleIndex : -1;

        internal bool StoredVisible => visible;
    }

    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;

        /// <summary>False leaves the column out of PDF/XLSX exports.</summary>
        public DefaultBoolean Printable { get; set; }
    }

    public class GridColumnCollection
    {
        internal readonly List<GridColumn> Items = new List<GridColumn>();
        private readonly GridView view;

        internal GridColumnCollection(GridView view)
        {
            this.view = view;
        }

        public void AddRange(GridColumn[] columns)
        {
            foreach (GridColumn column in columns)
            {
                Items.Add(column);
                view.ColumnAdded(column);
            }
        }

        /// <summary>The column whose FieldName is <paramref name="fieldName"/>, or null.</summary>
        public GridColumn this[string fieldName]
        {
            get { return Items.Find(c => c.FieldName == fieldName); }
        }
    }

    /// <summary>Kept only: rows are shown in the order of the data source.</summary>
    public class GridColumnSortInfo
    {
        internal readonly GridColumn Column;
        internal readonly ColumnSortOrder SortOrder;

        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder)
        {
            Column = column;
            SortOrder = sortOrder;
        }
    }

    public class GridColumnSortInfoCollection
    {
        internal readonly List<GridColumnSortInfo> Items = new List<GridColumnSortInfo>();

        public void AddRange(GridColumnSortInfo[] sortInfos)
        {
            Items.AddRange(sortInfos);
        }
    }
}
