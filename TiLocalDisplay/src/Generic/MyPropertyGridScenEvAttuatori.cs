/*
 * Shows and edits the six actuator slots of a scenario event in a SmartPropertyGrid, with one
 * six-element array per field behind numbered properties that the grid binds by name.
 * FullfillValues reads each slot from XMLManager and turns its stored codes into localized
 * strings. Populate then builds one category per slot and enables as many slots as the stored
 * actuator count, reading _conditionActuator, so FullfillValues should run before it.
 * OnPropertyChanged decodes a property id into slot and field, writes the chosen list index or
 * text back to XMLManager, reruns DoCrossCheck and updates project validity and save state.
 * OnPropertyEnabled refuses out-of-order enabling and disabling of slots and keeps _actuatorNumber
 * and the stored count in step.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using VisualHint.SmartPropertyGrid;

namespace calravia.TiLocalDisplay.Generic
{
	/// <summary>
	/// Every field array below has six entries, index 0 to 5 for actuator slots 1 to 6, matching
	/// the six categories Populate builds and the six numbered properties per field.
	/// </summary>
	internal class MyPropertyGridScenEvAttuatori : MyPropertyGrid
	{
		//actuators array
		string[] _aActuator = new string[6];
		string[] _plActuator = new string[6];
		string[] _nameActuator = new string[6];
		DateTime[] _activTimeActuator = new DateTime[6];
		string[] _lengthActuator = new string[6];
		string[] _enableActuator = new string[6];
		string[] _conditionActuator = new string[6];
		string[] _aConditionActuator = new string[6];
		string[] _plConditionActuator = new string[6];
		string[] _stateConditionActuator = new string[6];
		//Actuators Number at PropertyGrid start time (scenario event)
		int _actuatorNumber, _actuatorNumberIni;
		/// <summary>
		/// Whether the category that owns the property being handled in OnPropertyEnabled is
		/// enabled; child properties follow it.
		/// </summary>
		bool _isCurrentActuatorEnabled;

		//A Actuator methods
		public void SetAActuator(int index, string val)
		{
			// The index is zero-based while the AActuatorN properties count from 1, so slot 1 is
			// index 0; an index outside 0 to 5 throws IndexOutOfRangeException.
			_aActuator[index] = val;
		}
		#region A Actuator member

		/// <summary>
		/// Populate binds this property by the string "AActuator" + i, so renaming any numbered
		/// property here breaks its grid row.
		/// </summary>
		public string AActuator1
		{
			get
			{
				return _aActuator[0];
			}
			set
			{
				_aActuator[0] = value;
			}
		}

		public string AActuator2
		{
			get
			{
				return _aActuator[1];
			}
			set
			{
				_aActuator[1] = value;
			}
		}

		public string AActuator3
		{
			get
			{
				return _aActuator[2];
			}
			set
			{
				_aActuator[2] = value;
			}
		}

		public string AActuator4
		{
			get
			{
				return _aActuator[3];
			}
			set
			{
				_aActuator[3] = value;
			}
		}

		public string AActuator5
		{
			get
			{
				return _aActuator[4];
			}
			set
			{
				_aActuator[4] = value;
			}
		}

		public string AActuator6
		{
			get
			{
				return _aActuator[5];
			}
			set
			{
				_aActuator[5] = value;
			}
		}
		#endregion

		//PL Actuator methods
		public void SetPLActuator(int index, string val)
		{
			// Holds the localized lightpoint label for the slot, not the numeric code stored in
			// XMLManager.
			_plActuator[index] = val;
		}
		#region PL Actuator member
		public string PLActuator1
		{
			get
			{
				return _plActuator[0];
			}
			set
			{
				_plActuator[0] = value;
			}
		}

		public string PLActuator2
		{
			get
			{
				return _plActuator[1];
			}
			set
			{
				_plActuator[1] = value;
			}
		}

		public string PLActuator3
		{
			get
			{
				return _plActuator[2];
			}
			set
			{
				_plActuator[2] = value;
			}
		}

		public string PLActuator4
		{
			get
			{
				return _plActuator[3];
			}
			set
			{
				_plActuator[3] = value;
			}
		}

		public string PLActuator5
		{
			get
			{
				return _plActuator[4];
			}
			set
			{
				_plActuator[4] = value;
			}
		}

		public string PLActuator6
		{
			get
			{
				return _plActuator[5];
			}
			set
			{
				_plActuator[5] = value;
			}
		}
		#endregion

		//NameActuator methods
		public void SetNameActuator(int index, string val)
		{
			// Holds the text as it comes from XMLManager; OnPropertyChanged also writes a rejected
			// name's old value back here.
			_nameActuator[index] = val;
		}
		#region NameActuator member

		public string NameActuator1
		{
			get
			{
				return _nameActuator[0];
			}
			set
			{
				_nameActuator[0] = value;
			}
		}

		public string NameActuator2
		{
			get
			{
				return _nameActuator[1];
			}
			set
			{
				_nameActuator[1] = value;
			}
		}

		public string NameActuator3
		{
			get
			{
				return _nameActuator[2];
			}
			set
			{
				_nameActuator[2] = value;
			}
		}

		public string NameActuator4
		{
			get
			{
				return _nameActuator[3];
			}
			set
			{
				_nameActuator[3] = value;
			}
		}

		public string NameActuator5
		{
			get
			{
				return _nameActuator[4];
			}
			set
			{
				_nameActuator[4] = value;
			}
		}

		public string NameActuator6
		{
			get
			{
				return _nameActuator[5];
			}
			set
			{
				_nameActuator[5] = value;
			}
		}

		#endregion

		//ActivTimeActuator methods
		public void SetActivTimeActuator(int index, DateTime val)
		{
			// Holds the parsed activation time; FullfillValues stores midnight here when the
			// stored text does not parse.
			_activTimeActuator[index] = val;
		}
		#region ActivTimeActuator member

		/// <summary>
		/// The date-time look is needed because Populate casts this property's Look to
		/// PropertyDateTimeLook to set its format.
		/// </summary>
		[PropertyLook(typeof(PropertyDateTimeLook)), PropertyFeel("datetime")]
		public DateTime ActivTimeActuator1
		{
			get
			{
				return _activTimeActuator[0];
			}
			set
			{
				_activTimeActuator[0] = value;
			}
		}

		[PropertyLook(typeof(PropertyDateTimeLook)), PropertyFeel("datetime")]
		public DateTime ActivTimeActuator2
		{
			get
			{
				return _activTimeActuator[1];
			}
			set
			{
				_activTimeActuator[1] = value;
			}
		}

		[PropertyLook(typeof(PropertyDateTimeLook)), PropertyFeel("datetime")]
		public DateTime ActivTimeActuator3
		{
			get
			{
				return _activTimeActuator[2];
			}
			set
			{
				_activTimeActuator[2] = value;
			}
		}

		[PropertyLook(typeof(PropertyDateTimeLook)), PropertyFeel("datetime")]
		public DateTime ActivTimeActuator4
		{
			get
			{
				return _activTimeActuator[3];
			}
			set
			{
				_activTimeActuator[3] = value;
			}
		}

		[PropertyLook(typeof(PropertyDateTimeLook)), PropertyFeel("datetime")]
		public DateTime ActivTimeActuator5
		{
			get
			{
				return _activTimeActuator[4];
			}
			set
			{
				_activTimeActuator[4] = value;
			}
		}

		[PropertyLook(typeof(PropertyDateTimeLook)), PropertyFeel("datetime")]
		public DateTime ActivTimeActuator6
		{
			get
			{
				return _activTimeActuator[5];
			}
			set
			{
				_activTimeActuator[5] = value;
			}
		}
		#endregion

		//LengthActuator methods
		public void SetLengthActuator(int index, string val)
		{
			// Holds the display text built from the length code, such as the code plus the minutes
			// string, or empty for an unknown code.
			_lengthActuator[index] = val;
		}
		#region LengthActuator member

		public string LengthActuator1
		{
			get
			{
				return _lengthActuator[0];
			}
			set
			{
				_lengthActuator[0] = value;
			}
		}

		public string LengthActuator2
		{
			get
			{
				return _lengthActuator[1];
			}
			set
			{
				_lengthActuator[1] = value;
			}
		}

		public string LengthActuator3
		{
			get
			{
				return _lengthActuator[2];
			}
			set
			{
				_lengthActuator[2] = value;
			}
		}

		public string LengthActuator4
		{
			get
			{
				return _lengthActuator[3];
			}
			set
			{
				_lengthActuator[3] = value;
			}
		}

		public string LengthActuator5
		{
			get
			{
				return _lengthActuator[4];
			}
			set
			{
				_lengthActuator[4] = value;
			}
		}

		public string LengthActuator6
		{
			get
			{
				return _lengthActuator[5];
			}
			set
			{
				_lengthActuator[5] = value;
			}
		}
		#endregion

		//EnableActuator methods
		public void SetEnableActuator(int index, string val)
		{
			// Holds the localized yes or no label, or empty when the stored code is neither "0"
			// nor "1".
			_enableActuator[index] = val;
		}
		#region EnableActuator member

		public string EnableActuator1
		{
			get
			{
				return _enableActuator[0];
			}
			set
			{
				_enableActuator[0] = value;
			}
		}

		public string EnableActuator2
		{
			get
			{
				return _enableActuator[1];
			}
			set
			{
				_enableActuator[1] = value;
			}
		}

		public string EnableActuator3
		{
			get
			{
				return _enableActuator[2];
			}
			set
			{
				_enableActuator[2] = value;
			}
		}

		public string EnableActuator4
		{
			get
			{
				return _enableActuator[3];
			}
			set
			{
				_enableActuator[3] = value;
			}
		}

		public string EnableActuator5
		{
			get
			{
				return _enableActuator[4];
			}
			set
			{
				_enableActuator[4] = value;
			}
		}

		public string EnableActuator6
		{
			get
			{
				return _enableActuator[5];
			}
			set
			{
				_enableActuator[5] = value;
			}
		}
		#endregion

		//ConditionActuator methods
		public void SetConditionActuator(int index, string val)
		{
			// Holds the localized enabled, disabled or np label; Populate compares it with the
			// localized "enabled" to decide whether to expand the condition.
			_conditionActuator[index] = val;
		}
		#region ConditionActuator member

		public string ConditionActuator1
		{
			get
			{
				return _conditionActuator[0];
			}
			set
			{
				_conditionActuator[0] = value;
			}
		}

		public string ConditionActuator2
		{
			get
			{
				return _conditionActuator[1];
			}
			set
			{
				_conditionActuator[1] = value;
			}
		}

		public string ConditionActuator3
		{
			get
			{
				return _conditionActuator[2];
			}
			set
			{
				_conditionActuator[2] = value;
			}
		}

		public string ConditionActuator4
		{
			get
			{
				return _conditionActuator[3];
			}
			set
			{
				_conditionActuator[3] = value;
			}
		}

		public string ConditionActuator5
		{
			get
			{
				return _conditionActuator[4];
			}
			set
			{
				_conditionActuator[4] = value;
			}
		}

		public string ConditionActuator6
		{
			get
			{
				return _conditionActuator[5];
			}
			set
			{
				_conditionActuator[5] = value;
			}
		}
		#endregion

		//AConditionActuator methods
		public void SetAConditionActuator(int index, string val)
		{
			// Holds the localized environment label of the condition, built from the stored code
			// in FullfillValues.
			_aConditionActuator[index] = val;
		}
		#region AConditionActuator member

		public string AConditionActuator1
		{
			get
			{
				return _aConditionActuator[0];
			}
			set
			{
				_aConditionActuator[0] = value;
			}
		}

		public string AConditionActuator2
		{
			get
			{
				return _aConditionActuator[1];
			}
			set
			{
				_aConditionActuator[1] = value;
			}
		}

		public string AConditionActuator3
		{
			get
			{
				return _aConditionActuator[2];
			}
			set
			{
				_aConditionActuator[2] = value;
			}
		}

		public string AConditionActuator4
		{
			get
			{
				return _aConditionActuator[3];
			}
			set
			{
				_aConditionActuator[3] = value;
			}
		}

		public string AConditionActuator5
		{
			get
			{
				return _aConditionActuator[4];
			}
			set
			{
				_aConditionActuator[4] = value;
			}
		}

		public string AConditionActuator6
		{
			get
			{
				return _aConditionActuator[5];
			}
			set
			{
				_aConditionActuator[5] = value;
			}
		}
		#endregion

		//PLConditionActuator methods
		public void SetPLConditionActuator(int index, string val)
		{
			// Holds the localized lightpoint label of the condition, built from the stored code in
			// FullfillValues.
			_plConditionActuator[index] = val;
		}
		#region PLConditionActuator member

		public string PLConditionActuator1
		{
			get
			{
				return _plConditionActuator[0];
			}
			set
			{
				_plConditionActuator[0] = value;
			}
		}

		public string PLConditionActuator2
		{
			get
			{
				return _plConditionActuator[1];
			}
			set
			{
				_plConditionActuator[1] = value;
			}
		}

		public string PLConditionActuator3
		{
			get
			{
				return _plConditionActuator[2];
			}
			set
			{
				_plConditionActuator[2] = value;
			}
		}

		public string PLConditionActuator4
		{
			get
			{
				return _plConditionActuator[3];
			}
			set
			{
				_plConditionActuator[3] = value;
			}
		}

		public string PLConditionActuator5
		{
			get
			{
				return _plConditionActuator[4];
			}
			set
			{
				_plConditionActuator[4] = value;
			}
		}

		public string PLConditionActuator6
		{
			get
			{
				return _plConditionActuator[5];
			}
			set
			{
				_plConditionActuator[5] = value;
			}
		}
		#endregion

		//StateConditionActuator methods
		public void SetStateConditionActuator(int index, string val)
		{
			// Holds the localized on or off label, or empty when the stored code is neither "0"
			// nor "1".
			_stateConditionActuator[index] = val;
		}
		#region StateConditionActuator member

		public string StateConditionActuator1
		{
			get
			{
				return _stateConditionActuator[0];
			}
			set
			{
				_stateConditionActuator[0] = value;
			}
		}

		public string StateConditionActuator2
		{
			get
			{
				return _stateConditionActuator[1];
			}
			set
			{
				_stateConditionActuator[1] = value;
			}
		}

		public string StateConditionActuator3
		{
			get
			{
				return _stateConditionActuator[2];
			}
			set
			{
				_stateConditionActuator[2] = value;
			}
		}

		public string StateConditionActuator4
		{
			get
			{
				return _stateConditionActuator[3];
			}
			set
			{
				_stateConditionActuator[3] = value;
			}
		}

		public string StateConditionActuator5
		{
			get
			{
				return _stateConditionActuator[4];
			}
			set
			{
				_stateConditionActuator[4] = value;
			}
		}

		public string StateConditionActuator6
		{
			get
			{
				return _stateConditionActuator[5];
			}
			set
			{
				_stateConditionActuator[5] = value;
			}
		}
		#endregion

		/// <summary>
		/// The second image list supplies the icons Populate attaches to the enabling, condition
		/// and state values when it is not null.
		/// </summary>
		public MyPropertyGridScenEvAttuatori(ImageList imgList, ImageList imgList2) : base (imgList, imgList2)
		{
		}

		/// <summary>
		/// Fills the ten field arrays for all six slots from XMLManager, translating codes to the
		/// same labels OnDisplayedValuesNeeded offers, so a stored value shows as one of the list
		/// entries.
		/// </summary>
		public override void FullfillValues()
		{//called at the first generating time
			string[] actuator = new string[10];
			//min string
			string m = GenericUtility.RM.GetString("min");
			//sec string
			string s = GenericUtility.RM.GetString("sec");
			string temp;
			for(int i = 0; i < 6; i++)
				{
				// Slots are one-based in XMLManager, hence i + 1; the returned array is read at
				// positions 0 to 9, one per field.
				actuator = XMLManager.GetScenAActuator(i + 1); 
				//A Actuator
				temp = GenericUtility.RM.GetString("environment", actuator[0]);
				// A code n shows as the label GetString("environment", n), the same label the
				// drop-down list places at index n - 1.
				SetAActuator(i, temp );
				//PL Actuator
				temp = GenericUtility.RM.GetString("lightpoint", actuator[1]);
				SetPLActuator(i, temp );
				//Name Actuator
				SetNameActuator(i, actuator[2] );
				//ActivTimeActuator				
				try
				{
					// A time that fails to parse falls to the catch below instead of stopping the
					// loop over the remaining slots.
					SetActivTimeActuator(i, CheckUtility.ParseTime( actuator[3] ));					
				}
				catch
				{
					// Shows midnight for an unreadable time.
					SetActivTimeActuator(i, DateTime.Parse("00:00"));
					// Writes the same midnight value back to the slot so the stored time matches
					// what the grid shows.
					XMLManager.SetScenAActuatorTime(i+1, "00:00");
				}
				//LengthActuator					
				// A length not set yet ("?") is shown empty, as is an unknown code.
				int whichItem;
				// A failed parse leaves whichItem at 0, which falls into the default case.
				Int32.TryParse(actuator[4], out whichItem);
				switch(whichItem)
				{
					// Codes 1 to 5 reuse the stored digit, so "3" becomes "3 " plus the minutes
					// string.
					case 1:{temp = actuator[4] + " " + m;break;}
					case 2:{temp = actuator[4] + " " + m;break;}
					case 3:{temp = actuator[4] + " " + m;break;}
					case 4:{temp = actuator[4] + " " + m;break;}
					case 5:{temp = actuator[4] + " " + m;break;}
					// Codes 6 to 8 map to fixed texts in the same order as the length list in
					// OnDisplayedValuesNeeded, where code n is list index n - 1.
					case 6:{temp = "15 " + m;break;}
					case 7:{temp = "30 " + s;break;}
					case 8:{temp = "0.5 " + s;break;}
					default:{temp = string.Empty;break;}
				}
				SetLengthActuator(i, temp );
				//EnableActuator
				switch(actuator[5])
				{
					// The stored code "1" is yes and "0" is no, matching OnPropertyChanged, which
					// writes true for list index 0 (yes) and false for index 1 (no).
					case "0": temp = GenericUtility.RM.GetString("no"); break;
					case "1": temp = GenericUtility.RM.GetString("yes"); break;
					default: temp = string.Empty; break;
				}
				SetEnableActuator(i, temp );
				//ConditionActuator
				switch(actuator[6])
				{
					// Stored codes follow OnPropertyChanged: list index 0 (enabled) stores 1,
					// index 1 (disabled) stores 0, anything else stores 2.
					case "0": temp = GenericUtility.RM.GetString("disabled"); break;
					case "1": temp = GenericUtility.RM.GetString("enabled"); break;
					case "2": temp = GenericUtility.RM.GetString("np"); break;
					default: temp = string.Empty; break;
				}				
				SetConditionActuator(i, temp );
				//A Condition Actuator
				temp = GenericUtility.RM.GetString("environment", actuator[7]);
				SetAConditionActuator(i, temp );
				//PL Condition Actuator
				temp = GenericUtility.RM.GetString("lightpoint", actuator[8]);
				SetPLConditionActuator(i, temp );
				//State Condition Actuator
				switch(actuator[9])
				{
					// "1" is on and "0" is off, matching OnPropertyChanged, which writes true for
					// list index 0 (on) and false for index 1 (off).
					case "0": temp = GenericUtility.RM.GetString("off");break;
					case "1": temp = GenericUtility.RM.GetString("on");break;
					default: temp = string.Empty; break;
				}
				SetStateConditionActuator(i, temp );
			}//for
		}//FullfillValues

		/// <summary>
		/// Creates the categories and properties.
		/// </summary>
		public override void Populate()
		{
			// The root category takes the next id after this increment; the per-slot ids below are
			// then fixed by the loop.
			_id++;
			_rootEnum = AppendRootCategory(_id++, GenericUtility.RM.GetString("actuatorconf"));
			_rootEnum.Property.ImageIndex = 2;	
			//get the number of actuators enabled
			_actuatorNumberIni = XMLManager.GetScenAnum();
			// Every slot gets its full set of rows even when disabled, so a slot can be enabled
			// later without rebuilding the grid.
			for(int i = 1; i <= 6; i++)
			{
				// Ids follow i * 20 + k: the category is k = 1, then enabling 2, A 3, PL 4, name
				// 5, time 6, length 7, condition 8, condition A 9, condition PL 10, state 11; slot
				// 2 therefore spans ids 41 to 51, and the handlers below decode slot and field
				// from this scheme.
				_id = i * 20 + 1;
				PropertyEnumerator actuator = AppendSubCategory(_rootEnum, _id++, GenericUtility.RM.GetString("actuator1") + " " + i);
				// OnPropertyEnabled recognises a slot category by this tag and takes its number
				// from the last character, which works because i stays a single digit.
				actuator.Property.Tag = "ActuatorCat" + i; //for absolute dependency on cons/vir category for out of range alter
				actuator.Property.ImageIndex = 4;
				// Each category starts disabled; the check further down enables only the first
				// stored-count slots.
				SetManuallyDisabled(actuator, true);
				EnableProperty(actuator, false);
				
				// The value is bound to EnableActuator1 to 6 by name and edited through the list
				// that OnDisplayedValuesNeeded supplies for ids ending in 2.
				PropertyEnumerator enable = AppendProperty(actuator, _id++, GenericUtility.RM.GetString("enabling"), 
					this, "EnableActuator" + i, "");
				enable.Property.Value.ImageSize = new Size(16, 16);
				if(this._imgList2 != null)
					enable.Property.Value.ImageList = this._imgList2;

				AppendProperty(actuator, _id++, GenericUtility.RM.GetString("configuratora"), this, "AActuator" + i, GenericUtility.RM.GetString("configA"));
				AppendProperty(actuator, _id++, GenericUtility.RM.GetString("configuratorpl"), this, "PLActuator" + i, GenericUtility.RM.GetString("configPL"));
				PropertyEnumerator nameActuator = AppendProperty(actuator, _id++, GenericUtility.RM.GetString("scenarioname"), 
					this, "NameActuator" + i, GenericUtility.RM.GetString("descA"));

				//for setting feel
				nameActuator.Property.Feel = GetRegisteredFeel("edit"); 
				
				//for time display setting
				PropertyEnumerator activTimeActuator = AppendProperty(actuator, _id++, GenericUtility.RM.GetString("activationtime"),
					this, "ActivTimeActuator" + i, GenericUtility.RM.GetString("hourAttA"));
				((PropertyDateTimeLook)activTimeActuator.Property.Value.Look).CustomFormat = "HH.mm";
				// The length row takes its choices from the eight-entry list for ids ending in 7.
				AppendProperty(actuator, _id++, GenericUtility.RM.GetString("activationlength"), 
					this, "LengthActuator" + i, GenericUtility.RM.GetString("lenAtt"));
				
				PropertyEnumerator condition = AppendProperty(actuator, _id++, GenericUtility.RM.GetString("condition"), 
					this, "ConditionActuator" + i, GenericUtility.RM.GetString("enCondDisp")); 
				condition.Property.Value.ImageSize = new Size(16, 16);
				if(this._imgList2 != null)
					condition.Property.Value.ImageList = this._imgList2;
				// A condition not showing the localized "enabled", including a null entry when
				// FullfillValues has not run, starts collapsed.
				if(_conditionActuator[i-1] != GenericUtility.RM.GetString("enabled"))
					ExpandProperty(condition, false);
					
				// These three rows are the condition's children; OnPropertyChanged walks exactly
				// three children when the condition changes.
				AppendProperty(condition, _id++, GenericUtility.RM.GetString("configuratora"), 
					this, "AConditionActuator" + i, GenericUtility.RM.GetString("configAcond"));
				AppendProperty(condition, _id++, GenericUtility.RM.GetString("configuratorpl"), 
					this, "PLConditionActuator" + i, GenericUtility.RM.GetString("configPLcond"));
				PropertyEnumerator stateCondition = AppendProperty(condition, _id++, GenericUtility.RM.GetString("state"), 
					this, "StateConditionActuator" + i, GenericUtility.RM.GetString("stateCond"));
				stateCondition.Property.Value.ImageSize = new Size(16, 16);
				if(this._imgList2 != null)
					stateCondition.Property.Value.ImageList = this._imgList2;							

				// Slots 1 up to the stored count are enabled, so with a stored count of 2 only
				// slots 1 and 2 start enabled.
				if(i <= _actuatorNumberIni)
				{
					EnableProperty(actuator, true);
					_actuatorNumber++;
				}					
			}			
			// The count is reset to the stored value after the loop, so its final value does not
			// depend on any changes made to it while slots were being enabled.
			_actuatorNumber = _actuatorNumberIni;
			// Writes the count back to the stored scenario data.
			XMLManager.SetScenAnum(_actuatorNumber.ToString());
		}
		
		protected override void OnDisplayedValuesNeeded(DisplayedValuesNeededEventArgs e)
		{
			base.OnDisplayedValuesNeeded(e);
			
			string m = GenericUtility.RM.GetString("min");
			string s = GenericUtility.RM.GetString("sec");
			
			int id = e.PropertyEnum.Property.Id;			
			// Only the last decimal digit of the id is used, so for example 43 and 63 both give 3
			// and get the environment list.
			int lastDigit = Int32.Parse(id.ToString().Substring(id.ToString().Length - 1, 1));
			switch (lastDigit)
			{
				case 3: //A Actuator
				case 9: //A Condition Actuator
				// Nine labels for codes 1 to 9; OnPropertyChanged stores the picked index plus
				// one.
				e.DisplayedValues = new object[] { 
					GenericUtility.RM.GetString("environment","1"),
					GenericUtility.RM.GetString("environment","2"),
					GenericUtility.RM.GetString("environment","3"),
					GenericUtility.RM.GetString("environment","4"),
					GenericUtility.RM.GetString("environment","5"),
					GenericUtility.RM.GetString("environment","6"),
					GenericUtility.RM.GetString("environment","7"),
					GenericUtility.RM.GetString("environment","8"),
					GenericUtility.RM.GetString("environment","9"),};
				break;

				// Digit 0 comes from ids i * 20 + 10 and digit 4 from i * 20 + 4; both get the
				// same nine lightpoint labels.
				case 0: //PL Actuator
				case 4: //PL Condition Actuator
				e.DisplayedValues = new object[] { 
					GenericUtility.RM.GetString("lightpoint","1"),
					GenericUtility.RM.GetString("lightpoint","2"),
					GenericUtility.RM.GetString("lightpoint","3"),
					GenericUtility.RM.GetString("lightpoint","4"),
					GenericUtility.RM.GetString("lightpoint","5"),
					GenericUtility.RM.GetString("lightpoint","6"),
					GenericUtility.RM.GetString("lightpoint","7"),
					GenericUtility.RM.GetString("lightpoint","8"),
					GenericUtility.RM.GetString("lightpoint","9"),};
				break;

				// Order matters: index n - 1 here is length code n in FullfillValues, so "15 "
				// plus minutes at index 5 is stored as 6.
				case 7: //LengthActuator
				e.DisplayedValues = new object[] { 
					"1 " + m,
					"2 " + m,
					"3 " + m,
					"4 " + m,
					"5 " + m,
					"15 " + m,
					"30 " + s,
					"0.5 " + s
				}; 
				break;

				// Yes is index 0 and no is index 1; OnPropertyChanged relies on this order.
				case 2: //EnableActuator
				e.DisplayedValues = new object[] { 
					GenericUtility.RM.GetString("yes"),
					GenericUtility.RM.GetString("no")					
				};  
				break;

				// Index 0 enabled, 1 disabled, 2 np; OnPropertyChanged maps these to stored values
				// 1, 0 and 2.
				case 8: //ConditionActuator
				e.DisplayedValues = new object[] { 
					GenericUtility.RM.GetString("enabled"),
					GenericUtility.RM.GetString("disabled"),					
					GenericUtility.RM.GetString("np")
				}; 
				break;

				// On is index 0 and off is index 1; OnPropertyChanged relies on this order.
				case 1: //State Condition Actuator
				e.DisplayedValues = new object[] { 
					GenericUtility.RM.GetString("on"),	
					GenericUtility.RM.GetString("off")				
				}; break;
			}//switch
		}//OnDisplayedValuesNeeded

		/// <summary>
		/// Writes one edited value back to XMLManager, then recolours, re-validates and marks the
		/// project unsaved.
		/// </summary>
		protected override void OnPropertyChanged(VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
		{			
			base.OnPropertyChanged (e);
			// The value kept in _tempValue is used below to restore a rejected name.
			string oldString = _tempValue;
			string displayString = e.PropertyEnum.Property.Value.DisplayString;
			int id = e.PropertyEnum.Property.Id;
			PropertyEnumerator children;

			
			int tens = 0; //the tens digit of the id
			// The last digit is the field offset, but ids i * 20 + 10 and i * 20 + 11 also end in
			// 0 and 1, so an odd tens digit adds 10: id 50 gives offset 10 and slot (50 - 10) / 20
			// = 2, while id 43 keeps offset 3 and gives slot 2.
			int offset = Int32.Parse(id.ToString().Substring(id.ToString().Length - 1, 1));
				if(id.ToString().Length > 1)
					tens = Int32.Parse(id.ToString().Substring(id.ToString().Length - 2, 1));

				if(tens != 0 && tens % 2 != 0)
					offset += 10;
				int actuator = (id - offset) / 20;

			switch (offset)
			{											
				case 3: //A Actuator
				// List fields store the in-place list's selected index plus one, so the first
				// environment label is stored as 1.
				XMLManager.SetScenAActuatorA(actuator, (((PropInPlaceList)InPlaceControl).SelectedIndex) + 1);
				break;

				case 4: //PL Actuator
				XMLManager.SetScenAActuatorPL(actuator, (((PropInPlaceList)InPlaceControl).SelectedIndex) + 1);
				break;

				case 5: //NameActuator
				// Names must be 1 to 16 characters long, the same rule DoCrossCheck applies.
				if(CheckUtility.IsStrLenghtOK(1, 16, displayString))
					XMLManager.SetScenAActuatorName(actuator, displayString);
				else
				{
					MessageBox.Show(GenericUtility.RM.GetString("mistakenstring"), GenericUtility.RM.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					// Only the backing array is put back; XMLManager is not written in this
					// branch, so the stored name stays unchanged.
					_nameActuator[actuator-1] = oldString;
				}
				break;
				
				case 6: //ActivTimeActuator
				// The time is stored as the displayed text, formatted HH.mm by Populate.
				XMLManager.SetScenAActuatorTime(actuator, displayString);				
				break;

				case 7: //LengthActuator
				XMLManager.SetScenAActuatorLength(actuator, (((PropInPlaceList)InPlaceControl).SelectedIndex) + 1);
				break;

				case 2: //EnableActuator
				// Index 0 (yes) stores true and index 1 (no) stores false; any other index writes
				// nothing.
				if(((PropInPlaceList)InPlaceControl).SelectedIndex == 1)
					XMLManager.SetScenAActuatorEnabled(actuator, false);		
				else if(((PropInPlaceList)InPlaceControl).SelectedIndex == 0)
					XMLManager.SetScenAActuatorEnabled(actuator, true);
				break;

				case 9: //AConditionActuator
				XMLManager.SetScenAActuatorConditionA(actuator, (((PropInPlaceList)InPlaceControl).SelectedIndex) + 1);
				break;

				case 10: //PLConditionActuator
				XMLManager.SetScenAActuatorConditionPL(actuator, (((PropInPlaceList)InPlaceControl).SelectedIndex) + 1);
				break;

				case 11: //State Condition Actuator
				if(((PropInPlaceList)InPlaceControl).SelectedIndex == 1)
					XMLManager.SetScenAActuatorConditionStatus(actuator, false);		
				else if(((PropInPlaceList)InPlaceControl).SelectedIndex == 0)
					XMLManager.SetScenAActuatorConditionStatus(actuator, true);
				break;

				case 8: //ConditionActuator
				// Enumerator over the condition's children: A, PL and state, in the order Populate
				// appended them.
				children = e.PropertyEnum.Children;
				if(((PropInPlaceList)InPlaceControl).SelectedIndex == 0)
				{
					ExpandProperty(e.PropertyEnum, true);
					XMLManager.SetScenAActuatorCondition(actuator, 1); 
					// Steps through the three children, enabling each before moving to the next.
					for(int i = 0; i < 3; i++)
					{
						EnableProperty(children, true);
						children.MoveNext();
					}
				}
				else if(((PropInPlaceList)InPlaceControl).SelectedIndex == 1)
				{
					ExpandProperty(e.PropertyEnum, false);
					XMLManager.SetScenAActuatorCondition(actuator, 0);
					for(int i = 0; i < 3; i++)
					{
						EnableProperty(children, false);
						children.MoveNext();
					}
				}
				else
				{
					// Any index other than 0 or 1 stores 2 and treats the condition like disabled
					// in the grid.
					XMLManager.SetScenAActuatorCondition(actuator, 2);
					ExpandProperty(e.PropertyEnum, false);
					for(int i = 0; i < 3; i++)
					{
						EnableProperty(children, false);
						children.MoveNext();
					}
				}			
				break;
			}//switch

			// The edited value's red mark is cleared first so DoCrossCheck below can set it red
			// again if it is still invalid.
			e.PropertyEnum.Property.Value.BackColor = Color.WhiteSmoke;
			CommentsBackColor = Color.Wheat;
			DoCrossCheck();
			if(_gridValidity)
				GenericUtility.CurrentProject.ProjectValidity = ProjectValidity.valid;
			else
				GenericUtility.CurrentProject.ProjectValidity = ProjectValidity.noValid;			
				
			// Any accepted change marks the project as unsaved.
			GenericUtility.CurrentProject.projectState = ProjectState.noSaved;
			GenericUtility.p2.ValidityIcon();
			GenericUtility.p2.SaveIcon();
			Refresh();
		}//OnPropertyChanged

		/// <summary>
		/// Runs when a property's enabled state changes; slot categories update the actuator count,
		/// and other rows are forced to match their category.
		/// </summary>
		protected override void OnPropertyEnabled(PropertyEnabledEventArgs e)
		{
			base.OnPropertyEnabled(e);

			bool isEnabled = e.PropertyEnum.Property.Enabled;
			string tag;
			if(e.PropertyEnum.Property.Tag != null)
				tag = e.PropertyEnum.Property.Tag.ToString();
			else
				tag = "NoActuatorCat";

			int id = e.PropertyEnum.Property.Id;
			int offset = Int32.Parse(id.ToString().Substring(id.ToString().Length - 1, 1));
			int tens = 0; //the tens digit of the id
			if(id.ToString().Length > 1)
				tens = Int32.Parse(id.ToString().Substring(id.ToString().Length - 2, 1));
			if(tens != 0 && tens % 2 != 0)
				offset += 10;
 
			// Same id decoding as in OnPropertyChanged; catID is the slot category's id, for
			// example id 50 gives offset 10 and category 41.
			int catID = id - offset + 1;
			_isCurrentActuatorEnabled = FindProperty(catID).Property.Enabled;

			//actCheck
			if(tag.Substring(0, tag.Length - 1).Trim() == "ActuatorCat")
			{
				// The slot number is the tag's last character, for example "ActuatorCat3" gives 3.
				int actNum = Int32.Parse(tag.Substring(tag.Length - 1).Trim());
				// This refuses to enable an actuator beyond the next free slot and reverts it,
				// which keeps the enabled actuators contiguous from 1. The revert comes back here
				// and may change the count, so the count is put back after it.
				if(actNum > _actuatorNumber + 1)
				{
					// For example, with two slots enabled, enabling slot 4 passes 4 > 3 and the
					// category is disabled again.
					if(isEnabled)
					{
						int actuatorNumber = _actuatorNumber;
						_actuatorNumber++;
						if(isEnabled)
							EnableProperty(e.PropertyEnum, false);
						_actuatorNumber = actuatorNumber;
						return;
					}
				}
				else if(actNum < _actuatorNumber && !isEnabled)
				{
					// Disabling a slot below the count is refused: for example with count 3,
					// disabling slot 1 lowers the count to 2, and the re-enable then raises it
					// back to 3 if it passes through this handler again.
					_actuatorNumber--;
					if(!isEnabled)
						EnableProperty(e.PropertyEnum, true);
					return;
				}
				else
				{
					if(isEnabled)
					{
						// An accepted enable shows the category in black and expanded and raises
						// the count up to at most six.
						e.PropertyEnum.Property.ForeColor = Color.Black;
						ExpandProperty(e.PropertyEnum, true);
						if(_actuatorNumber < 6)
							_actuatorNumber ++;
						// The stored count is updated before the cross check, which loops over the
						// first _actuatorNumber slots.
						XMLManager.SetScenAnum(_actuatorNumber.ToString());
						DoCrossCheck();
					}
					else
					{
						// An accepted disable greys and collapses the category and lowers the
						// count, not below zero.
						e.PropertyEnum.Property.ForeColor = Color.LightGray;
						ExpandProperty(e.PropertyEnum, false);
						if(_actuatorNumber > 0)
							_actuatorNumber --;
						XMLManager.SetScenAnum(_actuatorNumber.ToString());
					}						
						// Refreshes the cached state from the category just handled.
						_isCurrentActuatorEnabled = e.PropertyEnum.Property.Enabled;
				}				
			}//if
			else
			{//other categories
				// A row inside an enabled slot is set to match its category; inside a disabled
				// slot it is disabled.
				if(_isCurrentActuatorEnabled)
				{
					// At depth 3 the parent's displayed value decides: children are enabled only
					// when it reads the localized "enabled".
					if(e.PropertyEnum.Depth == 3)
					{
						if(e.PropertyEnum.Parent.Property.Value.DisplayString != GenericUtility.RM.GetString("enabled"))
						{
							if(isEnabled)
								EnableProperty(e.PropertyEnum, false);
						}
						else
						{
							if(!isEnabled)
								EnableProperty(e.PropertyEnum, true);
						}
					}
					else
					{
						// Other rows of an enabled slot are enabled if they are not already.
						if(!isEnabled)
							EnableProperty(e.PropertyEnum, true);
					}					
				}
				else//current actuator not enabled
				{
					if(isEnabled)
						EnableProperty(e.PropertyEnum, false);						
				}
			}//final else
		}//OnPropertyEnabled

		/// <summary>
		/// Perform cross checks.
		/// </summary>
		public override bool DoCrossCheck()
		{
			// Marks invalid values red for the enabled slots, stores the result in _gridValidity
			// and returns it; red marks are cleared elsewhere, not here.
			string[] actuator;
			bool valid = true;
			// Only the first _actuatorNumber slots are checked, so disabled slots never make the
			// grid invalid.
			for(int i = 1; i <= _actuatorNumber; i++)
			{
				actuator = XMLManager.GetScenAActuator(i);
				#region A Actuator check
				// The red row's id comes from the same i * 20 + k scheme as Populate, here k = 3
				// for A.
				if(!CheckUtility.IsInRange( 1, 9, actuator[0]))
				{
					FindProperty(i * 20 + 3).Property.Value.BackColor = Color.Red;
					valid = false;
				}
				#endregion

				#region PL Actuator check
				if(!CheckUtility.IsInRange( 1, 9, actuator[1]))
				{
					FindProperty(i * 20 + 4).Property.Value.BackColor = Color.Red;
					valid = false;
				}
				#endregion	
				
				#region Name Actuator check
				if(!CheckUtility.IsStrLenghtOK(1, 16, actuator[2]))
				{
					FindProperty(i * 20 + 5).Property.Value.BackColor = Color.Red;
					valid = false;
				}
				#endregion

				#region Length Actuator check
				// "?" marks a value not set yet; length, enabling, condition and state are checked
				// only against this marker.
				if(actuator[4] == "?")
				{
					FindProperty(i * 20 + 7).Property.Value.BackColor = Color.Red;
					valid = false;
				}
				#endregion

				#region Enable Actuator check
				if(actuator[5] == "?")
				{
					FindProperty(i * 20 + 2).Property.Value.BackColor = Color.Red;
					valid = false;
				}
				#endregion
				
				#region Condition Actuator check
				if(actuator[6] == "?")
				{
					FindProperty(i * 20 + 8).Property.Value.BackColor = Color.Red;
					valid = false;
				}
				#endregion

				// The condition's A, PL and state are checked only when the stored condition is
				// "1" (enabled).
				if(actuator[6] == "1")
				{
					#region A Condition Actuator check
					if(!CheckUtility.IsInRange( 1, 9, actuator[7]))
					{
						FindProperty(i * 20 + 9).Property.Value.BackColor = Color.Red;
						valid = false;
					}
					#endregion

					#region PL Condition Actuator check
					if(!CheckUtility.IsInRange( 1, 9, actuator[8]))
					{
						FindProperty(i * 20 + 10).Property.Value.BackColor = Color.Red;
						valid = false;
					}
					#endregion	

					#region State Condition Actuator check
					if(actuator[9] == "?")
					{
						FindProperty(i * 20 + 11).Property.Value.BackColor = Color.Red;
						valid = false;
					}					
					#endregion
				}//if
			}//for

			#region final checks
			// If the selected row was marked red, the comments area turns red too.
			if(SelectedPropertyEnumerator.Property.Value != null)
			{
				if(SelectedPropertyEnumerator.Property.Value.BackColor == Color.Red)
					CommentsBackColor = Color.Red;
			}
			// OnPropertyChanged reads this flag to set the project's validity.
			_gridValidity = valid;
			#endregion

			return valid;
		}

		public override ReturnValue AddElement()
		{	
			// The six slots are fixed, so adding, deleting and moving return undone without
			// changing anything.
			return ReturnValue.undone;
		}//AddElement

		public override ReturnValue DelElement()
		{
			return ReturnValue.undone;
		}//DelElement

		public override ReturnValue MoveElement(XMLManager.MoveWay moveWay)
		{
			return ReturnValue.undone;
		}//MoveElement
	}
}
