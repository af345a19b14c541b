// Stand-in for VisualHint SmartPropertyGrid, written from the project's callers; not the vendor's code.
//
// The data side of the grid: rows (Property), their bound values (PropertyValue), the cursor type
// (PropertyEnumerator), feels, looks, validators, the attributes read from the bound CLR
// properties, the event argument classes and the public enums.

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

namespace VisualHint.SmartPropertyGrid
{
    /// <summary>
    /// One row of the grid: a root category, a subcategory or a property bound to a CLR property.
    /// Categories have no Value (null).
    /// </summary>
    public class Property
    {
        internal PropertyGrid Grid;          // null once the row is removed from its grid
        internal Property ParentRow;
        internal readonly List<Property> ChildRows = new List<Property>();
        internal bool OwnEnabled = true;     // the flag set by EnableProperty
        internal bool NotifiedEnabled = true; // the last state reported through OnPropertyEnabled
        internal bool ManuallyDisabled;      // shows a check box that lets the user enable the row
        internal bool IsExpanded = true;
        internal bool IsVisible = true;
        internal readonly string MemberName;

        internal Property(PropertyGrid grid, int id, string label, string memberName, string comment)
        {
            Grid = grid;
            Id = id;
            DisplayName = label;
            MemberName = memberName;
            Comment = comment;
        }

        public int Id { get; private set; }

        /// <summary>The label shown in the row.</summary>
        public string DisplayName { get; set; }

        /// <summary>The bound CLR property name, or the label for categories.</summary>
        public string Name { get { return MemberName ?? DisplayName; } }

        public string Comment { get; set; }

        public object Tag { get; set; }

        /// <summary>Null for categories.</summary>
        public PropertyValue Value { get; internal set; }

        public PropertyFeel Feel { get; set; }

        public Color ForeColor { get; set; }

        public int HeightMultiplier { get; set; } = 1;

        public int ImageIndex { get; set; } = -1;

        /// <summary>Enabled only if the row itself and all its ancestors are enabled.</summary>
        public bool Enabled
        {
            get { return OwnEnabled && (ParentRow == null || ParentRow.Enabled); }
        }

        public bool Expanded { get { return IsExpanded; } }

        public bool Visible { get { return IsVisible; } }

        public bool Selected { get { return Grid != null && Grid.SelectedRow == this; } }

        /// <summary>The in-place control while it edits this row, otherwise null.</summary>
        public Control InPlaceCtrlInAction
        {
            get { return Grid != null && Grid.InPlaceRow == this ? Grid.InPlaceControl : null; }
        }

        internal int Depth
        {
            get { int d = 0; for (Property p = ParentRow; p != null; p = p.ParentRow) d++; return d; }
        }

        internal bool IsCategory { get { return Value == null; } }
    }

    /// <summary>
    /// The value of a property row, read from and written to the CLR property it is bound to.
    /// </summary>
    public class PropertyValue
    {
        internal readonly object Container;
        internal readonly PropertyInfo Info;
        internal PropertyValidatorBase Validator;

        internal PropertyValue(object container, PropertyInfo info)
        {
            Container = container;
            Info = info;
            ReadOnly = info == null || !info.CanWrite;
        }

        internal Type ValueType { get { return Info != null ? Info.PropertyType : typeof(string); } }

        internal object GetValue()
        {
            return Info != null && Container != null ? Info.GetValue(Container, null) : null;
        }

        /// <summary>The value as text, formatted by the look when there is one.</summary>
        public string DisplayString
        {
            get { return Look != null ? Look.Format(GetValue()) : DisplayStringWithoutLook; }
        }

        public string DisplayStringWithoutLook
        {
            get { return Convert.ToString(GetValue(), CultureInfo.CurrentCulture) ?? ""; }
        }

        /// <summary>Writes the bound CLR property (converting the value when needed); raises no event.</summary>
        public void SetValue(object value)
        {
            Info.SetValue(Container, ConvertTo(value, ValueType), null);
        }

        public Color BackColor { get; set; }

        public bool ReadOnly { get; set; }

        public ImageList ImageList { get; set; }

        public Size ImageSize { get; set; } = new Size(16, 16);

        public PropertyLook Look { get; set; }

        internal static object ConvertTo(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            if (type == typeof(string))
                return Convert.ToString(value, CultureInfo.CurrentCulture);
            if (value is string s)
            {
                TypeConverter conv = TypeDescriptor.GetConverter(type);
                return conv.ConvertFromString(null, CultureInfo.CurrentCulture, s.Trim());
            }
            if (type.IsEnum)
                return Enum.ToObject(type, value);
            return Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
        }
    }

    /// <summary>
    /// A cursor on a row. MoveNext goes to the next sibling; past the last one the cursor is at the
    /// end and its Property is null.
    /// </summary>
    public class PropertyEnumerator
    {
        internal Property Row;
        private readonly Property _parentWhenEnded;

        internal PropertyEnumerator(Property row, Property parent = null)
        {
            Row = row;
            _parentWhenEnded = row != null ? row.ParentRow : parent;
        }

        public Property Property { get { return Row; } }

        /// <summary>A cursor on the first child (at the end if there is none).</summary>
        public PropertyEnumerator Children
        {
            get
            {
                if (Row == null) return new PropertyEnumerator(null);
                return new PropertyEnumerator(Row.ChildRows.Count > 0 ? Row.ChildRows[0] : null, Row);
            }
        }

        public PropertyEnumerator Parent
        {
            get { return new PropertyEnumerator(Row != null ? Row.ParentRow : _parentWhenEnded); }
        }

        /// <summary>0 for root categories.</summary>
        public int Depth { get { return Row != null ? Row.Depth : 0; } }

        public bool MoveNext()
        {
            if (Row == null) return false;
            List<Property> siblings = Row.ParentRow != null ? Row.ParentRow.ChildRows
                : Row.Grid != null ? Row.Grid.RootRows : null;
            int i = siblings != null ? siblings.IndexOf(Row) : -1;
            if (i >= 0 && i + 1 < siblings.Count)
            {
                Row = siblings[i + 1];
                return true;
            }
            Row = null;
            return false;
        }
    }

    /// <summary>An editing behaviour ("list", "edit", "trackbar", "maskededit", "datetime"); one instance per name.</summary>
    public class PropertyFeel
    {
        private static readonly Dictionary<string, PropertyFeel> Registered = new Dictionary<string, PropertyFeel>(StringComparer.OrdinalIgnoreCase);

        internal readonly string Name;

        private PropertyFeel(string name) { Name = name; }

        internal static PropertyFeel Get(string name)
        {
            if (name == null) return null;
            lock (Registered)
            {
                PropertyFeel feel;
                if (!Registered.TryGetValue(name, out feel))
                    Registered[name] = feel = new PropertyFeel(name.ToLowerInvariant());
                return feel;
            }
        }

        public override string ToString() { return Name; }
    }

    /// <summary>Formats a value for display.</summary>
    public abstract class PropertyLook
    {
        internal virtual string Format(object value)
        {
            return Convert.ToString(value, CultureInfo.CurrentCulture) ?? "";
        }
    }

    public class PropertyDateTimeLook : PropertyLook
    {
        public string CustomFormat { get; set; }

        internal override string Format(object value)
        {
            if (value is DateTime dt)
                return string.IsNullOrEmpty(CustomFormat) ? dt.ToString(CultureInfo.CurrentCulture) : dt.ToString(CustomFormat, CultureInfo.CurrentCulture);
            return base.Format(value);
        }
    }

    public class PropertyMaskedEditLook : PropertyLook
    {
        internal readonly string Mask;
        internal readonly char PromptChar;

        public PropertyMaskedEditLook(string mask, char promptChar)
        {
            Mask = mask;
            PromptChar = promptChar;
        }
    }

    /// <summary>Checks a value before it is written to the bound property.</summary>
    public abstract class PropertyValidatorBase
    {
        internal abstract ValueValidationResult Validate(object value, out string message);
    }

    /// <summary>Accepts values between a minimum and a maximum, both included.</summary>
    public class PropertyValidatorMinMax : PropertyValidatorBase
    {
        internal readonly object Min;
        internal readonly object Max;

        public PropertyValidatorMinMax(object min, object max)
        {
            Min = min;
            Max = max;
        }

        internal override ValueValidationResult Validate(object value, out string message)
        {
            message = null;
            double v;
            try { v = Convert.ToDouble(value, CultureInfo.CurrentCulture); }
            catch (Exception)
            {
                message = "The value is not valid.";
                return ValueValidationResult.NotValidValue;
            }
            if (v < Convert.ToDouble(Min, CultureInfo.InvariantCulture) || v > Convert.ToDouble(Max, CultureInfo.InvariantCulture))
            {
                message = string.Format(CultureInfo.CurrentCulture, "The value must be between {0} and {1}.", Min, Max);
                return ValueValidationResult.OutOfRange;
            }
            return ValueValidationResult.Validated;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyLookAttribute : Attribute
    {
        internal readonly Type LookType;
        public PropertyLookAttribute(Type lookType) { LookType = lookType; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyFeelAttribute : Attribute
    {
        internal readonly string FeelName;
        public PropertyFeelAttribute(string feelName) { FeelName = feelName; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyValidatorAttribute : Attribute
    {
        internal readonly Type ValidatorType;
        internal readonly object[] Args;

        public PropertyValidatorAttribute(Type validatorType, params object[] args)
        {
            ValidatorType = validatorType;
            Args = args ?? new object[0];
        }
    }

    /// <summary>
    /// Outcome of a validation. The values are chosen so that the mask 28 used by the project
    /// means NotValidValue | OutOfRange | SetToMaxValue.
    /// </summary>
    [Flags]
    public enum ValueValidationResult
    {
        Validated = 0,
        NotValidValue = 4,
        OutOfRange = 8,
        SetToMaxValue = 16,
        SetToMinValue = 32
    }

    public class PropertyEventArgs : EventArgs
    {
        public PropertyEventArgs(PropertyEnumerator propEnum) { PropertyEnum = propEnum; }
        public PropertyEnumerator PropertyEnum { get; private set; }
    }

    public class PropertyChangedEventArgs : PropertyEventArgs
    {
        public PropertyChangedEventArgs(PropertyEnumerator propEnum) : base(propEnum) { }
    }

    public class PropertySelectedEventArgs : PropertyEventArgs
    {
        public PropertySelectedEventArgs(PropertyEnumerator propEnum) : base(propEnum) { }
    }

    public class PropertyExpandedEventArgs : PropertyEventArgs
    {
        public PropertyExpandedEventArgs(PropertyEnumerator propEnum) : base(propEnum) { }
    }

    public class PropertyEnabledEventArgs : PropertyEventArgs
    {
        public PropertyEnabledEventArgs(PropertyEnumerator propEnum) : base(propEnum) { }
    }

    /// <summary>The handler fills DisplayedValues with the entries of a list row.</summary>
    public class DisplayedValuesNeededEventArgs : PropertyEventArgs
    {
        public DisplayedValuesNeededEventArgs(PropertyEnumerator propEnum) : base(propEnum) { }
        public object[] DisplayedValues { get; set; }
    }

    public class ValueValidationEventArgs : PropertyEventArgs
    {
        public ValueValidationEventArgs(PropertyEnumerator propEnum, ValueValidationResult result, string message)
            : base(propEnum)
        {
            ValueValidationResult = result;
            Message = message;
        }

        public ValueValidationResult ValueValidationResult { get; private set; }
        public string Message { get; private set; }
    }

    public class InPlaceCtrlVisibleEventArgs : PropertyEventArgs
    {
        public InPlaceCtrlVisibleEventArgs(PropertyEnumerator propEnum, Control inPlaceCtrl) : base(propEnum)
        {
            InPlaceCtrl = inPlaceCtrl;
        }

        public Control InPlaceCtrl { get; private set; }
    }
}
