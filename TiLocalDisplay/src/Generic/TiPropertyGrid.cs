/*
 * Base grid holding the shared look and behaviour of the display's property editors. It sets
 * colours, fonts, column layout and tab navigation, and shows a styled tip when a typed value
 * fails validation. Selecting a property records its trimmed text in OldValue and focuses its
 * in-place editor when the value is editable. It also turns the comment text red when the
 * property's tag reads KO. Derived grids such as MyPropertyGrid restyle it after this constructor
 * has run.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VisualHint.SmartPropertyGrid;
using Skybound.VisualTips;
using Skybound.VisualTips.Rendering;
using calravia.common.Grids;
using calravia.common.Grids.PropertyGrids;


namespace calravia.TiLocalDisplay.Generic
{
    /// <summary>
    /// classe property grid output base
    /// </summary>
    public abstract class TiPropertyGrid : VisualHint.SmartPropertyGrid.PropertyGrid
    {
        /// <summary>
        /// One provider and one tip object are reused for every validation message; each display
        /// overwrites the tip's text and title.
        /// </summary>
        private VisualTipProvider vtp = new VisualTipProvider();
        private VisualTip visualTip = new VisualTip();

        protected PropertyEnumerator d;
        public int Id;
        protected bool GridValid;
        protected string OldValue;
        /// <summary>
        /// Not created in this class; a subclass must fill the array and the indexed list before
        /// FillValuesIcons is called.
        /// </summary>
        protected ImageList[] ImageListValues;
        protected int ElementNumber;
        protected string Label;
        private Image _warningImage;
        

        public TiPropertyGrid()
		{
			
            InPlaceCtrlVisible += new VisualHint.SmartPropertyGrid.PropertyGrid.InPlaceCtrlVisibleEventHandler(TiPropertyGrid_InPlaceCtrlVisible);
            
            ToolTipMode = ToolTipModes.Custom | ToolTipModes.NameColumn | ToolTipModes.ValueColumn;
            ReadOnlyVisual = ReadOnlyVisuals.ValueColumn;
			DefaultFeel = GetRegisteredFeel("list");

            DrawManager =  new BTPropertyGridDrawManager();
            DrawManager.Grid.SelectedBackColor = Color.FromArgb(172, 201, 247);
			this.CommentsVisibility = false;
            PropertyVerticalMargin = 13;
            this.GridColor = Color.CornflowerBlue;
            this.GridBackColor = Color.WhiteSmoke;
			this.LeftColumnWidth = 12;
			//Adattameno per montante locale
			this.DrawManager.Grid.LabelColumnWidthRatio = 0.4;
			this.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.Location = new Point(3, 3);
			this.ColumnsLock = true;
			this.CommentsLock = true;
			this.AutoScroll=false;
			this.ReadOnlyForeColor = Color.SteelBlue;
            TabKeyNavigationMode = TabKeyNavigationModes.SelectPreviousNextProperty | TabKeyNavigationModes.ActivateInPLaceCtrl;
            // OnValueValidation shows its tip only while this mode is set, so changing it turns
            // the tip off.
            ValueNotValidBehaviorMode = ValueNotValidBehaviorModes.FlashInvalidValueOnce;

            VisualTipOfficeRenderer renderer = new VisualTipOfficeRenderer();
            vtp.Renderer = renderer;
            vtp.DisplayMode = VisualTipDisplayMode.OnlyOneDisplayedForHierarchy;
            vtp.Opacity = 0.875;
            renderer.Preset = VisualTipOfficePreset.XPBlue;
            renderer.BackgroundEffect = VisualTipOfficeBackgroundEffect.Glossy;
            renderer.TextColor = System.Drawing.Color.Red;

            Tag = "propertyGrid";
		}

        private void TiPropertyGrid_InPlaceCtrlVisible(object sender, InPlaceCtrlVisibleEventArgs e)
        {
        }
        /// <summary>
        /// Once set, this image replaces the tip's image on every later validation failure.
        /// </summary>
        public void SetWarningImage(Image img)
        {
            _warningImage = img;
        }
		
		
		/// <summary>
		/// Metodo per cancellare tutte le configurazioni diff
		/// </summary>
		public void ResetDevices()
		{
			// Clears the tree and restarts the id counter, so a rebuild numbers from 0 again.
			this.Clear();
			Id=0;
		}	
		

		public void SetImages(ImageList imageList)
		{
			this.ImageList=imageList;
		}

		protected override void OnPropertySelected(PropertySelectedEventArgs e)
		{
			base.OnPropertySelected (e);
			if (e.PropertyEnum.Property != null)
			{
				if(e.PropertyEnum.Property.Value!=null)
				{
					// Kept trimmed, so surrounding spaces in the display text are not part of the
					// remembered value.
					OldValue=e.PropertyEnum.Property.Value.DisplayString.Trim();
					if (!e.PropertyEnum.Property.Value.ReadOnly)
					{
                        // Editable values are selected together with their in-place editor;
                        // read-only values are only selected.
                        SelectAndFocusProperty(e.PropertyEnum, true);
					}
				}
                if (e.PropertyEnum.Property.Tag != null)
				{
                    // The tag is compared by its text, so a PropertyStatusTags.KO value matches
                    // through the enum name; an untagged property leaves the comment colour as it
                    // was.
                    if (e.PropertyEnum.Property.Tag.ToString() != "KO")
					{
						CommentsForeColor = Color.Black;
						}
					else CommentsForeColor = Color.Red;
				}
			}
		}

		protected void FillValuesIcons(Icon img, int imageListIndex, int repet)
		{
			// Adds the same icon repet times to the chosen list; a repet of zero or less adds
			// nothing.
			for(int i=0; i<repet; i++)
			{
				this.ImageListValues[imageListIndex].Images.Add(img);
			}
		}

		protected override void OnPropertyExpanded(PropertyExpandedEventArgs e)
		{
			base.OnPropertyExpanded(e);
			
			// Unlike MyPropertyGrid, which checks depth, this tests for id 0, the first root
			// category.
			if (e.PropertyEnum.Property.Id==0)
			{
				this.ExpandProperty(e.PropertyEnum, true);
			}
		}

        protected override void OnValueValidation(ValueValidationEventArgs e)
        {
            // Clamped values count too, so a number forced to its minimum or maximum still raises
            // the tip.
            if ((e.ValueValidationResult & (ValueValidationResult.NotValidValue | ValueValidationResult.OutOfRange | ValueValidationResult.SetToMaxValue | ValueValidationResult.SetToMinValue)) != 0)
            {
                if (ValueNotValidBehaviorMode == ValueNotValidBehaviorModes.FlashInvalidValueOnce)
                {
                    // No second tip is shown while one is already on screen.
                    if (!vtp.IsTipDisplayed)
                    {
                        Control control = InPlaceControl;
                        if (control != null)
                        {
                            // Change default tip values
                            visualTip.Text = e.Message;
                            visualTip.FooterText = null;
                            // Check if we have a specific image for a warning state for that control
                            // If not, it will be showed the image of the icon attached to the property
                            if (_warningImage != null)
                            {
                                visualTip.Image = _warningImage;
                            }
                            // A regular Font is built once so the tip text is never bold,
                            // whatever font it had before.
                            if (visualTip.Font.Style != FontStyle.Regular)
                                visualTip.Font = new System.Drawing.Font(visualTip.Font, FontStyle.Regular);
                            visualTip.Title = e.PropertyEnum.Property.DisplayName;
                            // Attach the control property to the SVT
                            vtp.SetVisualTip(e.PropertyEnum, visualTip);
                            // Show a SVT over the property. We don't use HintDisplayControl.PropertyGrid
                            // because we need to change the tip Font
                            Rectangle  rc = control.RectangleToScreen(InPlaceControl.ClientRectangle);
                            vtp.ShowTip(visualTip, rc, control, VisualTipDisplayOptions.Default);
                        }
                    }
                }
            }
        }


	}
}
