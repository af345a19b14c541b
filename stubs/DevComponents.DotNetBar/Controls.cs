// Stands in for DevComponents.DotNetBar.Controls.ReflectionImage: the central logo control BTThemeParser gives an Image by reflection.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>Draws its image stretched over the client area; no reflection effect.</summary>
    public class ReflectionImage : Control
    {
        private Image _image;

        public ReflectionImage()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
        }

        public Image Image
        {
            get { return _image; }
            set { _image = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_image != null)
            {
                e.Graphics.DrawImage(_image, ClientRectangle);
            }
        }
    }
}
