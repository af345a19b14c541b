/*
 * Shows and edits the device's general parameters in a property grid with rows for clock,
 * contrast, RetroType, language and screen saver. FullfillValues translates the codes stored
 * through XMLManager into the display strings held by the bound properties. Populate builds the
 * rows, and OnDisplayedValuesNeeded supplies the choices of the list rows. The index a user picks
 * is what OnPropertyChanged writes back through XMLManager, so the order of each choice list must
 * match the stored codes. After each change, DoCrossCheck re-validates the stored values, and the
 * project is marked unsaved with its validity and icons updated.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using calravia.common.Grids.PropertyGrids;
using VisualHint.SmartPropertyGrid;
using System.ComponentModel;
using calravia.TiLocalDisplay.Generic;
using calravia.common.Grids;
using System.Resources;

namespace calravia.TiLocalDisplay.Generic
{
    class MyPropertyGridParamGen : MyPropertyGrid
    {

        /// <summary>
        /// Auto-numbering after root = 1 gives clock 2, brightness 3, contrast 4 and language 5,
        /// and screenSaver is set to 0, so all six ids are distinct.
        /// </summary>
        public enum PrpGridID { root = 1, clock, brightness, contrast, language, screenSaver = 0 }

        private int _contrast = 20;
        private string _retroType;
        private string _language;
        private string _sysTime;
        /// <summary>
        /// Disabled when the clock row is changed.
        /// </summary>
        private Timer _updateHourTimer;

        /// <summary>
        /// The validator limits Contrast to 0 through 5, the same range DoCrossCheck applies to the
        /// stored value.
        /// </summary>
        [PropertyValidator(typeof(PropertyValidatorMinMax), 0, 5)]
        public int Contrast
        {
            get
            {
                return _contrast;
            }
            set
            {
                _contrast = value;
            }
        }

        public string RetroType
        {
            get
            {
                return _retroType;
            }
            set
            {
                _retroType = value;
            }
        }

        public string Language
        {
            get
            {
                return _language;
            }
            set
            {
                _language = value;
            }
        }

        public string SysTime
        {
            get
            {
                return _sysTime;
            }
            set
            {
                _sysTime = value;
            }
        }

        private string _screenSaver;

        public string ScreenSaver
        {
            get
            {
                return _screenSaver;
            }
            set
            {
                _screenSaver = value;
            }
        }


        public MyPropertyGridParamGen(ImageList imgList, ImageList imgList2, Timer updateHourTimer)
            : base(imgList, imgList2)
        {
            _updateHourTimer = updateHourTimer;
        }


        public override void FullfillValues()
        {
            //contrast
            try
            {
                // Stored contrast is scaled by 0.1, truncated to int, then reduced by 2. A stored
                // 50 gives 5 - 2 = 3, and a stored 45 gives (int)4.5 = 4, then 2. Any exception
                // from reading or converting falls back to 0.
                Contrast = (int)(XMLManager.GetContrast() * 0.1) - 2;
            }
            catch
            {
                Contrast = 0;
            }

            //retro type
            switch (XMLManager.GetBrightness())
            {
                case "0":
                    RetroType = GenericUtility.RM.GetString("normal");
                    break;
                case "1":
                    RetroType = GenericUtility.RM.GetString("permanent");
                    break;
            }

            //language
            switch (XMLManager.GetLanguage())
            {
                // Codes 0 to 6 map to languages in the same order as the list in
                // OnDisplayedValuesNeeded, so a code equals its list index.
                case 0:
                    Language = GenericUtility.RM.GetString("italian");
                    break;
                case 1:
                    Language = GenericUtility.RM.GetString("french");
                    break;
                case 2:
                    Language = GenericUtility.RM.GetString("english");
                    break;
                case 3:
                    Language = GenericUtility.RM.GetString("german");
                    break;
                case 4:
                    Language = GenericUtility.RM.GetString("spanish");
                    break;
                case 5:
                    Language = GenericUtility.RM.GetString("portuguese");
                    break;
                case 6:
                    Language = GenericUtility.RM.GetString("flemish");
                    break;
            }

            //sys time
            if (XMLManager.GetDateTime() == "0")
            {
                // Assigns the backing field directly; this matches the property setter, which only
                // assigns.
                _sysTime = GenericUtility.RM.GetString("slave");
            }
            else if (XMLManager.GetDateTime() == "1")
            {
                _sysTime = GenericUtility.RM.GetString("master");
            }

            //screen saver
            if (XMLManager.GetScreensaver() == "0")
            {
                _screenSaver = GenericUtility.RM.GetString("off");
            }
            else if (XMLManager.GetScreensaver() == "1")
            {
                _screenSaver = GenericUtility.RM.GetString("on");
            }
        }

        public override void Populate()
        {
            // OnPropertyChanged calls Populate again after a KO row, so each call starts with _id
            // at 0 and runs Clear() before the rows are rebuilt.
            _id = 0;

            Clear();

            // Add a root enumerator
            _rootEnum = AppendRootCategory((int)PrpGridID.root, GenericUtility.RM.GetString("generalparameters"));
            PropertyEnumerator prop = null;

            // The string "SysTime" names the bound property, so it must match the property name
            // exactly.
            prop = AppendProperty(_rootEnum, (int)PrpGridID.clock, GenericUtility.RM.GetString("deviceClock"), this, "SysTime", GenericUtility.RM.GetString("deviceClock.help"));
            prop.Property.Feel = GetRegisteredFeel("list");
            // Each row starts tagged OK; DoCrossCheck may later tag it KO.
            prop.Property.Tag = PropertyStatusTags.OK;

            // The clock row is shown only for DiffusioneSonora projects and hidden for all others.
            if (XMLManager.GetProjectFunction() == Functions.DiffusioneSonora)
            {
                ShowProperty(prop, true);
            }
            else
            {
                ShowProperty(prop, false);
            }

            prop = AppendProperty(_rootEnum, (int)PrpGridID.contrast, GenericUtility.RM.GetString("contrast"), this, "Contrast", "");
            prop.Property.Feel = GetRegisteredFeel("trackbar");
            prop.Property.Tag = PropertyStatusTags.OK;

            prop = AppendProperty(_rootEnum, (int)PrpGridID.brightness, GenericUtility.RM.GetString("retrotype"), this, "RetroType", "");
            prop.Property.Feel = GetRegisteredFeel("list");
            prop.Property.Tag = PropertyStatusTags.OK;

            prop = AppendProperty(_rootEnum, (int)PrpGridID.language, GenericUtility.RM.GetString("devicelanguage"), this, "Language", "");
            prop.Property.Feel = GetRegisteredFeel("list");
            prop.Property.Tag = PropertyStatusTags.OK;
            // The language row draws its images at 16×16 from the second image list passed to the
            // constructor.
            prop.Property.Value.ImageSize = new Size(16, 16);
            prop.Property.Value.ImageList = _imgList2;

            prop = AppendProperty(_rootEnum, (int)PrpGridID.screenSaver, GenericUtility.RM.GetString("screenSaver"), this, "ScreenSaver", GenericUtility.RM.GetString("screenSaver.help"));
            prop.Property.Feel = GetRegisteredFeel("list");
            prop.Property.Tag = PropertyStatusTags.OK;
        }

        protected override void OnDisplayedValuesNeeded(DisplayedValuesNeededEventArgs e)
        {
            base.OnDisplayedValuesNeeded(e);

            switch (e.PropertyEnum.Property.Id)
            {
                // Slave comes first and master second, so the selected index 0 or 1 matches the
                // "0"/"1" codes that FullfillValues reads.
                case (int)PrpGridID.clock:
                    e.DisplayedValues = new Object[] { GenericUtility.RM.GetString("slave"), GenericUtility.RM.GetString("master") };
                    break;

                case (int)PrpGridID.screenSaver:
                    e.DisplayedValues = new Object[] { GenericUtility.RM.GetString("off"), GenericUtility.RM.GetString("on") };
                    break;

                case (int)PrpGridID.brightness:
                    e.DisplayedValues = new Object[] { GenericUtility.RM.GetString("normal"), GenericUtility.RM.GetString("permanent") };
                    break;

                // Contrast uses the trackbar feel, so it gets no list of choices.
                case (int)PrpGridID.contrast:
                    break;

                case (int)PrpGridID.language:
                    e.DisplayedValues = new Object[] { GenericUtility.RM.GetString("italian"), GenericUtility.RM.GetString("french"), GenericUtility.RM.GetString("english"), GenericUtility.RM.GetString("german"), GenericUtility.RM.GetString("spanish"), GenericUtility.RM.GetString("portuguese"), GenericUtility.RM.GetString("flemish") };

                    break;
            }
        }

        protected override void OnPropertyChanged(VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // The display string is used only by the contrast case; the list rows use the selected
            // index instead.
            String val = e.PropertyEnum.Property.Value.DisplayString;
            int id = e.PropertyEnum.Property.Id;
            bool repop = false;

            // The KO tag is read before the new value is stored. When it is set, Populate later
            // rebuilds the grid so every row returns to OK and the comments turn black before
            // DoCrossCheck re-tags them.
            if ((PropertyStatusTags)e.PropertyEnum.Property.Tag == PropertyStatusTags.KO)
                repop = true;

            switch (id)
            {
                case (int)PrpGridID.clock:
                    _updateHourTimer.Enabled = false;
                    // For list rows, InPlaceControl is cast to the in-place list, and its selected
                    // index is stored as the code.
                    XMLManager.SetDateTime(((PropInPlaceList)InPlaceControl).SelectedIndex.ToString());
                    break;
                case (int)PrpGridID.contrast:
                    // Inverse of the FullfillValues scaling: a displayed 3 becomes (3 + 2) / 0.1 =
                    // 50.
                    XMLManager.SetContrast(((int.Parse(val) + 2) / 0.1).ToString());
                    break;
                case (int)PrpGridID.brightness:
                    XMLManager.SetBrightness(((PropInPlaceList)InPlaceControl).SelectedIndex);
                    break;
                case (int)PrpGridID.language:
                    XMLManager.SetLanguage(((PropInPlaceList)InPlaceControl).SelectedIndex);
                    break;
                case (int)PrpGridID.screenSaver:
                    XMLManager.SetScreensaver(((PropInPlaceList)InPlaceControl).SelectedIndex.ToString());
                    break;
            }

            if (repop)
            {
                CommentsForeColor = Color.Black;
                Populate();
            }

            // The check runs after the new value is written, so _gridValidity reflects the stored
            // state that then sets the project's validity and icons.
            DoCrossCheck();
            GenericUtility.CurrentProject.projectState = ProjectState.noSaved;

            if (_gridValidity)
                GenericUtility.CurrentProject.ProjectValidity = ProjectValidity.valid;
            else
                GenericUtility.CurrentProject.ProjectValidity = ProjectValidity.noValid;

            GenericUtility.p3.ValidityIcon();
            GenericUtility.p3.SaveIcon();

            this.Refresh();
        }


        /// <summary>
        /// Validates the stored values, tags each invalid row as KO and turns the comments red;
        /// returns true and sets _gridValidity only when every check passes.
        /// </summary>
        public override bool DoCrossCheck()
        {
            String val;
            bool valid = true;

            //contrast
            val = ((XMLManager.GetContrast() * 0.1) - 2).ToString();
            if (!CheckUtility.IsInRange(0, 5, val))
            {
                FindProperty((int)PrpGridID.contrast).Property.Tag = PropertyStatusTags.KO;
                CommentsForeColor = Color.Red;
                valid = false;
            }

            //retro type
            val = XMLManager.GetBrightness();
            // Only "?" marks this value invalid; any other code passes.
            if (val == "?")
            {
                FindProperty((int)PrpGridID.brightness).Property.Tag = PropertyStatusTags.KO;
                CommentsForeColor = Color.Red;
                valid = false;
            }

            //language
            val = XMLManager.GetLanguage().ToString();
            // The language codes 0 to 6 are the seven languages of the list.
            if (!CheckUtility.IsInRange(0, 6, val))
            {
                FindProperty((int)PrpGridID.language).Property.Tag = PropertyStatusTags.KO;
                CommentsForeColor = Color.Red;
                valid = false;
            }

            //sys time
            val = XMLManager.GetDateTime();
            // The clock code must be exactly "0" or "1"; anything else, including an empty string,
            // tags the row KO.
            if (val != "0" && val != "1")
            {
                FindProperty((int)PrpGridID.clock).Property.Tag = PropertyStatusTags.KO;
                CommentsForeColor = Color.Red;
                valid = false;
            }

            //screen saver
            val = XMLManager.GetScreensaver();
            if (val != "0" && val != "1")
            {
                FindProperty((int)PrpGridID.screenSaver).Property.Tag = PropertyStatusTags.KO;
                CommentsForeColor = Color.Red;
                valid = false;
            }

            _gridValidity = valid;

            return valid;
        }

        /// <summary>
        /// The general parameter rows are fixed, so adding, deleting and moving elements all return
        /// undone without changing anything.
        /// </summary>
        public override ReturnValue AddElement()
        {
            return ReturnValue.undone;
        }


        public override ReturnValue DelElement()
        {
            return ReturnValue.undone;
        }

        public override ReturnValue MoveElement(XMLManager.MoveWay moveWay)
        {
            return ReturnValue.undone;
        }
    }
}
