// Stands in for Skybound.VisualTips as BTPropertyGrid and TiPropertyGrid use it: a validation balloon over a grid's in-place editor, shown with a WinForms ToolTip.
using System;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Windows.Forms;
using Skybound.VisualTips.Rendering;

namespace Skybound.VisualTips
{
    public enum VisualTipDisplayMode
    {
        OnDemand,
        OnlyOneDisplayedForHierarchy,
    }

    [Flags]
    public enum VisualTipDisplayOptions
    {
        Default = 0,
        Glyph = 1,
        HotTrackAsScreenCoordinates = 2,
        UseEasing = 4,
    }

    /// <summary>The content of one tip.</summary>
    public class VisualTip
    {
        public string Text { get; set; }
        public string Title { get; set; }
        public string FooterText { get; set; }
        public Image Image { get; set; }
        /// <summary>Never null at first: the grids build a new Font from it.</summary>
        public Font Font { get; set; } = Control.DefaultFont;
    }

    public abstract class VisualTipRenderer
    {
    }

    /// <summary>Shows one tip at a time through a WinForms ToolTip; IsTipDisplayed is true while it is up.</summary>
    public class VisualTipProvider
    {
        private const int DisplayMilliseconds = 5000;

        private readonly ToolTip _toolTip = new ToolTip();
        // Weak keys: the grids attach a new property enumerator on each message.
        private readonly ConditionalWeakTable<object, VisualTip> _tips = new ConditionalWeakTable<object, VisualTip>();
        private Control _owner;
        private DateTime _hideAtUtc;

        public VisualTipDisplayMode DisplayMode { get; set; }
        public double Opacity { get; set; } = 1.0;
        public VisualTipRenderer Renderer { get; set; } = new VisualTipOfficeRenderer();

        public bool IsTipDisplayed
        {
            get
            {
                if (_owner == null) return false;
                if (_owner.IsDisposed || !_owner.Visible || DateTime.UtcNow >= _hideAtUtc)
                {
                    HideTip();
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Attaches a tip to a component (a grid's property enumerator, not always a Control). A
        /// Control also gets it as its hover ToolTip; a null tip detaches it.
        /// </summary>
        public void SetVisualTip(object component, VisualTip tip)
        {
            if (component == null) return;
            _tips.Remove(component);
            if (tip != null) _tips.Add(component, tip);

            if (component is Control control)
            {
                _toolTip.SetToolTip(control, tip == null ? null : ComposeText(tip));
            }
        }

        /// <summary>Shows the tip under the given screen rectangle, over the owner control.</summary>
        public void ShowTip(VisualTip tip, Rectangle bounds, Control owner, VisualTipDisplayOptions options)
        {
            if (tip == null || owner == null || owner.IsDisposed) return;
            HideTip();
            if (!owner.IsHandleCreated || !owner.Visible) return;

            if (Renderer is VisualTipOfficeRenderer office)
            {
                _toolTip.ForeColor = office.TextColor;
            }
            _toolTip.ToolTipTitle = tip.Title ?? string.Empty;
            _toolTip.ToolTipIcon = tip.Image != null && !string.IsNullOrEmpty(tip.Title) ? ToolTipIcon.Warning : ToolTipIcon.None;

            Point below = owner.PointToClient(new Point(bounds.Left, bounds.Bottom));
            _toolTip.Show(ComposeText(tip), owner, below, DisplayMilliseconds);

            _owner = owner;
            _hideAtUtc = DateTime.UtcNow.AddMilliseconds(DisplayMilliseconds);
            _owner.Leave += OwnerGone;
            _owner.VisibleChanged += OwnerGone;
            _owner.Disposed += OwnerGone;
        }

        private void OwnerGone(object sender, EventArgs e)
        {
            HideTip();
        }

        private void HideTip()
        {
            Control owner = _owner;
            if (owner == null) return;
            _owner = null;
            owner.Leave -= OwnerGone;
            owner.VisibleChanged -= OwnerGone;
            owner.Disposed -= OwnerGone;
            if (!owner.IsDisposed)
            {
                _toolTip.Hide(owner);
            }
        }

        private static string ComposeText(VisualTip tip)
        {
            string text = tip.Text ?? string.Empty;
            if (!string.IsNullOrEmpty(tip.FooterText))
            {
                text += Environment.NewLine + Environment.NewLine + tip.FooterText;
            }
            return text;
        }
    }
}

namespace Skybound.VisualTips.Rendering
{
    public enum VisualTipOfficePreset
    {
        XPBlue,
        Smoke,
    }

    public enum VisualTipOfficeBackgroundEffect
    {
        Glossy,
        Glow,
    }

    /// <summary>Holds the look; only TextColor reaches the ToolTip.</summary>
    public class VisualTipOfficeRenderer : VisualTipRenderer
    {
        public VisualTipOfficePreset Preset { get; set; }
        public VisualTipOfficeBackgroundEffect BackgroundEffect { get; set; }
        public Color TextColor { get; set; } = SystemColors.InfoText;
    }
}
