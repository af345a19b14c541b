// Stand-in for the Janus UI library (Janus.Data), written from the project's callers; not the vendor's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace Janus.Data
{
    /// <summary>How a field is compared with the condition's value(s).</summary>
    public enum ConditionOperator
    {
        Equal, NotEqual, GreaterThan, GreaterThanOrEqualTo, LessThan, LessThanOrEqualTo,
        Contains, NotContains, BeginsWith, EndsWith, Between, NotBetween,
        IsEmpty, NotIsEmpty, IsNull, NotIsNull
    }

    /// <summary>The condition operators an editor offers; one flag per <see cref="ConditionOperator"/>.</summary>
    [Flags]
    public enum AvailableConditionOperators
    {
        None = 0,
        Equal = 1 << 0, NotEqual = 1 << 1, GreaterThan = 1 << 2, GreaterThanOrEqualTo = 1 << 3,
        LessThan = 1 << 4, LessThanOrEqualTo = 1 << 5, Contains = 1 << 6, NotContains = 1 << 7,
        BeginsWith = 1 << 8, EndsWith = 1 << 9, Between = 1 << 10, NotBetween = 1 << 11,
        IsEmpty = 1 << 12, NotIsEmpty = 1 << 13, IsNull = 1 << 14, NotIsNull = 1 << 15,
        /// <summary>The positive forms; their negations are reached with the negation button.</summary>
        Default = Equal | NotEqual | GreaterThan | GreaterThanOrEqualTo | LessThan | LessThanOrEqualTo
                  | Contains | BeginsWith | EndsWith | Between | IsEmpty | IsNull,
        All = (1 << 16) - 1
    }

    /// <summary>How a condition joins the sibling before it.</summary>
    public enum LogicalOperator { And, Or }

    [Flags]
    public enum AvailableLogicalOperators { None = 0, And = 1, Or = 2, AndNot = 4, OrNot = 8 }

    public enum FilterEditType { Default, NoFilter, TextBox, Combo, DropDownList, CheckBox, Calendar }

    /// <summary>Something that carries a filter condition (the condition itself answers with itself).</summary>
    public interface IFilterCondition
    {
        object FilterCondition { get; }
    }

    public interface IJanusField
    {
        string Key { get; }
        string DataMember { get; }
        string DisplayName { get; }
        FilterEditType FilterEditType { get; }
        FilterEditType DefaultFilterEditType { get; }
        Image GetDisplayImage();
    }

    /// <summary>
    /// A condition: a comparison of <see cref="Field"/> with one or two values, and/or a list of
    /// child conditions. Each child joins the one before it with its own <see cref="LogicalOperator"/>.
    /// </summary>
    public interface IJanusCondition
    {
        IJanusField Field { get; set; }
        ConditionOperator ConditionOperator { get; set; }
        object Value1 { get; set; }
        object Value2 { get; set; }
        bool Negation { get; set; }
        LogicalOperator LogicalOperator { get; set; }
        IList<IJanusCondition> Conditions { get; }
    }

    public interface IJanusTable
    {
        string DataMember { get; }
        string TableCaption { get; }
        IJanusTable ParentTable { get; }
        /// <summary>The table's <see cref="IJanusField"/>s.</summary>
        IEnumerable Fields { get; }
        /// <summary>The child <see cref="IJanusTable"/>s.</summary>
        ICollection ChildTables { get; }
        IFilterCondition FilterCondition { get; set; }
        IJanusCondition CreateCondition();
        event EventHandler ColumnsChanged;
        event EventHandler FilterConditionChanged;
    }

    public interface ISupportFilterEditor
    {
        IJanusTable RootTable { get; }
        IJanusCondition CreateCondition();
        event EventHandler RootTableChanged;
    }

    /// <summary>Base of the conditions: deep cloning, negation, logical operator and children.</summary>
    public abstract class JanusConditionBase : IJanusCondition, IFilterCondition, ICloneable
    {
        private List<IJanusCondition> _conditions = new List<IJanusCondition>();

        protected JanusConditionBase() { }

        protected JanusConditionBase(IJanusField field, ConditionOperator conditionOperator, object value1, object value2)
        {
            Field = field;
            ConditionOperator = conditionOperator;
            Value1 = value1;
            Value2 = value2;
        }

        public virtual IJanusField Field { get; set; }
        public virtual ConditionOperator ConditionOperator { get; set; }
        public virtual object Value1 { get; set; }
        public virtual object Value2 { get; set; }
        public virtual bool Negation { get; set; }
        public virtual LogicalOperator LogicalOperator { get; set; }
        public IList<IJanusCondition> Conditions { get { return _conditions; } }

        /// <summary>True when the condition has child conditions.</summary>
        public bool IsGroup { get { return _conditions.Count > 0; } }

        object IFilterCondition.FilterCondition { get { return this; } }

        /// <summary>A deep copy: child conditions are cloned too; field and values are shared.</summary>
        public virtual JanusConditionBase Clone()
        {
            JanusConditionBase copy = (JanusConditionBase)MemberwiseClone();
            copy._conditions = new List<IJanusCondition>(_conditions.Count);
            foreach (IJanusCondition child in _conditions)
            {
                ICloneable cloneable = child as ICloneable;
                copy._conditions.Add(cloneable != null ? (IJanusCondition)cloneable.Clone() : child);
            }
            return copy;
        }

        object ICloneable.Clone() { return Clone(); }

        public override string ToString() { return Format(this, "NOT"); }

        /// <summary>Text of a whole condition tree, e.g. <c>NOT (Name = 'x' AND Age &gt; 3)</c>.</summary>
        public static string Format(IJanusCondition condition, string negationText)
        {
            if (condition == null) return string.Empty;
            StringBuilder sb = new StringBuilder();
            if (condition.Negation) sb.Append(negationText).Append(' ');
            string own = FormatComparison(condition);
            int children = condition.Conditions != null ? condition.Conditions.Count : 0;
            if (children == 0)
                return sb.Append(own).ToString();
            bool wrap = condition.Negation || own.Length > 0 || children > 1;
            if (wrap) sb.Append('(');
            bool first = own.Length == 0;
            sb.Append(own);
            foreach (IJanusCondition child in condition.Conditions)
            {
                if (!first) sb.Append(child.LogicalOperator == LogicalOperator.Or ? " OR " : " AND ");
                string text = Format(child, negationText);
                bool childGroup = child.Conditions != null && child.Conditions.Count > 0 && !child.Negation;
                sb.Append(childGroup ? "(" + text + ")" : text);
                first = false;
            }
            if (wrap) sb.Append(')');
            return sb.ToString();
        }

        /// <summary>Text of the condition's own comparison, without negation or children.</summary>
        public static string FormatComparison(IJanusCondition condition)
        {
            if (condition == null || condition.Field == null) return string.Empty;
            IJanusField f = condition.Field;
            string name = !string.IsNullOrEmpty(f.DisplayName) ? f.DisplayName : f.Key;
            string op = GetOperatorText(condition.ConditionOperator);
            switch (condition.ConditionOperator)
            {
                case ConditionOperator.IsEmpty:
                case ConditionOperator.NotIsEmpty:
                case ConditionOperator.IsNull:
                case ConditionOperator.NotIsNull:
                    return name + " " + op;
                case ConditionOperator.Between:
                case ConditionOperator.NotBetween:
                    return name + " " + op + " " + FormatValue(condition.Value1) + " AND " + FormatValue(condition.Value2);
                default:
                    return name + " " + op + " " + FormatValue(condition.Value1);
            }
        }

        public static string GetOperatorText(ConditionOperator op)
        {
            switch (op)
            {
                case ConditionOperator.Equal: return "=";
                case ConditionOperator.NotEqual: return "<>";
                case ConditionOperator.GreaterThan: return ">";
                case ConditionOperator.GreaterThanOrEqualTo: return ">=";
                case ConditionOperator.LessThan: return "<";
                case ConditionOperator.LessThanOrEqualTo: return "<=";
                case ConditionOperator.Contains: return "CONTAINS";
                case ConditionOperator.NotContains: return "NOT CONTAINS";
                case ConditionOperator.BeginsWith: return "BEGINS WITH";
                case ConditionOperator.EndsWith: return "ENDS WITH";
                case ConditionOperator.Between: return "BETWEEN";
                case ConditionOperator.NotBetween: return "NOT BETWEEN";
                case ConditionOperator.IsEmpty: return "IS EMPTY";
                case ConditionOperator.NotIsEmpty: return "IS NOT EMPTY";
                case ConditionOperator.IsNull: return "IS NULL";
                case ConditionOperator.NotIsNull: return "IS NOT NULL";
                default: return op.ToString();
            }
        }

        private static string FormatValue(object value)
        {
            if (value == null || value is DBNull) return "NULL";
            if (value is string) return "'" + ((string)value).Replace("'", "''") + "'";
            IFormattable formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
        }
    }

    /// <summary>A plain condition for tables and sources to hand out from CreateCondition.</summary>
    public class JanusCondition : JanusConditionBase
    {
        public JanusCondition() { }
        public JanusCondition(IJanusField field, ConditionOperator conditionOperator, object value1)
            : base(field, conditionOperator, value1, null) { }
        public JanusCondition(IJanusField field, ConditionOperator conditionOperator, object value1, object value2)
            : base(field, conditionOperator, value1, value2) { }
    }

    /// <summary>A plain field: its key is also its data member; shown with no image.</summary>
    public class JanusField : IJanusField
    {
        public JanusField(string key, string displayName)
        {
            Key = key;
            DataMember = key;
            DisplayName = displayName ?? "";
            DefaultFilterEditType = FilterEditType.TextBox;
        }

        public string Key { get; private set; }
        public string DataMember { get; private set; }
        public string DisplayName { get; private set; }
        public FilterEditType FilterEditType { get; private set; }
        public FilterEditType DefaultFilterEditType { get; private set; }
        public Image GetDisplayImage() { return null; }
    }

    /// <summary>A plain table: fields, child tables and the filter condition applied to it.</summary>
    public class JanusTable : IJanusTable
    {
        private readonly List<IJanusField> _fields;
        private readonly List<IJanusTable> _childTables = new List<IJanusTable>();
        private IFilterCondition _filterCondition;

        public JanusTable(string dataMember, string tableCaption, params IJanusField[] fields)
        {
            DataMember = dataMember;
            TableCaption = tableCaption;
            _fields = new List<IJanusField>(fields);
        }

        public string DataMember { get; private set; }
        public string TableCaption { get; private set; }
        public IJanusTable ParentTable { get; private set; }
        public IEnumerable Fields { get { return _fields; } }
        public ICollection ChildTables { get { return _childTables; } }

        public void AddChildTable(JanusTable table)
        {
            table.ParentTable = this;
            _childTables.Add(table);
        }

        /// <summary>Setting another condition raises <see cref="FilterConditionChanged"/>.</summary>
        public IFilterCondition FilterCondition
        {
            get { return _filterCondition; }
            set
            {
                if (_filterCondition == value) return;
                _filterCondition = value;
                EventHandler h = FilterConditionChanged;
                if (h != null) h(this, EventArgs.Empty);
            }
        }

        public IJanusCondition CreateCondition() { return new JanusCondition(); }

        public event EventHandler ColumnsChanged;
        public event EventHandler FilterConditionChanged;
    }
}
