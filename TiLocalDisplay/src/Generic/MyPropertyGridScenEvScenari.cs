/*
 * Shows the settings of one module and of six scenarios in an editable property grid.
 * FullfillValues reads raw codes through XMLManager, turns them into localized text, and stores
 * them in per-field arrays of six slots. Public properties named with a scenario suffix (for
 * example NameScenario3) expose those slots. Populate binds grid rows to those properties by name
 * and gives each row an id that encodes its scenario and field. The event overrides decode that
 * id, write the user's choice back through XMLManager, and call DoCrossCheck to flag invalid
 * values in red and record whether the grid is valid. _scenarioNumber is the count of enabled
 * scenarios, shared by Populate, OnPropertyEnabled and DoCrossCheck.
 */
using calravia.common.Grids;
using VisualHint.SmartPropertyGrid;
using System.Windows.Forms;
using System;
using System.Drawing;

namespace calravia.TiLocalDisplay.Generic
{
	/// <summary>
	/// Summary description for MyPropertyGridScenEvScenari.
	/// </summary>
	internal class MyPropertyGridScenEvScenari : MyPropertyGrid  
	{
		/// <summary>
		/// Localized text of the module's global environment code, shown through the Amb property.
		/// </summary>
		private string _amb;
		/// <summary>
		/// Localized text of the module's global light point code, shown through the PL property.
		/// </summary>
		private string _pl;
		/// <summary>
		/// Number of scenario categories currently counted as enabled, kept between 0 and 6.
		/// DoCrossCheck only validates scenarios 1 to this value, and the count is written back
		/// with SetScenSnum.
		/// </summary>
		private int    _scenarioNumber;
		/// <summary>
		/// Count read in Populate through GetScenSnum; scenario categories 1 to this value start
		/// enabled.
		/// </summary>
		private int    _scenarioNumberIni;
		/// <summary>
		/// Set in OnPropertyEnabled from the scenario category that owns the property being
		/// enabled, and used to decide whether the property may stay enabled.
		/// </summary>
		private bool   _isCurrentScenarioEnabled;

		/// <summary>
		/// Populate binds this property by the string "Amb", so renaming it breaks the grid row
		/// without a compile error.
		/// </summary>
		public string Amb
		{
			get{ return _amb;}
			set{ _amb = value;}
		}

		/// <summary>
		/// Bound by the string "PL" in Populate, so the name must stay as is.
		/// </summary>
		public string PL
		{
			get{ return _pl;}
			set{ _pl = value;}
		}

		//----------------
		//SCENARIO NUMBER
		//----------------
		private string[] _numScenario = new string[6];
		/// <summary>
		/// The index is 0-based (0 to 5), while the property names run from 1 to 6, so scenario n
		/// uses slot n-1. An index outside 0 to 5 throws IndexOutOfRangeException.
		/// </summary>
		public void SetNumScenario(int index, string val){ _numScenario[index] = val;}
	
		/// <summary>
		/// There is one property per scenario because Populate binds rows as "NumScenario"+i for i
		/// from 1 to 6, and property N reads slot N-1.
		/// </summary>
		public string NumScenario1
		{
			get{ return _numScenario[0];}
			set{ _numScenario[0] = value;}
		}
		public string NumScenario2
		{
			get{ return _numScenario[1];}
			set{ _numScenario[1] = value;}
		}
		public string NumScenario3
		{
			get{ return _numScenario[2];}
			set{ _numScenario[2] = value;}
		}
		public string NumScenario4
		{
			get{ return _numScenario[3];}
			set{ _numScenario[3] = value;}
		}
		public string NumScenario5
		{
			get{ return _numScenario[4];}
			set{ _numScenario[4] = value;}
		}
		public string NumScenario6
		{
			get{ return _numScenario[5];}
			set{ _numScenario[5] = value;}
		}
		//-----------------
		//SCENARIO NAME
		//-----------------
		private string[] _nameScenario = new string[6];
		/// <summary>
		/// Holds names as read; OnPropertyChanged writes a rejected name's previous value back into
		/// this array.
		/// </summary>
		public void SetNameScenario(int index, string val){ _nameScenario[index] = val;}

		public string NameScenario1
		{
			get{ return _nameScenario[0];}
			set{ _nameScenario[0] = value;}
		}
		public string NameScenario2
		{
			get{ return _nameScenario[1];}
			set{ _nameScenario[1] = value;}
		}
		public string NameScenario3
		{
			get{ return _nameScenario[2];}
			set{ _nameScenario[2] = value;}
		}
		public string NameScenario4
		{
			get{ return _nameScenario[3];}
			set{ _nameScenario[3] = value;}
		}
		public string NameScenario5
		{
			get{ return _nameScenario[4];}
			set{ _nameScenario[4] = value;}
		}
		public string NameScenario6
		{
			get{ return _nameScenario[5];}
			set{ _nameScenario[5] = value;}
		}
		//---------------
		//ACTIVATION TIME
		//---------------
		private DateTime[] _activTimeScenario = new DateTime[6];
		/// <summary>
		/// Filled with parsed times; a time that cannot be parsed is stored as midnight.
		/// </summary>
		public void SetActivTimeScenario(int index, DateTime val){ _activTimeScenario[index] = val;}

		/// <summary>
		/// Populate casts this row's Look to PropertyDateTimeLook to set the "HH.mm" format, so the
		/// cast depends on this attribute staying in place.
		/// </summary>
		[PropertyLook(typeof(PropertyDateTimeLook))]
		[PropertyFeel("datetime")]	
		public DateTime ActivTimeScenario1
		{
			get{ return _activTimeScenario[0];}
			set{ _activTimeScenario[0] = value;}
		}
		[PropertyLook(typeof(PropertyDateTimeLook))]
		[PropertyFeel("datetime")]	
		public DateTime ActivTimeScenario2
		{
			get{ return _activTimeScenario[1];}
			set{ _activTimeScenario[1] = value;}
		}
		[PropertyLook(typeof(PropertyDateTimeLook))]
		[PropertyFeel("datetime")]	
		public DateTime ActivTimeScenario3
		{
			get{ return _activTimeScenario[2];}
			set{ _activTimeScenario[2] = value;}
		}
		[PropertyLook(typeof(PropertyDateTimeLook))]
		[PropertyFeel("datetime")]	
		public DateTime ActivTimeScenario4
		{
			get{ return _activTimeScenario[3];}
			set{ _activTimeScenario[3] = value;}
		}
		[PropertyLook(typeof(PropertyDateTimeLook))]
		[PropertyFeel("datetime")]	
		public DateTime ActivTimeScenario5
		{
			get{ return _activTimeScenario[4];}
			set{ _activTimeScenario[4] = value;}
		}
		[PropertyLook(typeof(PropertyDateTimeLook))]
		[PropertyFeel("datetime")]	
		public DateTime ActivTimeScenario6
		{
			get{ return _activTimeScenario[5];}
			set{ _activTimeScenario[5] = value;}
		}
		//---------------
		//ENABLE SCENARIO
		//---------------
		private string[] _enableScenario = new string[6];
		/// <summary>
		/// Holds the localized "yes" or "no", or an empty string for an unknown code.
		/// </summary>
		public void SetEnableScenario(int index, string val){ _enableScenario[index] = val;}

		public string EnableScenario1
		{
			get{ return _enableScenario[0];}
			set{ _enableScenario[0] = value;}
		}
		public string EnableScenario2
		{
			get{ return _enableScenario[1];}
			set{ _enableScenario[1] = value;}
		}
		public string EnableScenario3
		{
			get{ return _enableScenario[2];}
			set{ _enableScenario[2] = value;}
		}
		public string EnableScenario4
		{
			get{ return _enableScenario[3];}
			set{ _enableScenario[3] = value;}
		}
		public string EnableScenario5
		{
			get{ return _enableScenario[4];}
			set{ _enableScenario[4] = value;}
		}
		public string EnableScenario6
		{
			get{ return _enableScenario[5];}
			set{ _enableScenario[5] = value;}
		}
		//-----------------
		//CONDITION SCENARIO
		//-----------------
		private string[] _conditionScenario = new string[6];
		/// <summary>
		/// Holds the localized "enabled", "disabled" or "np" text. Populate compares slot i-1 with
		/// the localized "enabled" to decide whether the condition row starts expanded.
		/// </summary>
		public void SetConditionScenario(int index, string val){ _conditionScenario[index] = val;}

		public string ConditionScenario1
		{
			get{ return _conditionScenario[0];}
			set{ _conditionScenario[0] = value;}
		}
		public string ConditionScenario2
		{
			get{ return _conditionScenario[1];}
			set{ _conditionScenario[1] = value;}
		}
		public string ConditionScenario3
		{
			get{ return _conditionScenario[2];}
			set{ _conditionScenario[2] = value;}
		}
		public string ConditionScenario4
		{
			get{ return _conditionScenario[3];}
			set{ _conditionScenario[3] = value;}
		}
		public string ConditionScenario5
		{
			get{ return _conditionScenario[4];}
			set{ _conditionScenario[4] = value;}
		}
		public string ConditionScenario6
		{
			get{ return _conditionScenario[5];}
			set{ _conditionScenario[5] = value;}
		}
		//-----------------
		//AMBIENT CONDITION
		//-----------------
		private string[] _aConditionScenario = new string[6];
		/// <summary>
		/// Localized environment text that a scenario's condition refers to.
		/// </summary>
		public void SetAConditionScenario(int index, string val){ _aConditionScenario[index] = val;}

		public string AConditionScenario1
		{
			get{ return _aConditionScenario[0];}
			set{ _aConditionScenario[0] = value;}
		}
		public string AConditionScenario2
		{
			get{ return _aConditionScenario[1];}
			set{ _aConditionScenario[1] = value;}
		}
		public string AConditionScenario3
		{
			get{ return _aConditionScenario[2];}
			set{ _aConditionScenario[2] = value;}
		}
		public string AConditionScenario4
		{
			get{ return _aConditionScenario[3];}
			set{ _aConditionScenario[3] = value;}
		}
		public string AConditionScenario5
		{
			get{ return _aConditionScenario[4];}
			set{ _aConditionScenario[4] = value;}
		}
		public string AConditionScenario6
		{
			get{ return _aConditionScenario[5];}
			set{ _aConditionScenario[5] = value;}
		}
		//---------------------
		//LIGHT POINT CONDITION
		//---------------------
		private string[] _plConditionScenario = new string[6];
		/// <summary>
		/// Localized light point text that a scenario's condition refers to.
		/// </summary>
		public void SetPLConditionScenario(int index, string val){ _plConditionScenario[index] = val;}

		public string PLConditionScenario1
		{
			get{ return _plConditionScenario[0];}
			set{ _plConditionScenario[0] = value;}
		}
		public string PLConditionScenario2
		{
			get{ return _plConditionScenario[1];}
			set{ _plConditionScenario[1] = value;}
		}
		public string PLConditionScenario3
		{
			get{ return _plConditionScenario[2];}
			set{ _plConditionScenario[2] = value;}
		}
		public string PLConditionScenario4
		{
			get{ return _plConditionScenario[3];}
			set{ _plConditionScenario[3] = value;}
		}
		public string PLConditionScenario5
		{
			get{ return _plConditionScenario[4];}
			set{ _plConditionScenario[4] = value;}
		}
		public string PLConditionScenario6
		{
			get{ return _plConditionScenario[5];}
			set{ _plConditionScenario[5] = value;}
		}
		//---------------
		//STATE CONDITION
		//---------------
		private string[] _stateConditionScenario = new string[6];
		/// <summary>
		/// Localized "on" or "off", or empty, for the state a scenario's condition expects.
		/// </summary>
		public void SetStateConditionScenario(int index, string val){ _stateConditionScenario[index] = val;}

		public string StateConditionScenario1
		{
			get{ return _stateConditionScenario[0];}
			set{ _stateConditionScenario[0] = value;}
		}
		public string StateConditionScenario2
		{
			get{ return _stateConditionScenario[1];}
			set{ _stateConditionScenario[1] = value;}
		}
		public string StateConditionScenario3
		{
			get{ return _stateConditionScenario[2];}
			set{ _stateConditionScenario[2] = value;}
		}
		public string StateConditionScenario4
		{
			get{ return _stateConditionScenario[3];}
			set{ _stateConditionScenario[3] = value;}
		}
		public string StateConditionScenario5
		{
			get{ return _stateConditionScenario[4];}
			set{ _stateConditionScenario[4] = value;}
		}
		public string StateConditionScenario6
		{
			get{ return _stateConditionScenario[5];}
			set{ _stateConditionScenario[5] = value;}
		}

		//*************************************************************************

		//***************
		//CONTRUCTOR
		//***************
		public MyPropertyGridScenEvScenari(ImageList imgList, ImageList imgList2):base(imgList, imgList2)
		{		
		}

		//***************
		//FULLFILL VALUES
		//***************
		public override void FullfillValues()
		{
			// Module settings are used by position: index 0 is the environment code and index 1 is
			// the light point code. Each code is turned into display text by looking it up in its
			// resource category.
			string[] settings = XMLManager.GetScenSModule();
			Amb = GenericUtility.RM.GetString("environment", settings[0]);
			PL = GenericUtility.RM.GetString("lightpoint", settings[1]);
			// An unknown code such as "?" is shown empty.
			string appoString="";
			// Slots are 0-based and scenarios are 1-based, so slot i is loaded from scenario i+1.
			for (int i=0; i<=5; i++)
			{
				// Scenario settings are used by position: 0 number, 1 name, 2 time, 3 enable code,
				// 4 condition code, 5 environment, 6 light point, 7 state code.
				settings = XMLManager.GetScenSScenario(i+1);
				SetNumScenario(i,settings[0]);
				SetNameScenario(i,settings[1]);
				try
				{
					// A time that cannot be parsed is replaced by midnight, both in the grid and
					// in storage, so the two stay the same.
					SetActivTimeScenario(i,CheckUtility.ParseTime(settings[2]));
				}
				catch
				{
					SetActivTimeScenario(i,DateTime.Parse("00:00"));
					XMLManager.SetScenSScenarioTime(i+1,"00:00");
				}

				//ENABLE
				switch (settings[3])
				{
					// Enable code "0" maps to "no" and "1" maps to "yes". Every branch assigns
					// appoString, so no text carries over from a previous scenario or switch.
					case "0":
						appoString = GenericUtility.RM.GetString("no");
						break;
					case "1":
						appoString = GenericUtility.RM.GetString("yes");
						break;
					default:
						appoString = string.Empty;
						break;
				}
				SetEnableScenario(i,appoString);
				//CONDITION
				switch(settings[4])
				{
					// Condition codes: "0" disabled, "1" enabled, "2" np. DoCrossCheck checks the
					// condition's children only for code "1".
					case "0":
						appoString = GenericUtility.RM.GetString("disabled");
						break;
					case "1":
						appoString = GenericUtility.RM.GetString("enabled");
						break;
					case "2":
						appoString = GenericUtility.RM.GetString("np");
						break;
					default:
						appoString = string.Empty;
						break;
				}
				SetConditionScenario(i,appoString);
				// Environment and light point codes go through the same resource categories as the
				// module-level settings.
				SetAConditionScenario(i,GenericUtility.RM.GetString("environment", settings[5]));
				SetPLConditionScenario(i,GenericUtility.RM.GetString("lightpoint", settings[6]));
				// State code "0" maps to "off" and "1" maps to "on".
				switch (settings[7])
				{
					case "0":
						appoString = GenericUtility.RM.GetString("off");
						break;
					case "1":
						appoString = GenericUtility.RM.GetString("on");
						break;
					default:
						appoString = string.Empty;
						break;
				}
				SetStateConditionScenario(i,appoString);
			}
		}
		
		//***************
		//POPULATE
		//***************
		public override void Populate()
		{
			// The event handlers treat ids 2 and 3 as Amb and PL. That only holds when _id is 0 on
			// entry: it is skipped to 1, the root gets 1, Amb gets 2, PL gets 3, and the second
			// root gets 4.
			_id++;
			_rootEnum = AppendRootCategory(_id++,GenericUtility.RM.GetString("scenariomod"));
			_rootEnum.Property.ImageIndex = 1;
			//ambAddr
			AppendProperty(_rootEnum,_id++,GenericUtility.RM.GetString("configuratora"),this,"Amb",GenericUtility.RM.GetString("configA"));
			//plAddr
			AppendProperty(_rootEnum,_id++,GenericUtility.RM.GetString("configuratorpl"),this,"PL",GenericUtility.RM.GetString("configPL"));
			// The second root holds the six scenario subcategories. Their ids are reset per
			// scenario below, so they do not depend on how many ids came before.
			_rootEnum = AppendRootCategory(_id++,GenericUtility.RM.GetString("scenarioconf"));
			_rootEnum.Property.ImageIndex = 2;
			//SCENARIO NUMBER
			_scenarioNumberIni = XMLManager.GetScenSnum();
			//for all the scenario
			for (int i=1; i<=6; i++)
			{
				//CREATE SCENARIO PROPERTY
				_id = i*10+1;
				// _id was reset to i*10+1, so the ids follow a fixed pattern. For scenario 2:
				// category 21, enabling 22, number 23, name 24, time 25, condition 26, environment
				// 27, light point 28, state 29.
				PropertyEnumerator penSenCat = AppendSubCategory(_rootEnum,_id++,GenericUtility.RM.GetString("scenario",i));
				// OnPropertyEnabled takes the last character of this tag as the scenario number,
				// which works because i never goes above 6.
				penSenCat.Property.Tag = "ScenarioCat"+i;
				penSenCat.Property.ImageIndex = 3;
				// Every category starts disabled; only the first _scenarioNumberIni are enabled
				// again near the end of the loop.
				SetManuallyDisabled(penSenCat, true);
				EnableProperty(penSenCat,false);
				//ENABLING
				PropertyEnumerator penEnab = AppendProperty(penSenCat,_id++,GenericUtility.RM.GetString("enabling"),this,"EnableScenario"+i,"");
				// The same 16-pixel image setup is applied to each list row that uses _imgList2,
				// and only when that list exists.
				penEnab.Property.Value.ImageSize = new Size(16, 16);
				if(this._imgList2!=null)
					penEnab.Property.Value.ImageList = this._imgList2;
				//NUMBER
				AppendProperty(penSenCat,_id++,GenericUtility.RM.GetString("scenarionum"),this,"NumScenario"+i,"");
				//NAME
				PropertyEnumerator penNam = AppendProperty(penSenCat,_id++,GenericUtility.RM.GetString("scenarioname"),this,"NameScenario"+i,GenericUtility.RM.GetString("descS"));
				// The name row gets a free-text editor. Length is checked only when the value
				// changes.
				penNam.Property.Feel = GetRegisteredFeel("edit");
				//TIME
				PropertyEnumerator penTim = AppendProperty(penSenCat,_id++,GenericUtility.RM.GetString("activationtime"),this,"ActivTimeScenario"+i,GenericUtility.RM.GetString("hourAttS"));
				((PropertyDateTimeLook)penTim.Property.Value.Look).CustomFormat = "HH.mm";
				// Environment, light point and state rows are added under the condition row, not
				// under the category. OnPropertyChanged walks exactly these three children, and
				// OnPropertyEnabled treats them as the depth-3 rows.
				PropertyEnumerator penCond = AppendProperty(penSenCat,_id++,GenericUtility.RM.GetString("condition"),this,"ConditionScenario"+i,GenericUtility.RM.GetString("enCondDisp"));
				penCond.Property.Value.ImageSize = new Size(16, 16);
				if(this._imgList2!=null)
					penCond.Property.Value.ImageList = this._imgList2;
				// The condition row starts collapsed unless its text equals the localized
				// "enabled", which matches condition code "1".
				if(_conditionScenario[i-1]!=GenericUtility.RM.GetString("enabled"))
					ExpandProperty(penCond,false);
				//AMBIENT
				AppendProperty(penCond,_id++,GenericUtility.RM.GetString("configuratora"),this,"AConditionScenario"+i,GenericUtility.RM.GetString("configAcond"));
				//PUNTOLUCE
				AppendProperty(penCond,_id++,GenericUtility.RM.GetString("configuratorpl"),this,"PLConditionScenario"+i,GenericUtility.RM.GetString("configPLcond"));
				//STATUS
				PropertyEnumerator penSta = AppendProperty(penCond,_id++,GenericUtility.RM.GetString("state"),this,"StateConditionScenario"+i,GenericUtility.RM.GetString("stateCond"));
				penSta.Property.Value.ImageSize = new Size(16, 16);
				if(this._imgList2!=null)
					penSta.Property.Value.ImageList = this._imgList2;
				// Scenarios 1 to the stored count are enabled. For example, a count of 3 leaves
				// scenarios 4 to 6 disabled.
				if (i<=_scenarioNumberIni)
				{
					EnableProperty(penSenCat,true);
					// This count is overwritten right after the loop, so the increments here do
					// not change the final value.
					_scenarioNumber ++;
				}
			}
			//RE-INITIALIZE THE CURRENT NUMBER OF ACTIVE SCENARIO
			_scenarioNumber = _scenarioNumberIni;
			// The count is written back as text once the grid is built.
			XMLManager.SetScenSnum(_scenarioNumber.ToString());
			
		}

		//***********************
		//DISPLAY NEEDED
		//***********************
		protected override void OnDisplayedValuesNeeded(DisplayedValuesNeededEventArgs e)
		{
			// The property id is read only after the base handler has run.
			base.OnDisplayedValuesNeeded (e);
			int id = e.PropertyEnum.Property.Id;
			// Property ids encode position: scenario i (1..6) owns ids i*10+1 to i*10+9, and the
			// last digit picks the field (2 enable, 3 number, 4 name, 5 time, 6 condition, 7 room,
			// 8 light point, 9 state). For id 47, field is 7, the room condition of scenario 4.
			int field = int.Parse(id.ToString().Substring(id.ToString().Length-1, 1));
			// Ids 2 and 3 are matched before the last digit is used. Otherwise Amb would fall into
			// field 2 (yes/no) and PL into field 3 (1 to 16).
			switch (id)
			{
				case 2:
					// The ten entries are codes 0 to 9, so the list index equals the code.
					// OnPropertyChanged stores SelectedIndex without adding 1.
					e.DisplayedValues = new object[] {
														 GenericUtility.RM.GetString("environment", "0"),
														 GenericUtility.RM.GetString("environment", "1"),
														 GenericUtility.RM.GetString("environment", "2"),
														 GenericUtility.RM.GetString("environment", "3"),
														 GenericUtility.RM.GetString("environment", "4"),
														 GenericUtility.RM.GetString("environment", "5"),
														 GenericUtility.RM.GetString("environment", "6"),
														 GenericUtility.RM.GetString("environment", "7"),
														 GenericUtility.RM.GetString("environment", "8"),
														 GenericUtility.RM.GetString("environment", "9")
													 };
					break;
				case 3:
					// Codes 1 to 9, so list index 0 is code 1; OnPropertyChanged adds 1.
					e.DisplayedValues = new object[] {
														 GenericUtility.RM.GetString("lightpoint", "1"),
														 GenericUtility.RM.GetString("lightpoint", "2"),
														 GenericUtility.RM.GetString("lightpoint", "3"),
														 GenericUtility.RM.GetString("lightpoint", "4"),
														 GenericUtility.RM.GetString("lightpoint", "5"),
														 GenericUtility.RM.GetString("lightpoint", "6"),
														 GenericUtility.RM.GetString("lightpoint", "7"),
														 GenericUtility.RM.GetString("lightpoint", "8"),
														 GenericUtility.RM.GetString("lightpoint", "9")
													 };
					break;
				default:
					// Category ids end in 1 and match no case, so they get no list; id 4, the
					// second root, ends in 4 and gets none either.
					switch (field)
					{
						// Sixteen entries, "1" to "16"; DoCrossCheck accepts the same range.
						case 3:
							string[] appo = new string[16];
							for (int i=0; i<=15; i++)
								appo[i] = (i+1).ToString();
							e.DisplayedValues = appo;
							break;
						// "yes" comes first, so index 0 means enabled in OnPropertyChanged.
						case 2:
							e.DisplayedValues = new object[] {
																 GenericUtility.RM.GetString("yes"),
																 GenericUtility.RM.GetString("no")
															 };
							break;
						// Name and time use their own editors and need no list of choices.
						case 4:
						case 5:
							break;
						// This order does not match the stored codes. OnPropertyChanged maps index
						// 0 to 1, index 1 to 0, and any other index to 2, so reordering these
						// entries breaks that mapping.
						case 6:
							e.DisplayedValues = new object[] {
																 GenericUtility.RM.GetString("enabled"),
																 GenericUtility.RM.GetString("disabled"),
																 GenericUtility.RM.GetString("np")
															 };
							break;
						// Unlike the global environment list, this one starts at code 1, which is
						// why OnPropertyChanged adds 1.
						case 7:
							e.DisplayedValues = new object[] {
																 GenericUtility.RM.GetString("environment", "1"),
																 GenericUtility.RM.GetString("environment", "2"),
																 GenericUtility.RM.GetString("environment", "3"),
																 GenericUtility.RM.GetString("environment", "4"),
																 GenericUtility.RM.GetString("environment", "5"),
																 GenericUtility.RM.GetString("environment", "6"),
																 GenericUtility.RM.GetString("environment", "7"),
																 GenericUtility.RM.GetString("environment", "8"),
																 GenericUtility.RM.GetString("environment", "9")
															 };
							break;
						case 8:
							e.DisplayedValues = new object[] {
																 GenericUtility.RM.GetString("lightpoint", "1"),
																 GenericUtility.RM.GetString("lightpoint", "2"),
																 GenericUtility.RM.GetString("lightpoint", "3"),
																 GenericUtility.RM.GetString("lightpoint", "4"),
																 GenericUtility.RM.GetString("lightpoint", "5"),
																 GenericUtility.RM.GetString("lightpoint", "6"),
																 GenericUtility.RM.GetString("lightpoint", "7"),
																 GenericUtility.RM.GetString("lightpoint", "8"),
																 GenericUtility.RM.GetString("lightpoint", "9")
															 };
							break;
						// "on" comes first, so index 0 is stored as true in OnPropertyChanged.
						case 9:
							e.DisplayedValues = new object[] {
																 GenericUtility.RM.GetString("on"),
																 GenericUtility.RM.GetString("off")
															 };
							break;
					}
					break;
			}
		}

		//***********************
		//PROPERTY CHANGED
		//***********************
		protected override void OnPropertyChanged(VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
		{
			base.OnPropertyChanged (e);
			// Read after the base handler runs; it is the value put back into the name slot when a
			// new name is rejected.
			string prevTempValue = _tempValue;
			string str = e.PropertyEnum.Property.Value.DisplayString;
			int id = e.PropertyEnum.Property.Id;
			int field = int.Parse(id.ToString().Substring(id.ToString().Length-1, 1));
			// This gives the 1-based scenario number. For id 47: (47-7)/10 = 4. For ids 2 and 3 it
			// gives 0, but those cases do not use it.
			int scenIndex = (id-field)/10;
			switch (id)
			{
					//AMBIENT GLOBAL
				case 2:
					// The list index is stored directly because the global environment list starts
					// at code 0.
					XMLManager.SetScenSModuleA(((PropInPlaceList)this.InPlaceControl).SelectedIndex);
					break;
					//LIGHTPOINT GLOBAL
				case 3:
					// The light point list starts at code 1, hence the +1.
					XMLManager.SetScenSModulePL(((PropInPlaceList)this.InPlaceControl).SelectedIndex+1);
					break;
				default:
					switch (field)
					{
							//SCENARIO NUMBER
						case 3:
							// Scenario numbers are offered as "1".."16" and stored as shown, so
							// list index 0 is stored as 1.
							XMLManager.SetScenSScenarioNum(scenIndex,((PropInPlaceList)this.InPlaceControl).SelectedIndex+1);
							break;
							//SCENARIO NAME
						case 4:
							// A name is stored only if CheckUtility.IsStrLenghtOK accepts it with
							// bounds 1 and 8. Otherwise an error is shown, nothing is written, and
							// the slot for this scenario gets back its earlier value.
							if(CheckUtility.IsStrLenghtOK(1,8,str))
							{
								XMLManager.SetScenSScenarioName(scenIndex,str);
							}
							else
							{
								MessageBox.Show (GenericUtility.RM.GetString("mistakenstring"),GenericUtility.RM.GetString("error"),MessageBoxButtons.OK, MessageBoxIcon.Error);
								_nameScenario[scenIndex-1]=prevTempValue;
							}
							break;
							//SCENARIO ACTIVATION TIME
						case 5:
							// The time is stored as its displayed text, while list rows store
							// indices.
							XMLManager.SetScenSScenarioTime(scenIndex,str);
							break;
							//SCENARIO ENABLING
						case 2:
							// Index 1 ("no") stores false and index 0 ("yes") stores true; any
							// other index writes nothing.
							if (((PropInPlaceList)this.InPlaceControl).SelectedIndex==1)
								XMLManager.SetScenSScenarioEnabled(scenIndex,false);
							else if (((PropInPlaceList)this.InPlaceControl).SelectedIndex==0)
								XMLManager.SetScenSScenarioEnabled(scenIndex,true);
							break;
							//SCENARIO CONDITION
						case 6:
							// The enumerator starts at the condition's first child. Each loop pass
							// enables or disables one child, then moves on, for three children:
							// environment, light point and state.
							PropertyEnumerator children = e.PropertyEnum.Children;
							if (((PropInPlaceList)this.InPlaceControl).SelectedIndex==0)
							{
								//enabled
								XMLManager.SetScenSScenarioCondition(scenIndex,1);
								ExpandProperty(e.PropertyEnum,true);
								for (int i=0; i<3; i++)
								{
									EnableProperty(children, true);		
									children.MoveNext();
								}
							}
								//disabled
							else if (((PropInPlaceList)this.InPlaceControl).SelectedIndex==1)
							{
								XMLManager.SetScenSScenarioCondition(scenIndex,0);
								ExpandProperty(e.PropertyEnum,false);
								for (int i=0; i<3; i++)
								{
									EnableProperty(children, false);		
									children.MoveNext();
								}
							}
							else
							{
								// Any index other than 0 or 1, which is "np" in the list, stores
								// code 2 and collapses and disables the children, the same as
								// disabled.
								XMLManager.SetScenSScenarioCondition(scenIndex,2);
								ExpandProperty(e.PropertyEnum,false);
								for (int i=0; i<3;i++)
								{
									EnableProperty(children, false);		
									children.MoveNext();
								}
							}
							break;
							//SCENARIO AMBIENT CONDITION
						case 7:
							// The scenario environment list starts at code 1, hence the +1.
							XMLManager.SetScenSScenarioConditionA(scenIndex,((PropInPlaceList)this.InPlaceControl).SelectedIndex+1);
							break;
							//SCENARIO LIGHTPOINT CONDITION
						case 8:
							XMLManager.SetScenSScenarioConditionPL(scenIndex,((PropInPlaceList)this.InPlaceControl).SelectedIndex+1);
							break;
							//SCENARIO STATE CONDITION
						case 9:	
							// Index 1 ("off") stores false and index 0 ("on") stores true; any
							// other index writes nothing.
							if (((PropInPlaceList)this.InPlaceControl).SelectedIndex==1)
								XMLManager.SetScenSScenarioConditionStatus(scenIndex,false);
							else if (((PropInPlaceList)this.InPlaceControl).SelectedIndex==0)
								XMLManager.SetScenSScenarioConditionStatus(scenIndex,true);
							break;
					}
					break;
			}
			//CHECK IF THE TEXT IS NOT COLORED
			e.PropertyEnum.Property.Value.BackColor = Color.WhiteSmoke;
			// The edited value's background was reset just above, and the comments color is reset
			// here, before DoCrossCheck. A field that became valid loses its red, while one still
			// invalid is painted red again.
			CommentsBackColor = Color.Wheat;
			//VALIDITY
			DoCrossCheck();
			//VALIDITY SET IN THE STATUSBAR
			if (_gridValidity)
				GenericUtility.CurrentProject.ProjectValidity = ProjectValidity.valid;
			else
				GenericUtility.CurrentProject.ProjectValidity = ProjectValidity.noValid;
			// Every change marks the project as not saved, whatever the outcome of validation, and
			// then refreshes both icons.
			GenericUtility.CurrentProject.projectState = ProjectState.noSaved;
			GenericUtility.p2.ValidityIcon();
			GenericUtility.p2.SaveIcon();
			Refresh();
		}
		
		//***********************
		//ENABLING
		//***********************
		protected override void OnPropertyEnabled(PropertyEnabledEventArgs e)
		{
			base.OnPropertyEnabled (e);
			int scenNum;
			// The enabled state the property has just been given.
			bool   status = e.PropertyEnum.Property.Enabled;
			string tag;
			// Rows without a tag get a placeholder that cannot match "ScenarioCat".
			if(e.PropertyEnum.Property.Tag!=null)
				tag = e.PropertyEnum.Property.Tag.ToString();
			else
				tag = "NoScenarioCat";
			int id = e.PropertyEnum.Property.Id;
			int field = int.Parse(id.ToString().Substring(id.ToString().Length-1, 1));
			int firstPropIndex = id-field+1;
			// id - field + 1 points at the scenario category. For id 47 that is 41; for Amb (id 2)
			// it is 1, the first root. The result decides whether child rows may stay enabled.
			_isCurrentScenarioEnabled = FindProperty(firstPropIndex).Property.Enabled;
			//enabling of the string subCategory
			if (tag.Substring(0, tag.Length-1).Trim()=="ScenarioCat")
			{
				//getting the scenario number
				scenNum = int.Parse(tag.Substring(tag.Length-1).Trim());
				// Enabled scenarios are kept contiguous from 1. With a count of 2, enabling
				// scenario 4 (4 > 3) is undone. With a count of 3, disabling scenario 2 (2 < 3) is
				// undone. Only the next scenario, or the last enabled one, can change state.
				if ((scenNum > _scenarioNumber+1 && status==true))
				{
					_scenarioNumber++;
					if (status==true) EnableProperty(e.PropertyEnum,false);
				}
				else if (scenNum < _scenarioNumber && status==false)
				{
					_scenarioNumber--;
					if (status==false) EnableProperty(e.PropertyEnum,true);
				}
				else if (status==true)
				{
					//icon
					e.PropertyEnum.Property.ForeColor = Color.Black;
					ExpandProperty(e.PropertyEnum,true);
					// Enabling the next scenario grays nothing, expands the category, raises the
					// count (at most 6), stores it, and runs validation.
					if (_scenarioNumber < 6)
						_scenarioNumber++;
					XMLManager.SetScenSnum(_scenarioNumber.ToString());
					DoCrossCheck();
				}
				else
				{
					//icon
					e.PropertyEnum.Property.ForeColor = Color.LightGray;
					ExpandProperty(e.PropertyEnum,false);
					// Disabling the last enabled scenario grays and collapses it, and lowers the
					// count, never below 0.
					if (_scenarioNumber > 0)
						_scenarioNumber--;
					XMLManager.SetScenSnum(_scenarioNumber.ToString());
				}
			}
			else if (_isCurrentScenarioEnabled)
			{
				//choose only the propereties after "Condizione"
				if (e.PropertyEnum.Depth==3)
				{
					// The code treats depth 3 as the three rows under a condition. They stay
					// disabled unless the parent condition shows "enabled", and are turned back on
					// when it does.
					if (e.PropertyEnum.Parent.Property.Value.DisplayString!=GenericUtility.RM.GetString("enabled"))
					{
						if (status==true)
							EnableProperty(e.PropertyEnum,false);
					}
					else if (status==false)
						EnableProperty(e.PropertyEnum,true);
				}
				else if (status==false)
					EnableProperty(e.PropertyEnum,true);
			}
			else if (status==true)
				EnableProperty(e.PropertyEnum,false);
		}

		//***************************
		//CHECK THE PROPERTY VALIDITY IN THE GRID
		//***************************
		public override bool DoCrossCheck()
		{
			string[] settings;
			bool valid=true;
			settings = XMLManager.GetScenSModule();
			// The global environment must be 0 to 9 and the global light point 1 to 9, the same
			// ranges as the lists in OnDisplayedValuesNeeded. Ids 2 and 3 are the Amb and PL rows.
			if(!CheckUtility.IsInRange(0,9,settings[0]))
			{
				FindProperty(2).Property.Value.BackColor = Color.Red;
				valid = false;
			}
			if(!CheckUtility.IsInRange(1,9,settings[1]))
			{
				FindProperty(3).Property.Value.BackColor = Color.Red;
				valid = false;
			}
			//ALL THE SCENARIO
			for (int i=1; i<=_scenarioNumber; i++)
			{
				// Only scenarios 1 to _scenarioNumber are checked, so a disabled scenario never
				// makes the grid invalid.
				settings = XMLManager.GetScenSScenario(i);
				// Each failed check paints the value red through the fixed id i*10+field. For
				// example, a bad name in scenario 3 marks row 34.
				if(!CheckUtility.IsInRange(1,16,settings[0]))
				{
					FindProperty(i*10+3).Property.Value.BackColor = Color.Red;
					valid = false;
				}
				if(!CheckUtility.IsStrLenghtOK(1,8,settings[1]))
				{
					FindProperty(i*10+4).Property.Value.BackColor = Color.Red;
					valid = false;
				}
				// "?" marks an unknown code, which FullfillValues shows as empty text.
				if(settings[3]=="?")
				{
					FindProperty(i*10+2).Property.Value.BackColor = Color.Red;
					valid = false;
				}
				if(settings[4]=="?")
				{
					FindProperty(i*10+6).Property.Value.BackColor = Color.Red;
					valid = false;
				}
				// Environment, light point and state matter only when the condition code is "1"
				// (enabled).
				if(settings[4]=="1")
				{
					if(!CheckUtility.IsInRange(1,9,settings[5]))
					{
						FindProperty(i*10+7).Property.Value.BackColor = Color.Red;
						valid = false;
					}
					if(!CheckUtility.IsInRange(1,9,settings[6]))
					{
						FindProperty(i*10+8).Property.Value.BackColor = Color.Red;
						valid = false;
					}
					if(settings[7]=="?")
					{
						FindProperty(i*10+9).Property.Value.BackColor = Color.Red;	
						valid=false;
					}
				}
			}
			// This method only paints red and never clears it; the only reset is in
			// OnPropertyChanged, for the edited row. The comments area turns red when the selected
			// row's value is red.
			if (SelectedPropertyEnumerator.Property.Value!=null)
				if (SelectedPropertyEnumerator.Property.Value.BackColor == Color.Red)
				CommentsBackColor=Color.Red;
			// Stored for OnPropertyChanged, which turns it into the project's validity.
			_gridValidity = valid;
			return valid;
		}

		//REQUIRED FOR OVERRIDE!
		public override ReturnValue AddElement()
		{
			// The grid always has six scenarios, so adding, deleting and moving report undone
			// without changing anything.
			return ReturnValue.undone;
		}
		public override ReturnValue DelElement()
		{
			return ReturnValue.undone;
		}
        /// <summary>
        /// Moving is not supported for the fixed set of scenarios either.
        /// </summary>
        public override ReturnValue MoveElement(XMLManager.MoveWay moveWay)
        {
            return ReturnValue.undone;
        }
	}
}
