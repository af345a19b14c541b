/*
 * Edits the amplifier address settings and up to four sources, holding the shown values in fields
 * that the grid reaches through property names. FullfillValues must run before Populate. It loads
 * the amplifier code, phonic point, default source and all four source slots from XMLManager into
 * those fields. It also sets the source count that Populate, DoCrossCheck and the element handlers
 * loop over. Edits arrive in OnPropertyChanged, which writes the new value back through
 * XMLManager, rebuilds the tree if the property had been flagged, reruns DoCrossCheck and updates
 * the project's validity and saved state. Add, delete and move change only the stored data, so the
 * grid shows them after the next FullfillValues and Populate.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VisualHint.SmartPropertyGrid;
using calravia.common.Grids;
using calravia.common.Grids.PropertyGrids;

namespace calravia.TiLocalDisplay.Generic
{
	/// <summary>
	/// classe degli oggetti visualizzati nella colonna dei valori delle property del diffusore
	/// </summary>
    internal class MyPropertyGridDiff : MyPropertyGrid
    {

        #region GENERIC PRIVATE VARIABLES

        /// <summary>
        /// _amb and _pf hold display text, not raw codes: FullfillValues turns the stored codes
        /// into resource strings, and OnPropertyChanged converts the list choice back to a code.
        /// </summary>
        private string _amb;
        private string _pf;
        /// <summary>
        /// Source count, loaded only by FullfillValues; AddElement and DelElement change the stored
        /// count but not this field.
        /// </summary>
        private int _sorgNumber;
        private string _sourceDefault = String.Empty;
        /// <summary>
        /// Slot k-1 of these three arrays backs the properties AddressSourcek, TypeSourcek and
        /// NameSourcek, so source numbers are 1-based and array indexes 0-based; source 3 lives at
        /// index 2.
        /// </summary>
        private string[] _addressSource = new string[4];
        private string[] _typeSource = new string[4];
        private string[] _nameSource = new string[4];

        #endregion

        #region GENERIC PUBLIC VARIABLES

        public string Amb
        {
            get { return _amb; }
            set { _amb = value; }
        }

        public string PF
        {
            get { return _pf; }
            set { _pf = value; }
        }

        public string SourceDefault
        {
            get { return _sourceDefault; }
            set { _sourceDefault = value; }
        }

        /// <summary>
        /// index is 0-based; a value outside 0 to 3 throws IndexOutOfRangeException, as the arrays
        /// have four fixed slots.
        /// </summary>
        public void SetAddressSource(int index, string val)
        {
            _addressSource[index] = val;
        }

        public string AddressSource1
        {
            get { return _addressSource[0]; }
            set { _addressSource[0] = value; }
        }

        public string AddressSource2
        {
            get { return _addressSource[1]; }
            set { _addressSource[1] = value; }
        }

        public string AddressSource3
        {
            get { return _addressSource[2]; }
            set { _addressSource[2] = value; }
        }

        public string AddressSource4
        {
            get { return _addressSource[3]; }
            set { _addressSource[3] = value; }
        }

        public void SetTypeSource(int index, string val)
        {
            _typeSource[index] = val;
        }

        /// <summary>
        /// Populate refers to the type and name properties by the strings "TypeSource" + i and
        /// "NameSource" + i, so these properties must keep their names and numbering.
        /// </summary>
        public string TypeSource1
        {
            get { return _typeSource[0]; }
            set { _typeSource[0] = value; }
        }

        public string TypeSource2
        {
            get { return _typeSource[1]; }
            set { _typeSource[1] = value; }
        }

        public string TypeSource3
        {
            get { return _typeSource[2]; }
            set { _typeSource[2] = value; }
        }

        public string TypeSource4
        {
            get { return _typeSource[3]; }
            set { _typeSource[3] = value; }
        }

        public void SetNameSource(int index, string val)
        {
            _nameSource[index] = val;
        }

        public string NameSource1
        {
            get { return _nameSource[0]; }
            set { _nameSource[0] = value; }
        }

        public string NameSource2
        {
            get { return _nameSource[1]; }
            set { _nameSource[1] = value; }
        }

        public string NameSource3
        {
            get { return _nameSource[2]; }
            set { _nameSource[2] = value; }
        }

        public string NameSource4
        {
            get { return _nameSource[3]; }
            set { _nameSource[3] = value; }
        }

        #endregion

        #region GENERIC METHODS

        public MyPropertyGridDiff(ImageList imgList, ImageList imgList2) : base(imgList, imgList2)
        {
        }

        public override void FullfillValues()
        {
            // The count is read first because Populate and DoCrossCheck loop up to it.
            _sorgNumber = XMLManager.GetDiffSourceNum();

            // settings[0] is the amplifier code, where "A" gets its own label and any other value
            // is formatted into the environment text; settings[1] is formatted into the phonic
            // point text.
            string[] settings = XMLManager.GetDiffAmplifier();
            if (settings[0] == "A")
                Amb = GenericUtility.RM.GetString("amb");
            else
                Amb = GenericUtility.RM.GetString("environment", settings[0]);
            PF = GenericUtility.RM.GetString("phonicpoint", settings[1]);
            // 0 means no default source; a positive number n is shown as the source label
            // formatted with n.
            int sorDef = XMLManager.GetDefaultSource();
            if (sorDef > 0)
                SourceDefault = GenericUtility.RM.GetString("source", sorDef);
            else
                SourceDefault = GenericUtility.RM.GetString("none");

            // All four slots are read even when fewer sources are configured. A type other than
            // "0" or "1" is shown empty.
            for (int i = 0; i <= 3; i++)
            {
                // GetDiffSource takes the 1-based source number and returns address, name and type
                // code in that order, so slot i of the arrays receives source i + 1.
                settings = XMLManager.GetDiffSource(i + 1);
                SetAddressSource(i, settings[0]);
                SetNameSource(i, settings[1]);
                // Type codes map to list positions: "0" is the first entry of the type list and
                // "1" the second, the same SelectedIndex values that OnPropertyChanged stores
                // back.
                switch (settings[2])
                {
                    case "0":
                        SetTypeSource(i, GenericUtility.RM.GetString("radio"));
                        break;
                    case "1":
                        SetTypeSource(i, GenericUtility.RM.GetString("aux"));
                        break;
                    default:
                        SetTypeSource(i, string.Empty);
                        break;
                }
            }
        }

        /// <summary>
        /// Property ids encode position: 1 Amb, 2 PF, 5 default source, and for source i the
        /// category is i*5+1, the name i*5+2 and the type i*5+3. Example: source 2 gives category 11 and type
        /// 13. The handlers below rely on this layout, so any change to the ids must be made in all
        /// of them.
        /// </summary>
        public override void Populate()
        {
            // Ids restart at 0 on every rebuild, so the same source count always produces the same
            // ids and the handlers can switch on fixed numbers.
            _id = 0;

            // The whole tree is dropped and rebuilt from the current field values; XMLManager is
            // not read here, so FullfillValues has to run first when the stored data changed.
            Clear();
            
            int i;

            // The first root category takes id 0, Amb id 1 and PF id 2; the Parameters root then
            // takes id 3.
            _rootEnum = AppendRootCategory(_id++, GenericUtility.RM.GetString("amplifieraddress"));
            _rootEnum.Property.ImageIndex = 1;
            // status is : correct (=0) or bad (=1)
            _rootEnum.Property.Tag = PropertyStatusTags.OK;

            // Amb Address
            PropertyEnumerator cat = AppendProperty(_rootEnum, _id++, GenericUtility.RM.GetString("configuratora"), this, "Amb", GenericUtility.RM.GetString("configA"));
            cat.Property.Feel = GetRegisteredFeel("list");
            // status is : correct (=0) or bad (=1)
            cat.Property.Tag = PropertyStatusTags.OK;

            // PF Address
            cat = AppendProperty(_rootEnum, _id++, GenericUtility.RM.GetString("configuratorpf"), this, "PF", GenericUtility.RM.GetString("configPF"));
            cat.Property.Feel = GetRegisteredFeel("list");
            // status is : correct (=0) or bad (=1)
            cat.Property.Tag = PropertyStatusTags.OK;

            // Parameters
            _rootEnum = AppendRootCategory(_id++, GenericUtility.RM.GetString("parameters"));
            _rootEnum.Property.ImageIndex = 2;
            // status is : correct (=0) or bad (=1)
            _rootEnum.Property.Tag = PropertyStatusTags.OK;

            // Default Source
            _id++;
            // The id increment just above skips 4, so the default source lands on id 5, the value
            // every handler switches on.
            cat = AppendProperty(_rootEnum, _id++, GenericUtility.RM.GetString("defaultsource"), this, "SourceDefault", GenericUtility.RM.GetString("preSource"));
            cat.Property.Feel = GetRegisteredFeel("list");
            // status is : correct (=0) or bad (=1)
            cat.Property.Tag = PropertyStatusTags.OK;


            // Az Sorg.
            for (i = 1; i <= _sorgNumber; i++)
            {
                // Resetting _id for each source pins its block to a multiple of five whatever came
                // before; source 1 gets 6, 7 and 8, and source 4 gets 21, 22 and 23.
                _id = i * 5 + 1;

                // The category text is the source label formatted with its number i.
                PropertyEnumerator sourceCat = AppendSubCategory(_rootEnum, _id++, GenericUtility.RM.GetString("source", i.ToString()));
                sourceCat.Property.ImageIndex = 3;

                // Nome Sorgente: id i*5+2, the type property lands on i*5+3.
                cat = AppendProperty(sourceCat, _id++, GenericUtility.RM.GetString("sourcename"), this, "NameSource" + i, "");
                // Names are free text, so they use an edit box instead of a list; their length is
                // checked only when a change arrives.
                cat.Property.Feel = GetRegisteredFeel("edit");
                cat.Property.Tag = PropertyStatusTags.OK;

                // Tipo Sorgente
                cat = AppendProperty(sourceCat, _id++, GenericUtility.RM.GetString("sourcetype"), this, "TypeSource" + i, "");
                cat.Property.Value.ImageSize = new Size(16, 16);
                cat.Property.Feel = GetRegisteredFeel("list");
                // status is : correct (=0) or bad (=1)
                cat.Property.Tag = PropertyStatusTags.OK;

                // The type values draw icons from the second image list only when one was passed
                // to the constructor.
                if (_imgList2 != null)
                    cat.Property.Value.ImageList = _imgList2;
            }
        }

        protected override void OnDisplayedValuesNeeded(DisplayedValuesNeededEventArgs e)
        {
            base.OnDisplayedValuesNeeded(e);
            // The id selects which list a property offers; for source properties the last decimal
            // digit decides, as within each block of five the type sits on ids ending in 3 or 8.
            int id = e.PropertyEnum.Property.Id;
            // Taking the last character of the decimal text gives id % 10 for these non-negative
            // ids; for example 18 gives 8.
            int num = int.Parse(id.ToString().Substring(id.ToString().Length - 1, 1));
            int i;
            string[] strVal;
            switch (id)
            {
                case 1:
                    // Index 0 is the "A" entry and index k is environment k-1, which is why
                    // OnPropertyChanged subtracts one from the selected index.
                    e.DisplayedValues = new object[]{GenericUtility.RM.GetString("amb"),
                                                      GenericUtility.RM.GetString("environment", "0"),
                                                      GenericUtility.RM.GetString("environment", "1"),
                                                      GenericUtility.RM.GetString("environment", "2"),
                                                      GenericUtility.RM.GetString("environment", "3"),
                                                      GenericUtility.RM.GetString("environment", "4"),
                                                      GenericUtility.RM.GetString("environment", "5"),
                                                      GenericUtility.RM.GetString("environment", "6"),
                                                      GenericUtility.RM.GetString("environment", "7"),
                                                      GenericUtility.RM.GetString("environment", "8"),
                                                      GenericUtility.RM.GetString("environment", "9")};
                    break;
                case 2:
                    // Nine entries for phonic points 1 to 9, so list index 0 stands for point 1.
                    e.DisplayedValues = new object[]{GenericUtility.RM.GetString("phonicpoint", "1"),
                                                      GenericUtility.RM.GetString("phonicpoint", "2"),
                                                      GenericUtility.RM.GetString("phonicpoint", "3"),
                                                      GenericUtility.RM.GetString("phonicpoint", "4"),
                                                      GenericUtility.RM.GetString("phonicpoint", "5"),
                                                      GenericUtility.RM.GetString("phonicpoint", "6"),
                                                      GenericUtility.RM.GetString("phonicpoint", "7"),
                                                      GenericUtility.RM.GetString("phonicpoint", "8"),
                                                      GenericUtility.RM.GetString("phonicpoint", "9")};
                    break;
                case 5:
                    // One slot more than the source count, because index 0 is the "none" entry;
                    // with three sources the list has four items.
                    strVal = new string[_sorgNumber + 1];
                    strVal[0] = GenericUtility.RM.GetString("none");
                    for (i = 1; i <= _sorgNumber; i++)
                        strVal[i] = GenericUtility.RM.GetString("source", i.ToString());

                    e.DisplayedValues = strVal;
                    break;
                default:
                    switch (num)
                    {
                        // Ids 8, 13, 18 and 23 end in 3 or 8 and are the type properties; they
                        // offer radio first and aux second, matching type codes 0 and 1.
                        case 3:
                        case 8:
                            e.DisplayedValues = new object[]{GenericUtility.RM.GetString("radio"),
                                                              GenericUtility.RM.GetString("aux")};
                            break;
                    }
                    break;
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged (e);
            string newValue,tempvalue;
            // _tempValue was set when this property was selected, so it holds the text before the
            // edit and is used to undo a rejected name.
            tempvalue = _tempValue;
            newValue = e.PropertyEnum.Property.Value.DisplayString;

            int id = e.PropertyEnum.Property.Id;
            // Same last-digit decoding as OnDisplayedValuesNeeded; pos becomes the 1-based source
            // number for name and type ids and stays 0 for every other id.
            int num = int.Parse(id.ToString().Substring(id.ToString().Length - 1, 1));
            int  pos=0;

            switch (num)
            {
                case 2:
                case 7:
                    // Name ids: 7 gives 1, 12 gives 2 and 22 gives 4.
                    pos = (id - 2) / 5;
                    break;
                case 3:
                case 8:
                    // Type ids: 8 gives 1, 13 gives 2 and 23 gives 4.
                    pos = (id - 3) / 5;
                    break;
            }

            bool refreshGrid = false;
            // Whether the property was flagged is read before any handler below changes the stored
            // data, so the rebuild decision reflects the state before the edit.
            if(e.PropertyEnum.Property.Tag!=null)
                if((int)e.PropertyEnum.Property.Tag==(int)PropertyStatusTags.KO)
                    refreshGrid=true;

            switch (id)
            {
                
                case 1:
                    if (newValue == GenericUtility.RM.GetString("amb"))
                    {
                        XMLManager.SetDiffAmplifierA("A");
                    }
                    else
                    {
                        // The position in the open list is used rather than the text: the entry at
                        // index 4 stores "3", because index 0 is the "A" entry.
                        int val = ((PropInPlaceList)InPlaceControl).SelectedIndex - 1;
                        XMLManager.SetDiffAmplifierA(val.ToString());
                    }
                    break;
                case 2:
                    // List index 0 is point 1, so index 4 stores 5.
                    XMLManager.SetDiffAmplifierPF(((PropInPlaceList)InPlaceControl).SelectedIndex + 1);
                    break;
                case 5:
                    int vl = 0;
                    try
                    {
                        // The source number comes from the last two characters of the display
                        // text, so a label ending in " 3" gives 3; a tail that is not a number
                        // throws, the catch leaves vl at 0, and 0 is stored as no default source.
                        vl = int.Parse(newValue.Substring(newValue.Length - 2).Trim());
                        if (vl < 0 || vl > 9)
                            vl = 0;
                    }
                    catch { }
                    XMLManager.SetDefaultSource(vl);
                    break;
                default:
                    switch (num)
                    {
                        case 2:
                        case 7:
                            {
                                // A name is stored only when it passes the 1 to 8 length check;
                                // otherwise an error box is shown and XMLManager is not called.
                                if (CheckUtility.IsStrLenghtOK(1, 8, newValue))
                                {
                                    XMLManager.SetDiffSourceName(pos, newValue);
                                    break;
                                }
                                else
                                {
                                    System.Windows.Forms.MessageBox.Show(GenericUtility.RM.GetString("mistakenstring"), GenericUtility.RM.GetString("error", "Errore"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                                    // pos is 1-based and the array 0-based, so pos - 1 puts the
                                    // previous text back into the field behind the edited
                                    // NameSource property.
                                    _nameSource[pos- 1] = tempvalue;
                                    break;
                                }
                            }
                        case 3:
                        case 8:
                            // The list index is stored as the type code, 0 for radio and 1 for
                            // aux, the same codes FullfillValues maps back to labels.
                            XMLManager.SetDiffSourceType(pos, ((PropInPlaceList)InPlaceControl).SelectedIndex);

                            // Radio sources use background icon pos + 4 and aux sources icon pos,
                            // so source 2 gives 6 or 2; OnPropertySelected applies the same
                            // mapping.
                            if (((PropInPlaceList)InPlaceControl).SelectedIndex == 0)
                                GenericUtility.p2.SetBackgroundIcon(pos + 4);
                            else
                                GenericUtility.p2.SetBackgroundIcon(pos);
                            break;
                    }
                    break;
            }

            // A property that was in error causes a rebuild, which resets every tag to OK;
            // DoCrossCheck below then re-marks whatever is still wrong, so it must run after
            // Populate.
            if (refreshGrid)
            {
                CommentsForeColor = Color.Black;
                Populate();
            }
            // Runs on every change, not only after a rebuild, so the validity set below always
            // reflects the stored data after this edit.
            DoCrossCheck();
            if (IsGridValid)
                GenericUtility.CurrentProject.ProjectValidity = ProjectValidity.valid;
            else GenericUtility.CurrentProject.ProjectValidity = ProjectValidity.noValid;
            // Every change event, including a name that was rejected, marks the project as
            // unsaved.
            GenericUtility.CurrentProject.projectState = ProjectState.noSaved;
            GenericUtility.p2.ValidityIcon();
            GenericUtility.p2.SaveIcon();
            this.Refresh();
        }

        /// <summary>
        /// Checks the stored values, not the displayed ones. Failing properties are tagged KO and
        /// the result is kept in _gridValidity.
        /// </summary>
        public override bool DoCrossCheck()
        {
            string[] settings;
            bool val=true;

            // The amplifier code passes when it is in 0 to 9 or equals "A"; the phonic point must
            // be in 1 to 9. Each failure tags its property KO without stopping the other checks.
            settings = XMLManager.GetDiffAmplifier();
            if (!CheckUtility.IsInRange(0, 9, settings[0]) && settings[0]!="A")
            {
                FindProperty(1).Property.Tag=PropertyStatusTags.KO;
                val=false;
            }
            if (!CheckUtility.IsInRange(1, 9, settings[1]))
            {
				FindProperty(2).Property.Tag=PropertyStatusTags.KO;
				val=false;
            }
            // A default source of 0 means none and is always accepted; any other number must not
            // exceed the loaded count, so with two sources a stored default of 3 is flagged.
            if (XMLManager.GetDefaultSource() != 0)
            {
                if (!CheckUtility.IsInRange(1, _sorgNumber, XMLManager.GetDefaultSource().ToString()))
                {
					FindProperty(5).Property.Tag=PropertyStatusTags.KO;
					val=false;
                }
            }
            // Only sources up to the loaded count are checked; a type code of "?" flags that
            // source's type property, for example id 13 for source 2.
            for (int i = 1; i <= _sorgNumber; i++)
            {
                settings = XMLManager.GetDiffSource(i);
                if (settings[2] == "?")
                {
						FindProperty(i * 5 + 3).Property.Tag=PropertyStatusTags.KO;
						val=false;
                }
            }
			// If the selected value is drawn red, the comment panel follows it now rather than on
			// the next selection.
			if (SelectedPropertyEnumerator.Property.Value!=null)
				if(SelectedPropertyEnumerator.Property.Value.BackColor==Color.Red)
					CommentsBackColor = Color.Red;
            // IsGridValid reads this field, and OnPropertyChanged queries it right after calling
            // this method.
            _gridValidity = val;
            return val;
        }

        public override ReturnValue AddElement()
        {
            // At most four sources fit the fixed slot arrays. With two sources the stored count
            // becomes 3, and source 3 is named "Source3" with type 0.
            if (_sorgNumber < 4)
            {
                // _sorgNumber is not changed here; the new count is picked up by the next
                // FullfillValues.
                XMLManager.SetDiffSourceNum(_sorgNumber + 1);
                XMLManager.SetDiffSourceName(_sorgNumber + 1, "Source" + Convert.ToString(_sorgNumber + 1));
                XMLManager.SetDiffSourceType(_sorgNumber + 1, 0);
                return ReturnValue.done;
            }
            return ReturnValue.undone;
        }

        public override ReturnValue DelElement()
        {
            // Ids below 6 are the two roots, Amb, PF and the default source, none of which belongs
            // to a source, so they return noCatSelected.
            int id = SelectedPropertyEnumerator.Property.Id;
            string num = id.ToString().Substring(id.ToString().Length - 1, 1);

            if (id < 6)
                return ReturnValue.noCatSelected;

            int pos = 0;
            // Any of the three ids in a source block maps to the same 1-based number: 16, 17 and
            // 18 all give 3.
            switch (num)
            {
                case "1":
                case "6":
                    pos = (id - 1) / 5;
                    break;
                case "2":
                case "7":
                    pos = (id - 2) / 5;
                    break;
                case "3":
                case "8":
                    pos = (id - 3) / 5;
                    break;
            }

            // The last remaining source cannot be removed.
            if (_sorgNumber > 1)
            {
                // Both the position and the current count are passed; the grid shows the change
                // only after FullfillValues and Populate run again.
                XMLManager.DelDiffElement(pos, _sorgNumber);
                return ReturnValue.done;
            }
            return ReturnValue.undone;
        }

        public override ReturnValue MoveElement(XMLManager.MoveWay moveWay)
        {
            // The position is worked out from the selected id in the same way as in DelElement.
            int id = SelectedPropertyEnumerator.Property.Id;
            string num = id.ToString().Substring(id.ToString().Length - 1, 1);

            if (id < 6)
                return ReturnValue.noCatSelected;

            int pos = 0;
            switch (num)
            {
                case "1":
                case "6":
                    pos = (id - 1) / 5;
                    break;
                case "2":
                case "7":
                    pos = (id - 2) / 5;
                    break;
                case "3":
                case "8":
                    pos = (id - 3) / 5;
                    break;
            }

            switch (moveWay)
            {
                case XMLManager.MoveWay.up:
                    // The first source cannot move up and the last one in use cannot move down.
                    // Nothing moves while only one source exists.
                    if (_sorgNumber > 1 && pos != 1)
                    {
                        XMLManager.MoveDiffElement(pos, moveWay);
                        return ReturnValue.done;
                    }
                    return ReturnValue.undone;
                case XMLManager.MoveWay.down:
                    if (_sorgNumber > 1 && pos != _sorgNumber)
                    {
                        XMLManager.MoveDiffElement(pos, moveWay);
                        return ReturnValue.done;
                    }
                    return ReturnValue.undone;
            }
            // Reached only for a MoveWay value other than up or down.
            return ReturnValue.undone;
        }

        protected override void OnPropertySelected(PropertySelectedEventArgs e)
        {
            base.OnPropertySelected(e);
            // The base handlers run first, so _tempValue and OldValue are already set. The icon
            // follows SelectedPropertyEnumerator rather than e.PropertyEnum, and nothing happens
            // while GenericUtility.p2 is null.
            if (SelectedPropertyEnumerator != null && GenericUtility.p2 != null)
            {
                int id = SelectedPropertyEnumerator.Property.Id;
                string num = id.ToString().Substring(id.ToString().Length - 1, 1);

                int pos = 0;
                // Ids below 6 keep pos at 0, which selects background icon 0.
                if (id >= 6)
                {
                    switch (num)
                    {
                        case "1":
                        case "6":
                            pos = (id - 1) / 5;
                            break;
                        case "2":
                        case "7":
                            pos = (id - 2) / 5;
                            break;
                        case "3":
                        case "8":
                            pos = (id - 3) / 5;
                            break;
                    }
                }

                if (pos == 0)
                    GenericUtility.p2.SetBackgroundIcon(0);
                else
                {
                    // The stored type code decides the icon, not the grid text; a code other than
                    // "0" or "1" leaves the current icon unchanged.
                    string val = XMLManager.GetDiffSource(pos)[2];
                    if (val == "0")
                        GenericUtility.p2.SetBackgroundIcon(pos + 4);
                    else if (val == "1")
                        GenericUtility.p2.SetBackgroundIcon(pos);
                }
            }
        }
        #endregion
    }
}
