/*
 * Shows and edits four settings kept by XMLManager (the ZA and ZB values, the probe mode and the
 * Sla value) in a property grid. FullfillValues copies the stored values into the four string
 * properties, and Populate builds rows bound to them by property name. Populate hands out the ids
 * that OnDisplayedValuesNeeded, OnPropertyChanged and DoCrossCheck switch on. Each edit is written
 * straight back through XMLManager. DoCrossCheck then marks out-of-range rows KO and sets
 * _gridValidity, which OnPropertyChanged turns into the project's validity and unsaved state.
 */
using System.Drawing;
using System.Windows.Forms;
using calravia.common.Grids.PropertyGrids;
using VisualHint.SmartPropertyGrid;

namespace calravia.TiLocalDisplay.Generic
{
    internal class MyPropertyGridTermo : MyPropertyGrid
    {
        /// <summary>
        /// Backing values for the rows Populate binds by property name; FullfillValues fills them
        /// and the grid reads and writes them through the matching public properties.
        /// </summary>
        private string _za;
        private string _zb;
        private string _probeMode;
        private string _sla;

        // Constructor
        public MyPropertyGridTermo(ImageList imgList, ImageList imgList2) : base(imgList, imgList2)
        {
        }


        /// <summary>
        /// The name of this property is the string passed to AppendProperty for row 2, so renaming
        /// it breaks that binding; the same holds for ZB, ProbeMode and Sla.
        /// </summary>
        public string ZA
        {
            get { return _za; }
            set { _za = value; }
        }

        public string ZB
        {
            get { return _zb; }
            set { _zb = value; }
        }

        public string ProbeMode
        {
            get { return _probeMode; }
            set { _probeMode = value; }
        }

        public string Sla
        {
            get { return _sla; }
            set { _sla = value; }
        }


        /// <summary>
        /// Loads the bound values from XMLManager; ZB comes from GetTermoPL.
        /// </summary>
        public override void FullfillValues()
        {
            ZA = XMLManager.GetTermoA();
            ZB = XMLManager.GetTermoPL();
            // ProbeMode holds the localized yes/no text: yes when the project function is
            // TermoregolazioneMODa, no for any other function.
            ProbeMode = XMLManager.GetProjectFunction() == Functions.TermoregolazioneMODa
                ? GenericUtility.RM.GetString("yes")
                : GenericUtility.RM.GetString("no");
            // Sla is kept as an int by XMLManager and shown here as its decimal text.
            Sla = XMLManager.GetTermoSla().ToString();
        }

        /// <summary>
        /// Rebuilds the grid from scratch, and each property row gets tag OK, so it also clears KO
        /// marks left by DoCrossCheck. The ids given here must match the case labels elsewhere: 1
        /// probe category, 2 ZA, 3 ZB, 4 local probe category, 5 ProbeMode, 6 parameters category,
        /// 8 Sla.
        /// </summary>
        public override void Populate()
        {
            // Id counter
            _id = 0;
            // Clear all previous data in GRID
            Clear();

            /*************************************
             PROBE<> Gruppo PROBE non editabile
             *************************************/
            _id++;
            // _id was raised from 0 to 1 just above, so this category takes id 1 and the ZA row
            // gets 2.
            _rootEnum = AppendRootCategory(_id++, GenericUtility.RM.GetString("probe"));
            _rootEnum.Property.ImageIndex = 1;

            //***** ZONA A *****
            PropertyEnumerator item = AppendProperty(_rootEnum, _id++, GenericUtility.RM.GetString("configuratorza"),
                this,
                "ZA", GenericUtility.RM.GetString("configZA")); // COMBO 0..9			
            // With the list feel, the drop-down entries come from OnDisplayedValuesNeeded under
            // this row's id.
            item.Property.Feel = GetRegisteredFeel("list");
            item.Property.Tag = PropertyStatusTags.OK;

            //***** ZONA B *****
            item = AppendProperty(_rootEnum, _id++, GenericUtility.RM.GetString("configuratorzb"), this,
                "ZB", GenericUtility.RM.GetString("configZB")); // COMBO 0..9
            item.Property.Feel = GetRegisteredFeel("list");
            item.Property.Tag = PropertyStatusTags.OK;


            /**************************************
             Probe locale
             *************************************/
            _rootEnum = AppendRootCategory(_id++, GenericUtility.RM.GetString("localprobe"));
            _rootEnum.Property.ImageIndex = 1;
            _rootEnum.Property.Tag = PropertyStatusTags.OK;

            item = AppendProperty(_rootEnum, _id++, GenericUtility.RM.GetString("present"), this,
                "ProbeMode", GenericUtility.RM.GetString("probemodeDesc")); // COMBO SI/NO
            item.Property.Feel = GetRegisteredFeel("list");
            item.Property.Tag = PropertyStatusTags.OK;

            /*************************************
             PARAMETERS<>
             *************************************/
            _rootEnum = AppendRootCategory(_id++, GenericUtility.RM.GetString("parameters"));
            _rootEnum.Property.ImageIndex = 2;
            _rootEnum.Property.Tag = PropertyStatusTags.OK;
            // Skips id 7, so the Sla row below gets id 8, the id DoCrossCheck and both event
            // handlers use for it.
            _id++;

            // SLA 
            item = AppendProperty(_rootEnum, _id++, GenericUtility.RM.GetString("configuratorsla"), this,
                "Sla", GenericUtility.RM.GetString("defSLA")); // COMBO 
            item.Property.Feel = GetRegisteredFeel("list");
            item.Property.Tag = PropertyStatusTags.OK;


            _id++;
        }

        #region EVENT MANAGERS

        // Manage DisplayedValuesNeeded event for managing combos
        protected override void OnDisplayedValuesNeeded(DisplayedValuesNeededEventArgs e)
        {
            base.OnDisplayedValuesNeeded(e);
            string[] valArray;
            // The id picks which list to offer; the ids are the ones Populate handed out.
            int id = e.PropertyEnum.Property.Id;
            switch (id)
            {
                case 2: // CONFIGURATOR ZA
                    // Ten entries, "0" to "9", the same range DoCrossCheck accepts for ZA.
                    valArray = new string[10];
                    for (int j = 0; j <= 9; j++)
                        valArray[j] = j.ToString();
                    e.DisplayedValues = valArray;
                    break;
                case 3: // CONFIGURATOR ZB
                    valArray = new string[10];
                    for (int j = 0; j <= 9; j++)
                        valArray[j] = j.ToString();
                    e.DisplayedValues = valArray;
                    break;
                case 5: // PROBE MODE PRESENT
                    // Order matters: OnPropertyChanged maps index 0 to TermoregolazioneMODa, so
                    // yes must stay first.
                    e.DisplayedValues = new object[] { GenericUtility.RM.GetString("yes"), GenericUtility.RM.GetString("no") };
                    break;
                case 6: // POMPA
                    // Six entries: the localized "cen" text, then "0" to "4", the values
                    // DoCrossCheck accepts for the pump.
                    valArray = new string[6];
                    valArray[0] = GenericUtility.RM.GetString("cen");
                    for (int j = 0; j <= 4; j++)
                        valArray[j + 1] = j.ToString();
                    e.DisplayedValues = valArray;
                    break;
                case 7: // MODULO
                    // Four entries: "cen", then "0" to "2", matching the module check in
                    // DoCrossCheck.
                    valArray = new string[4];
                    valArray[0] = GenericUtility.RM.GetString("cen");
                    for (int j = 0; j <= 2; j++)
                        valArray[j + 1] = j.ToString();
                    e.DisplayedValues = valArray;
                    break;
                case 8: // SLAVE LOCAL ADDRESS
                    // Offers 0..8. With no local probe (MODb) the check requires at least 1, so
                    // choosing 0 marks the row KO.
                    valArray = new string[9];
                    for (int j = 0; j <= 8; j++)
                        valArray[j] = j.ToString();
                    e.DisplayedValues = valArray;
                    break;
                case 9: // DELAY
                    // Ten entries, "0" to "9", the delay range DoCrossCheck accepts.
                    valArray = new string[10];
                    for (int j = 0; j <= 9; j++)
                        valArray[j] = j.ToString();
                    e.DisplayedValues = valArray;
                    break;
                default:
                    break;
            }
        }

        // Manage PropertyValueChanged event.
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // The new value as displayed text; this is what gets stored for every row except
            // ProbeMode.
            string val = e.PropertyEnum.Property.Value.DisplayString;
            int id = e.PropertyEnum.Property.Id;
            var refreshGrid = false;
            // The tag is read before anything here changes it; only a row already marked KO makes
            // Populate run below.
            if ((PropertyStatusTags) e.PropertyEnum.Property.Tag ==
                PropertyStatusTags.KO)
            {
                // The tag is KO, needs to reset it up to OK and re check grid
                refreshGrid = true;
            }

            switch (id)
            {
                case 2: // CONFIGURATOR A
                    XMLManager.SetTermoA(val);
                    break;
                case 3: // CONFIGURATOR B
                    XMLManager.SetTermoPL(val);
                    break;
                case 5: //PROBE MODE 
                    // Uses the index in the in-place list rather than val, so the choice does not
                    // depend on the localized yes/no text; index 0 is yes.
                    if (((PropInPlaceList) InPlaceControl).SelectedIndex == 0) XMLManager.SetProjectFunction(Functions.TermoregolazioneMODa);
                    else XMLManager.SetProjectFunction(Functions.TermoregolazioneMODb);
                    break;
                case 6: // POMPA
                    XMLManager.SetTermoPump(val);
                    break;
                case 7: // MODULO
                    XMLManager.SetTermoMod(val);
                    break;
                case 8: // SLA
                    // Sla is stored as an int, so the text is parsed; the other values are stored
                    // as text.
                    XMLManager.SetTermoSla(int.Parse(val));
                    break;
                case 9: // DELAY
                    XMLManager.SetTermoDel(val);
                    break;
                default:
                    break;
            }


            // Repopulating resets every tag to OK; DoCrossCheck then re-marks whatever is still
            // out of range.
            if (refreshGrid)
            {
                // Reset all comments up to empty
                CommentsForeColor = Color.Black;
                Populate();
            }

            // Must run after the value is written, since DoCrossCheck reads every value back from
            // XMLManager, not from the grid.
            DoCrossCheck();

            if (_gridValidity)
            {
                GenericUtility.CurrentProject.ProjectValidity = ProjectValidity.valid;
            }
            else
            {
                GenericUtility.CurrentProject.ProjectValidity = ProjectValidity.noValid;
            }
            // Any edit, valid or not, marks the project unsaved and updates both icons.
            GenericUtility.CurrentProject.projectState = ProjectState.noSaved;
            GenericUtility.p2.ValidityIcon();
            GenericUtility.p2.SaveIcon();
            // Refresh Grids and validity icons data
            Refresh();
        }

        /// <summary>
        /// Does not call base.OnPropertyEnabled, so whatever the base implementation does for this
        /// event is skipped.
        /// </summary>
        protected override void OnPropertyEnabled(PropertyEnabledEventArgs e)
        {
        }

        #endregion

        #region MISCELLANEUS

        // Manage the checking while editing the grid
        public override bool DoCrossCheck()
        {
            // CONFIGURATORE A
            string val;
            // result starts true and each failing check sets it false; checking goes on after a
            // failure so every bad row still gets marked.
            bool result = true;
            val = XMLManager.GetTermoA();
            if (!CheckUtility.IsInRange(0, 9, val))
            {
                FindProperty(2).Property.Tag =
                    PropertyStatusTags.KO;
                result = false;
            }
            val = XMLManager.GetTermoPL();
            if (!CheckUtility.IsInRange(0, 9, val))
            {
                FindProperty(3).Property.Tag =
                    PropertyStatusTags.KO;
                result = false;
            }
            // Configurator A e B in 0-0 not allowed
            string tempA = XMLManager.GetTermoA();
            string tempB = XMLManager.GetTermoPL();
            // Example: ZA "0" and ZB "0" each pass the range checks above but are rejected
            // together here, and both rows are marked KO.
            if (tempA == tempB && tempA == "0")
            {
                FindProperty(2).Property.Tag = PropertyStatusTags.KO;
                FindProperty(3).Property.Tag = PropertyStatusTags.KO;
                result = false;
            }

            val = XMLManager.GetTermoPump();
            // The localized "cen" text is accepted as is; any other pump value must be a number
            // from 0 to 4.
            if (val != GenericUtility.RM.GetString("cen"))
            {
                if (!CheckUtility.IsInRange(0, 4, val))
                {
                    // Populate creates no pump row (id 6 is the parameters category): the wrong
                    // value makes the grid not valid without a mark.
                    result = false;
                }
            }
            val = XMLManager.GetTermoMod();
            if (val != GenericUtility.RM.GetString("cen"))
            {
                if (!CheckUtility.IsInRange(0, 2, val))
                {
                    // Populate creates no row 7: the wrong value makes the grid not valid without a mark.
                    if (FindProperty(7).Property != null)
                        FindProperty(7).Property.Tag =
                            PropertyStatusTags.KO;
                    result = false;
                }
            }
            // Row 8 is set OK before its check because its range depends on the probe mode: a KO
            // from MODb with Sla 0 clears once the mode becomes MODa, where 0 is allowed.
            FindProperty(8).Property.Tag = PropertyStatusTags.OK;
            // Lower bound is 0 for MODa and 1 for any other function, upper bound 8. Example: MODb
            // with Sla 0 checks 0 against 1..8 and fails, so row 8 goes KO.
            if (!CheckUtility.IsInRange(XMLManager.GetProjectFunction() == Functions.TermoregolazioneMODa ? 0 : 1, 8,
                XMLManager.GetTermoSla()))
            {
                FindProperty(8).Property.Tag =
                    PropertyStatusTags.KO;
                result = false;
            }
            val = XMLManager.GetTermoDel();
            if (!CheckUtility.IsInRange(0, 9, val))
            {
                // Populate creates no row 9: the wrong value makes the grid not valid without a mark.
                if (FindProperty(9).Property != null)
                    FindProperty(9).Property.Tag =
                        PropertyStatusTags.KO;
                result = false;
            }

            // Turns the comments area red when the selected row's value is drawn in red.
            if (SelectedPropertyEnumerator.Property.Value != null)
                if (SelectedPropertyEnumerator.Property.Value.BackColor ==
                    Color.Red)
                    CommentsBackColor = Color.Red;

            // Stored for OnPropertyChanged, which turns it into the project's validity.
            _gridValidity = result;

            return result;
        }

        // Need to be overriden as in child classes 
        public override ReturnValue AddElement()
        {
            // The rows are fixed by Populate, so adding, deleting and moving all report undone.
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
        #endregion
    }
}
