/*
 * Custom drawing for category rows of the property grid, used by PrpProtocolOperations, where
 * every log line is a root category. The label is drawn as wrapping, vertically centred text, and
 * the background is a flat selection colour or a light gradient. Only the part of the row that
 * lies inside the current clip area is filled.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using VisualHint.SmartPropertyGrid;
using WinForms = System.Windows.Forms;


namespace calravia.common.Grids.PropertyGrids
{
    public class ProtocolDrawManager : LightColorDrawManager
    {
        public ProtocolDrawManager()
        {
        }
        private bool _useBoldFontForCategories = false;

        
        /// <summary>
        /// Writes the property's DisplayName into labelRect; WordBreak lets a label wrap onto the
        /// extra height given by a HeightMultiplier of 2 or 3, and EndEllipsis cuts whatever still
        /// does not fit.
        /// </summary>
        public override  void DrawCategoryLabelText( Graphics graphics, Rectangle rect, Rectangle labelRect, Color textColor, PropertyEnumerator enumSelf ) 
		{
			{
				WinForms.TextFormatFlags format = 
					WinForms.TextFormatFlags.Left 
					| WinForms.TextFormatFlags.WordBreak 
					| WinForms.TextFormatFlags.EndEllipsis 
					| WinForms.TextFormatFlags.GlyphOverhangPadding 
					| WinForms.TextFormatFlags.NoPrefix 
					| WinForms.TextFormatFlags.VerticalCenter;

				// With the flag left false, the grid's own font is used as is.
				Font font = _useBoldFontForCategories ? new Font ( this.Grid.Font, FontStyle.Bold ) : this.Grid.Font;
                Win32Calls.DrawText(graphics, enumSelf.Property.DisplayName, ref labelRect, font, textColor, (int)format);
				
            }
		}


        /// <summary>
        /// The base background is painted first, then overpainted here, so the colour chosen below
        /// is what shows.
        /// </summary>
        public override void DrawCategoryLabelBackground(Graphics graphics, Rectangle rect, PropertyEnumerator enumSelf ) 
		{
            Brush back = null;
            try
            {
                base.DrawCategoryLabelBackground(graphics, rect, enumSelf);

                // Limits the fill to the visible part of the row; for example a 300x20 row with
                // only its top 8 pixels inside the clip is filled as 300x8.
                Rectangle r = Rectangle.Intersect(rect, Rectangle.Round(graphics.ClipBounds));

                // Nothing of the row is visible, so no brush is created.
                if ((r.Width == 0) || (r.Height == 0))
                    return;

                if (r.Height == 0)
                    r.Height = 1;

                // The selection colour is used only while the grid has focus or an in-place
                // control is active; otherwise a selected row looks like any other.
                if (enumSelf.Property.Selected)
                {
                    if (this.Grid.GridContainsFocus || enumSelf.Property.InPlaceCtrlInAction != null)
                    {
                        back = new SolidBrush(this.Grid.SelectedBackColor);
                    }

                    else
                        back = new LinearGradientBrush(r, Color.WhiteSmoke, Color.Gainsboro, LinearGradientMode.BackwardDiagonal);
                }

                else
                    back = new LinearGradientBrush(r, Color.WhiteSmoke, Color.Gainsboro, LinearGradientMode.BackwardDiagonal);

                graphics.FillRectangle(back, r);
                back.Dispose();
            }
            catch
            {
                //eccezione per il clickando su un elemento ma trascinandolo su child
            }
            finally { if (back != null) back.Dispose(); }
            
		}
    }
}
