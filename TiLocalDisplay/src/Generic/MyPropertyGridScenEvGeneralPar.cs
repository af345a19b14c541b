/*
 * Shows and edits a scenario's general parameters in a property grid, reading and writing each
 * value through XMLManager. FullfillValues must run before Populate: it loads the stored codes
 * into the string-backed properties and sets _ToneType, and Populate uses _ToneType to decide
 * whether to create an N row, an S row or neither. OnDisplayedValuesNeeded supplies each row's
 * drop-down choices by row id. OnPropertyChanged maps the chosen list index back into the XML and
 * rebuilds the N/S row when the tone changes. It then reruns DoCrossCheck, which marks invalid
 * rows red and updates project validity and save state.
 */
using System;
using System.Windows.Forms;
using VisualHint.SmartPropertyGrid;
using System.Drawing;

namespace calravia.TiLocalDisplay.Generic
{
	/// <summary>
	/// MyPropertyGridScenEvGeneralPar.
	/// </summary>
	internal class MyPropertyGridScenEvGeneralPar : MyPropertyGrid
    {
        #region properties
        /// <summary>
        /// The public properties are bound to grid rows by their name strings ("Master", "Tone",
        /// "NOS" and so on) in Populate and OnPropertyChanged, so renaming one breaks its row
        /// binding. Each holds the localized text shown in its row, not the stored code.
        /// </summary>
        private string _master;
		public string Master
		{
			get {return _master;}
			set 
            {
                _master = value;
            }
		}

        private string _tone;
        public string Tone
        {
            get { return _tone; }
            set { _tone = value; }
        }
        private string _a;
        public string A
        {
            get { return _a; }
            set { _a = value; }
        }
        private string _pf;
        public string PF
        {
            get { return _pf; }
            set { _pf = value; }
        }
        /// <summary>
        /// Backs both the N and the S row, since both are bound to "NOS". It holds whichever of the
        /// two stored values matches the current tone.
        /// </summary>
        private string _nos;
        public string NOS
        {
            get { return _nos; }
            set { _nos = value; }
        }
        private DateTime _alarmTime;
        /// <summary>
        /// These attributes give the row a date-time editor. Populate sets its format to "HH.mm",
        /// and OnPropertyChanged writes that display text straight back to the XML.
        /// </summary>
        [PropertyLook(typeof(PropertyDateTimeLook))]
        [PropertyFeel("datetime")]
        public DateTime AlarmTime
        {
            get { return _alarmTime; }
            set { _alarmTime = value; }
        }
        private string _alarmEnabled;
        public string AlarmEnabled
        {
            get { return _alarmEnabled; }
            set { _alarmEnabled = value; }
        }
        /// <summary>
        /// Tone code mirrored from the XML: 0 internal, 1 melodic ringing tone, 2 audio diffusion.
        /// It decides which of N or S exists, the value range offered for row id 7, and whether A
        /// and PF are enabled.
        /// </summary>
        private int _ToneType;
        #endregion

        #region member variables
        /// <summary>
        /// Kept so rows can be deleted, inserted after, enabled or coloured later. propEnumN and
        /// propEnumS are null whenever their row is absent, and the tone-change branch relies on
        /// that.
        /// </summary>
        PropertyEnumerator propEnumN;
        PropertyEnumerator propEnumS;
        PropertyEnumerator propEnumAlarm;
        PropertyEnumerator propEnumAlarmEn;
        PropertyEnumerator propEnumA;
        #endregion

        #region constructor
        public MyPropertyGridScenEvGeneralPar(ImageList imgList, ImageList imgList2)
            : base(imgList, imgList2)
        {
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Master and AlarmEnabled accept only "0" or "1"; any other stored value leaves the
        /// property unchanged. An unlisted tone code leaves _ToneType and NOS as they were. NOS is
        /// not read at all for tone 0.
        /// </summary>
        public override void FullfillValues()
        {
            switch(XMLManager.GetScenPMaster())
            {
                case "0":
                    Master = GenericUtility.RM.GetString("no");
                    break;
                case "1":
                    Master = GenericUtility.RM.GetString("yes");
                    break;
            }
            switch (XMLManager.GetScenPTone())
            {
                case 0:
                    Tone = GenericUtility.RM.GetString("internal");
                    _ToneType = 0;
                    break;
                case 1:
                    Tone = GenericUtility.RM.GetString("melodicringingtone");
                    _ToneType = 1;
                    NOS = XMLManager.GetScenPN();
                    break;
                case 2:
                    Tone = GenericUtility.RM.GetString("audiodiffusion");
                    _ToneType = 2;
                    NOS = XMLManager.GetScenPS();
                    break;
            }
            // This switch has only a default branch, so every stored value is passed to the
            // resource lookup as its argument. For example, A = "3" gives the text for environment
            // "3".
            switch (XMLManager.GetScenPA())
            {
                default:
                    A = GenericUtility.RM.GetString("environment", XMLManager.GetScenPA());
                    break;
            }
            switch (XMLManager.GetScenPPF())
            {
                default:
                    PF = GenericUtility.RM.GetString("phonicpoint", XMLManager.GetScenPPF());
                    break;
            }
            // If the stored alarm time cannot be parsed, the grid shows midnight and "00:00" is
            // written back to the XML. The stored value then stays parseable on later loads.
            try
            {
                AlarmTime = CheckUtility.ParseTime(XMLManager.GetScenPAlarmtime());
            }
            catch 
            {
                AlarmTime = DateTime.Parse("00:00");
                XMLManager.SetScenPAlarmtime("00:00");
            }
            switch (XMLManager.GetScenPAlarmenabled())
            {
                case "0":
                    AlarmEnabled = GenericUtility.RM.GetString("no");
                    break;
                case "1":
                    AlarmEnabled = GenericUtility.RM.GetString("yes");
                    break;
            }
        }

        /// <summary>
        /// Row ids set here are the keys used by OnDisplayedValuesNeeded, OnPropertyChanged and
        /// DoCrossCheck: 1 root, 2 master, 9 alarm enabled, 8 alarm time, 3 tone, 7 N or S, 4 A, 5
        /// PF. Changing an id means changing it in all of those places.
        /// </summary>
        public override void Populate()
        {
            // Generic
            this._rootEnum = AppendRootCategory(1, GenericUtility.RM.GetString("generalparameters"));
            this._rootEnum.Property.ImageIndex = 2;

            PropertyEnumerator prop = AppendProperty(this._rootEnum, 2, GenericUtility.RM.GetString("masterclock"), this, "Master", string.Empty);
            // The yes/no value cells draw their images from the second image list at 16×16.
            prop.Property.Value.ImageSize = new Size(16, 16);
            prop.Property.Value.ImageList = this._imgList2;
            this.propEnumAlarmEn = AppendProperty(this._rootEnum, 9, GenericUtility.RM.GetString("enableawake"), this, "AlarmEnabled", string.Empty);
            this.propEnumAlarmEn.Property.Value.ImageSize = new Size(16, 16);
            this.propEnumAlarmEn.Property.Value.ImageList = this._imgList2;
            this.propEnumAlarm = AppendProperty(this._rootEnum, 8, GenericUtility.RM.GetString("activationtime"), this, "AlarmTime", GenericUtility.RM.GetString("activClock"));
            ((PropertyDateTimeLook)this.propEnumAlarm.Property.Value.Look).CustomFormat = "HH.mm";

            // Tone type
            AppendProperty(this._rootEnum, 3, GenericUtility.RM.GetString("tonetype"), this, "Tone", GenericUtility.RM.GetString("typeClock"));

            // Only one of N or S is created, both with id 7, matching the tone loaded by
            // FullfillValues. Tone 0 creates neither.
            if (this._ToneType == 2)
            {
                this.propEnumS = AppendProperty(this._rootEnum, 7, "S", this, "NOS", string.Empty);
            }
            else if (this._ToneType == 1)
            {
                this.propEnumN = AppendProperty(this._rootEnum, 7, "N", this, "NOS", string.Empty);
            }

            // propEnumA is kept because the tone-change handler inserts the N or S row relative to
            // it.
            this.propEnumA = AppendProperty(this._rootEnum, 4, GenericUtility.RM.GetString("configuratora"), this, "A", GenericUtility.RM.GetString("configA"));
            // With the internal tone, A and PF start disabled; OnPropertyChanged enables them
            // again when another tone is chosen.
            if (this._ToneType == 0)
            {
                this.EnableProperty(this.propEnumA, false);
            }
            prop = AppendProperty(this._rootEnum, 5, GenericUtility.RM.GetString("configuratorpf"), this, "PF", GenericUtility.RM.GetString("configPF"));
            if (this._ToneType == 0)
            {
                this.EnableProperty(prop, false);
            }
        }

        /// <summary>
        /// The order of each list fixes the index OnPropertyChanged receives. For A and PF, index i
        /// is code i (0–9), so SelectedIndex is stored directly.
        /// </summary>
        protected override void OnDisplayedValuesNeeded(DisplayedValuesNeededEventArgs e)
        {
            base.OnDisplayedValuesNeeded(e);

            switch (e.PropertyEnum.Property.Id)
            {
                case 4:
                    e.DisplayedValues = new string[] {  GenericUtility.RM.GetString("environment","0"),
														GenericUtility.RM.GetString("environment","1"),
														GenericUtility.RM.GetString("environment","2"),
														GenericUtility.RM.GetString("environment","3"),
														GenericUtility.RM.GetString("environment","4"),
                                                        GenericUtility.RM.GetString("environment","5"),
                                                        GenericUtility.RM.GetString("environment","6"),
														GenericUtility.RM.GetString("environment","7"),
                                                        GenericUtility.RM.GetString("environment","8"),
														GenericUtility.RM.GetString("environment","9"),
                };
                    break;
                case 5:
                    e.DisplayedValues = new string[] {  GenericUtility.RM.GetString("phonicpoint","0"),
														GenericUtility.RM.GetString("phonicpoint","1"),
														GenericUtility.RM.GetString("phonicpoint","2"),
														GenericUtility.RM.GetString("phonicpoint","3"),
														GenericUtility.RM.GetString("phonicpoint","4"),
                                                        GenericUtility.RM.GetString("phonicpoint","5"),
                                                        GenericUtility.RM.GetString("phonicpoint","6"),
														GenericUtility.RM.GetString("phonicpoint","7"),
                                                        GenericUtility.RM.GetString("phonicpoint","8"),
														GenericUtility.RM.GetString("phonicpoint","9"),
                };
                    break;
                // "yes" comes first, so index 0 means true and index 1 means false in the Master
                // and AlarmEnabled handlers. Row 9 uses the same order.
                case 2:
                    e.DisplayedValues = new string[] {	GenericUtility.RM.GetString("yes"),
															GenericUtility.RM.GetString("no"),
                    };
                    break;

                // The order matches the tone codes 0, 1, 2, so the selected index is written as
                // the tone code unchanged.
                case 3:
                    e.DisplayedValues = new string[] {	GenericUtility.RM.GetString("internal"),
															GenericUtility.RM.GetString("melodicringingtone"),
                                                            GenericUtility.RM.GetString("audiodiffusion"),
                    };
                    break;

                // The range follows the current tone. N offers "0" to "7" (8 values) and S offers
                // "0" to "9" (10 values), matching the ranges DoCrossCheck enforces. Tone 0 gets
                // no list.
                case 7:
                    if (_ToneType == 1)
                    {
                        string[] displayedValues = new string[8];
                        for (int i = 0; i <= 7; i++)
                        {
                            displayedValues[i] = i.ToString();
                        }
                        e.DisplayedValues = displayedValues;
                    }
                    else if (_ToneType == 2)
                    {
                        string[] displayedValues = new string[10];
                        for (int i = 0; i <= 9; i++)
                        {
                            displayedValues[i] = i.ToString();
                        }
                        e.DisplayedValues = displayedValues;
                    }
                    break;
                case 9:
                    e.DisplayedValues = new string[] {	GenericUtility.RM.GetString("yes"),
															GenericUtility.RM.GetString("no"),
                    };
                    break;
            }

        }

        /// <summary>
        /// The base handler runs first. The id-specific XML update follows, then, for every change,
        /// the row colour is reset, the whole grid is re-validated, the project is marked unsaved
        /// and the icons are refreshed.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            int id = e.PropertyEnum.Property.Id;
            string displayString = e.PropertyEnum.Property.Value.DisplayString;
            switch (id)
            {
                case 2: // Master
                    // List rows are read through the in-place list's SelectedIndex rather than the
                    // display string, so the localized text never reaches the XML.
                    if (((PropInPlaceList)this.InPlaceControl).SelectedIndex == 1) XMLManager.SetScenPMaster(false);
                    else if (((PropInPlaceList)this.InPlaceControl).SelectedIndex == 0) XMLManager.SetScenPMaster(true);
                    break;
                case 4: // Configurator A
                    XMLManager.SetScenPA(((PropInPlaceList)this.InPlaceControl).SelectedIndex);
                    break;
                case 5: // Configurator PF
                    XMLManager.SetScenPPF(((PropInPlaceList)this.InPlaceControl).SelectedIndex);
                    break;
                // On a tone change any existing N or S row is removed first, then the row for the
                // new tone is added. After switching from 1 to 2, for example, only an S row
                // remains. _ToneType is updated last so later events see the new tone.
                case 3: // Tone Type
                    // Set the value of the xml tag
                    XMLManager.SetScenPTone(((PropInPlaceList)this.InPlaceControl).SelectedIndex);

                    //Delete associated property
                    if (this.propEnumN != null)
                    {
                        this.DeleteProperty(this.propEnumN); propEnumN = null;
                    }
                    if (this.propEnumS != null)
                    {
                        this.DeleteProperty(this.propEnumS); propEnumS = null;
                    }
                    
                    if (((PropInPlaceList)this.InPlaceControl).SelectedIndex == 0)
                    {
                        //Disable Property:A
                        this.EnableProperty(this.FindProperty(4), false);
                        //Disable Property:PF
                        this.EnableProperty(this.FindProperty(5), false);
                        _ToneType = 0;
                    }
                    else if (((PropInPlaceList)this.InPlaceControl).SelectedIndex == 1)
                    {
                        //Enable Property:A
                        this.EnableProperty(this.FindProperty(4), true);
                        //Enable Property:PF
                        this.EnableProperty(this.FindProperty(5), true);
                        //Enable Property:N
                        NOS = XMLManager.GetScenPN();
                        // The N row is inserted relative to propEnumA rather than appended, and
                        // its value is reloaded from the XML before insertion so it shows the
                        // stored N.
                        if (this.propEnumN == null)
                        {
                            this.propEnumN = this.InsertProperty(this.propEnumA, 7, "N", this, "NOS", string.Empty);
                        }
                        _ToneType = 1;
                    }
                    else if (((PropInPlaceList)this.InPlaceControl).SelectedIndex == 2)
                    {
                        //Enable Property:A
                        this.EnableProperty(this.FindProperty(4), true);
                        //Enable Property:PF
                        this.EnableProperty(this.FindProperty(5), true);
                        //Enable Property:S
                        NOS = XMLManager.GetScenPS();
                        if (this.propEnumS == null)
                        {
                            this.propEnumS = this.InsertProperty(this.propEnumA, 7, "S", this, "NOS", string.Empty);
                        }
                        _ToneType = 2;
                    }
                    break;
                case 8: // AlarmTime
                    // Uses the display text in the "HH.mm" format set in Populate.
                    XMLManager.SetScenPAlarmtime(displayString);
                    break;
                case 9: //AlarmEnabled
                    if (((PropInPlaceList)this.InPlaceControl).SelectedIndex == 1) XMLManager.SetScenPAlarmenabled(false);
                    else if (((PropInPlaceList)this.InPlaceControl).SelectedIndex == 0) XMLManager.SetScenPAlarmenabled(true);
                    break;
                // The single id 7 serves both rows, so _ToneType picks the target: tone 2 writes
                // S, and any other tone writes N.
                case 7: // NOS: Setting the property field in the xml tag
                    if (this._ToneType == 2) XMLManager.SetScenPS(displayString);
                    else XMLManager.SetScenPN(displayString);
                    break;
            }
            // Only the changed row is returned to the normal colour here. DoCrossCheck then
            // re-marks any row that is still invalid.
            e.PropertyEnum.Property.Value.BackColor = Color.WhiteSmoke;
            this.CommentsBackColor = Color.Wheat;
            // The cross-check result is read from _gridValidity, which DoCrossCheck sets, rather
            // than from its return value.
            DoCrossCheck();
            if (this._gridValidity)
            {
                GenericUtility.CurrentProject.ProjectValidity = ProjectValidity.valid;
            }
            else
            {
                GenericUtility.CurrentProject.ProjectValidity = ProjectValidity.noValid;
            }
            GenericUtility.CurrentProject.projectState = ProjectState.noSaved;
            GenericUtility.p2.ValidityIcon();
            GenericUtility.p2.SaveIcon();
            this.Refresh();
        }

        /// <summary>
        /// Empty body: it does not call the base implementation.
        /// </summary>
        protected override void OnPropertyEnabled(PropertyEnabledEventArgs e)
        {
           
        }

        /// <summary>
        /// Checks the stored XML values rather than the grid text. It only ever colours rows red
        /// and never resets them, so rows are returned to the normal colour in OnPropertyChanged.
        /// Returns false if any check fails and also stores the result in _gridValidity.
        /// </summary>
        public override bool DoCrossCheck()
        {
            string xmlElement;
            bool result = true;

            xmlElement = XMLManager.GetScenPMaster();
            if (xmlElement == "?")
            {
                this.FindProperty(2).Property.Value.BackColor = Color.Red;
                result = false;
            }
            xmlElement = XMLManager.GetScenPTone().ToString();
            if (xmlElement == "?")
            {
                this.FindProperty(3).Property.Value.BackColor = Color.Red;
                result = false;
            }

            // A and PF are range-checked only when the tone is not internal, mirroring their
            // disabled state for tone 0.
            if (XMLManager.GetScenPTone() > 0)
            {
                xmlElement = XMLManager.GetScenPA();
                if (!CheckUtility.IsInRange(0, 9, xmlElement))
                {
                    this.FindProperty(4).Property.Value.BackColor = Color.Red;
                    result = false;
                }

                xmlElement = XMLManager.GetScenPPF();
                if (!CheckUtility.IsInRange(0, 9, xmlElement))
                {
                    this.FindProperty(5).Property.Value.BackColor = Color.Red;
                    result = false;
                }
            }
            // Uses propEnumN or propEnumS directly. Populate and the tone-change branch create the
            // matching row for tones 1 and 2. N must be 0–7 and S 0–9.
            if (XMLManager.GetScenPTone() == 1)
            {
                xmlElement = XMLManager.GetScenPN();
                if (!CheckUtility.IsInRange(0, 7, xmlElement))
                {
                    this.propEnumN.Property.Value.BackColor = Color.Red;
                    result = false;
                }
            }
            else if (XMLManager.GetScenPTone() == 2)
            {
                xmlElement = XMLManager.GetScenPS();
                if (!CheckUtility.IsInRange(0, 9, xmlElement))
                {
                    this.propEnumS.Property.Value.BackColor = Color.Red;
                    result = false;
                }
            }
            xmlElement = XMLManager.GetScenPAlarmenabled();
            if (xmlElement == "?")
            {
                this.propEnumAlarmEn.Property.Value.BackColor = Color.Red;
                result = false;
            }

            // If the currently selected row is marked invalid, the comments area is turned red as
            // well.
            if(this.SelectedPropertyEnumerator.Property.Value != null &&
                this.SelectedPropertyEnumerator.Property.Value.BackColor == Color.Red)
            {
                this.CommentsBackColor = Color.Red;
            }

            this._gridValidity = result;
            return result;
        }

        /// <summary>
        /// This grid has a fixed set of rows, so adding, deleting and moving elements are all
        /// reported as not done.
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
        #endregion

	}
}
