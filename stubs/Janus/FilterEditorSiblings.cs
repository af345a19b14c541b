// Stand-in for the Janus UI library (the FilterEditor's helper types), written from the project's callers; not the vendor's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.FilterEditor
{
    /// <summary>The built-in captions and tooltips of the filter editor.</summary>
    public enum BuiltInText { NegationText, AssertTooltip, NegateTooltip, AddCondition }

    /// <summary>
    /// The editor's built-in texts: defaults that can be overridden one by one. The overrides
    /// travel as one string (<see cref="GetData"/>/<see cref="SetData"/>), one "Name=text" per line.
    /// </summary>
    public class BuiltInTextList
    {
        private static readonly Dictionary<BuiltInText, string> Defaults = new Dictionary<BuiltInText, string>
        {
            { BuiltInText.NegationText, "Not" },
            { BuiltInText.AssertTooltip, "Click to remove the negation" },
            { BuiltInText.NegateTooltip, "Click to negate the condition" },
            { BuiltInText.AddCondition, "Add condition" },
        };

        private readonly Dictionary<BuiltInText, string> _overrides = new Dictionary<BuiltInText, string>();
        private readonly Control _owner;

        /// <param name="owner">The FilterEditor; it is repainted when a text changes.</param>
        public BuiltInTextList(Control owner) { _owner = owner; }

        public string this[BuiltInText text]
        {
            get
            {
                string s;
                if (_overrides.TryGetValue(text, out s)) return s;
                return Defaults.TryGetValue(text, out s) ? s : text.ToString();
            }
            set
            {
                string def;
                Defaults.TryGetValue(text, out def);
                if (value == null || value == def) _overrides.Remove(text);
                else _overrides[text] = value;
                if (_owner != null) _owner.Invalidate(true);
            }
        }

        /// <summary>The overridden texts, one "Name=text" per line ('\', CR and LF escaped).</summary>
        public string GetData()
        {
            StringBuilder sb = new StringBuilder();
            foreach (BuiltInText key in Enum.GetValues(typeof(BuiltInText)))
            {
                string s;
                if (!_overrides.TryGetValue(key, out s)) continue;
                sb.Append(key).Append('=')
                  .Append(s.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n")).Append('\n');
            }
            return sb.ToString();
        }

        /// <summary>Replaces all overrides with those in <paramref name="data"/> (as made by <see cref="GetData"/>).</summary>
        public void SetData(string data)
        {
            _overrides.Clear();
            if (!string.IsNullOrEmpty(data))
            {
                foreach (string line in data.Split('\n'))
                {
                    int eq = line.IndexOf('=');
                    if (eq <= 0) continue;
                    BuiltInText key;
                    if (!Enum.TryParse(line.Substring(0, eq).Trim(), out key)) continue;
                    _overrides[key] = Unescape(line.Substring(eq + 1));
                }
            }
            if (_owner != null) _owner.Invalidate(true);
        }

        /// <summary>True when some text differs from its default.</summary>
        public bool ShouldSerialize() { return _overrides.Count > 0; }

        /// <summary>Back to the default texts.</summary>
        public void Reset()
        {
            _overrides.Clear();
            if (_owner != null) _owner.Invalidate(true);
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else if (c != '\r') sb.Append(c);
            }
            return sb.ToString();
        }
    }

    /// <summary>Arguments of FilterEditor.FetchFieldValues: handlers fill <see cref="Values"/> for the condition's field.</summary>
    public class FetchFieldValuesEventArgs : EventArgs
    {
        private readonly ArrayList _values = new ArrayList();

        public FetchFieldValuesEventArgs(IJanusCondition condition) { Condition = condition; }

        public IJanusCondition Condition { get; private set; }
        public ArrayList Values { get { return _values; } }
    }

    /// <summary>Orders <see cref="UICommand"/>s of a field list by caption (culture-aware, ignoring case).</summary>
    public class FieldListSorter : IComparer
    {
        public int Compare(object x, object y)
        {
            return string.Compare(Caption(x), Caption(y), StringComparison.CurrentCultureIgnoreCase);
        }

        private static string Caption(object o)
        {
            UICommand c = o as UICommand;
            return c != null ? c.Text ?? "" : o != null ? o.ToString() : "";
        }
    }

    /// <summary>A table layout panel that lets its parent show through.</summary>
    public class TransparentTableLayoutPanel : TableLayoutPanel
    {
        public TransparentTableLayoutPanel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
        }
    }

    /// <summary>Named by FilterEditor's [Designer] attribute; no design-time behaviour here.</summary>
    public class FilterEditorDesigner
    {
    }
}
