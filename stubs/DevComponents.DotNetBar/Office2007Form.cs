// Stands in for DevComponents.DotNetBar's Office2007Form: the base of LanguageChooser and ProtocolOperations, a plain working Form.
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>A plain Form; the glass setting is only kept.</summary>
    public class Office2007Form : Form
    {
        /// <summary>Set false by LanguageChooser's designer; no glass is drawn here.</summary>
        public bool EnableGlass { get; set; } = true;
    }

    /// <summary>BTThemeParser calls it after copying the form colour table into the global renderer.</summary>
    public static class RibbonPredefinedColorSchemes
    {
        public static void ApplyOffice2007ColorTable(Control control)
        {
            // No Office look is drawn here: the control is only repainted.
            control?.Invalidate(true);
        }
    }
}
