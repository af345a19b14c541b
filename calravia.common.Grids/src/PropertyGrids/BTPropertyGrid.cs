/*
 * Abstract base for SmartPropertyGrid views: subclasses fill and validate the grid, while the base
 * sets a fixed look, records the selected property's previous value and colours the comments area
 * from the property's status tag. Tooltips go through one VisualTipProvider and one VisualTip held
 * in static fields, so all instances share them, each constructor reconfigures the renderer, and a
 * new tip appears only while no tip is displayed. Value-validation errors raise a red tip over the
 * in-place editor, and ShowTooltip lets callers raise tips at a chosen level. Trackbar values can
 * be rounded to a scale after each change, and extra image lists in ImageListValues are filled by
 * FillValuesIcons and disposed with the grid.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VisualHint.SmartPropertyGrid;

namespace calravia.common.Grids.PropertyGrids
{
    using calravia.GaldeTix.validation;
    using calravia.common.utils;
    using Skybound.VisualTips;
    using Skybound.VisualTips.Rendering;
    
    public abstract class BTPropertyGrid : VisualHint.SmartPropertyGrid.PropertyGrid, IBTView
    {
        #region Private Vars

        /// <summary>
        /// A scale of 1 turns off the rounding in OnPropertyChanged.
        /// </summary>
        private const int DefaultTrackbarScale = 1;

        private int _trackbarScale = DefaultTrackbarScale;

        /// <summary>
        /// Static, so it is shared by all grids and by the static ShowTooltip; every new instance
        /// resets its renderer, display mode and opacity.
        /// </summary>
        private static readonly VisualTipProvider vtp = new VisualTipProvider();

        /// <summary>
        /// One tip object serves every message: text, title, footer and colour are overwritten for
        /// each display, while the image is only replaced when a warning image exists, so it
        /// carries over to later tips.
        /// </summary>
        private static readonly VisualTip visualTip = new VisualTip();

        #endregion

        #region Protected Vars

        protected PropertyEnumerator RootEnum;

        protected int Id;

        /// <summary>
        /// Trimmed display string of the last selected property, captured in OnPropertySelected.
        /// </summary>
        protected string PreviousValue;

        /// <summary>
        /// Allocated by subclasses; FillValuesIcons indexes into it and Dispose releases each
        /// non-null list.
        /// </summary>
        protected ImageList[] ImageListValues;

        protected string NodeName;
        /// <summary>
        /// Static, so one image set through SetWarningImage serves the validation tips of all
        /// grids.
        /// </summary>
        private static Image _warningImage;

        public int ElementNumber;
        protected NodeStatus CurrentNodeStatus;
        protected BTPropertyTag PrpTag;

        #endregion


        #region IBTView Members

        public abstract void SetData(Object data);

        [Obsolete]
        public abstract bool CheckValidity();

        public abstract bool CheckValidity(ValidityCheckModes validityCheckMode, out NodeStatus nodeStatus);

        /// <summary>
        /// Clears all properties, restarts Id at 0, resets the comment colour and sets PrpTag back
        /// to OK, so a redraw starts from an empty grid.
        /// </summary>
        public virtual void Draw(string nodeLabel)
        {
            Clear();
            Id = 0;
            CommentsForeColor = Color.Black;
            PrpTag = new BTPropertyTag(PropertyStatusTags.OK);
        }

        public enum MessageLevel { Error, Info, Warning }

        #endregion

        #region Ctor

        /// <summary>
        /// All three constructors share BTPropertyGridImpl; without a node name, the status is
        /// built from an empty string.
        /// </summary>
        protected BTPropertyGrid()
        {
            BTPropertyGridImpl(String.Empty,null); 
        }       

        protected BTPropertyGrid(ImageList imageList)
        {
            BTPropertyGridImpl(String.Empty, imageList);
        }

        protected BTPropertyGrid(string nodeName, ImageList imageList)
        {
            BTPropertyGridImpl(nodeName, imageList);
        }

        private void BTPropertyGridImpl(string nodeName, ImageList imageList)
        {
            // Trackbar editors are switched to real-time change each time they are shown.
            InPlaceCtrlVisible += BTPropertyGrid_InPlaceCtrlVisible;

            CurrentNodeStatus = new NodeStatus(nodeName);
            NodeName = nodeName;

            // Starts at the primary screen's working-area size; Fill docking then sizes it to the
            // parent.
            Height = Screen.PrimaryScreen.WorkingArea.Height;
            Width = Screen.PrimaryScreen.WorkingArea.Width;

            Dock = DockStyle.Fill;
            // A null list keeps whatever ImageList the grid already has.
            if (imageList != null)
            {
                ImageList = imageList;
            }
            Padding = new Padding(0, 0, 0, 0);
            Margin = new Padding(0, 0, 0, 0);
            ToolTipMode = ToolTipModes.CommentsAndBubbles;
            ReadOnlyVisual = ReadOnlyVisuals.Edit;
            DefaultFeel = GetRegisteredFeel("list");
            
            // The new draw manager must be assigned before its Grid settings are changed, or those
            // settings would land on the manager being replaced.
            DrawManager = new BTPropertyGridDrawManager();
            DrawManager.Grid.SelectedBackColor = Color.LightGray;
            
            CommentsVisibility = true;
            CommentsHeight = 107;
            PropertyVerticalMargin = 13;
            GridColor = Color.Gray;
            GridBackColor = Color.WhiteSmoke;
            LeftColumnWidth = 12;
            DrawManager.Grid.LabelColumnWidthRatio = 0.35;
            Font = new Font("Tahoma",9);
            Location = new Point(3, 3);
            ColumnsLock = true;
            CommentsLock = true;
            AutoScroll = false;

            ReadOnlyForeColor = Color.SteelBlue;
            TabKeyNavigationMode =
                TabKeyNavigationModes.MoveToNextComponent |
                TabKeyNavigationModes.MoveFromNamesToValues |
                TabKeyNavigationModes.MoveFromValuesToNames;
            // OnValueValidation shows its tip only while this mode is set.
            ValueNotValidBehaviorMode = ValueNotValidBehaviorModes.LeaveOnErrorMode;
            // These static provider settings are reapplied by each new grid; with OnDemand, tips
            // appear only through the explicit ShowTip calls below.
            vtp.Renderer = new VisualTipOfficeRenderer { Preset = VisualTipOfficePreset.Smoke, BackgroundEffect = VisualTipOfficeBackgroundEffect.Glow, TextColor = Color.Red };
            vtp.DisplayMode = VisualTipDisplayMode.OnDemand;
            vtp.Opacity = 0.875;

            Tag = "propertyGrid";
        }

        #endregion

        #region Properties

        /// <summary>
        /// Also overwritten by every OnPropertyChanged call with the scale passed there.
        /// </summary>
        public int TrackbarScale
        {
            get
            {
                return _trackbarScale;
            }
            set
            {
                _trackbarScale = value;
            }
        }

        #endregion
        
        #region Events

        /// <summary>
        /// Raises the base change event, then adopts the given scale as TrackbarScale; the boxed
        /// argument must be an int or the cast throws.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs e, Object trackbarScale)
        {
            base.OnPropertyChanged(e);

            _trackbarScale = (int)trackbarScale;

            // Rounds only when the property uses the trackbar feel and the scale is not 1. With
            // scale 5, for example, the trimmed display text goes to BTUtil.RoundValue and the int
            // it returns is written back as the value.
            if (!((e.PropertyEnum.Property.Feel != GetRegisteredFeel("trackbar")) || 
                (_trackbarScale == DefaultTrackbarScale)))
            {
                string valueToRound = e.PropertyEnum.Property.Value.DisplayStringWithoutLook.Trim();
                int roundedValue = BTUtil.RoundValue(valueToRound, _trackbarScale);

                e.PropertyEnum.Property.Value.SetValue(roundedValue);
            }
        }

        private void BTPropertyGrid_InPlaceCtrlVisible(object sender, InPlaceCtrlVisibleEventArgs e)
        {
            if (e.InPlaceCtrl is PropInPlaceTrackbar)
            {
                ((PropInPlaceTrackbar)e.InPlaceCtrl).RealtimeChange = true;
            }
        }

        public static void SetWarningImage(Image img)
        {
            _warningImage = img;
        }

        /// <summary>
        /// Same reset as Draw, but it keeps the comment colour and PrpTag.
        /// </summary>
        public void ResetDevices()
        {
            Clear();
            Id = 0;
        }

        public void SetImages(ImageList imageList)
        {   
            ImageList = imageList;
        }

        /// <summary>
        /// On selection, it remembers the value, focuses an editable value, and then colours the
        /// comments by the property's status tag.
        /// </summary>
        protected override void OnPropertySelected(PropertySelectedEventArgs e)
        {
            base.OnPropertySelected(e);          

            if (e.PropertyEnum.Property != null)
            {                
                if (e.PropertyEnum.Property.Value != null)
                {
                    PreviousValue = e.PropertyEnum.Property.Value.DisplayString.Trim();

                    if (!e.PropertyEnum.Property.Value.ReadOnly)
                    {
                        SelectAndFocusProperty(e.PropertyEnum, true);
                    }
                }

                // Untagged properties keep the comment colour left by an earlier selection or by
                // Draw.
                if (e.PropertyEnum.Property.Tag == null)
                {
                    return;
                }

                PropertyStatusTags prpStatus;
                string message = string.Empty;

                // The tag may be a BTPropertyTag, a status name such as "KO", or a value that
                // unboxes to PropertyStatusTags. An unknown name makes Enum.Parse throw, and any
                // other type fails the cast.
                object tag = e.PropertyEnum.Property.Tag;
                if (tag is BTPropertyTag)
                {
                    prpStatus = (tag as BTPropertyTag).PrpStatus;
                    message = (tag as BTPropertyTag).Message;
                }
                else if (tag is string)
                {
                    prpStatus = (PropertyStatusTags)Enum.Parse(typeof(PropertyStatusTags), tag.ToString());
                }
                else
                {
                    prpStatus = (PropertyStatusTags)tag;
                }
                
                // SP and RO are treated like OK; KO turns the comments red.
                switch (prpStatus)
                {
                    case PropertyStatusTags.OK:
                    case PropertyStatusTags.SP:
                    case PropertyStatusTags.RO:
                        CommentsForeColor = Color.Black;
                        break;

                    case PropertyStatusTags.KO:
                        CommentsForeColor = Color.Red;
                        break;
                    // Warnings show the comment in black and an orange-red tip; the message is
                    // empty unless the tag was a BTPropertyTag.
                    case PropertyStatusTags.WA:                        
                        CommentsForeColor = Color.Black;
                        ShowTooltip(message, null, InPlaceControl, e.PropertyEnum, MessageLevel.Warning);
                        break;
                }
            }
        }

        /// <summary>
        /// The caller must have allocated ImageListValues with a list at imageListIndex; a repet of
        /// zero or less adds nothing.
        /// </summary>
        protected void FillValuesIcons(string imageFileName, int imageListIndex, int repet)
        {
            // Each pass loads a fresh image from the icons folder under the start-up path, so
            // repet copies are added; the file is released once copied; a missing file throws.
            for (int i = 0; i < repet; i++)
            {
                using (Image newImg = Image.FromFile(Application.StartupPath + @"\icons\" + imageFileName))
                    ImageListValues[imageListIndex].Images.Add(new Bitmap(newImg));
            }
        }
        
        /// <summary>
        /// Passes the same icon to the list repet times.
        /// </summary>
        protected void FillValuesIcons(Icon img, int imageListIndex, int repet)
        {
            for (int i = 0; i < repet; i++)
            {
                ImageListValues[imageListIndex].Images.Add(img);
            }
        }

        /// <summary>
        /// Passes the same image to the list repet times.
        /// </summary>
        protected void FillValuesIcons(Image img, int imageListIndex, int repet)
        {
            for (int i = 0; i < repet; i++)
            {
                ImageListValues[imageListIndex].Images.Add(img);
            }
        }

        /// <summary>
        /// After the base handling, a property whose Id is 0 gets a further ExpandProperty call
        /// with true.
        /// </summary>
        protected override void OnPropertyExpanded(PropertyExpandedEventArgs e)
        {
            base.OnPropertyExpanded(e);
            if (e.PropertyEnum.Property.Id == 0)
            {
                ExpandProperty(e.PropertyEnum, true);
            }
        }

        /// <summary>
        /// Disposes the lists in ImageListValues after the base, whether or not disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (ImageListValues != null)
                foreach (ImageList il in ImageListValues)
                {
                    if (il != null)
                    {
                        il.Dispose();
                    }
                }
        }

        /// <summary>
        /// Shows a red tip over the in-place editor only when the result shares a bit with the mask
        /// 28 (binary 11100), the grid is in LeaveOnErrorMode, no tip is already shown and an
        /// editor exists; otherwise it does nothing.
        /// </summary>
        protected override void OnValueValidation(ValueValidationEventArgs e)
        {
            if ((((int)e.ValueValidationResult & 28) != 0) && (ValueNotValidBehaviorMode == ValueNotValidBehaviorModes.LeaveOnErrorMode))
            {
                if (!vtp.IsTipDisplayed)
                {
                    Control ctrl = InPlaceControl;
                    if (ctrl != null)
                    {
                        visualTip.Text = e.Message;
                        visualTip.FooterText = null;
                        // With no warning image set, the tip keeps whatever image it last had.
                        if (_warningImage != null)
                        {
                            visualTip.Image = _warningImage;
                        }

                        // A regular-style font is built from the current one once; validation
                        // messages are written in red.
                        if (visualTip.Font.Style != FontStyle.Regular)
                            visualTip.Font = new Font(visualTip.Font, FontStyle.Regular);
                        ((VisualTipOfficeRenderer)vtp.Renderer).TextColor = Color.Red;
                        // Unlike ShowTooltip, this titles the tip with the property's display
                        // name.
                        visualTip.Title = e.PropertyEnum.Property.DisplayName;
                        vtp.SetVisualTip(e.PropertyEnum, visualTip);

                        // The tip is anchored to the editor's client area in screen coordinates,
                        // to match HotTrackAsScreenCoordinates.
                        Rectangle rectangle = ctrl.RectangleToScreen(InPlaceControl.ClientRectangle);

                        vtp.ShowTip(visualTip, rectangle, ctrl, VisualTipDisplayOptions.Glyph | VisualTipDisplayOptions.HotTrackAsScreenCoordinates | VisualTipDisplayOptions.UseEasing);
                    }
                }
            }
        }

        /// <summary>
        /// Static, so a tip can be shown for any control without a grid instance. It casts the
        /// renderer to the Office renderer that a grid constructor sets, does nothing while a tip
        /// is shown or when the control is null, and clears the title.
        /// </summary>
        public static void ShowTooltip(string msg, string footerMsg, Control inPlaceControl, PropertyEnumerator pEnum, MessageLevel level)
        {
            if (!vtp.IsTipDisplayed)
            {
                Control ctrl = inPlaceControl;
                if (ctrl != null)
                {
                    Color textColor = Color.Black;

                    // Error is red, Info black and Warning orange-red; black is also the fallback.
                    switch (level)
                    {
                        case MessageLevel.Error:
                            textColor = Color.Red;
                            break;
                        case MessageLevel.Info:
                            textColor = Color.Black;
                            break;
                        case MessageLevel.Warning:
                            textColor = Color.OrangeRed;
                            break;
                    }


                    ((VisualTipOfficeRenderer)vtp.Renderer).TextColor = textColor;
                    visualTip.Text = msg;
                    visualTip.FooterText = footerMsg;
                    if (visualTip.Font.Style != FontStyle.Regular)
                        visualTip.Font = new Font(visualTip.Font, FontStyle.Regular);
                    visualTip.Title = null;
                    vtp.SetVisualTip(pEnum, visualTip);

                    Rectangle rectangle = ctrl.RectangleToScreen(inPlaceControl.ClientRectangle);

                    vtp.ShowTip(visualTip, rectangle, ctrl,
                        VisualTipDisplayOptions.Glyph |
                        VisualTipDisplayOptions.UseEasing |
                        VisualTipDisplayOptions.HotTrackAsScreenCoordinates);
                }
            }
        }

        #endregion
    }
}
