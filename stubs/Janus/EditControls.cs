// Stand-in for the Janus UI library (Janus.Windows.EditControls), written from the project's callers; not the vendor's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.EditControls
{
    public enum ComboStyle { Combo, DropDown, DropDownList }

    public enum ImageHorizontalAlignment { Empty, Near, Center, Far }

    public enum TextAlignment { Empty, Near, Center, Far }

    /// <summary>A push button showing text and an image (or icon) side by side, with an optional tooltip.</summary>
    public class UIButton : Button
    {
        private Icon _icon;
        private Size _imageSize = new Size(16, 16);
        private ImageHorizontalAlignment _imageHorizontalAlignment = ImageHorizontalAlignment.Empty;
        private TextAlignment _textHorizontalAlignment = TextAlignment.Empty;
        private string _toolTipText = "";
        private ToolTip _toolTip;
        private bool _showFocusRectangle = true;

        public UIButton()
        {
            TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        /// <summary>Shown as the button's image, at <see cref="ImageSize"/>.</summary>
        public Icon Icon
        {
            get { return _icon; }
            set { _icon = value; ApplyIcon(); }
        }

        /// <summary>The size an <see cref="Icon"/> is drawn at.</summary>
        public Size ImageSize
        {
            get { return _imageSize; }
            set { _imageSize = value; if (_icon != null) ApplyIcon(); }
        }

        public ImageHorizontalAlignment ImageHorizontalAlignment
        {
            get { return _imageHorizontalAlignment; }
            set { _imageHorizontalAlignment = value; ImageAlign = ToContent(value, ImageAlign); }
        }

        public TextAlignment TextHorizontalAlignment
        {
            get { return _textHorizontalAlignment; }
            set
            {
                _textHorizontalAlignment = value;
                TextAlign = ToContent(value == TextAlignment.Near ? ImageHorizontalAlignment.Near
                                      : value == TextAlignment.Far ? ImageHorizontalAlignment.Far
                                      : value == TextAlignment.Center ? ImageHorizontalAlignment.Center
                                      : ImageHorizontalAlignment.Empty, TextAlign);
            }
        }

        public string ToolTipText
        {
            get { return _toolTipText; }
            set
            {
                _toolTipText = value ?? "";
                if (_toolTip == null && _toolTipText.Length == 0) return;
                if (_toolTip == null) _toolTip = new ToolTip();
                _toolTip.SetToolTip(this, _toolTipText);
            }
        }

        public bool ShowFocusRectangle
        {
            get { return _showFocusRectangle; }
            set { _showFocusRectangle = value; Invalidate(); }
        }

        public Janus.Windows.UI.VisualStyle VisualStyle { get; set; }
        public Janus.Windows.UI.Office2007ColorScheme Office2007ColorScheme { get; set; }
        public Color Office2007CustomColor { get; set; }
        public VisualStyleManager VisualStyleManager { get; set; }

        protected override bool ShowFocusCues { get { return _showFocusRectangle && base.ShowFocusCues; } }

        private void ApplyIcon()
        {
            if (_icon == null) { Image = null; return; }
            Bitmap bmp;
            try
            {
                using (Icon sized = _imageSize.Width > 0 && _imageSize.Height > 0 ? new Icon(_icon, _imageSize) : (Icon)_icon.Clone())
                    bmp = sized.ToBitmap();
            }
            catch (Exception)
            {
                bmp = _icon.ToBitmap();
            }
            // The icon may lack an image of that size: scale the nearest one.
            if (_imageSize.Width > 0 && _imageSize.Height > 0 && bmp.Size != _imageSize)
            {
                Bitmap scaled = new Bitmap(bmp, _imageSize);
                bmp.Dispose();
                bmp = scaled;
            }
            Image = bmp;
        }

        private static ContentAlignment ToContent(ImageHorizontalAlignment a, ContentAlignment current)
        {
            switch (a)
            {
                case ImageHorizontalAlignment.Near: return ContentAlignment.MiddleLeft;
                case ImageHorizontalAlignment.Far: return ContentAlignment.MiddleRight;
                case ImageHorizontalAlignment.Center: return ContentAlignment.MiddleCenter;
                default: return current;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _toolTip != null)
            {
                _toolTip.Dispose();
                _toolTip = null;
            }
            base.Dispose(disposing);
        }
    }

    public class UIRadioButton : RadioButton
    {
    }

    public class UIGroupBox : GroupBox, ISupportInitialize
    {
        public bool UseThemes { get; set; } = true;
        public Janus.Windows.UI.Dock.PanelVisualStyle VisualStyle { get; set; }
        public Janus.Windows.UI.Office2007ColorScheme Office2007ColorScheme { get; set; }
        public Color Office2007CustomColor { get; set; }

        void ISupportInitialize.BeginInit() { SuspendLayout(); }
        void ISupportInitialize.EndInit() { ResumeLayout(true); }
    }

    public class UIProgressBar : ProgressBar
    {
        public Janus.Windows.UI.BorderStyle BorderStyle { get; set; }
        public Janus.Windows.UI.VisualStyle VisualStyle { get; set; }
    }

    /// <summary>An entry of a <see cref="UIComboBox"/>: the text shown and the value it stands for.</summary>
    public class UIComboBoxItem
    {
        private string _text;
        internal UIComboBox Owner;

        public UIComboBoxItem(string text, object value)
        {
            _text = text ?? "";
            Value = value;
        }

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value ?? "";
                if (Owner != null) Owner.ItemTextChanged(this);
            }
        }

        public object Value { get; set; }

        public override string ToString() { return _text; }
    }

    public class UIComboBoxItemCollection : IEnumerable
    {
        private readonly UIComboBox _owner;
        private readonly List<UIComboBoxItem> _list = new List<UIComboBoxItem>();

        internal UIComboBoxItemCollection(UIComboBox owner) { _owner = owner; }

        public int Count { get { return _list.Count; } }
        public UIComboBoxItem this[int index] { get { return _list[index]; } }

        public UIComboBoxItem Add(string text, object value)
        {
            UIComboBoxItem item = new UIComboBoxItem(text, value);
            item.Owner = _owner;
            _list.Add(item);
            _owner.ItemAdded(item);
            return item;
        }

        public void Clear()
        {
            foreach (UIComboBoxItem item in _list) item.Owner = null;
            _list.Clear();
            _owner.ItemsCleared();
        }

        public int IndexOf(UIComboBoxItem item) { return _list.IndexOf(item); }
        public IEnumerator GetEnumerator() { return _list.GetEnumerator(); }
    }

    /// <summary>
    /// A combo box whose items carry a text and a value. Any change of the selection, by the user
    /// or in code (SelectedIndex, SelectedItem, clearing the items), raises SelectedItemChanged.
    /// </summary>
    public class UIComboBox : Control
    {
        private readonly ComboBox _combo;
        private readonly UIComboBoxItemCollection _items;
        private int _selectedIndex = -1;
        private bool _syncing;
        private ComboStyle _comboStyle = ComboStyle.Combo;

        public UIComboBox()
        {
            _items = new UIComboBoxItemCollection(this);
            _combo = new ComboBox();
            _combo.Dock = DockStyle.Fill;
            _combo.DropDownStyle = ComboBoxStyle.DropDown;
            _combo.SelectedIndexChanged += Combo_SelectedIndexChanged;
            Controls.Add(_combo);
            Size = new Size(121, _combo.PreferredHeight);
        }

        public event EventHandler SelectedItemChanged;

        public UIComboBoxItemCollection Items { get { return _items; } }

        public ComboStyle ComboStyle
        {
            get { return _comboStyle; }
            set
            {
                _comboStyle = value;
                _syncing = true;
                try
                {
                    _combo.DropDownStyle = value == ComboStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
                    _combo.SelectedIndex = _selectedIndex;
                }
                finally { _syncing = false; }
            }
        }

        public bool UseThemes { get; set; } = true;
        public Janus.Windows.UI.VisualStyle VisualStyle { get; set; }
        public Janus.Windows.UI.Office2007ColorScheme Office2007ColorScheme { get; set; }
        public Color Office2007CustomColor { get; set; }

        /// <summary>-1 for no selection.</summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (value < -1 || value >= _items.Count)
                    throw new ArgumentOutOfRangeException("value", value, "SelectedIndex must be -1 or the index of an item.");
                SetSelection(value);
            }
        }

        public UIComboBoxItem SelectedItem
        {
            get { return _selectedIndex >= 0 ? _items[_selectedIndex] : null; }
            set
            {
                int i = value == null ? -1 : _items.IndexOf(value);
                if (value != null && i < 0) throw new ArgumentException("The item does not belong to this combo box.");
                SetSelection(i);
            }
        }

        protected virtual void OnSelectedItemChanged(EventArgs e)
        {
            EventHandler h = SelectedItemChanged;
            if (h != null) h(this, e);
        }

        private void SetSelection(int index)
        {
            if (index == _selectedIndex) return;
            _selectedIndex = index;
            _syncing = true;
            try { _combo.SelectedIndex = index; }
            finally { _syncing = false; }
            OnSelectedItemChanged(EventArgs.Empty);
        }

        private void Combo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_syncing) return;
            int i = _combo.SelectedIndex;
            if (i != _selectedIndex && i >= -1 && i < _items.Count) SetSelection(i);
        }

        internal void ItemAdded(UIComboBoxItem item)
        {
            _syncing = true;
            try { _combo.Items.Add(item); }
            finally { _syncing = false; }
        }

        internal void ItemsCleared()
        {
            _syncing = true;
            try { _combo.Items.Clear(); }
            finally { _syncing = false; }
            SetSelection(-1);
        }

        internal void ItemTextChanged(UIComboBoxItem item)
        {
            int i = _items.IndexOf(item);
            if (i < 0) return;
            _syncing = true;
            try
            {
                _combo.Items[i] = item;   // re-reads the text
                _combo.SelectedIndex = _selectedIndex;
            }
            finally { _syncing = false; }
        }

        protected override void OnBackColorChanged(EventArgs e) { base.OnBackColorChanged(e); _combo.BackColor = BackColor; }
        protected override void OnForeColorChanged(EventArgs e) { base.OnForeColorChanged(e); _combo.ForeColor = ForeColor; }
    }
}
