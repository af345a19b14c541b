// Stand-in for VisualHint SmartPropertyGrid, written from the project's callers; not the vendor's code.
//
// The grid control: a tree of rows (categories and properties bound by reflection to CLR
// properties), the events the project overrides, painting, mouse/keyboard handling and
// in-place editing.
//
// Driving the grid as a user would (for tests); these run the same code as the mouse/keyboard UI:
//   SelectProperty(e)       = clicking a row (raises OnPropertySelected once per change).
//   BeginEdit(e)            = clicking the value cell of row e: selects it and shows its in-place
//                             control, which is returned and is also InPlaceControl.
//   CommitEdit()            = pressing Enter in the in-place control: converts, validates, writes
//                             the bound property and raises OnPropertyChanged. Returns false if
//                             the value was refused (OnValueValidation has been raised).
//   CancelEdit()            = pressing Escape.
//   ClickCheckBox(e)        = clicking the check box of a row marked with SetManuallyDisabled.
// For list rows use ((PropInPlaceList)BeginEdit(e)).Pick(index); for text rows set
// InPlaceControl.Text then CommitEdit(); for datetime rows set ((DateTimePicker)InPlaceControl).Value
// then CommitEdit(); for trackbar rows set ((PropInPlaceTrackbar)InPlaceControl).Value.

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace VisualHint.SmartPropertyGrid
{
    public class PropertyGrid : UserControl, ISupportInitialize
    {
        public delegate void InPlaceCtrlVisibleEventHandler(object sender, InPlaceCtrlVisibleEventArgs e);

        [Flags]
        public enum ToolTipModes
        {
            NameColumn = 1,
            ValueColumn = 2,
            All = NameColumn | ValueColumn,
            Custom = 4,
            CommentsAndBubbles = 8,
            ShowInPlaceHelpWithVisualTips = 16
        }

        public enum ReadOnlyVisuals { Edit, Forecolor, Style2, ValueColumn }

        public enum DrawManagers { Light, Office2003 }

        [Flags]
        public enum TabKeyNavigationModes
        {
            SelectPreviousNextProperty = 1,
            ActivateInPLaceCtrl = 2,
            MoveFromNamesToValues = 4,
            MoveFromValuesToNames = 8,
            MoveToNextComponent = 16
        }

        public enum ValueNotValidBehaviorModes { FlashInvalidValueOnce, LeaveOnErrorMode }

        private const int Indent = 14;
        private const int GlyphSize = 9;
        private const int CheckSize = 13;

        internal readonly List<Property> RootRows = new List<Property>();
        internal Property SelectedRow;
        internal Property InPlaceRow;
        private Control _inPlace;
        private bool _committing;
        private CustomDrawManager _drawManager;
        private readonly VScrollBar _vbar;

        public PropertyGrid()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            DoubleBuffered = true;
            BackColor = SystemColors.Window;
            _vbar = new VScrollBar { Dock = DockStyle.Right, Visible = false };
            _vbar.ValueChanged += (s, e) => Relayout();
            Controls.Add(_vbar);
            DrawManager = new LightColorDrawManager();
        }

        public event InPlaceCtrlVisibleEventHandler InPlaceCtrlVisible;

        #region Appearance (plain settings)

        /// <summary>
        /// In this stub ColumnsLock, CommentsLock, DrawingManager, ReadOnlyVisual,
        /// TabKeyNavigationMode and ToolTipMode are only stored and nothing here reads them, so
        /// setting them changes nothing, whereas in SmartPropertyGrid these settings change how the
        /// grid looks and behaves.
        /// </summary>
        public bool ColumnsLock { get; set; }
        public Color CommentsBackColor { get; set; } = SystemColors.Control;
        public Color CommentsForeColor { get; set; } = SystemColors.ControlText;
        public int CommentsHeight { get; set; } = 60;
        public bool CommentsLock { get; set; }
        public bool CommentsVisibility { get; set; }
        public PropertyFeel DefaultFeel { get; set; }
        public DrawManagers DrawingManager { get; set; }
        public Color GridBackColor { get; set; } = SystemColors.Control;
        public Color GridColor { get; set; } = SystemColors.ControlDark;
        public Color HighlightedTextColor { get; set; }
        public ImageList ImageList { get; set; }
        public double LabelColumnWidthRatio { get; set; } = 0.5;
        public int LeftColumnWidth { get; set; } = 16;
        public Color PropertyLabelBackColor { get; set; }
        public Color PropertyValueBackColor { get; set; }
        public int PropertyVerticalMargin { get; set; } = 4;
        public Color ReadOnlyForeColor { get; set; } = SystemColors.GrayText;
        public ReadOnlyVisuals ReadOnlyVisual { get; set; }
        public Color SelectedBackColor { get; set; } = SystemColors.Highlight;
        public Color SelectedNotFocusedBackColor { get; set; }
        public TabKeyNavigationModes TabKeyNavigationMode { get; set; }
        public ToolTipModes ToolTipMode { get; set; }
        public ValueNotValidBehaviorModes ValueNotValidBehaviorMode { get; set; }

        /// <summary>The painter of the rows; assigning it links it to this grid (CustomDrawManager.Grid).</summary>
        public CustomDrawManager DrawManager
        {
            get { return _drawManager; }
            set
            {
                _drawManager = value ?? new LightColorDrawManager();
                _drawManager.Grid = this;
                Invalidate();
            }
        }

        #endregion

        #region State

        /// <summary>The in-place editor currently shown, or null.</summary>
        public Control InPlaceControl { get { return _inPlace; } }

        public bool GridContainsFocus { get { return ContainsFocus; } }

        /// <summary>
        /// The selected row. When nothing is selected this is a cursor on the first row (without
        /// selecting it), or an end cursor (Property null) if the grid is empty; never null.
        /// </summary>
        public PropertyEnumerator SelectedPropertyEnumerator
        {
            get { return new PropertyEnumerator(SelectedRow ?? (RootRows.Count > 0 ? RootRows[0] : null)); }
        }

        public PropertyFeel GetRegisteredFeel(string name)
        {
            return PropertyFeel.Get(name);
        }

        #endregion

        #region Building the tree

        public PropertyEnumerator AppendRootCategory(int id, string label)
        {
            return Attach(new Property(this, id, label, null, null), null, -1);
        }

        public PropertyEnumerator AppendSubCategory(PropertyEnumerator parent, int id, string label)
        {
            return Attach(new Property(this, id, label, null, null), parent != null ? parent.Property : null, -1);
        }

        public PropertyEnumerator AppendProperty(PropertyEnumerator parent, int id, string label, object container, string memberName, string comment)
        {
            return Attach(CreateBoundRow(id, label, container, memberName, comment), parent != null ? parent.Property : null, -1);
        }

        /// <summary>Inserts a property row just before <paramref name="before"/>, as its sibling.</summary>
        public PropertyEnumerator InsertProperty(PropertyEnumerator before, int id, string label, object container, string memberName, string comment)
        {
            Property next = before != null ? before.Property : null;
            Property parent = next != null ? next.ParentRow : null;
            int index = next != null ? (parent != null ? parent.ChildRows : RootRows).IndexOf(next) : -1;
            return Attach(CreateBoundRow(id, label, container, memberName, comment), parent, index);
        }

        public void DeleteProperty(PropertyEnumerator e)
        {
            Property row = e != null ? e.Property : null;
            if (row == null || row.Grid != this) return;
            if (InPlaceRow != null && IsInSubtree(InPlaceRow, row)) CloseInPlace();
            if (SelectedRow != null && IsInSubtree(SelectedRow, row)) SelectedRow = null;
            (row.ParentRow != null ? row.ParentRow.ChildRows : RootRows).Remove(row);
            Detach(row);
            Relayout();
        }

        public void Clear()
        {
            CloseInPlace();
            foreach (Property row in RootRows) Detach(row);
            RootRows.Clear();
            SelectedRow = null;
            _vbar.Value = 0;
            Relayout();
        }

        /// <summary>The first row with this id, or an end cursor (Property null) if there is none.</summary>
        public PropertyEnumerator FindProperty(int id)
        {
            return new PropertyEnumerator(Find(RootRows, id));
        }

        private static Property Find(List<Property> rows, int id)
        {
            foreach (Property row in rows)
            {
                if (row.Id == id) return row;
                Property found = Find(row.ChildRows, id);
                if (found != null) return found;
            }
            return null;
        }

        private Property CreateBoundRow(int id, string label, object container, string memberName, string comment)
        {
            PropertyInfo info = FindClrProperty(container, memberName);
            if (info == null)
                throw new ArgumentException("No public property '" + memberName + "' on " + (container == null ? "null" : container.GetType().FullName));
            Property row = new Property(this, id, label, memberName, comment);
            row.Value = new PropertyValue(container, info);

            PropertyLookAttribute look = (PropertyLookAttribute)Attribute.GetCustomAttribute(info, typeof(PropertyLookAttribute), true);
            if (look != null) row.Value.Look = (PropertyLook)Activator.CreateInstance(look.LookType);
            PropertyValidatorAttribute val = (PropertyValidatorAttribute)Attribute.GetCustomAttribute(info, typeof(PropertyValidatorAttribute), true);
            if (val != null) row.Value.Validator = (PropertyValidatorBase)Activator.CreateInstance(val.ValidatorType, val.Args);
            PropertyFeelAttribute feel = (PropertyFeelAttribute)Attribute.GetCustomAttribute(info, typeof(PropertyFeelAttribute), true);
            row.Feel = feel != null ? GetRegisteredFeel(feel.FeelName) : DefaultFeel;
            return row;
        }

        private static PropertyInfo FindClrProperty(object container, string name)
        {
            if (container == null || string.IsNullOrEmpty(name)) return null;
            // The most derived declaration wins when a name is declared more than once.
            for (Type t = container.GetType(); t != null; t = t.BaseType)
            {
                PropertyInfo info = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (info != null && info.GetIndexParameters().Length == 0) return info;
            }
            return null;
        }

        private PropertyEnumerator Attach(Property row, Property parent, int index)
        {
            row.ParentRow = parent;
            List<Property> list = parent != null ? parent.ChildRows : RootRows;
            if (index < 0 || index > list.Count) list.Add(row); else list.Insert(index, row);
            row.NotifiedEnabled = row.Enabled;
            Relayout();
            return new PropertyEnumerator(row);
        }

        private static void Detach(Property row)
        {
            row.Grid = null;
            foreach (Property child in row.ChildRows) Detach(child);
        }

        private static bool IsInSubtree(Property node, Property root)
        {
            for (Property p = node; p != null; p = p.ParentRow)
                if (p == root) return true;
            return false;
        }

        #endregion

        #region Row state

        /// <summary>
        /// Enables or disables a row. OnPropertyEnabled is raised for the row, then for each
        /// descendant whose effective state changed; handlers may call EnableProperty again.
        /// </summary>
        public void EnableProperty(PropertyEnumerator e, bool enable)
        {
            Property row = e != null ? e.Property : null;
            if (row == null || row.Grid != this) return;
            bool ownChanged = row.OwnEnabled != enable;
            row.OwnEnabled = enable;
            if (ownChanged || row.Enabled != row.NotifiedEnabled)
            {
                row.NotifiedEnabled = row.Enabled;
                OnPropertyEnabled(new PropertyEnabledEventArgs(new PropertyEnumerator(row)));
            }
            foreach (Property child in row.ChildRows.ToArray())
                NotifyEnabledChanges(child);
            CheckInPlace();
            Invalidate();
        }

        private void NotifyEnabledChanges(Property row)
        {
            if (row.Grid != this) return;
            if (row.Enabled != row.NotifiedEnabled)
            {
                row.NotifiedEnabled = row.Enabled;
                OnPropertyEnabled(new PropertyEnabledEventArgs(new PropertyEnumerator(row)));
            }
            foreach (Property child in row.ChildRows.ToArray())
                NotifyEnabledChanges(child);
        }

        /// <summary>Marks a row as switchable by the user: it gets a check box that enables or disables it.</summary>
        public void SetManuallyDisabled(PropertyEnumerator e, bool disabled)
        {
            if (e != null && e.Property != null) { e.Property.ManuallyDisabled = disabled; Invalidate(); }
        }

        public void ShowProperty(PropertyEnumerator e, bool show)
        {
            if (e == null || e.Property == null || e.Property.IsVisible == show) return;
            e.Property.IsVisible = show;
            CheckInPlace();
            Relayout();
        }

        /// <summary>Expands or collapses a row; OnPropertyExpanded is raised only when the state changes.</summary>
        public void ExpandProperty(PropertyEnumerator e, bool expand)
        {
            Property row = e != null ? e.Property : null;
            if (row == null || row.IsExpanded == expand) return;
            row.IsExpanded = expand;
            Relayout();
            OnPropertyExpanded(new PropertyExpandedEventArgs(new PropertyEnumerator(row)));
        }

        /// <summary>Scrolls so that the row is in view.</summary>
        public void EnsureVisible(PropertyEnumerator e)
        {
            Property row = e != null ? e.Property : null;
            if (row == null) return;
            UpdateScrollBar();
            foreach (RowLayout rl in BuildLayout())
            {
                if (rl.Row != row) continue;
                Rectangle area = RowsArea();
                int top = rl.Bounds.Top, value = _vbar.Value;
                if (top < value) value = top;
                else if (rl.Bounds.Bottom > value + area.Height) value = rl.Bounds.Bottom - area.Height;
                SetScroll(value);
                return;
            }
        }

        /// <summary>Selects a row; OnPropertySelected is raised only when the selection changes.</summary>
        public void SelectProperty(PropertyEnumerator e)
        {
            SelectRow(e != null ? e.Property : null);
        }

        /// <summary>Selects a row and, if focusInPlaceCtrl, shows and focuses its in-place editor.</summary>
        public void SelectAndFocusProperty(PropertyEnumerator e, bool focusInPlaceCtrl)
        {
            Property row = e != null ? e.Property : null;
            SelectRow(row);
            if (row == null || SelectedRow != row) return;
            if (focusInPlaceCtrl) ShowInPlace(row, true);
            else if (CanFocus) Focus();
        }

        private void SelectRow(Property row)
        {
            if (row == null || row.Grid != this || row == SelectedRow) return;
            if (_inPlace != null)
            {
                CommitEditIfChanged();
                CloseInPlace();
                if (row.Grid != this) return;   // the commit rebuilt the grid
            }
            SelectedRow = row;
            Invalidate();
            OnPropertySelected(new PropertySelectedEventArgs(new PropertyEnumerator(row)));
        }

        #endregion

        #region Events raised by the grid

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) { }

        /// <summary>Asked each time a list row opens its list (and when painting rows that show value images).</summary>
        protected virtual void OnDisplayedValuesNeeded(DisplayedValuesNeededEventArgs e) { }

        protected virtual void OnPropertyEnabled(PropertyEnabledEventArgs e) { }

        protected virtual void OnPropertySelected(PropertySelectedEventArgs e) { }

        protected virtual void OnPropertyExpanded(PropertyExpandedEventArgs e) { }

        /// <summary>Raised when a value is refused, and after every check by a PropertyValidator.</summary>
        protected virtual void OnValueValidation(ValueValidationEventArgs e) { }

        #endregion

        #region In-place editing

        /// <summary>What a click on the value cell does: selects the row and shows its editor (null if not editable).</summary>
        public Control BeginEdit(PropertyEnumerator e)
        {
            Property row = e != null ? e.Property : null;
            SelectRow(row);
            return row != null && SelectedRow == row ? ShowInPlace(row, true) : null;
        }

        /// <summary>What Enter does in the editor: converts, validates and writes the value, then raises OnPropertyChanged.</summary>
        public bool CommitEdit()
        {
            return Commit(false);
        }

        /// <summary>What Escape does: puts the current value back into the editor.</summary>
        public void CancelEdit()
        {
            ResetEditor();
        }

        /// <summary>What a click on the check box of a manually disabled row does.</summary>
        public void ClickCheckBox(PropertyEnumerator e)
        {
            if (e != null && e.Property != null && e.Property.ManuallyDisabled)
                EnableProperty(e, !e.Property.OwnEnabled);
        }

        internal bool CommitEditIfChanged()
        {
            return Commit(true);
        }

        private Control ShowInPlace(Property row, bool focus)
        {
            if (row.Value == null || row.Value.ReadOnly || !IsEditable(row)) return null;
            if (InPlaceRow == row && _inPlace != null)
            {
                if (focus && _inPlace.CanFocus) _inPlace.Focus();
                return _inPlace;
            }
            CloseInPlace();
            Control c = CreateEditor(row);
            if (row.Grid != this || SelectedRow != row) { c.Dispose(); return null; }
            _inPlace = c;
            InPlaceRow = row;
            Controls.Add(c);
            c.BringToFront();
            PositionInPlace();
            InPlaceCtrlVisible?.Invoke(this, new InPlaceCtrlVisibleEventArgs(new PropertyEnumerator(row), c));
            if (focus && c.CanFocus) c.Focus();
            Invalidate();
            return c;
        }

        private Control CreateEditor(Property row)
        {
            PropertyValue v = row.Value;
            string feel = row.Feel != null ? row.Feel.Name : "edit";
            object current = v.GetValue();
            switch (feel)
            {
                case "list":
                    object[] items = GetDisplayedValues(row);
                    string text = v.DisplayString;
                    int index = Array.FindIndex(items, it => Convert.ToString(it) == text);
                    return new PropInPlaceList(this, items, index);
                case "trackbar":
                    int min = 0, max = 100;
                    PropertyValidatorMinMax mm = v.Validator as PropertyValidatorMinMax;
                    if (mm != null) { min = Convert.ToInt32(mm.Min); max = Convert.ToInt32(mm.Max); }
                    int cur = 0;
                    try { cur = Convert.ToInt32(current); } catch (Exception) { }
                    return new PropInPlaceTrackbar(this, min, max, cur);
                case "datetime":
                    PropertyDateTimeLook dl = v.Look as PropertyDateTimeLook;
                    DateTimePicker dtp = new DateTimePicker { Format = DateTimePickerFormat.Custom, ShowUpDown = true };
                    dtp.CustomFormat = dl != null && !string.IsNullOrEmpty(dl.CustomFormat) ? dl.CustomFormat : "g";
                    dtp.Value = ClampDate(current is DateTime ? (DateTime)current : DateTime.Now);
                    WireKeys(dtp);
                    return dtp;
                case "maskededit":
                    MaskedTextBox mtb = new MaskedTextBox { BorderStyle = BorderStyle.None, TextMaskFormat = MaskFormat.IncludeLiterals };
                    PropertyMaskedEditLook ml = v.Look as PropertyMaskedEditLook;
                    if (ml != null) { mtb.Mask = ml.Mask; mtb.PromptChar = ml.PromptChar; }
                    mtb.Text = v.DisplayStringWithoutLook;
                    WireKeys(mtb);
                    return mtb;
                default:
                    TextBox tb = new TextBox { BorderStyle = BorderStyle.None, Text = v.DisplayStringWithoutLook };
                    WireKeys(tb);
                    return tb;
            }
        }

        private static DateTime ClampDate(DateTime d)
        {
            if (d < DateTimePicker.MinimumDateTime) return DateTimePicker.MinimumDateTime.Date.Add(d.TimeOfDay);
            return d > DateTimePicker.MaximumDateTime ? DateTimePicker.MaximumDateTime : d;
        }

        private void WireKeys(Control c)
        {
            c.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter) { e.Handled = true; e.SuppressKeyPress = true; CommitEdit(); }
                else if (e.KeyCode == Keys.Escape) { e.Handled = true; e.SuppressKeyPress = true; CancelEdit(); }
            };
            c.Leave += (s, e) => { if (_inPlace == s) CommitEditIfChanged(); };
        }

        private object[] GetDisplayedValues(Property row)
        {
            DisplayedValuesNeededEventArgs args = new DisplayedValuesNeededEventArgs(new PropertyEnumerator(row));
            OnDisplayedValuesNeeded(args);
            if (args.DisplayedValues != null && args.DisplayedValues.Length > 0)
            {
                object[] copy = new object[args.DisplayedValues.Length];
                Array.Copy(args.DisplayedValues, copy, copy.Length);
                return copy;
            }
            Type t = row.Value.ValueType;
            if (t.IsEnum) return Enum.GetNames(t);
            if (t == typeof(bool)) return new object[] { bool.TrueString, bool.FalseString };
            return new object[0];
        }

        private bool Commit(bool onlyIfChanged)
        {
            if (_inPlace == null || InPlaceRow == null || _committing) return false;
            Property row = InPlaceRow;
            Control c = _inPlace;
            object raw;
            if (c is PropInPlaceList) { raw = ((PropInPlaceList)c).SelectedItem; if (raw == null) return false; }
            else if (c is PropInPlaceTrackbar) raw = ((PropInPlaceTrackbar)c).Value;
            else if (c is DateTimePicker) raw = ((DateTimePicker)c).Value;
            else raw = c.Text;
            return CommitValue(row, raw, onlyIfChanged);
        }

        private bool CommitValue(Property row, object raw, bool onlyIfChanged)
        {
            PropertyValue pv = row.Value;
            object newValue = null;
            string message = null;
            ValueValidationResult result = ValueValidationResult.Validated;
            try { newValue = PropertyValue.ConvertTo(raw, pv.ValueType); }
            catch (Exception)
            {
                result = ValueValidationResult.NotValidValue;
                message = "'" + raw + "' is not a valid value.";
            }
            if (result == ValueValidationResult.Validated && onlyIfChanged && Equals(newValue, pv.GetValue()))
                return true;
            if (result == ValueValidationResult.Validated && pv.Validator != null)
                result = pv.Validator.Validate(newValue, out message);
            if (result != ValueValidationResult.Validated || pv.Validator != null)
                OnValueValidation(new ValueValidationEventArgs(new PropertyEnumerator(row), result, message));
            if (result != ValueValidationResult.Validated)
            {
                if (ValueNotValidBehaviorMode != ValueNotValidBehaviorModes.LeaveOnErrorMode) ResetEditor();
                return false;
            }

            // OnPropertyChanged runs while InPlaceControl is still the editor that made the change.
            _committing = true;
            try
            {
                pv.Info.SetValue(pv.Container, newValue, null);
                OnPropertyChanged(new PropertyChangedEventArgs(new PropertyEnumerator(row)));
            }
            finally
            {
                _committing = false;
            }
            CheckInPlace();
            if (InPlaceRow == row) ResetEditor();
            Invalidate();
            return true;
        }

        /// <summary>Puts the row's current value back into the editor.</summary>
        private void ResetEditor()
        {
            Property row = InPlaceRow;
            Control c = _inPlace;
            if (row == null || c == null || row.Grid != this) return;
            PropertyValue v = row.Value;
            if (c is PropInPlaceList)
            {
                PropInPlaceList list = (PropInPlaceList)c;
                string text = v.DisplayString;
                int i = Array.FindIndex(list.Items, it => Convert.ToString(it) == text);
                if (i >= 0) list.SelectedIndex = i;
            }
            else if (c is PropInPlaceTrackbar)
            {
                try { ((PropInPlaceTrackbar)c).SetValueQuietly(Convert.ToInt32(v.GetValue())); } catch (Exception) { }
            }
            else if (c is DateTimePicker)
            {
                object cur = v.GetValue();
                if (cur is DateTime) ((DateTimePicker)c).Value = ClampDate((DateTime)cur);
            }
            else if (c.Text != v.DisplayStringWithoutLook)
                c.Text = v.DisplayStringWithoutLook;
        }

        /// <summary>Closes the editor if its row can no longer be edited (kept open while OnPropertyChanged runs).</summary>
        private void CheckInPlace()
        {
            if (_committing || InPlaceRow == null) return;
            if (InPlaceRow.Grid != this || !IsEditable(InPlaceRow) || SelectedRow != InPlaceRow)
                CloseInPlace();
            else
                PositionInPlace();
        }

        private static bool IsEditable(Property row)
        {
            if (!row.Enabled) return false;
            for (Property p = row; p != null; p = p.ParentRow)
                if (!p.IsVisible) return false;
            return true;
        }

        private void CloseInPlace()
        {
            Control c = _inPlace;
            if (c == null) return;
            _inPlace = null;
            InPlaceRow = null;
            Controls.Remove(c);
            // Disposal is deferred: this may run inside one of the editor's own event handlers.
            if (IsHandleCreated && !IsDisposed)
                BeginInvoke((MethodInvoker)c.Dispose);
            else
                c.Dispose();
            Invalidate();
        }

        private void PositionInPlace()
        {
            if (_inPlace == null) return;
            Rectangle area = RowsArea();
            foreach (RowLayout rl in BuildLayout())
            {
                if (rl.Row != InPlaceRow) continue;
                Rectangle r = rl.Bounds;
                r.Offset(0, area.Top - _vbar.Value);
                int split = SplitX(area);
                Rectangle cell = new Rectangle(split + 2, r.Top + 1, Math.Max(10, area.Right - split - 3), r.Height - 2);
                if (!(_inPlace is TextBoxBase))
                    _inPlace.Bounds = cell;
                else
                    _inPlace.Bounds = new Rectangle(cell.Left, cell.Top + Math.Max(0, (cell.Height - _inPlace.PreferredSize.Height) / 2), cell.Width, cell.Height);
                _inPlace.Visible = r.Bottom > area.Top && r.Top < area.Bottom;
                return;
            }
            _inPlace.Visible = false;
        }

        #endregion

        #region Layout and painting

        private struct RowLayout
        {
            public Property Row;
            public Rectangle Bounds;   // in content coordinates (before scrolling)
        }

        private List<RowLayout> BuildLayout()
        {
            List<RowLayout> list = new List<RowLayout>();
            int y = 0, width = RowsArea().Width;
            AddRows(RootRows, list, ref y, width);
            return list;
        }

        private void AddRows(List<Property> rows, List<RowLayout> list, ref int y, int width)
        {
            foreach (Property row in rows)
            {
                if (!row.IsVisible) continue;
                int h = (Font.Height + PropertyVerticalMargin) * Math.Max(1, row.HeightMultiplier);
                list.Add(new RowLayout { Row = row, Bounds = new Rectangle(0, y, width, h) });
                y += h;
                if (row.IsExpanded) AddRows(row.ChildRows, list, ref y, width);
            }
        }

        private Rectangle RowsArea()
        {
            Rectangle r = ClientRectangle;
            if (_vbar.Visible) r.Width -= _vbar.Width;
            if (CommentsVisibility) r.Height -= Math.Min(r.Height, CommentsHeight);
            return r;
        }

        private int SplitX(Rectangle area)
        {
            return area.Left + LeftColumnWidth + (int)((area.Width - LeftColumnWidth) * LabelColumnWidthRatio);
        }

        private void UpdateScrollBar()
        {
            List<RowLayout> rows = BuildLayout();
            int total = rows.Count > 0 ? rows[rows.Count - 1].Bounds.Bottom : 0;
            Rectangle client = ClientRectangle;
            int height = client.Height - (CommentsVisibility ? Math.Min(client.Height, CommentsHeight) : 0);
            bool need = total > height && height > 0;
            if (_vbar.Visible != need) _vbar.Visible = need;
            if (!need) { if (_vbar.Value != 0) _vbar.Value = 0; return; }
            _vbar.Height = height;
            _vbar.Maximum = total - 1;
            _vbar.LargeChange = Math.Max(1, height);
            _vbar.SmallChange = Font.Height + PropertyVerticalMargin;
            if (_vbar.Value > total - height) _vbar.Value = Math.Max(0, total - height);
        }

        private void SetScroll(int value)
        {
            int max = Math.Max(0, _vbar.Maximum - _vbar.LargeChange + 1);
            value = Math.Max(0, Math.Min(max, value));
            if (_vbar.Visible && _vbar.Value != value) _vbar.Value = value;
        }

        private void Relayout()
        {
            UpdateScrollBar();
            PositionInPlace();
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Relayout();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            Relayout();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            using (Brush b = new SolidBrush(GridBackColor)) g.FillRectangle(b, ClientRectangle);
            Rectangle area = RowsArea();
            int split = SplitX(area);
            g.SetClip(area);
            foreach (RowLayout rl in BuildLayout())
            {
                Rectangle r = rl.Bounds;
                r.Offset(area.Left, area.Top - _vbar.Value);
                if (r.Bottom <= area.Top || r.Top >= area.Bottom) continue;
                PaintRow(g, rl.Row, r, split);
            }
            g.ResetClip();
            if (CommentsVisibility) PaintComments(g, area);
            base.OnPaint(e);
        }

        private void PaintRow(Graphics g, Property row, Rectangle r, int split)
        {
            PropertyEnumerator en = new PropertyEnumerator(row);
            CustomDrawManager dm = DrawManager;
            Rectangle valueRect = new Rectangle(split, r.Top, r.Right - split, r.Height);
            if (row.IsCategory)
                dm.DrawCategoryLabelBackground(g, r, en);
            else
            {
                dm.DrawPropertyLabelBackground(g, new Rectangle(r.Left, r.Top, split - r.Left, r.Height), en);
                dm.DrawPropertyValueBackground(g, valueRect, en);
            }

            int x = r.Left + LeftColumnWidth + row.Depth * Indent;
            int midY = r.Top + r.Height / 2;
            if (HasVisibleChildren(row))
            {
                Rectangle box = new Rectangle(x, midY - GlyphSize / 2, GlyphSize, GlyphSize);
                using (Pen p = new Pen(SystemColors.ControlDarkDark))
                {
                    g.FillRectangle(Brushes.White, box);
                    g.DrawRectangle(p, box);
                    g.DrawLine(p, box.Left + 2, midY, box.Right - 2, midY);
                    if (!row.IsExpanded) g.DrawLine(p, box.Left + GlyphSize / 2, box.Top + 2, box.Left + GlyphSize / 2, box.Bottom - 2);
                }
            }
            x += Indent;
            if (row.ManuallyDisabled)
            {
                ControlPaint.DrawCheckBox(g, new Rectangle(x, midY - CheckSize / 2, CheckSize, CheckSize), row.OwnEnabled ? ButtonState.Checked : ButtonState.Normal);
                x += CheckSize + 3;
            }
            if (ImageList != null && row.ImageIndex >= 0 && row.ImageIndex < ImageList.Images.Count)
            {
                Size s = ImageList.ImageSize;
                g.DrawImage(ImageList.Images[row.ImageIndex], new Rectangle(x, midY - s.Height / 2, s.Width, s.Height));
                x += s.Width + 3;
            }

            Color text = !row.Enabled ? SystemColors.GrayText : !row.ForeColor.IsEmpty ? row.ForeColor : ForeColor;
            if (row.Selected && !HighlightedTextColor.IsEmpty && row.Enabled) text = HighlightedTextColor;
            const TextFormatFlags flags = TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
            if (row.IsCategory)
                dm.DrawCategoryLabelText(g, r, new Rectangle(x, r.Top, Math.Max(0, r.Right - x), r.Height), text, en);
            else
            {
                TextRenderer.DrawText(g, row.DisplayName ?? "", Font, new Rectangle(x, r.Top, Math.Max(0, split - x), r.Height), text, flags | TextFormatFlags.SingleLine);
                if (row.InPlaceCtrlInAction == null || !row.InPlaceCtrlInAction.Visible)
                    PaintValue(g, row, valueRect, flags);
                using (Pen p = new Pen(GridColor)) g.DrawLine(p, split, r.Top, split, r.Bottom);
            }
            using (Pen p = new Pen(GridColor)) g.DrawLine(p, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
        }

        private void PaintValue(Graphics g, Property row, Rectangle cell, TextFormatFlags flags)
        {
            PropertyValue v = row.Value;
            string display = v.DisplayString;
            int x = cell.Left + 3;
            if (v.ImageList != null && v.ImageList.Images.Count > 0)
            {
                int i = -1;
                try { i = Array.FindIndex(GetDisplayedValues(row), it => Convert.ToString(it) == display); }
                catch (Exception) { }
                if (i >= 0 && i < v.ImageList.Images.Count)
                {
                    Size s = v.ImageSize;
                    g.DrawImage(v.ImageList.Images[i], new Rectangle(x, cell.Top + (cell.Height - s.Height) / 2, s.Width, s.Height));
                    x += s.Width + 3;
                }
            }
            Color color = !row.Enabled ? SystemColors.GrayText : v.ReadOnly && !ReadOnlyForeColor.IsEmpty ? ReadOnlyForeColor : ForeColor;
            TextRenderer.DrawText(g, display, Font, new Rectangle(x, cell.Top, Math.Max(0, cell.Right - x), cell.Height), color, flags | TextFormatFlags.SingleLine);
        }

        private void PaintComments(Graphics g, Rectangle area)
        {
            Rectangle r = new Rectangle(0, area.Bottom, ClientSize.Width, ClientSize.Height - area.Bottom);
            using (Brush b = new SolidBrush(CommentsBackColor)) g.FillRectangle(b, r);
            using (Pen p = new Pen(GridColor)) g.DrawRectangle(p, r.Left, r.Top, r.Width - 1, r.Height - 1);
            if (SelectedRow == null) return;
            r.Inflate(-4, -3);
            using (Font bold = new Font(Font, FontStyle.Bold))
            {
                TextRenderer.DrawText(g, SelectedRow.DisplayName ?? "", bold, r, CommentsForeColor, TextFormatFlags.Left | TextFormatFlags.Top | TextFormatFlags.NoPrefix);
                r.Y += bold.Height + 2;
                r.Height -= bold.Height + 2;
            }
            TextRenderer.DrawText(g, SelectedRow.Comment ?? "", Font, r, CommentsForeColor, TextFormatFlags.Left | TextFormatFlags.Top | TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix);
        }

        private static bool HasVisibleChildren(Property row)
        {
            return row.ChildRows.Exists(c => c.IsVisible);
        }

        #endregion

        #region Mouse and keyboard

        private RowLayout? HitTest(Point pt, out Rectangle rowRect)
        {
            rowRect = Rectangle.Empty;
            Rectangle area = RowsArea();
            if (!area.Contains(pt)) return null;
            foreach (RowLayout rl in BuildLayout())
            {
                Rectangle r = rl.Bounds;
                r.Offset(area.Left, area.Top - _vbar.Value);
                if (r.Contains(pt)) { rowRect = r; return rl; }
            }
            return null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (CanFocus) Focus();
            Rectangle r;
            RowLayout? hit = HitTest(e.Location, out r);
            if (hit == null || e.Button != MouseButtons.Left) return;
            Property row = hit.Value.Row;
            int x = r.Left + LeftColumnWidth + row.Depth * Indent;
            if (HasVisibleChildren(row) && e.X >= x - 2 && e.X < x + Indent)
            {
                ExpandProperty(new PropertyEnumerator(row), !row.IsExpanded);
                return;
            }
            x += Indent;
            if (row.ManuallyDisabled && e.X >= x && e.X < x + CheckSize + 3)
            {
                ClickCheckBox(new PropertyEnumerator(row));
                return;
            }
            bool wasSelected = row == SelectedRow;
            SelectRow(row);
            if (wasSelected && row.Value != null && e.X >= SplitX(RowsArea()))
            {
                PropInPlaceList list = ShowInPlace(row, true) as PropInPlaceList;
                if (list != null) list.OpenDropDown();
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            Rectangle r;
            RowLayout? hit = HitTest(e.Location, out r);
            if (hit != null && hit.Value.Row.IsCategory && HasVisibleChildren(hit.Value.Row))
                ExpandProperty(new PropertyEnumerator(hit.Value.Row), !hit.Value.Row.IsExpanded);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (_vbar.Visible) SetScroll(_vbar.Value - Math.Sign(e.Delta) * 3 * _vbar.SmallChange);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right: return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            List<RowLayout> rows = BuildLayout();
            int i = rows.FindIndex(rl => rl.Row == SelectedRow);
            switch (e.KeyCode)
            {
                case Keys.Down:
                    if (i + 1 < rows.Count) { SelectRow(rows[i + 1].Row); EnsureVisible(new PropertyEnumerator(rows[i + 1].Row)); }
                    break;
                case Keys.Up:
                    if (i > 0) { SelectRow(rows[i - 1].Row); EnsureVisible(new PropertyEnumerator(rows[i - 1].Row)); }
                    break;
                case Keys.Right:
                case Keys.Left:
                    if (SelectedRow != null) ExpandProperty(new PropertyEnumerator(SelectedRow), e.KeyCode == Keys.Right);
                    break;
                case Keys.Enter:
                case Keys.F4:
                    if (SelectedRow != null) ShowInPlace(SelectedRow, true);
                    break;
            }
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }

        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }

        #endregion

        void ISupportInitialize.BeginInit() { }

        void ISupportInitialize.EndInit() { }
    }
}
