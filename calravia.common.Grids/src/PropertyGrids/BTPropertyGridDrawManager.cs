/*
 * Paints the label background of grid categories with a vertical two-colour gradient, and every
 * colour can be set as a property with a default of its own. The colour pair is chosen from three
 * things: the row's depth, whether it is enabled and, for sub categories only, the KO status held
 * in its BTPropertyTag.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using VisualHint.SmartPropertyGrid;

namespace calravia.common.Grids.PropertyGrids
{
    /// <summary>
    /// Draw manager of the BT grids: BTThemeParser sets its colours by name from the theme.
    /// Categories and sub categories are painted with their gradient, the disabled ones with the
    /// disable gradient.
    /// </summary>
    public class BTPropertyGridDrawManager : LightColorDrawManager
    {
        /// <summary>
        /// The colours come in Begin and End pairs, which are the two ends of one gradient, as the
        /// category pairs show below. The light defaults make a grid usable before any theme sets
        /// them.
        /// </summary>
        public Color LeftColumnBackground { get; set; } = Color.WhiteSmoke;
        public Color PropertyLabelBackgroundBegin { get; set; } = Color.White;
        public Color PropertyLabelBackgroundEnd { get; set; } = Color.WhiteSmoke;
        public Color PropertyLabelBackgroundKOBegin { get; set; } = Color.MistyRose;
        public Color PropertyLabelBackgroundKOEnd { get; set; } = Color.LightCoral;
        public Color PropertyLabelBackgroundNotEnableBegin { get; set; } = Color.Gainsboro;
        public Color PropertyLabelBackgroundNotEnabledEnd { get; set; } = Color.Silver;
        public Color PropertyLabelBackgroundSPSelected { get; set; } = Color.LightSteelBlue;
        public Color PropertyLabelBackgroundSPNOTSelectedBegin { get; set; } = Color.AliceBlue;
        public Color PropertyLabelBackgroundSPNOTSelectedEnd { get; set; } = Color.LightBlue;
        public Color PropertyValueBackground { get; set; } = Color.White;
        public Color PropertyValueBackgroundDisableBegin { get; set; } = Color.Gainsboro;
        public Color PropertyValueBackgroundDisableEnd { get; set; } = Color.Silver;
        public Color CategoryLabelBackgroundBegin { get; set; } = Color.WhiteSmoke;
        public Color CategoryLabelBackgroundEnd { get; set; } = Color.Gainsboro;
        public Color CategoryLabelBackgroundDisableBegin { get; set; } = Color.Gainsboro;
        public Color CategoryLabelBackgroundDisableEnd { get; set; } = Color.DarkGray;
        public Color SubCategoryLabelBackgroundBegin { get; set; } = Color.White;
        public Color SubCategoryLabelBackgroundEnd { get; set; } = Color.WhiteSmoke;
        public Color SubCategoryLabelBackgroundKOBegin { get; set; } = Color.MistyRose;
        public Color SubCategoryLabelBackgroundKOEnd { get; set; } = Color.LightCoral;
        public Color SubCategoryLabelBackgroundDisableBegin { get; set; } = Color.Gainsboro;
        public Color SubCategoryLabelBackgroundDisableEnd { get; set; } = Color.Silver;
        public Color CommentsBackgroundBegin { get; set; } = Color.White;
        public Color CommentsBackgroundEnd { get; set; } = Color.WhiteSmoke;

        /// <summary>
        /// This override paints only the background of category labels, and every other part of the
        /// grid is left to the base draw manager.
        /// </summary>
        public override void DrawCategoryLabelBackground(Graphics graphics, Rectangle rect, PropertyEnumerator enumSelf)
        {
            // A LinearGradientBrush cannot be built on a rectangle of zero width or height, and
            // such a row has nothing to paint, so the method returns first.
            if ((rect.Width <= 0) || (rect.Height <= 0))
                return;

            // Depth 0 is a top-level category, and any deeper category takes the sub category
            // colours.
            bool sub = enumSelf.Depth > 0;
            Color begin, end;
            // Disabled wins over KO, so a disabled sub category whose tag is KO still gets the
            // disable pair.
            if (!enumSelf.Property.Enabled)
            {
                begin = sub ? SubCategoryLabelBackgroundDisableBegin : CategoryLabelBackgroundDisableBegin;
                end = sub ? SubCategoryLabelBackgroundDisableEnd : CategoryLabelBackgroundDisableEnd;
            }
            else if (sub && (enumSelf.Property.Tag as BTPropertyTag)?.PrpStatus == PropertyStatusTags.KO)
            {
                // KO colours apply only to sub categories, so a top-level category with a KO tag
                // keeps its normal pair.
                begin = SubCategoryLabelBackgroundKOBegin;
                end = SubCategoryLabelBackgroundKOEnd;
            }
            else
            {
                // This branch is reached by enabled rows that are top-level or not KO. That
                // includes rows whose Tag is null or not a BTPropertyTag, because the as cast then
                // gives null and the status test fails.
                begin = sub ? SubCategoryLabelBackgroundBegin : CategoryLabelBackgroundBegin;
                end = sub ? SubCategoryLabelBackgroundEnd : CategoryLabelBackgroundEnd;
            }

            // Vertical mode puts begin at the top edge and end at the bottom edge, and the using
            // block disposes the brush after each paint.
            using (Brush back = new LinearGradientBrush(rect, begin, end, LinearGradientMode.Vertical))
                graphics.FillRectangle(back, rect);
        }
    }
}
