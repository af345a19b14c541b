// Stand-in for VisualHint SmartPropertyGrid, written from the project's callers; not the vendor's code.
//
// Painting helpers. The grid paints each row through its DrawManager, so a derived manager can
// change how categories and property cells look.

using System.Drawing;
using System.Windows.Forms;

namespace VisualHint.SmartPropertyGrid
{
    public class CustomDrawManager
    {
        public CustomDrawManager() { }

        /// <summary>The grid this manager paints; set when the manager is assigned to PropertyGrid.DrawManager.</summary>
        public PropertyGrid Grid { get; internal set; }

        public virtual void DrawCategoryLabelBackground(Graphics graphics, Rectangle rect, PropertyEnumerator enumSelf)
        {
            using (Brush b = new SolidBrush(RowBackColor(enumSelf.Property, CategoryBackColor)))
                graphics.FillRectangle(b, rect);
        }

        public virtual void DrawCategoryLabelText(Graphics graphics, Rectangle rect, Rectangle labelRect, Color textColor, PropertyEnumerator enumSelf)
        {
            Font font = CategoryFont();
            TextFormatFlags flags = TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis
                | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine;
            Win32Calls.DrawText(graphics, enumSelf.Property.DisplayName ?? "", ref labelRect, font, textColor, (int)flags);
            if (font != Grid.Font) font.Dispose();
        }

        public virtual void DrawPropertyLabelBackground(Graphics graphics, Rectangle rect, PropertyEnumerator enumSelf)
        {
            Color back = Grid.PropertyLabelBackColor.IsEmpty ? Grid.GridBackColor : Grid.PropertyLabelBackColor;
            using (Brush b = new SolidBrush(RowBackColor(enumSelf.Property, back)))
                graphics.FillRectangle(b, rect);
        }

        public virtual void DrawPropertyValueBackground(Graphics graphics, Rectangle rect, PropertyEnumerator enumSelf)
        {
            PropertyValue v = enumSelf.Property.Value;
            Color back = !v.BackColor.IsEmpty ? v.BackColor
                : !Grid.PropertyValueBackColor.IsEmpty ? Grid.PropertyValueBackColor : Grid.BackColor;
            using (Brush b = new SolidBrush(back))
                graphics.FillRectangle(b, rect);
        }

        protected virtual Color CategoryBackColor
        {
            get { return ControlPaint.Light(Grid.GridColor, 0.8f); }
        }

        /// <summary>The font for category labels; the caller disposes it if it is not the grid's font.</summary>
        protected virtual Font CategoryFont()
        {
            return new Font(Grid.Font, FontStyle.Bold);
        }

        /// <summary>The selection colour when the row is selected, otherwise the given colour.</summary>
        protected Color RowBackColor(Property row, Color normal)
        {
            if (!row.Selected) return normal;
            if (!Grid.GridContainsFocus && row.InPlaceCtrlInAction == null && !Grid.SelectedNotFocusedBackColor.IsEmpty)
                return Grid.SelectedNotFocusedBackColor;
            return Grid.SelectedBackColor;
        }
    }

    /// <summary>A flat, light look.</summary>
    public class LightColorDrawManager : CustomDrawManager
    {
        public LightColorDrawManager() { }

        public bool UseBoldFontForCategories { get; set; } = true;

        protected override Color CategoryBackColor
        {
            get { return ControlPaint.LightLight(Grid.GridColor); }
        }

        protected override Font CategoryFont()
        {
            return UseBoldFontForCategories ? base.CategoryFont() : Grid.Font;
        }
    }

    public static class Win32Calls
    {
        /// <summary>Draws text in rect; flags are System.Windows.Forms.TextFormatFlags values.</summary>
        public static void DrawText(Graphics g, string text, ref Rectangle rect, Font font, Color color, int flags)
        {
            TextRenderer.DrawText(g, text ?? "", font, rect, color, (TextFormatFlags)flags);
        }
    }
}
