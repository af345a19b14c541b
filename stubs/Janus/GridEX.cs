// Stand-in for the Janus UI library (Janus.Windows.GridEX), written from the project's callers; not the vendor's code.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
    // Int-backed (the default): BTThemeParser sets VisualStyle and Office2007ColorScheme by reflection with ints.
    public enum VisualStyle { Standard, Office2003, VS2005, Office2007, Office2010 }
    public enum Office2007ColorScheme { Default, Blue, Silver, Black, Custom }
    public enum BackgroundGradientMode { None, Horizontal, Vertical, Diagonal, DiagonalRight }
    public enum CellToolTip { NoToolTip, TruncatedText, ShowForCellsWithErrors }
    public enum FocusStyle { None, Solid, Dotted }
    public enum GridLineStyle { None, Solid, Dotted }
    public enum HideSelection { Hide, Highlight, HighlightInactive }
    public enum InheritableBoolean { Default, True, False }
    public enum TriState { Empty, True, False }
    public enum UpdateMode { RowUpdate, CellUpdate, WhenValueChanges }

    [Flags]
    public enum ThemedArea { None = 0, Headers = 1, ScrollBars = 2, CheckBoxes = 4, ControlBorder = 8, All = 15 }

    /// <summary>Colors and font weight of one area of the grid; empty colors mean "inherited".</summary>
    public class GridEXFormatStyle
    {
        public Color BackColor { get; set; } = Color.Empty;
        public Color BackColorGradient { get; set; } = Color.Empty;
        public BackgroundGradientMode BackgroundGradientMode { get; set; }
        public Color ForeColor { get; set; } = Color.Empty;
        public TriState FontBold { get; set; }
    }

    public class GridEXControlStyle
    {
        public Color ControlTextColor { get; set; } = Color.Empty;
    }

    public class GridEXVisualStyleAreas
    {
        public VisualStyle CheckBoxStyle { get; set; }
    }

    /// <summary>A data grid; here it holds its appearance settings and paints its background.</summary>
    public class GridEX : Control, ISupportInitialize
    {
        private readonly GridEXFormatStyle _alternatingRowFormatStyle = new GridEXFormatStyle();
        private readonly GridEXFormatStyle _focusCellFormatStyle = new GridEXFormatStyle();
        private readonly GridEXFormatStyle _rowFormatStyle = new GridEXFormatStyle();
        private readonly GridEXFormatStyle _selectedFormatStyle = new GridEXFormatStyle();
        private readonly GridEXFormatStyle _selectedInactiveFormatStyle = new GridEXFormatStyle();
        private readonly GridEXFormatStyle _tableHeaderFormatStyle = new GridEXFormatStyle();
        private readonly GridEXControlStyle _controlStyle = new GridEXControlStyle();
        private readonly GridEXVisualStyleAreas _visualStyleAreas = new GridEXVisualStyleAreas();

        public GridEX()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            BackColor = SystemColors.Window;
        }

        public bool AllowColumnDrag { get; set; } = true;
        public InheritableBoolean AllowDelete { get; set; }
        public CellToolTip CellToolTip { get; set; }
        public bool ColumnAutoResize { get; set; }
        public FocusStyle FocusStyle { get; set; }
        public Color GridLineColor { get; set; } = Color.Empty;
        public GridLineStyle GridLineStyle { get; set; } = GridLineStyle.Solid;
        public bool GroupByBoxVisible { get; set; } = true;
        public HideSelection HideSelection { get; set; }
        public ImageList ImageList { get; set; }
        public Office2007ColorScheme Office2007ColorScheme { get; set; }
        public Color Office2007CustomColor { get; set; } = Color.Empty;
        public SelectionMode SelectionMode { get; set; } = SelectionMode.One;
        public InheritableBoolean TableHeaders { get; set; }
        public ThemedArea ThemedAreas { get; set; } = ThemedArea.All;
        public Color TreeLineColor { get; set; } = Color.Empty;
        public UpdateMode UpdateMode { get; set; }
        public VisualStyle VisualStyle { get; set; }

        public GridEXFormatStyle AlternatingRowFormatStyle { get { return _alternatingRowFormatStyle; } }
        public GridEXFormatStyle FocusCellFormatStyle { get { return _focusCellFormatStyle; } }
        public GridEXFormatStyle RowFormatStyle { get { return _rowFormatStyle; } }
        public GridEXFormatStyle SelectedFormatStyle { get { return _selectedFormatStyle; } }
        public GridEXFormatStyle SelectedInactiveFormatStyle { get { return _selectedInactiveFormatStyle; } }
        public GridEXFormatStyle TableHeaderFormatStyle { get { return _tableHeaderFormatStyle; } }
        public GridEXControlStyle ControlStyle { get { return _controlStyle; } }
        public GridEXVisualStyleAreas VisualStyleAreas { get { return _visualStyleAreas; } }

        void ISupportInitialize.BeginInit() { SuspendLayout(); }
        void ISupportInitialize.EndInit() { ResumeLayout(true); }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Math.Max(0, ClientSize.Width - 1), Math.Max(0, ClientSize.Height - 1));
            base.OnPaint(e);
        }
    }
}
