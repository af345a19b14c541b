// Stand-in for the Janus UI library (Janus.Windows.UI.Dock), written from the project's callers; not the vendor's code.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.UI.Dock
{
    public enum PanelVisualStyle { Standard, Office2003, VS2005, Office2007, Office2010 }

    public enum PanelInnerAreaStyle { None, Window, UseFormatStyle, WindowsXPInnerBorder }

    [Flags]
    public enum ScrollMode { None = 0, Horizontal = 1, Vertical = 2, Both = Horizontal | Vertical }

    /// <summary>
    /// Hosts one child control that fills it; when the pager is smaller than <see cref="MinSize"/>
    /// it shows scroll bars (as <see cref="ScrollMode"/> allows) and the child keeps MinSize.
    /// </summary>
    public class UIPager : ScrollableControl
    {
        private Control _childControl;
        private Size _minSize = Size.Empty;
        private ScrollMode _scrollMode = ScrollMode.Both;
        private PanelInnerAreaStyle _innerAreaStyle = PanelInnerAreaStyle.None;
        private string _colorScheme = "";

        public UIPager()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
            ApplyScroll();
        }

        public Control ChildControl
        {
            get { return _childControl; }
            set
            {
                if (_childControl == value) return;
                if (_childControl != null && _childControl.Parent == this) Controls.Remove(_childControl);
                _childControl = value;
                if (_childControl != null)
                {
                    _childControl.Dock = DockStyle.Fill;
                    Controls.Add(_childControl);
                }
            }
        }

        public Size MinSize
        {
            get { return _minSize; }
            set { _minSize = value; ApplyScroll(); }
        }

        public ScrollMode ScrollMode
        {
            get { return _scrollMode; }
            set { _scrollMode = value; ApplyScroll(); }
        }

        /// <summary>Pixels scrolled by one click on a scroll bar arrow.</summary>
        public int ScrollStep { get; set; } = 10;

        public PanelInnerAreaStyle InnerAreaStyle
        {
            get { return _innerAreaStyle; }
            set
            {
                _innerAreaStyle = value;
                Padding = value == PanelInnerAreaStyle.WindowsXPInnerBorder ? new Padding(1) : Padding.Empty;
                Invalidate();
            }
        }

        /// <summary>Name of the scheme, in <see cref="VisualStyleManager"/>, that styles the control.</summary>
        public string ColorScheme
        {
            get { return _colorScheme; }
            set { _colorScheme = value ?? ""; Invalidate(); }
        }

        public VisualStyleManager VisualStyleManager { get; set; }

        private void ApplyScroll()
        {
            Size min = new Size((_scrollMode & ScrollMode.Horizontal) != 0 ? _minSize.Width : 0,
                                (_scrollMode & ScrollMode.Vertical) != 0 ? _minSize.Height : 0);
            AutoScroll = _scrollMode != ScrollMode.None;
            AutoScrollMinSize = min;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_innerAreaStyle == PanelInnerAreaStyle.WindowsXPInnerBorder && Width > 1 && Height > 1)
                e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
        }
    }
}
