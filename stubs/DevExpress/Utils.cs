// Stands in for the DevExpress WinForms control library: the small shared types of DevExpress.Data,
// DevExpress.Utils, DevExpress.Utils.Drawing and DevExpress.XtraPrinting that the grid and editors use.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

namespace DevExpress.Data
{
    public enum ColumnSortOrder
    {
        Ascending,
        Descending
    }

    public class SelectionChangedEventArgs : EventArgs
    {
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}

namespace DevExpress.Utils
{
    /// <summary>Default is the unset state (neither True nor False).</summary>
    public enum DefaultBoolean
    {
        Default,
        True,
        False
    }

    public enum FormatType
    {
        None,
        Numeric
    }

    public enum HorzAlignment
    {
        Default,
        Center,
        Far
    }

    /// <summary>Look of a cell, header or label. Colours left Empty and a null Font mean "inherit".</summary>
    public class AppearanceObject
    {
        private Color backColor = Color.Empty;
        private Font font;

        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; Options.UseBackColor = true; }
        }

        public Font Font
        {
            get { return font; }
            set { font = value; Options.UseFont = true; }
        }

        public Color ForeColor { get; set; } = Color.Empty;

        public AppearanceOptions Options { get; } = new AppearanceOptions();

        public TextOptions TextOptions { get; } = new TextOptions();
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }

        public bool UseFont { get; set; }

        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
    }

    /// <summary>Display format of a column; applied to numeric values when FormatType is Numeric.</summary>
    public class FormatInfo
    {
        public string FormatString { get; set; } = "";

        public FormatType FormatType { get; set; }
    }
}

namespace DevExpress.Utils.Drawing
{
    /// <summary>
    /// Drawing surface handed to CustomDrawCell. What the handler draws is kept and painted after the
    /// cell's own content, so it stays visible.
    /// </summary>
    public class GraphicsCache
    {
        private readonly Graphics graphics;
        private readonly List<Tuple<Pen, Rectangle>> rectangles = new List<Tuple<Pen, Rectangle>>();

        internal GraphicsCache(Graphics graphics)
        {
            this.graphics = graphics;
        }

        public void DrawRectangle(Pen pen, Rectangle r)
        {
            rectangles.Add(Tuple.Create((Pen)pen.Clone(), r));
        }

        internal void Flush()
        {
            foreach (var item in rectangles)
            {
                graphics.DrawRectangle(item.Item1, item.Item2);
                item.Item1.Dispose();
            }
            rectangles.Clear();
        }
    }
}

namespace DevExpress.XtraPrinting
{
    /// <summary>Handed to PrintInitialize; the export reads its page settings afterwards.</summary>
    public class PrintingSystemBase
    {
        public XtraPageSettingsBase PageSettings { get; } = new XtraPageSettingsBase();
    }

    public class XtraPageSettingsBase
    {
        public bool Landscape { get; set; }

        public PaperKind PaperKind { get; set; } = PaperKind.Letter;
    }
}
