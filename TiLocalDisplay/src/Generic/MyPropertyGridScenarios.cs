using System.Windows.Forms;
using System.Drawing;

using VisualHint.SmartPropertyGrid;

using calravia.TiLocalDisplay.Generic;
using PropertyStatusTags = calravia.common.Grids.PropertyGrids.PropertyStatusTags;

namespace calravia.TiLocalDisplay.Generic 
{
	/// <summary>
	/// Classe che deriva da MyPropertyGrid e di cui va a customizzare il metodo Populate e gli event handlers
	/// Da ora in poi è possibile instanziare  un PropertyGrid propriamente "allestito" per la "Manager Session"
	/// </summary>
	internal class MyPropertyGridScenarios : MyPropertyGrid
	{
		/// <summary>
		/// Property ids set by Populate: 1 and 4 are the root categories, 2 is Amb and 3 is PL.
		/// Scenario n (1 to 4) uses 5n+1 for its subcategory, 5n+2 for the number, 5n+3 for the
		/// name and 5n+4 for the icon. The handlers below rely on the last decimal digit of these
		/// ids.
		/// </summary>
		string _amb;
		string _pl;

		/// <summary>
		/// Index 0 to 3 holds scenarios 1 to 4. Numbers are kept as shown in the grid, one above
		/// the stored value.
		/// </summary>
		string[] _numScenario = new string[4];
		string[] _nameScenario = new string[4];
		string[] _iconScenario = new string[4];

		#region PropertyGridScenarios Properties

		/// <summary>
		/// Gets and sets the environment of the module
		/// </summary>
		public string Amb
		{
			get
			{
				return _amb;
			}
			set
			{
				_amb = value;
			}
		}

		/// <summary>
		/// Gets and sets the lightpoint of the module
		/// </summary>
		public string PL
		{
			get
			{
				return _pl;
			}
			set
			{
				_pl = value;
			}
		}
		/// <summary>
		/// Sets a scenario number by index in the array
		/// </summary>
		public void SetNumScenario(int index, string val)
		{
			// Stored numbers are zero-based and shown one-based, so a stored "3" is displayed as
			// "4". Throws on a non-numeric val.
			_numScenario[index] = (int.Parse(val) + 1).ToString();
		}

		/// <summary>
		/// Gets and sets the number of the first scenario
		/// </summary>
		public string NumScenario1
		{
			get
			{
				return _numScenario[0];
			}
			set
			{
				_numScenario[0] = value;
			}
		}

		/// <summary>
		/// Gets and sets the number of the second scenario
		/// </summary>
		public string NumScenario2
		{
			get
			{
				return _numScenario[1];
			}
			set
			{
				_numScenario[1] = value;
			}
		}

		/// <summary>
		/// Gets and sets the number of the third scenario
		/// </summary>
		public string NumScenario3
		{
			get
			{
				return _numScenario[2];
			}
			set
			{
				_numScenario[2] = value;
			}
		}

		/// <summary>
		/// Gets and sets the number of the fourth scenario
		/// </summary>
		public string NumScenario4
		{
			get
			{
				return _numScenario[3];
			}
			set
			{
				_numScenario[3] = value;
			}
		}
		/// <summary>
		/// Sets a scenario name by index in the array
		/// </summary>
		public void SetNameScenario(int index, string val)
		{
			_nameScenario[index] = val;
		}

		/// <summary>
		/// Gets and sets the name of the first scenario
		/// </summary>
		public string NameScenario1
		{
			get
			{
				return _nameScenario[0];
			}
			set
			{
				_nameScenario[0] = value;
			}
		}

		/// <summary>
		/// Gets and sets the name of the second scenario
		/// </summary>
		public string NameScenario2
		{
			get
			{
				return _nameScenario[1];
			}
			set
			{
				_nameScenario[1] = value;
			}
		}

		/// <summary>
		/// Gets and sets the name of the third scenario
		/// </summary>
		public string NameScenario3
		{
			get
			{
				return _nameScenario[2];
			}
			set
			{
				_nameScenario[2] = value;
			}
		}

		/// <summary>
		/// Gets and sets the name of the fourth scenario
		/// </summary>
		public string NameScenario4
		{
			get
			{
				return _nameScenario[3];
			}
			set
			{
				_nameScenario[3] = value;
			}
		}
		/// <summary>
		/// Sets a scenario icon by index in the array
		/// </summary>
		public void SetIconScenario(int index, string val)
		{
			_iconScenario[index] = val;
		}
		/// <summary>
		/// Gets and sets the icon of the first scenario
		/// </summary>
		public string IconScenario1
		{
			get
			{
				return _iconScenario[0];
			}
			set
			{
				_iconScenario[0] = value;
			}
		}

		/// <summary>
		/// Gets and sets the icon of the second scenario
		/// </summary>
		public string IconScenario2
		{
			get
			{
				return _iconScenario[1];
			}
			set
			{
				_iconScenario[1] = value;
			}
		}

		/// <summary>
		/// Gets and sets the icon of the third scenario
		/// </summary>
		public string IconScenario3
		{
			get
			{
				return _iconScenario[2];
			}
			set
			{
				_iconScenario[2] = value;
			}
		}

		/// <summary>
		/// Gets and sets the icon of the fourth scenario
		/// </summary>
		public string IconScenario4
		{
			get
			{
				return _iconScenario[3];
			}
			set
			{
				_iconScenario[3] = value;
			}
		}
		#endregion

		/// <summary>
		///  Il costruttore inizializza alcune variabili di MyPropertyGrid
		/// </summary>
		public MyPropertyGridScenarios(ImageList imgList, ImageList imgList2) : base(imgList, imgList2)
		{
		}
		/// <summary>
		/// Fills the grid with the values currently contained in the ProFile
		/// </summary>
		override public void FullfillValues()
		{
			string[] scenModuleValues = XMLManager.GetScenModule();

			// Amb gets the "environment" string for the stored index (0 to 9), and PL gets the
			// "lightpoint" string for the stored value (1 to 9).
			Amb = GenericUtility.RM.GetString("environment", scenModuleValues[0]);
			PL = GenericUtility.RM.GetString("lightpoint", scenModuleValues[1]);
			for(int i=0;i<4;i++)
			{
				// Scenarios are fetched one-based; the values come back as number, name and icon,
				// in that order.
				scenModuleValues = XMLManager.GetScenScenario(i+1);
				// Icons are stored as twice the list index, so halving and adding one gives the
				// one-based key: a stored "6" gives "4". An icon not set yet ("?") is shown empty.
				string iconName = scenModuleValues[2] == "?" ? string.Empty : GenericUtility.RM.GetString("iconInd", ((int.Parse(scenModuleValues[2])/2) + 1).ToString());
				SetNumScenario(i, scenModuleValues[0]);
				SetNameScenario(i, scenModuleValues[1]);
				SetIconScenario(i, iconName);
			}
		}
		/// <summary>
		/// Populates the MyPropertyGridScenarios
		/// </summary>
		override public void Populate()
		{
			PropertyEnumerator pe;
			PropertyEnumerator subCategory;
			string nameScenario;
			// Ids restart on every rebuild so they match the fixed numbers the handlers switch on.
			_id = 0;
			Clear();
			_id++;
			_rootEnum = AppendRootCategory(_id++, GenericUtility.RM.GetString("scenariomod", new string[0]));
			_rootEnum.Property.ImageIndex = 1;
			_rootEnum.Property.Tag = PropertyStatusTags.OK;

			pe = AppendProperty(_rootEnum, _id++,  GenericUtility.RM.GetString("configuratora", new string[0]), this, "Amb", GenericUtility.RM.GetString("configA", new string[0]));
			pe.Property.Feel = GetRegisteredFeel("list");
			pe.Property.Tag = PropertyStatusTags.OK;

			pe = AppendProperty(_rootEnum, _id++,  GenericUtility.RM.GetString("configuratorpl", new string[0]), this, "PL", GenericUtility.RM.GetString("configPL", new string[0]));
			pe.Property.Feel = GetRegisteredFeel("list");
			pe.Property.Tag = PropertyStatusTags.OK;

			_rootEnum = AppendRootCategory(_id++, GenericUtility.RM.GetString("scenarioconf", new string[0]));
			_rootEnum.Property.ImageIndex = 2;
			_rootEnum.Property.Tag = PropertyStatusTags.OK;
			for(int i=1;i<=4;i++)
			{
				// Jumps to 5i+1, so the scenario blocks start at 6, 11, 16 and 21 whatever came
				// before; id 5 is never used.
				_id = ((i*5) + 1);

				nameScenario = _nameScenario[i-1];

				subCategory = AppendSubCategory(_rootEnum, _id++, nameScenario);
				subCategory.Property.Tag = PropertyStatusTags.OK;
				subCategory.Property.ImageIndex = 3;

				pe = AppendProperty(subCategory, _id++, GenericUtility.RM.GetString("scenarionum", new string[0]), this, "NumScenario" + i.ToString(), GenericUtility.RM.GetString("numScen", new string[0]));
				pe.Property.Feel = GetRegisteredFeel("list");
				pe.Property.Tag = PropertyStatusTags.OK;

				pe = AppendProperty(subCategory, _id++, GenericUtility.RM.GetString("scenarioname", new string[0]), this, "NameScenario"+i.ToString(), ConfiguratorAttributes.BrandID==GenericUtility.LGBrand?GenericUtility.RM.GetString("descCommand2", new string[0]):GenericUtility.RM.GetString("descCommand", new string[0]));
				pe.Property.Feel = GetRegisteredFeel("maskededit");
				// The eight-character mask matches the 1 to 8 length check in OnPropertyChanged.
				pe.Property.Value.Look = new PropertyMaskedEditLook("CCCCCCCC", ' ');
				pe.Property.Tag = PropertyStatusTags.OK;

				pe = AppendProperty(subCategory, _id++, GenericUtility.RM.GetString("linkedicon", new string[0]), this, "IconScenario" + i.ToString(),  GenericUtility.RM.GetString("defIcon", new string[0]));
				pe.Property.Value.ImageSize	= new Size(16, 16);
				pe.Property.Feel = GetRegisteredFeel("list");
				pe.Property.Tag = PropertyStatusTags.OK;

				if (_imgList2 != null)
				{
					pe.Property.Value.ImageList = _imgList2;
				}
			}
		}

		protected override void OnDisplayedValuesNeeded(DisplayedValuesNeededEventArgs e)
		{
			base.OnDisplayedValuesNeeded (e);

			int id = e.PropertyEnum.Property.Id;
			// The last decimal digit of the id gives the field kind; for example 17 gives 7, a
			// scenario number.
			int idToAnalyze = int.Parse(id.ToString().Substring(id.ToString().Length-1,1));

			// Ids 2 and 3 are tested first because their last digit alone would be read as a
			// scenario number or a name.
			if (id == 2)
			{
				e.DisplayedValues = new object[]{GenericUtility.RM.GetString("environment", "0"),
													GenericUtility.RM.GetString("environment", "1"),
													GenericUtility.RM.GetString("environment", "2"),
													GenericUtility.RM.GetString("environment", "3"),
													GenericUtility.RM.GetString("environment", "4"),
													GenericUtility.RM.GetString("environment", "5"),
													GenericUtility.RM.GetString("environment", "6"),
													GenericUtility.RM.GetString("environment", "7"),
													GenericUtility.RM.GetString("environment", "8"),
													GenericUtility.RM.GetString("environment", "9")};
			}
			else if (id == 3)
			{
				e.DisplayedValues = new object[]{GenericUtility.RM.GetString("lightpoint", "1"),
													GenericUtility.RM.GetString("lightpoint", "2"),
													GenericUtility.RM.GetString("lightpoint", "3"),
													GenericUtility.RM.GetString("lightpoint", "4"),
													GenericUtility.RM.GetString("lightpoint", "5"),
													GenericUtility.RM.GetString("lightpoint", "6"),
													GenericUtility.RM.GetString("lightpoint", "7"),
													GenericUtility.RM.GetString("lightpoint", "8"),
													GenericUtility.RM.GetString("lightpoint", "9")};
			}
			else
			{
				switch(idToAnalyze)
				{
					case 4:
					case 9:
						// One entry per image, keyed from 1, so the list index matches the image
						// index.
						string[] icons = new string[_imgList2.Images.Count];
						for(int i = 0; i < _imgList2.Images.Count; i++)
						{
							icons[i] = GenericUtility.RM.GetString("iconInd", (i+1).ToString());
						}
						e.DisplayedValues = icons;
						break;

					case 2:
					case 7:
						// Shows numbers 1 to 16; the list index, 0 to 15, is what gets stored.
						string[] range = new string[16];
						for (int i = 0; i <= 15; i++)
						{
							range[i] = (i + 1).ToString();
						}
						e.DisplayedValues = range;
						break;	
				}
			}
		}

		protected override void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			base.OnPropertyChanged (e);

			// Kept so that a rejected name can be put back.
			string tempVal = _tempValue;
			string currValue = e.PropertyEnum.Property.Value.DisplayString;
			int id = e.PropertyEnum.Property.Id;
			int idToAnalyze = int.Parse(id.ToString().Substring(id.ToString().Length-1,1));
			int elementIndex = 0;
			bool refreshGrid = false;

			switch(idToAnalyze)		// Ricavo l'indice a partire dall'id per identificare lo scenario
			{
				case 2:
				case 7:
					// For scenarios, elementIndex is one-based: id 7 gives (7-2)/5 = 1 and id 22
					// gives 4. Ids 2 and 3 give 0.
					elementIndex = (id-2) / 5;
					break;
				case 3:
				case 8:
					elementIndex = (id-3) / 5;
					break;
				case 4:
				case 9:
					elementIndex = (id-4) / 5;
					break;
			}

			// Read before the change is stored. A property already flagged KO forces a rebuild
			// below, because DoCrossCheck only ever sets KO and never clears it.
			if (((PropertyStatusTags)e.PropertyEnum.Property.Tag) == PropertyStatusTags.KO)
			{
				refreshGrid = true;
			}

			switch(id)
			{
				case 2:			// Ambiente
					// Environment is stored as the list index (0 to 9) and light point as index
					// plus one (1 to 9), the ranges that DoCrossCheck accepts.
					XMLManager.SetScenModuleA(((PropInPlaceList)InPlaceControl).SelectedIndex);
					break;
				case 3:			// Punto Luce
					XMLManager.SetScenModulePL(((PropInPlaceList)InPlaceControl).SelectedIndex+1);
					break;
				case 2+(5*1):			// Numero scenario 1
				case 2+(5*2):			// Numero scenario 2
				case 2+(5*3):			// Numero scenario 3
				case 2+(5*4):			// Numero scenario 4
					// Stored as the zero-based list index; SetNumScenario adds one again for
					// display.
					XMLManager.SetScenScenarioNum(elementIndex, ((PropInPlaceList)InPlaceControl).SelectedIndex);
					break;
				case 3+(5*1):			// Nome scenario 1
				case 3+(5*2):			// Nome scenario 2
				case 3+(5*3):			// Nome scenario 3
				case 3+(5*4):			// Nome scenario 4
					if (CheckUtility.IsStrLenghtOK(1, 8, currValue))
					{
						XMLManager.SetScenScenarioName(elementIndex, currValue);
						// The scenario's subcategory id is the name id minus 2 (8 gives 6), so its
						// caption follows the new name.
						FindProperty(id-2).Property.DisplayName = currValue;
					}
					else
					{
						MessageBox.Show(GenericUtility.RM.GetString("mistakenstring", new string[0]), GenericUtility.RM.GetString("error", new string[0]), MessageBoxButtons.OK, MessageBoxIcon.Error);
						// elementIndex is one-based here, while the array is zero-based.
						_nameScenario[elementIndex-1] = tempVal;
					}
					break;
				case 4+(5*1):			// Icona scenario 1
				case 4+(5*2):			// Icona scenario 2
				case 4+(5*3):			// Icona scenario 3
				case 4+(5*4):			// Icona scenario 4
					// Stored as the index times two; FullfillValues halves it back.
					XMLManager.SetScenScenarioIcon(elementIndex, ((PropInPlaceList)InPlaceControl).SelectedIndex*2);
					GenericUtility.p2.SetAutoScenarioIcon(elementIndex, ((PropInPlaceList)InPlaceControl).SelectedIndex);
					break;
			}
			// Rebuilding drops the earlier KO marks, and the DoCrossCheck call that follows
			// flags whatever is still wrong.
			if (refreshGrid)
			{
				CommentsForeColor = Color.Black;
				Populate();
			}
			DoCrossCheck();
			if(_gridValidity)
				GenericUtility.CurrentProject.ProjectValidity = ProjectValidity.valid;
			else
				GenericUtility.CurrentProject.ProjectValidity = ProjectValidity.noValid;
			// Any edit, including a rejected name, marks the project unsaved.
			GenericUtility.CurrentProject.projectState = ProjectState.noSaved;
			GenericUtility.p2.ValidityIcon();
			GenericUtility.p2.SaveIcon();
			
			Refresh();
		}

		/// <summary>
		/// Checks the fields validity of this type of grid
		/// </summary>
		/// <returns></returns>
		public override bool DoCrossCheck()
		{
			// Checks the values stored in XML, not the grid fields. It only ever sets KO and
			// red colours; clearing them is left to Populate.
			string[] scenModuleValues;
			bool allOk = true;

			scenModuleValues = XMLManager.GetScenModule();
			if(!CheckUtility.IsInRange(0, 9, scenModuleValues[0]))
			{
				FindProperty(2).Property.Tag = PropertyStatusTags.KO;
				CommentsForeColor = Color.Red;
				allOk = false;
			}
			if(!CheckUtility.IsInRange(1, 9, scenModuleValues[1]))
			{
				FindProperty(3).Property.Tag = PropertyStatusTags.KO;
				allOk = false;
			}
			for(int i = 1; i <= 4; i++)
			{
				scenModuleValues = XMLManager.GetScenScenario(i);
				// Stored scenario numbers are accepted from 0 to 15, the list's "1" to "16".
				if(!CheckUtility.IsInRange(0, 15, scenModuleValues[0]))
				{
					FindProperty((i*5)+2).Property.Tag = PropertyStatusTags.KO;
					allOk = false;
				}
				// "?" marks an icon that has not been set.
				if(scenModuleValues[2] == "?")
				{
					FindProperty((i*5)+4).Property.Tag = PropertyStatusTags.KO;
					allOk = false;
				}
			}
			if(SelectedPropertyEnumerator.Property.Value != null && SelectedPropertyEnumerator.Property.Value.BackColor == Color.Red)
			{
				CommentsBackColor = Color.Red;
			}
			// OnPropertyChanged reads this to set the project validity.
			_gridValidity = allOk;
			return allOk;
		}

		/// <summary>
		/// Implements the inherited method
		/// </summary>
		/// <returns></returns>
		public override ReturnValue AddElement()
		{
			// The layout is fixed at one module and four scenarios, so adding, deleting and moving
			// are all refused.
			return ReturnValue.undone;
		}
		/// <summary>
		/// Implements the inherited method
		/// </summary>
		/// <returns></returns>
		public override ReturnValue DelElement()
		{
			return ReturnValue.undone;
		}
		/// <summary>
		/// Implements the inherited method
		/// </summary>
		/// <returns></returns>
		public override ReturnValue MoveElement(XMLManager.MoveWay moveWay)
		{
			return ReturnValue.undone;
		}
	}
}
