namespace calravia.TiLocalDisplay.Properties
{
    /// <summary>
    /// Strongly typed access to the program's own resources (Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("calravia.TiLocalDisplay.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap clock
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("clock"))); }
        }
    }
}
