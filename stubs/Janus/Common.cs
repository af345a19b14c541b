// Stand-in for the Janus UI library (Janus.Windows.Common), written from the project's callers; not the vendor's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace Janus.Windows.Common
{
    // The only VisualStyle / Office2007ColorScheme among the namespaces FilterEditor.cs imports
    // (Janus.Data, UI.Dock, UI.CommandBars, Common, EditControls).
    public enum VisualStyle { Standard, Office2003, VS2005, Office2007, Office2010 }

    public enum Office2007ColorScheme { Default, Blue, Silver, Black, Custom }

    public interface ISupportVisualStyles
    {
        string ColorScheme { get; set; }
        VisualStyleManager VisualStyleManager { get; set; }
    }

    public class ColorSchemeChangedEventArgs : EventArgs
    {
        public ColorSchemeChangedEventArgs(JanusColorScheme colorScheme) { ColorScheme = colorScheme; }
        public JanusColorScheme ColorScheme { get; private set; }
    }

    public delegate void ColorSchemeChangedEventHandler(object sender, ColorSchemeChangedEventArgs e);

    /// <summary>A named set of appearance settings, looked up by name in a <see cref="VisualStyleManager"/>.</summary>
    public class JanusColorScheme : Component
    {
        private VisualStyle _visualStyle = VisualStyle.VS2005;
        private Office2007ColorScheme _office2007ColorScheme = Office2007ColorScheme.Default;
        private Color _office2007CustomColor = Color.Empty;
        private bool _useThemes = true;
        private Color _controlColor = SystemColors.Control;
        private Color _controlDarkColor = SystemColors.ControlDark;
        private Color _windowColor = SystemColors.Window;

        public JanusColorScheme() : this("") { }
        public JanusColorScheme(string name) { Name = name ?? ""; }

        public string Name { get; set; }

        internal event EventHandler Changed;

        private void Set<T>(ref T field, T value)
        {
            if (Equals(field, value)) return;
            field = value;
            if (Changed != null) Changed(this, EventArgs.Empty);
        }

        public VisualStyle VisualStyle { get { return _visualStyle; } set { Set(ref _visualStyle, value); } }
        public Office2007ColorScheme Office2007ColorScheme { get { return _office2007ColorScheme; } set { Set(ref _office2007ColorScheme, value); } }
        public Color Office2007CustomColor { get { return _office2007CustomColor; } set { Set(ref _office2007CustomColor, value); } }
        public bool UseThemes { get { return _useThemes; } set { Set(ref _useThemes, value); } }
        public Color ControlColor { get { return _controlColor; } set { Set(ref _controlColor, value); } }
        public Color ControlDarkColor { get { return _controlDarkColor; } set { Set(ref _controlDarkColor, value); } }
        public Color WindowColor { get { return _windowColor; } set { Set(ref _windowColor, value); } }
    }

    public class JanusColorSchemeCollection : IEnumerable
    {
        private readonly List<JanusColorScheme> _list = new List<JanusColorScheme>();
        private readonly VisualStyleManager _owner;

        internal JanusColorSchemeCollection(VisualStyleManager owner) { _owner = owner; }

        public int Count { get { return _list.Count; } }
        public JanusColorScheme this[int index] { get { return _list[index]; } }

        /// <summary>The scheme with that name (case-insensitive), or null.</summary>
        public JanusColorScheme this[string name]
        {
            get
            {
                if (name == null) return null;
                foreach (JanusColorScheme s in _list)
                    if (string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)) return s;
                return null;
            }
        }

        public void Add(JanusColorScheme scheme)
        {
            if (scheme == null) throw new ArgumentNullException("scheme");
            if (_list.Contains(scheme)) return;
            _list.Add(scheme);
            scheme.Changed += _owner.SchemeChanged;
        }

        public void Remove(JanusColorScheme scheme)
        {
            if (scheme != null && _list.Remove(scheme)) scheme.Changed -= _owner.SchemeChanged;
        }

        public bool Contains(JanusColorScheme scheme) { return _list.Contains(scheme); }

        public IEnumerator GetEnumerator() { return _list.GetEnumerator(); }
    }

    /// <summary>Holds color schemes and the controls that use them; tells them when a scheme changes.</summary>
    public class VisualStyleManager : Component
    {
        private static Office2007ColorScheme _defaultOffice2007ColorScheme = Office2007ColorScheme.Blue;
        private readonly JanusColorSchemeCollection _schemes;
        private readonly List<ISupportVisualStyles> _controls = new List<ISupportVisualStyles>();

        public VisualStyleManager() { _schemes = new JanusColorSchemeCollection(this); }

        public JanusColorSchemeCollection ColorSchemes { get { return _schemes; } }

        /// <summary>The scheme given to controls added with useDefaultScheme; null means the first scheme.</summary>
        public string DefaultColorScheme { get; set; }

        public event ColorSchemeChangedEventHandler ColorSchemeChanged;

        /// <summary>Raised when <see cref="DefaultOffice2007ColorScheme"/> changes.</summary>
        public static event EventHandler Office2007DefaultChanged;

        /// <summary>The Office 2007 scheme used by controls whose own scheme is Default.</summary>
        public static Office2007ColorScheme DefaultOffice2007ColorScheme
        {
            get { return _defaultOffice2007ColorScheme; }
            set
            {
                if (_defaultOffice2007ColorScheme == value) return;
                _defaultOffice2007ColorScheme = value;
                EventHandler h = Office2007DefaultChanged;
                if (h != null) h(null, EventArgs.Empty);
            }
        }

        /// <summary>Registers a control; with useDefaultScheme it is given the default scheme's name.</summary>
        public void AddControl(ISupportVisualStyles control, bool useDefaultScheme)
        {
            // Only the scheme's name reaches the control here, and no colors or style settings are
            // applied, whereas the library's manager applies the scheme's settings to the controls
            // it holds.
            if (control == null) throw new ArgumentNullException("control");
            if (!_controls.Contains(control)) _controls.Add(control);
            if (useDefaultScheme)
            {
                string name = DefaultColorScheme;
                if (string.IsNullOrEmpty(name) && _schemes.Count > 0) name = _schemes[0].Name;
                if (name != null && control.ColorScheme != name) control.ColorScheme = name;
            }
        }

        internal void SchemeChanged(object sender, EventArgs e)
        {
            // Only raises ColorSchemeChanged, and the registered controls are left as they are,
            // unlike the library, which updates the controls that use the changed scheme.
            OnColorSchemeChanged(new ColorSchemeChangedEventArgs((JanusColorScheme)sender));
        }

        protected virtual void OnColorSchemeChanged(ColorSchemeChangedEventArgs e)
        {
            ColorSchemeChangedEventHandler h = ColorSchemeChanged;
            if (h != null) h(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _controls.Clear();
            base.Dispose(disposing);
        }
    }

    public class Office2007ControlRenderer
    {
        public Office2007ControlRenderer(Color borderColor, Color backColor)
        {
            BorderColor = borderColor;
            BackColor = backColor;
        }
        public Color BorderColor { get; private set; }
        public Color BackColor { get; private set; }
    }

    public static class Office2007SchemeInformation
    {
        /// <summary>Colors of an Office 2007 scheme; Default follows VisualStyleManager.DefaultOffice2007ColorScheme.</summary>
        public static Office2007ControlRenderer GetControlRenderer(Office2007ColorScheme scheme, Color customColor)
        {
            if (scheme == Office2007ColorScheme.Default)
                scheme = VisualStyleManager.DefaultOffice2007ColorScheme;
            // Gives just a border and a back color for each scheme, while the library's scheme
            // information carries many more colors, and the default branch serves Blue as well as
            // any other value.
            switch (scheme)
            {
                case Office2007ColorScheme.Silver:
                    return new Office2007ControlRenderer(Color.FromArgb(111, 112, 116), Color.FromArgb(227, 230, 234));
                case Office2007ColorScheme.Black:
                    return new Office2007ControlRenderer(Color.FromArgb(76, 83, 92), Color.FromArgb(200, 204, 208));
                case Office2007ColorScheme.Custom:
                    if (customColor.IsEmpty || customColor.A == 0) goto default;
                    return new Office2007ControlRenderer(
                        Color.FromArgb(customColor.R * 3 / 5, customColor.G * 3 / 5, customColor.B * 3 / 5),
                        Color.FromArgb((customColor.R + 3 * 255) / 4, (customColor.G + 3 * 255) / 4, (customColor.B + 3 * 255) / 4));
                default:
                    return new Office2007ControlRenderer(Color.FromArgb(101, 147, 207), Color.FromArgb(214, 229, 245));
            }
        }
    }
}
