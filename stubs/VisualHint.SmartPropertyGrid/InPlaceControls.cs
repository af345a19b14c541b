// Stand-in for VisualHint SmartPropertyGrid, written from the project's callers; not the vendor's code.
//
// In-place editors shown over the value cell of the row being edited. "edit", "maskededit" and
// "datetime" rows use a plain TextBox, MaskedTextBox or DateTimePicker (created by the grid);
// "list" and "trackbar" rows use the two classes below.
//
// Driving them as a user would (tests):
//   PropInPlaceList.Pick(i)       = the user clicks entry i of the drop-down (selects and commits).
//   PropInPlaceList.SelectedIndex = the highlighted entry (setting it does not commit).
//   PropInPlaceTrackbar.Value     = the user drags the thumb (commits at once when RealtimeChange
//                                   is true, otherwise when PropertyGrid.CommitEdit() is called,
//                                   which is what releasing the mouse button does).

using System;
using System.Drawing;
using System.Windows.Forms;

namespace VisualHint.SmartPropertyGrid
{
    /// <summary>Drop-down list editor for "list" rows.</summary>
    public class PropInPlaceList : Control
    {
        private readonly PropertyGrid _grid;
        private readonly ComboBox _combo;
        private readonly object[] _items;
        private int _selectedIndex = -1;

        internal PropInPlaceList(PropertyGrid grid, object[] items, int selectedIndex)
        {
            _grid = grid;
            _items = items;
            _combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill, IntegralHeight = false };
            foreach (object item in items)
                _combo.Items.Add(Convert.ToString(item) ?? "");
            _combo.MaxDropDownItems = Math.Max(1, Math.Min(12, items.Length));
            Controls.Add(_combo);
            SelectedIndex = selectedIndex;
            _combo.SelectionChangeCommitted += (s, e) => Pick(_combo.SelectedIndex);
            _combo.KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) _grid.CancelEdit(); };
        }

        /// <summary>The displayed values, in list order.</summary>
        public object[] Items { get { return (object[])_items.Clone(); } }

        /// <summary>The highlighted entry, -1 for none. Setting it does not commit.</summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value >= 0 && value < _items.Length ? value : -1;
                if (_combo.SelectedIndex != _selectedIndex)
                    _combo.SelectedIndex = _selectedIndex;
            }
        }

        /// <summary>What a click on entry <paramref name="index"/> does: selects it and commits it to the row.</summary>
        public bool Pick(int index)
        {
            SelectedIndex = index;
            return _selectedIndex >= 0 && _grid.CommitEdit();
        }

        internal object SelectedItem { get { return _selectedIndex >= 0 ? _items[_selectedIndex] : null; } }

        internal void OpenDropDown()
        {
            if (_combo.IsHandleCreated) _combo.DroppedDown = true;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            _combo.Focus();
        }
    }

    /// <summary>Track bar editor for "trackbar" rows, with the current value shown at its right.</summary>
    public class PropInPlaceTrackbar : Control
    {
        private readonly PropertyGrid _grid;
        private readonly TrackBar _bar;
        private readonly Label _label;
        private bool _loading;

        internal PropInPlaceTrackbar(PropertyGrid grid, int min, int max, int value)
        {
            _grid = grid;
            _loading = true;
            _bar = new TrackBar { Minimum = min, Maximum = Math.Max(min, max), TickStyle = TickStyle.None, AutoSize = false, Dock = DockStyle.Fill };
            _label = new Label { Dock = DockStyle.Right, Width = 40, TextAlign = ContentAlignment.MiddleRight };
            Controls.Add(_bar);
            Controls.Add(_label);
            Value = value;
            _loading = false;
            _bar.ValueChanged += (s, e) => OnBarValueChanged();
            _bar.MouseUp += (s, e) => { if (!RealtimeChange) _grid.CommitEdit(); };
            _bar.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter) _grid.CommitEdit();
                else if (e.KeyCode == Keys.Escape) _grid.CancelEdit();
            };
        }

        /// <summary>When true every move of the thumb is written to the row at once.</summary>
        public bool RealtimeChange { get; set; }

        public int Minimum { get { return _bar.Minimum; } }

        public int Maximum { get { return _bar.Maximum; } }

        /// <summary>The thumb position; setting it acts like the user moving the thumb.</summary>
        public int Value
        {
            get { return _bar.Value; }
            set
            {
                int v = Math.Max(_bar.Minimum, Math.Min(_bar.Maximum, value));
                if (_bar.Value != v) _bar.Value = v;
                else OnBarValueChanged();
            }
        }

        private void OnBarValueChanged()
        {
            _label.Text = _bar.Value.ToString();
            if (!_loading && RealtimeChange)
                _grid.CommitEditIfChanged();
        }

        internal void SetValueQuietly(int value)
        {
            _loading = true;
            Value = value;
            _loading = false;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            _bar.Focus();
        }
    }
}
