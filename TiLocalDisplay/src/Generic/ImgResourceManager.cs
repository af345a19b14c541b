/*
 * Loads images by name from an assembly's embedded resources, returning the object as a Bitmap, or
 * null when the lookup or the cast throws.
 */
using System.Resources;
using System.Drawing;
using System.Reflection;

namespace calravia.TiLocalDisplay.Generic
{
    public class ImgResourceManager : ResourceManager
    {
        public Bitmap GetBitmap(string name)
        {
            try
            {
                return (Bitmap)base.GetObject(name);
            }
            catch
            {
                return null;
            }
        }

        public ImgResourceManager(string baseName, Assembly assembly)
            : base(baseName,assembly)
        { }
    }
}
