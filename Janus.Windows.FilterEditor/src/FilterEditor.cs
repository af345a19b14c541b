/*
 * Hosts a visual filter builder that edits one root condition tree for a table, which is either
 * assigned directly or taken from a source control's root table. Setting Table, FilterCondition or
 * the negation option tears down and rebuilds a single ConditionContainer inside a one-row table
 * layout panel, and that panel can be preceded by a negation button column. Child containers
 * report back through the IFilterEditor callbacks, which apply the condition to the table when
 * AutoApply is on and raise FilterConditionChanged. Border colors, row height and two lazily built
 * context menus that share one command manager are kept here for the containers to read.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using Janus.Data;
using Janus.Windows.UI.Dock;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.Common;
using System.Drawing.Drawing2D;
using Janus.Windows.EditControls;

namespace Janus.Windows.FilterEditor
{
	/// <summary>
	/// The pager base supplies the scrolling behaviour that MinSize controls.
	/// </summary>
	[Designer(typeof(FilterEditorDesigner))]
	public class FilterEditor : UIPager, IFilterEditor, ISupportVisualStyles
	{
		#region . . . Private members

		/// <summary>
		/// Created in InitializeComponent; Dispose checks it before detaching the
		/// Office2007DefaultChanged handler.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Root condition container; it is replaced on every RebuildCanvas and stays null while no
		/// table is set.
		/// </summary>
		private ConditionContainer _pnl;
		/// <summary>
		/// Single-row layout that hosts the optional negation button in column 0 and the root
		/// container in the last column.
		/// </summary>
		private TransparentTableLayoutPanel _parentPnl;
		/// <summary>
		/// Exists only while the negation option is on and a table is set; it is null otherwise,
		/// which the helpers check before touching it.
		/// </summary>
		private UIButton btnNegation;
		/// <summary>
		/// Private default scheme registered in the fallback manager; VisualStyle and the Office
		/// 2007 properties read and write it directly.
		/// </summary>
		private Janus.Windows.Common.JanusColorScheme ColorScheme;
		/// <summary>
		/// Fallback manager that the VisualStyleManager setter substitutes whenever it is given
		/// null.
		/// </summary>
		private VisualStyleManager visualStyleManager;
		/// <summary>
		/// Shared by both context menus; ResetFieldListContextMenu clears every command it holds.
		/// </summary>
		private Janus.Windows.UI.CommandBars.UICommandManager cmdMgr;
		/// <summary>
		/// Computed by ConfigureColors for painting; both keep their previous values when a
		/// ConfigureColors branch assigns nothing.
		/// </summary>
		internal Color borderColor;
		internal Color borderColor2;
		private bool _autoApply = false;
		private bool _autoHeight = false;
		private Janus.Windows.UI.CommandBars.UIContextMenu _addConditionContextMenu;
		private Janus.Windows.UI.CommandBars.UIContextMenu _fieldListContextMenu;

		private bool _filterConditionOperators = false;
		private ISupportFilterEditor _sourceControl;
		private IJanusTable _table;

		/// <summary>
		/// Live root condition; the public getter hands out clones, while the IFilterEditor view
		/// and the negation button work on this instance.
		/// </summary>
		private IJanusCondition _filterCondition;
		private BuiltInTextList _builtTextsList;
		private AvailableLogicalOperators _availableLogicalOperators = AvailableLogicalOperators.And | AvailableLogicalOperators.AndNot | AvailableLogicalOperators.Or | AvailableLogicalOperators.OrNot;
		private AvailableConditionOperators _availableConditionOperators = AvailableConditionOperators.Default;
		private ConditionOperator _defaultConditionOperator = ConditionOperator.Equal;
		private bool _allowNegateRootCondition = false;
		private int _editControlWidth = 150;
		private bool _showChildTables = true;
		private bool _allowFilterByFieldValue = false;
		/// <summary>
		/// Starts at Font.Height + 16 in Configure and becomes Font.Height + 14 after a font
		/// change.
		/// </summary>
		private int _rowHeight;
		private bool _sortFieldList = true;

		// --------------------------------------------------------------
		public delegate void FetchFieldValuesEventHandler(object sender, FetchFieldValuesEventArgs e);
		/// <summary>
		/// Key into the inherited Events list, so no delegate field is held per instance until a
		/// handler is attached.
		/// </summary>
		private static readonly object EventFetchFieldValues = new object();
		/// <summary>
		/// Event fired when a new field was selected for the FilterCondition. Use this event to populate
		/// a ValueList with a list of possible values.
		/// </summary>
		[Description("Event fired when a new field was selected for the FilterCondition. Use this event to populate a ValueList with a list of possible values.")]
		public event FetchFieldValuesEventHandler FetchFieldValues
		{
			add { Events.AddHandler(EventFetchFieldValues, value); }
			remove { Events.RemoveHandler(EventFetchFieldValues, value); }
		}
		protected virtual void OnFetchFieldValues(FetchFieldValuesEventArgs e)
		{
			FetchFieldValuesEventHandler handler = Events[EventFetchFieldValues] as FetchFieldValuesEventHandler;
			if (handler != null) handler(this, e);
		}
		// --------------------------------------------------------------

		private static readonly object EventFilterConditionChanged = new object();
		/// <summary>
		/// Event fired when the FilterCondition property is changed.
		/// </summary>
		[Description("Event fired when the FilterCondition property is changed.")]
		public event EventHandler FilterConditionChanged
		{
			add { Events.AddHandler(EventFilterConditionChanged, value); }
			remove { Events.RemoveHandler(EventFilterConditionChanged, value); }
		}

		protected virtual void OnFilterConditionChanged(EventArgs e)
		{
			EventHandler handler = Events[EventFilterConditionChanged] as EventHandler;
			if (handler != null) handler(this, e);
		}
		// --------------------------------------------------------------

		#endregion

		#region Constructors

		protected override void Dispose(bool disposing)
		{
			// Detaches the Office2007DefaultChanged handler added in Configure, so that event no
			// longer references this control.
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();

					VisualStyleManager.Office2007DefaultChanged -= new EventHandler(VisualStyleManager_Office2007DefaultChanged);
				}
			}
			// Clearing SourceControl unhooks RootTableChanged and sets Table to null, which
			// unhooks the table's events and drops the root container; assigning null to
			// VisualStyleManager falls back to the private manager, as its setter defines.
			this.cmdMgr.Dispose();
			this.SourceControl = null;
			this.VisualStyleManager = null;
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		public FilterEditor()
		{
			InitializeComponent();

            // SupportsTransparentBackColor has to be set before BackColor becomes transparent,
            // because WinForms rejects a transparent back color otherwise; the double-buffering
            // flags reduce flicker when the containers repaint.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

			BackColor = Color.Transparent;

			// Builds the command manager, layout panel, color scheme and managers; the other
			// members assume these exist.
			Configure();
		}

		#endregion

		#region IFilterEditor Members
		int IFilterEditor.RowHeight
		{
			get { return RowHeight; }
		}

		VisualStyleManager IFilterEditor.VisualStyleManager
		{
			get { return VisualStyleManager; }
		}

		BuiltInTextList IFilterEditor.BuiltInTextList
		{
			get { return this.BuiltInTextList; }
		}

		FilterEditor IFilterEditor.FilterEditor
		{
			get { return this; }
		}

		IJanusCondition IFilterEditor.FilterCondition
		{
			// Unlike the public property, this returns the live instance rather than a clone, so
			// containers edit the tree in place.
			get { return _filterCondition; }
		}

		/// <summary>
		/// Adding a child needs no editor-level action here.
		/// </summary>
		void IFilterEditor.OnChildConditionAdded(IJanusCondition condition)
		{
		}

		void IFilterEditor.OnChildConditionRemoved(ConditionContainer container)
		{
			// Removing the root container clears the whole condition; the setter rebuilds an empty
			// canvas before the change is applied and announced.
			if (_pnl == container)
				FilterCondition = null;

			((IFilterEditor)this).OnConditionChanged();
		}

		void IFilterEditor.OnConditionChanged()
		{
			// Applying before raising the event means handlers already see the table filtered.
			if (_autoApply) ApplyFilter();

			OnFilterConditionChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Same as OnConditionChanged, plus a row height refresh that is passed down to the root
		/// container.
		/// </summary>
		void IFilterEditor.InvalidateConditions()
		{
			if (_autoApply) ApplyFilter();

			OnFilterConditionChanged(EventArgs.Empty);
			RefreshRowHeight();
		}
		#endregion

		/// <summary>
		/// Both context menus use this manager.
		/// </summary>
		internal UICommandManager GetCommandManager()
		{
			return cmdMgr;
		}

		/// <summary>
		/// Hidden because Configure installs the layout panel as the child, and replacing it would
		/// leave the condition layout unshown.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Control ChildControl
		{
			get	{ return base.ChildControl; }
			set	{ base.ChildControl = value; }
		}

		#region Public Properties

		/// <summary>
		/// Read by the IFilterEditor callbacks, the negation button and
		/// _table_FilterConditionChanged. When it is false, the table changes only through
		/// ApplyFilter, and edits made on the table are not pulled back into the editor.
		/// </summary>
		[Description("Specifies whether the FilterCondition will be automaically applied to the SourceControl when it changes")]
		[DefaultValue(false)]
		public bool AutoApply
		{
			get { return _autoApply; }
			set { _autoApply = value; }
		}

		/// <summary>
		/// Specifies the MinSize for the FilterEditor control. This control inherits from the 
		/// PagerControl and therefore will show a scrollbar when the width or height of the control
		/// are smaller that the MinSize property.
		/// </summary>
		[Description("Specifies the minimum size that the control should have before displaying the scollbar.")]
		public System.Drawing.Size MinSize
		{
			get { return base.MinSize; }
			set
			{
				// AdjustSize runs only on an actual change, so repeated MinSizeChanged
				// notifications with the same size do nothing.
				if (base.MinSize != value)
				{
					base.MinSize = value;
					AdjustSize();
				}
			}
		}

		[Description("Specifies whether the field list should be alphabetically sorted.")]
		[DefaultValue(true)]
		public bool SortFieldList
		{
			get { return _sortFieldList; }
			set
			{
				// Dropping the cached menu makes the next GetFieldListContextMenu rebuild it in
				// the new order.
				if (_sortFieldList != value)
				{
					_sortFieldList = value;
					this.ResetFieldListContextMenu();
				}
			}
		}

		[DefaultValue(false)]
		[Description("Specifies whether the height of the control automatically adjusts when the FilterCondition assigned to the control is changed.")]
		public bool AutomaticHeightResize
		{
			get {return _autoHeight;}
			set
			{
				if (_autoHeight != value)
				{
					// Enabling resizes the control at once; disabling keeps the current height.
					_autoHeight = value;
					if (value)
						AdjustSize();
				}
			}
		}

		#endregion

		#region VisualStyleManager
		private void VisualStyleManager_Office2007DefaultChanged(object sender, EventArgs e)
		{
			this.ConfigureColors();
		}

        /// <summary>
        /// Specifies the the appearance for the control.
        /// </summary>
        [Description("Specifies the the appearance for the control.")]
        [DefaultValue(VisualStyle.VS2005)]
        public VisualStyle VisualStyle
        {
            get 
            {
                // Reads the private default scheme, not the scheme named by base.ColorScheme that
                // ConfigureColors looks up.
                return this.ColorScheme.VisualStyle;
            }
            set
            {
                if (this.ColorScheme.VisualStyle != value)
                {
                    this.ColorScheme.VisualStyle = value;
                    this.ConfigureColors();
                }
            }
        }
		/// <summary>
		/// Specifies the color scheme used when VisualStyle of the control is Office2007.
		/// </summary>
		[Description("Specifies the color scheme used when VisualStyle of the control is Office2007.")]
		[DefaultValue(Office2007ColorScheme.Default)]
		public Office2007ColorScheme Office2007ColorScheme
		{
			get
			{
				return ColorScheme.Office2007ColorScheme ;
			}
			set
			{
                if (this.ColorScheme.Office2007ColorScheme != value)
                {
                    ColorScheme.Office2007ColorScheme = value;
                    this.ConfigureColors();
                }
			}
		}

		/// <summary>
		/// Represents the base color used to paint the control when the Office2007ColorScheme 
		/// property is set to Custom.
		/// </summary>
		[Description("Represents the base color used to paint the control when the Office2007ColorScheme property is set to Custom.")]
		public Color Office2007CustomColor
		{
			get
			{
				return ColorScheme.Office2007CustomColor;
			}
			set
			{
				if (ColorScheme.Office2007CustomColor != value)
				{
					ColorScheme.Office2007CustomColor = value;
					ConfigureColors();
				}
			}
		}

		/// <summary>
		/// Specifies whether the control will be drawn using Windows XP Visual Styles.
		/// </summary>
		[Description("Specifies whether the control will be drawn using Windows XP Visual Styles.")]
		public bool UseThemes
		{
			get { return ColorScheme.UseThemes; }
			// Unlike the other scheme setters, this does not call ConfigureColors, so the border
			// colors change only at the next recompute.
			set { ColorScheme.UseThemes = value; }
		}

		#region ISupportVisualStyles Members

		/// <summary>
		/// The interface's ColorScheme is the scheme name string kept by the base class, separate
		/// from the JanusColorScheme field.
		/// </summary>
		string ISupportVisualStyles.ColorScheme
		{
			get { return base.ColorScheme; } 
			set { base.ColorScheme = value; }
		}

		VisualStyleManager ISupportVisualStyles.VisualStyleManager
		{
			get { return this.VisualStyleManager;}
			set {this.VisualStyleManager = value;}
		}
		#endregion

		/// <summary>
		/// Represents the VisualStyleManager that defines the appearance of the control.
		/// </summary>
		[Category("Appearance")]
		[Description("Represents the VisualStyleManager that defines the appearance of the control.")]
		[DefaultValue(null)]
		public VisualStyleManager VisualStyleManager
		{
			get { return base.VisualStyleManager; }
			set
			{
				// The equality check keeps ColorSchemeChanged from being subscribed twice on the
				// same manager.
				if (base.VisualStyleManager != value) 
				{
					if (base.VisualStyleManager != null)
					{
						base.VisualStyleManager.ColorSchemeChanged -= new ColorSchemeChangedEventHandler(VisualStyleManager_ColorSchemeChanged);
					}

					// Null falls back to the private manager created in Configure, so this setter
					// never leaves the control without a manager after construction.
					if (value == null)
						value = visualStyleManager;

					base.VisualStyleManager = value;

					if (value != null)
					{                        
						// The command manager follows the same manager and scheme name, so the
						// menus match the control.
						cmdMgr.VisualStyleManager = VisualStyleManager;
                        cmdMgr.ColorScheme = base.ColorScheme;
						value.ColorSchemeChanged += new ColorSchemeChangedEventHandler(VisualStyleManager_ColorSchemeChanged);

						VisualStyleManager.AddControl(this, true);
					}
                    this.ConfigureColors();
				}
			}
		}

		/// <summary>
		/// Picks borderColor and borderColor2 from the scheme named by base.ColorScheme in the
		/// current manager, then repaints. It returns without changes when there is no manager or
		/// the name is not found. The themed branch runs when the scheme uses themes and the OS
		/// reports one of the three recognized color schemes, or when the style is Standard;
		/// otherwise the colors come from the scheme's own control colors.
		/// </summary>
		internal void ConfigureColors()
		{
			if (VisualStyleManager == null)
				return;

			Janus.Windows.Common.JanusColorScheme colorScheme = VisualStyleManager.ColorSchemes[base.ColorScheme];
			if (colorScheme == null)
				return;

			if ((colorScheme.UseThemes && IsVisualStyleEnabled()) || colorScheme.VisualStyle == VisualStyle.Standard)
			{
				#region XP VS
				if (colorScheme.VisualStyle == VisualStyle.Office2007)
				{
					// Office 2007 takes its border from the renderer for the chosen scheme and
					// custom color; borderColor2 is 35% of that border blended with 65% white.
					Office2007ControlRenderer renderer = Office2007SchemeInformation.GetControlRenderer(this.Office2007ColorScheme, this.Office2007CustomColor);
					borderColor2 = BlendColor(renderer.BorderColor, Color.White, 0.35F);
					borderColor = renderer.BorderColor;
				}
				else if (colorScheme.VisualStyle == VisualStyle.VS2005 || System.Windows.Forms.VisualStyles.VisualStyleInformation.ColorScheme == "metallic")
				{
					// Reached for VS2005, or for any style when the OS scheme is metallic; an OS
					// scheme outside the three cases leaves both colors at their previous values.
					switch (System.Windows.Forms.VisualStyles.VisualStyleInformation.ColorScheme)
					{
						case "homestead":	// Olive Green.
							borderColor2 = BlendColor(Color.FromArgb(217, 217, 167), Color.FromArgb(242, 241, 228), 0.5F);
							borderColor = Color.FromArgb(96, 128, 88);

							break;
						case "metallic":	// Silver.
							borderColor2 = BlendColor(Color.FromArgb(215, 215, 229), Color.FromArgb(243, 243, 247), 0.5F);
							borderColor = Color.FromArgb(124, 124, 148);

							break;
						case "NormalColor":	// Normal Blue.
							borderColor2 = Color.FromArgb(196,218,250);
							borderColor = Color.FromArgb(0,45,150);

							break;
						}
				}
				else if (colorScheme.VisualStyle == VisualStyle.Office2003)
				{
					borderColor2 = Color.FromArgb(229, 229, 215);
					borderColor = Color.FromArgb(172,168,153);
				}
				else
				{
					borderColor2 = Color.FromArgb(229, 229, 215);
					// Any other themed style takes its dark border from the scheme.
					borderColor = colorScheme.ControlDarkColor;
				}
				#endregion
			}
			else
			{
				#region No XP VS
				// Without themes, Standard pairs the dark color with the plain control color, and
				// other styles use an even blend of the window and control colors.
				borderColor = colorScheme.ControlDarkColor;
				if (colorScheme.VisualStyle == VisualStyle.Standard)
				{
					borderColor2 = colorScheme.ControlColor;
				}
				else
				{
					borderColor2 = BlendColor(colorScheme.WindowColor, colorScheme.ControlColor, 0.5f);
				}
				#endregion
			}

			// Passing true repaints the child controls as well.
			this.Invalidate(true);
		}

		/// <summary>
		/// Determines whether the OS is capable of supporting XP VS and the client desktop
		/// is configured to toggle XP VS.
		/// </summary>
		private bool IsVisualStyleEnabled()
		{
			// Any exception from the visual style queries is treated as disabled.
			try
			{
				bool enabled = System.Windows.Forms.VisualStyles.VisualStyleInformation.IsEnabledByUser && System.Windows.Forms.VisualStyles.VisualStyleInformation.IsSupportedByOS;

				if (enabled)
				{
					// Only these three OS color scheme names count as enabled; any other name
					// sends ConfigureColors to the unthemed colors unless the style is Standard.
					switch (System.Windows.Forms.VisualStyles.VisualStyleInformation.ColorScheme)
					{
						case "homestead":	// Olive Green.
						case "NormalColor":	// Normal Blue.
						case "metallic":	// Silver.
							return true;
					}

					return false;
				}
				return enabled;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Blends one color with another, by a percentage, where each component
		/// of the color is multiplied by the percentage given.
		/// </summary>
		private Color BlendColor(Color color, Color backColor, float amount)
		{
			// Empty on either side returns the other color unchanged. Each channel is color*amount
			// + backColor*(1-amount), rounded half to even. Example: (200,100,0) over (100,200,50)
			// at 0.35 gives 70+65=135, 35+130=165 and 0+32.5, which rounds to 32, so the result is
			// (135,165,32). Alpha is not carried over, and the result is opaque.
			if (color == Color.Empty)
				return backColor;

			if (backColor == Color.Empty)
				return color;

			float rUnB = (color.R * amount) + (backColor.R * (1 - amount));
			int r = (int)Math.Round(rUnB, 0);
			float gUnB = (color.G * amount) + (backColor.G * (1 - amount));
			int g = (int)Math.Round(gUnB, 0);
			float bUnB = (color.B * amount) + (backColor.B * (1 - amount));
			int b = (int)Math.Round(bUnB, 0);

			// Caps each channel at 255, which an amount above 1 could exceed.
			if (r > 255)
				r = 255;
			if (g > 255)
				g = 255;
			if (b > 255)
				b = 255;

			return Color.FromArgb(r, g, b);
		}
		#endregion

		#region UI - Negation, FieldList
		internal UIContextMenu GetAddConditionContextMenu()
		{
			// Created on first use and kept from then on.
			if (_addConditionContextMenu == null)
				CreateAddConditionContextMenu();
			return _addConditionContextMenu;
		}

		internal UIContextMenu GetFieldListContextMenu()
		{
			// Built lazily. ResetFieldListContextMenu discards it so that a later call rebuilds it
			// from the current table, sort and child-table settings. Without a table the menu
			// stays empty.
			if (_fieldListContextMenu == null) 
			{
				_fieldListContextMenu = new UIContextMenu();
				_fieldListContextMenu.CommandManager = GetCommandManager();
                // Mnemonics are off, so an ampersand in a field name is shown as written.
                _fieldListContextMenu.UseMnemonic = false;

				// The menu is stored in the field before it is filled, because CreateFieldList
				// checks that menu's command keys for duplicates.
				if (_table != null)
					CreateFieldList(_table, _fieldListContextMenu.Commands);
			}
			return _fieldListContextMenu;
		}
		#endregion

		#region Properties

		[Obsolete("The value of this property has no effect. Use the property AvailableConditionOperators instead.")]
		[DefaultValue(true)]
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool FilterConditionOperators
		{
			get { return _filterConditionOperators; }
			set
			{
				// A change to true maps to the Default operator set and a change to false maps to
				// All; assigning the current value does nothing.
				if (_filterConditionOperators != value)
				{
					_filterConditionOperators = value;
					if (_filterConditionOperators)
					{
						AvailableConditionOperators = AvailableConditionOperators.Default;
					}
					else
					{
						AvailableConditionOperators = AvailableConditionOperators.All;
					}
				}
			}
		}

		[Description("Represents the associated control from where the FilterEditor will fill its Fields and FilterCondition properties. Available options for this property are the GridEX and TimeLine controls.")]
		[DefaultValue(null)]
		public ISupportFilterEditor SourceControl
		{
			get { return _sourceControl; }
			set
			{
				// Handlers move from the old source to the new one, then Table follows the new
				// root table; clearing the source clears Table too.
				if (_sourceControl != value)
				{
					if (_sourceControl != null)
						_sourceControl.RootTableChanged -= new EventHandler(_sourceControl_RootTableChanged);

					this._sourceControl = value;

					if (_sourceControl != null)
					{
						_sourceControl.RootTableChanged += new EventHandler(_sourceControl_RootTableChanged);
						// The new source is stored before Table is set, so IsValidTable accepts
						// its root table.
						this.Table = _sourceControl.RootTable;
					}
					else
					{
						this.Table = null;
					}
				}
			}
		}

		[DefaultValue(true)]
		[Description("Specifies whether the user can choose a field from a child table to filter the SourceControl")]
		public bool ShowChildTables
		{
			get { return _showChildTables; }
			set 
			{ 
				// Discarding the menu makes child table submenus appear or disappear on the next
				// open.
				if (_showChildTables != value)
				{
					_showChildTables = value;
					this.ResetFieldListContextMenu();
				}
			}
		}

		[DefaultValue(null)]
		[Description("Represents the Table of the GridEX control that is going to be filtered")]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IJanusTable Table
		{
			get { return _table; }
			set
			{
				// Rejects a table that is neither the source's root nor a descendant of it, unless
				// no table is current or no source is set. After the swap the editor takes a clone
				// of the table's existing condition, so later edits leave the table alone until
				// they are applied. When the table has no condition, an empty canvas is rebuilt.
				if (_table != value)
				{
					if (!IsValidTable(value))
						throw new ArgumentException("The Table of the Grid or a table in RelationColumns tree.");

					if (_table != null)
					{
						_table.ColumnsChanged -= new EventHandler(_table_ColumnsChanged);
						_table.FilterConditionChanged -= new EventHandler(_table_FilterConditionChanged);
					}

					// The cached field menu was built from the old table's fields.
					this.ResetFieldListContextMenu();

					// Clearing the condition before the new table is stored rebuilds the canvas for
					// the old table; without a new table it is then dropped.
					this.FilterCondition = null;

					this._table = value;

					if (_table != null)
					{
						_table.ColumnsChanged += new EventHandler(_table_ColumnsChanged);
						_table.FilterConditionChanged += new EventHandler(_table_FilterConditionChanged);

						if (_table.FilterCondition != null)
						{
							// The table's FilterCondition exposes its own FilterCondition member,
							// and that member is what gets cloned.
							JanusConditionBase cond = _table.FilterCondition.FilterCondition as JanusConditionBase;
							if (cond != null)
								this.FilterCondition = ((ICloneable)cond).Clone() as IJanusCondition;
						}
						else
							RebuildCanvas();
					}
					else
						RebuildCanvas();
				}
			}
		}

		/// <summary>
		/// Pulls an external change of the table's filter back into the editor, but only while
		/// AutoApply is on; a null table or a null table condition clears the editor. ApplyFilter
		/// detaches this handler while it writes, so the handler reacts only to changes made
		/// elsewhere.
		/// </summary>
		private void _table_FilterConditionChanged(object sender, EventArgs e)
		{
			if (this.AutoApply)
			{
				if (this.Table != null)
				{
					if (this.Table.FilterCondition != null)
					{
						JanusConditionBase cond = _table.FilterCondition.FilterCondition as JanusConditionBase;
						if (cond != null)
							this.FilterCondition = ((ICloneable)cond).Clone() as IJanusCondition;
					}
					else
					{
						this.FilterCondition = null;
					}
				}
				else
				{
					this.FilterCondition = null;
				}
			}
		}

		/// <summary>
		/// Keeps the current table when its direct parent is the new root, so an assigned child
		/// table survives a root table change. Otherwise it switches to the new root, which also
		/// clears the condition through the Table setter.
		/// </summary>
		private void _sourceControl_RootTableChanged(object sender, EventArgs e)
		{
			if (this._table != this._sourceControl.RootTable)
			{
				if (this._table != null)
				{
					if (this._table.ParentTable == null || this._table.ParentTable != this._sourceControl.RootTable)
					{
						Table = this._sourceControl.RootTable;
					}
				}
				else
				{
					Table = _sourceControl.RootTable;
				}
			}
		}

		private void _table_ColumnsChanged(object sender, EventArgs e)
		{
			// The field menu is rebuilt on the next open, so added or removed columns show up.
			this.ResetFieldListContextMenu();
		}

		/// <summary>
		/// Disposes the cached menu and clears every command in the shared manager; nothing happens
		/// when no menu has been built yet.
		/// </summary>
		private void ResetFieldListContextMenu()
		{
			if (this._fieldListContextMenu != null)
			{
				this._fieldListContextMenu.Dispose();
				this._fieldListContextMenu = null;

				this.GetCommandManager().Commands.Clear();
			}
		}

		[Description("Represents the filter condition that should be applied to the SourceControl.")]
		[DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IJanusCondition FilterCondition
		{
			// Returns a clone made through ICloneable, so callers cannot alter the tree the canvas
			// shows; each read allocates a new copy.
			get 
			{
				if (_filterCondition != null)
				{
					JanusConditionBase cond = _filterCondition as JanusConditionBase;
					return ((ICloneable)cond).Clone() as IJanusCondition;
				}
				return _filterCondition;
			}
			set 
			{ 
				// Only the reference is compared, so assigning the same instance does not rebuild.
				// This setter neither applies the filter nor raises FilterConditionChanged; those
				// come from the IFilterEditor callbacks and the negation button.
				if (_filterCondition != value)
				{
					_filterCondition = value;
					RebuildCanvas();
				}
			}
		}

		[Editor("Janus.Windows.FilterEditor.BuiltInTextListEditor, Janus.Windows.FilterEditor.v3", typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BuiltInTextList BuiltInTextList
		{
			get { return this._builtTextsList; }
		}

		[Browsable(false)]
		[Localizable(true)]
		public string BuiltInTextsData
		{
			// String form of the built-in text list; it is hidden from the property grid but
			// localizable, so designer resources can carry translated texts.
			get 
			{
                return this.BuiltInTextList.GetData() ;
			}
			set 
			{
                this.BuiltInTextList.SetData(value);
			}
		}

		/// <summary>
		/// This ShouldSerialize/Reset pair follows the designer naming convention for
		/// BuiltInTextsData.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBuiltInTextsData()
		{
			return this._builtTextsList.ShouldSerialize();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetBuiltInTextsData()
		{
            this._builtTextsList.Reset();
		}

		public void Reload()
		{
			// Rebuilds the canvas from the current table and condition without changing either.
			this.RebuildCanvas();
		}
		#endregion

		#region FilterCondition Properties

		/// <summary>
		/// Indicates which logical operators are available in the FilterEditor.
		/// </summary>
		[Description("Indicates which logical operators are available in the FilterEditor.")]
        [DefaultValue(AvailableLogicalOperators.And | AvailableLogicalOperators.AndNot | AvailableLogicalOperators.Or | AvailableLogicalOperators.OrNot)]
		public AvailableLogicalOperators AvailableLogicalOperators
		{
			get { return _availableLogicalOperators; }
			set
			{
				if (_availableLogicalOperators != value)
				{
					_availableLogicalOperators = value;
					// Pushes the new set into the existing containers instead of rebuilding.
					if (_pnl != null) _pnl.RefreshLogicalOperators();
				}
			}
		}
		
		/// <summary>
		/// Indicates which condition operators are available in the FilterEditor.
		/// </summary>
		[Description("Indicates which condition operators are available in the FilterEditor.")]
		[DefaultValue(AvailableConditionOperators.Default)]
		public AvailableConditionOperators AvailableConditionOperators
		{
			get { return _availableConditionOperators; }
			set
			{
				if (_availableConditionOperators != value)
				{
					_availableConditionOperators = value;
					if (_pnl != null) _pnl.RefreshConditionOperators();
				}
			}
		}
		
		/// <summary>
		/// Specifies the default condition operator for a new FilterCondition.
		/// </summary>
		[Description("Specifies the default condition operator for a new FilterCondition.")] 
		[DefaultValue(ConditionOperator.Equal)]
		public ConditionOperator DefaultConditionOperator
		{
			get { return _defaultConditionOperator; }
			// Read by CreateFilterCondition for each new root condition; the setter only stores
			// the value, so existing conditions keep their operators.
			set { _defaultConditionOperator = value; }
		}
		
		/// <summary>
		/// Indicates whether a button will be pressent in the FilterEditor to 
		/// indicate that the whole condition should be negated
		/// </summary>
		[Description("Indicates whether a button will be pressent in the FilterEditor to indicate that the whole condition should be negated")]
		[DefaultValue(false)]
		public bool AllowNegateRootCondition
		{
			get { return _allowNegateRootCondition; }
			set
			{
				if (_allowNegateRootCondition != value)
				{
					// Adds or removes the button column at once, then refreshes the row height
					// down the container tree.
					_allowNegateRootCondition = value;
					if (_allowNegateRootCondition)
						ShowNegationButton();
					else
						HideNegationButton();

					RefreshRowHeight();
				}
			}
		}
		/// <summary>
		/// Specifies the width of the control used to edit the value of the FilterCondition.
		/// </summary>
		[Description("Specifies the width of the control used to edit the value of the FilterCondition.")]
		[DefaultValue(150)]
		public int EditControlWidth
		{
			get { return _editControlWidth; }
			set 
			{
				if (_editControlWidth != value)
				{
					// Stored, then passed down through RefreshRowHeight without a rebuild.
					_editControlWidth = value;
					RefreshRowHeight();
				}
			}
		}

		[DefaultValue(false)]
		[Description("Specifies whether the user can choose another field to compare the value in the FilterCondition")]
		public bool AllowFilterByFieldValue
		{
			get { return _allowFilterByFieldValue; }
			set
			{
				if (_allowFilterByFieldValue != value)
				{
					_allowFilterByFieldValue = value;
					RefreshRowHeight();
				}
			}
		}
		#endregion

		#region Overriden Methods

		internal int RowHeight
		{
			// Height of one condition row; the negation button is sized from it.
			get { return _rowHeight; }
		}

		internal void SetRowHeight(int value)
		{
			// Only an actual change is passed down to the container.
			if (_rowHeight != value)
			{
				_rowHeight = value;
				this.RefreshRowHeight();
			}
		}
		
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged (e);

			// Example: a font 13 pixels high gives a row height of 27.
			this.SetRowHeight(this.Font.Height + 14);
		}
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			base.OnRightToLeftChanged (e);

			RefreshRowHeight();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);

			// A right-click on an empty editor with a table offers the add-condition menu; once a
			// condition exists nothing is shown.
			if (e.Button == MouseButtons.Right && this.FilterCondition == null && this.Table != null)
			{
				GetAddConditionContextMenu().Show(this);
			}
		}

		protected override void OnSystemColorsChanged(EventArgs e)
		{
			base.OnSystemColorsChanged (e);

			// System color changes can alter scheme colors, so the border colors are recomputed.
			ConfigureColors();
		}

        
		#endregion

		#region Private Methods
		private void _parentPnl_MouseUp(object sender, MouseEventArgs e)
		{
			// The layout panel receives clicks over its own area, so it repeats the same
			// right-click check as OnMouseUp.
			if (e.Button == MouseButtons.Right && _filterCondition == null && this.Table != null)
			{
				GetAddConditionContextMenu().Show(this);
			}
		}

		internal void _pnl_MinSizeChanged(object sender, EventArgs e)
		{
			ConditionContainer pnl = sender as ConditionContainer;
			if (pnl != null) 
			{
				int marginWidth;
				int marginHeigth;

				int clWidth = pnl.MinimumSize.Width;

				// The control's MinSize is the inner minimum plus 16 on each axis. Example: an
				// inner minimum of 300x60 gives 316x76. A sender that is not a ConditionContainer resets it to
				// 0x0.
				marginWidth = clWidth + 16;
				marginHeigth = pnl.MinimumSize.Height + 16;

				// Going through MinSize lets AdjustSize resize the height when
				// AutomaticHeightResize is on.
				this.MinSize = new Size(marginWidth, marginHeigth);
			}
			else
				this.MinSize = new Size(0, 0);
		}


		#region Events
		/// <summary>
		/// Toggles negation on the live root condition. The negation text shows only while the
		/// condition is negated; otherwise the button is blank and its tooltip offers to negate. It
		/// then applies and raises FilterConditionChanged the same way the container callbacks do.
		/// Nothing happens when there is no condition.
		/// </summary>
		private void _btnNegation_Click(object sender, EventArgs e)
		{
			if (_filterCondition != null)
			{
				_filterCondition.Negation = !_filterCondition.Negation;

				if (_filterCondition.Negation)
				{
					btnNegation.Text = _builtTextsList[BuiltInText.NegationText];
					btnNegation.ToolTipText = _builtTextsList[BuiltInText.AssertTooltip];
				}
				else
				{
					btnNegation.Text = "";
					btnNegation.ToolTipText = _builtTextsList[BuiltInText.NegateTooltip];
				}

				if (this.AutoApply)
					ApplyFilter();

                OnFilterConditionChanged(EventArgs.Empty);
			}
		}

        private void VisualStyleManager_ColorSchemeChanged(object sender, ColorSchemeChangedEventArgs e)
        {
            // Keeps the command manager and border colors in step with the manager's new scheme.
            this.cmdMgr.VisualStyleManager = VisualStyleManager;
            this.cmdMgr.ColorScheme = base.ColorScheme;
            this.ConfigureColors();
        }
		#endregion


		#endregion

		#region Configuration
		private void Configure()
        {
            // Runs once from the constructor. The private color scheme and manager must exist
            // before VisualStyleManager is assigned, because its setter wires the command manager
            // and calls ConfigureColors.
            this.cmdMgr = new UICommandManager();

            this._editControlWidth = 150;
            this._builtTextsList = new BuiltInTextList(this);


            #region FilterCondition

            // Set directly, so the obsolete property's mapping to an operator set does not run
            // here.
            this._filterConditionOperators = true;
            _availableLogicalOperators = AvailableLogicalOperators.And | AvailableLogicalOperators.AndNot | AvailableLogicalOperators.Or | AvailableLogicalOperators.OrNot;
            _availableConditionOperators = AvailableConditionOperators.Default;

            _defaultConditionOperator = ConditionOperator.Equal;
            #endregion

            _rowHeight = Font.Height + 16;



            _parentPnl = new TransparentTableLayoutPanel();
            _parentPnl.MouseUp += new MouseEventHandler(_parentPnl_MouseUp);
            // One full-width column; ShowNegationButton inserts a fixed-width column before it.
            this._parentPnl.ColumnCount = 1;
            this._parentPnl.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
            // The pager shows scrollbars for this panel once the control is smaller than MinSize.
            this.ChildControl = this._parentPnl;

            this.ScrollMode = Janus.Windows.UI.Dock.ScrollMode.Both;
            this.ScrollStep = 15;

            ColorScheme = new JanusColorScheme("DefaultColorScheme");


            this.visualStyleManager = new VisualStyleManager();
            this.visualStyleManager.ColorSchemes.Add(this.ColorScheme);
            // Goes through the setter, which wires the command manager and computes the first
            // border colors.
            this.VisualStyleManager = this.visualStyleManager;

            this.MinSize = System.Drawing.Size.Empty;

            this.InnerAreaStyle = PanelInnerAreaStyle.WindowsXPInnerBorder;
            VisualStyleManager.Office2007DefaultChanged += new EventHandler(VisualStyleManager_Office2007DefaultChanged);
        }
		#endregion

		#region Support Methods
		/// <summary>
		/// Accepts any table while no table is assigned or no source is set. Otherwise t must be
		/// the source's root table or reach it by walking ParentTable upward. Example: for root R,
		/// child C and grandchild G, G fails the root test, the check recurses to C and then to R,
		/// which passes. A null t passes that walk only when the root table is null too.
		/// </summary>
		private bool IsValidTable(IJanusTable t)
		{
			return (_table == null || _sourceControl == null || t == _sourceControl.RootTable || (t != null && IsValidTable(t.ParentTable)));
		}

		/// <summary>
		/// Fills fieldList with one command per filterable field of table. When ShowChildTables is
		/// on, it then adds a separator and one submenu for each child table that ends up with at
		/// least one entry. Each command's Tag holds its field or child table.
		/// </summary>
		private void CreateFieldList(IJanusTable table, UICommandCollection fieldList)
		{
			ArrayList dataObjectList = new ArrayList();

			foreach (IJanusField field in table.Fields)
			{
				FilterEditType autoFET = field.FilterEditType;
				// A field set to Default uses its DefaultFilterEditType, and NoFilter fields are
				// left out of the menu.
				if(autoFET == Janus.Data.FilterEditType.Default) autoFET = field.DefaultFilterEditType;

				if(autoFET == Janus.Data.FilterEditType.NoFilter) continue;

				UICommand dataObject = new UICommand();

				// Falls back to Key when DisplayName is empty.
				if (field.DisplayName.Length > 0)
					dataObject.Text = field.DisplayName;
				else 
					dataObject.Text = field.Key;
				
				string key = field.DataMember;

				if (key == null || key.Length == 0)
					key = field.Key;

				// A duplicate key gets a numeric suffix, checked against the top-level menu's
				// commands only. Example: if Price is taken, the next field with DataMember Price
				// gets Price1, and a third gets Price2.
				int index = 1;
				while (this._fieldListContextMenu.Commands.Contains(key)) 
				{
					key = field.DataMember + (index++).ToString();
				}

				dataObject.Key = key;

				dataObject.Tag = field;

				dataObject.Image = field.GetDisplayImage();

				dataObjectList.Add(dataObject);
			}

			// Fields and child tables are sorted separately, so fields always come before the
			// child table submenus.
			if (this.SortFieldList)
			{
				FieldListSorter sorter = new FieldListSorter();
				dataObjectList.Sort(sorter);
			}

			foreach (UICommand dataObject in dataObjectList)
			{
			    fieldList.Add(dataObject);
			}

			if (this.ShowChildTables)
			{
				if (table.ChildTables.Count > 0)
				{
                    ArrayList childTablesList = new ArrayList();
                    
					// The separator is added as soon as child tables exist, before the children
					// are filtered for empty submenus.
					fieldList.AddSeparator();

					foreach (IJanusTable childTable in table.ChildTables)
					{
						UICommand dataObject = new UICommand();
						
						dataObject.Text = childTable.TableCaption;
						

						string key = childTable.DataMember;

						int index = 1;
						while (this._fieldListContextMenu.Commands.Contains(key)) 
						{
							key = childTable.DataMember + (index++).ToString();
						}

						dataObject.Key = key;

						dataObject.Tag = childTable;

						// The recursion builds each child's submenu down through its own child
						// tables.
						CreateFieldList(childTable, dataObject.Commands);

                        if ( dataObject.Commands.Count > 0 )
						    childTablesList.Add(dataObject);
					}

					if (this.SortFieldList)
					{
						FieldListSorter sorter = new FieldListSorter();
						childTablesList.Sort(sorter);
					}

					foreach (UICommand dataObject in childTablesList)
					{
						fieldList.Add(dataObject);
					}
				}
			}
		}

		private void AdjustSize()
		{
			// Sets Height to the larger of MinSize.Height and one row height. Example: a MinSize
			// of 316x76 with a row height of 27 gives 76, and an empty MinSize gives 27.
			if (_autoHeight)
			{
				int heigth = MinSize.Height;
				if (heigth < _rowHeight) heigth = _rowHeight;

				this.Height = heigth;
			}
		}

		internal void RefreshCanvas()
		{
			// Flags the root container for refresh, then repaints with children; without a
			// container only the repaint happens.
			if (_pnl != null)
			{
				_pnl.doRefresh = true;
			}

			this.Invalidate(true);
		}

		private void HideNegationButton()
		{
			// Reverses ShowNegationButton by dropping column 0 and restoring the container's
			// 8-pixel left margin; it does nothing when the button is absent.
			if (btnNegation != null) 
			{
				btnNegation.Dispose();
				btnNegation = null;

				_parentPnl.ColumnCount -= 1;
				_parentPnl.ColumnStyles.RemoveAt(0);

                if ( _pnl != null )
				    _pnl.Margin = new Padding(8, 8, 8, 0);
			}
		}
		

		private void CreateAddConditionContextMenu()
		{
			// The menu holds a single add-condition command whose text is read from the built-in
			// text list when the menu is created.
			_addConditionContextMenu = new UIContextMenu();
			_addConditionContextMenu.CommandManager = GetCommandManager();

			UICommand cmd = new UICommand("cmdAddCondition");

			cmd.Text = _builtTextsList[ BuiltInText.AddCondition];

			_addConditionContextMenu.Commands.Add(cmd);

			_addConditionContextMenu.CommandClick += new CommandEventHandler(_addConditionContextMenu_CommandClick);
		}

		internal void CreateFilterCondition()
		{
			// Asks the source control for a new condition, or else the table; with neither,
			// nothing changes. The new condition gets DefaultConditionOperator and is installed
			// through the setter, which rebuilds the canvas.
			IJanusCondition condition = null;
			if (_sourceControl != null)
				condition = _sourceControl.CreateCondition();
			else if (_table != null)
				condition = _table.CreateCondition();

			if (condition != null)	
			{
				condition.ConditionOperator = this.DefaultConditionOperator;
				this.FilterCondition = condition;
			}
		}

		private void _addConditionContextMenu_CommandClick(object sender, CommandEventArgs e)
		{
			if (e.Command.Key == "cmdAddCondition")
                CreateFilterCondition();
		}

		private void ShowNegationButton()
		{
			// Inserts a column at index 0 sized to the negation text plus 14 pixels, so the width
			// is the same whether the button shows that text or is blank. The button stretches
			// across the column, and the container's left margin shrinks to 5 to sit beside it.
			btnNegation = new UIButton();
			btnNegation.ShowFocusRectangle = false;

			btnNegation.VisualStyleManager = this.VisualStyleManager;
			
			btnNegation.TextHorizontalAlignment = TextAlignment.Center;

			btnNegation.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			// Example: a row height of 29 gives a 20-pixel button.
			btnNegation.Height = RowHeight - 9;
			btnNegation.Margin = new Padding(8, 13, 0, 0);

			btnNegation.Click += new EventHandler(_btnNegation_Click);

			string negationText = _builtTextsList[BuiltInText.NegationText];

			if (_filterCondition != null && _filterCondition.Negation)
			{
				btnNegation.Text = negationText;
				btnNegation.ToolTipText = _builtTextsList[BuiltInText.AssertTooltip];
			}
			else
			{
				btnNegation.Text = "";
				btnNegation.ToolTipText = _builtTextsList[BuiltInText.NegateTooltip];
			}

			int colWidth = TextRenderer.MeasureText(negationText, this.Font).Width + 14;

			_parentPnl.ColumnStyles.Insert(0, new ColumnStyle(System.Windows.Forms.SizeType.Absolute, colWidth));
			_parentPnl.Controls.Add(btnNegation, 0, 0);
			_parentPnl.ColumnCount += 1;

            if ( _pnl != null )
			    _pnl.Margin = new Padding(5, 8, 8, 0);
		}

		private void RebuildCanvas()
		{
			// Discards the current root container and, when a table is set, builds a new one for
			// _filterCondition in the last column; a null condition still gets a container.
			// Without a table no container is created and the negation button is removed.
			// MinSizeChanged is detached before disposal so the old container no longer resizes
			// the editor.
			if (_pnl != null) 
			{
				_pnl.MinSizeChanged -= new EventHandler(_pnl_MinSizeChanged);
				_pnl.Dispose();
				_pnl = null;
			}

			if (_table != null)
			{
				int leftMargin = 8;

				if (_allowNegateRootCondition)
				{
					// Recreates the button after a rebuild without a table removed it.
					if (btnNegation == null)
					{
						ShowNegationButton();
					}
					leftMargin = 5;
				}

				_pnl = new ConditionContainer(this, _filterCondition, 0);

				_pnl.MinSizeChanged += new EventHandler(_pnl_MinSizeChanged);
				_pnl.Margin = new Padding(leftMargin, 8, 8, 0);
				_pnl.Dock = DockStyle.Top;
                
				// ColumnCount - 1 is column 1 when the negation column exists and column 0 when it
				// does not.
				_parentPnl.Controls.Add(_pnl, _parentPnl.ColumnCount -1, 0);
			}
			else
			{
				HideNegationButton();
			}
		}

		/// <summary>
		/// Applies the FilterCondition to the SourceControl.
		/// </summary>
		public void ApplyFilter()
		{
			// Writes a clone of the condition, or null, to the table. The table's
			// FilterConditionChanged handler is detached during the write so the editor does not
			// clone its own condition back and rebuild the canvas.
			if (_table != null)
			{
				_table.FilterConditionChanged -= new EventHandler(_table_FilterConditionChanged);
				
				if (this._filterCondition != null)
				{
					this._table.FilterCondition = (JanusConditionBase)FilterCondition;
				}
				else
				{
					this._table.FilterCondition = null;
				}
				
				_table.FilterConditionChanged += new EventHandler(_table_FilterConditionChanged);
			}
		}
		#endregion
		
		internal void RefreshRowHeight()
		{
			// Passes row height changes down to the root container.
			if (_pnl != null)
			{
				_pnl.RefreshRowHeight();
			}
		}
		internal void UpdateNegation()
		{
			// Resyncs the button's text, tooltip and column width with the current negation and
			// built-in texts, then lets the root container update its own negation display.
			if (btnNegation != null)
			{
				string negationText = _builtTextsList[BuiltInText.NegationText];

				if (_filterCondition != null && _filterCondition.Negation)
				{
					btnNegation.Text = negationText;
					btnNegation.ToolTipText = _builtTextsList[BuiltInText.AssertTooltip];
				}
				else
				{
					btnNegation.Text = "";
					btnNegation.ToolTipText = _builtTextsList[BuiltInText.NegateTooltip];
				}
				int colWidth = TextRenderer.MeasureText(negationText, this.Font).Width + 14;

				_parentPnl.ColumnStyles[0].Width = colWidth;
			}

			if (_pnl != null)
			{
				_pnl.UpdateNegation();
			}
		}
		
		internal FetchFieldValuesEventArgs OnFetchFieldValues(IJanusCondition condition)
		{
			// Raises FetchFieldValues for one condition and returns the args, so the caller can
			// read what handlers filled in.
			FetchFieldValuesEventArgs ee = new FetchFieldValuesEventArgs(condition);
			this.OnFetchFieldValues(ee);
			return ee;
		}
	}
}
