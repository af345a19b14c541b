// Stands in for DevComponents.DotNetBar.Rendering as BTThemeParser uses it: a global Office 2007 renderer whose colour table holds values.
namespace DevComponents.DotNetBar.Rendering
{
    /// <summary>The colour schemes a theme may name by number.</summary>
    public enum eOffice2007ColorScheme
    {
        Blue = 0,
        Black = 1,
        Silver = 2,
        VistaGlass = 3,
    }

    public abstract class BaseRenderer
    {
    }

    public static class GlobalManager
    {
        /// <summary>An Office 2007 renderer by default, so the theme's colour table is taken and kept.</summary>
        public static BaseRenderer Renderer { get; set; } = new Office2007Renderer();
    }

    public class Office2007Renderer : BaseRenderer
    {
        public Office2007ColorTable ColorTable { get; set; } = new Office2007ColorTable(eOffice2007ColorScheme.Blue);
    }

    public class Office2007ColorTable
    {
        public Office2007ColorTable(eOffice2007ColorScheme scheme)
        {
            Form = new Office2007FormColorTable(scheme);
        }

        public Office2007FormColorTable Form { get; set; }
    }

    /// <summary>The form part of a colour table: only remembers the scheme it was made for.</summary>
    public class Office2007FormColorTable
    {
        public Office2007FormColorTable(eOffice2007ColorScheme scheme)
        {
            Scheme = scheme;
        }

        public eOffice2007ColorScheme Scheme { get; }
    }
}
