/*
 * Reads and writes single settings in one shared in-memory XML document, which the static XmlDoc
 * property holds and which must be assigned before any accessor runs. Each getter or setter runs
 * an XPath query on every call, converts between element text and int, bool or enum values, and
 * changes only the in-memory tree; nothing here saves it. Most settings sit under the data element
 * in the automazione, scenarievoluti, termoregolazione, diffusionesonora and antiintrusione
 * subtrees, and display options sit in top-level elements. GetPhisicalConfiguration reads the
 * project function first and uses it to choose which module subtree to read. The sound sources are
 * numbered sourceN elements counted by sourcenum; DelDiffElement and MoveDiffElement reorder them
 * by copying child text between neighbours rather than moving nodes.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using calravia.common.Exceptions;

namespace calravia.TiLocalDisplay.Generic
{
  //----------------------------------------------------------------------------
  //--------------------------------------------------------- XML Metods manager
  //----------------------------------------------------------------------------
  public class XMLManager
  {
    /// <summary>
    /// Direction for MoveDiffElement: up pairs the selected source with the one numbered one lower
    /// (offset -1), and down pairs it with the one numbered one higher (+1).
    /// </summary>
    public enum MoveWay { up, down }


    /// <summary>
    /// XmlDoc -> set/get
    /// </summary>
    private static XmlDocument _xmlDoc;
    /// <summary>
    /// Every accessor in this class uses this document, and the DelDiffElement and MoveDiffElement
    /// loops read the backing field directly. Assigning a new document switches all later reads and
    /// writes to it. While it is null, each accessor's first query throws NullReferenceException,
    /// which most accessors turn into BTException and GetDefaultSource turns into 0.
    /// </summary>
    public static XmlDocument XmlDoc
    {
      get { return XMLManager._xmlDoc; }
      set { XMLManager._xmlDoc = value; }
    }


    /// <summary>
    /// Project get and set tags.
    /// </summary>
    public static Functions GetProjectFunction()
    {
      // Nothing is cached: each call queries the shared document again, so a value stored through
      // SetProjectFunction is what the next call sees.
      try
      {
        // Every accessor follows one pattern. A missing node, a missing attribute or a failed
        // parse is logged and rethrown as BTException carrying only the localised message, and the
        // original exception is not attached. '//' matches at any depth, and SelectSingleNode
        // returns only the first match.
        // Only the codes 0, 3, 4 and 8 are recognised. Any other text, such as "9" or "", reads
        // back as Scenari rather than failing.
        switch (XmlDoc.SelectSingleNode("//function").InnerText)
        {
          case "0":
            return Functions.Scenari;
          case "3":
            return Functions.TermoregolazioneMODa;
          case "4":
            return Functions.TermoregolazioneMODb;
          case "8":
            return Functions.DiffusioneSonora;
          default:
            return Functions.Scenari;
        }
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }

    /// <summary>
    /// Enum.Format with "D" writes the enum's underlying integer as decimal text. The value reads
    /// back through GetProjectFunction unchanged only when that number is one of the four codes it
    /// recognises; any other stored number reads back as Scenari.
    /// </summary>
    public static void SetProjectFunction(Functions pmode)
    {
      try
      {
        XmlDoc.SelectSingleNode("//function").InnerText = Enum.Format(typeof(Functions), pmode, "D");
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// Only the text "1" means valid; "0", an empty element or any other text yields noValid. A
    /// missing isvalidate element still ends in the read error.
    /// </summary>
    public static ProjectValidity GetProjectValidity()
    {
      try
      {
        switch (XmlDoc.SelectSingleNode("//isvalidate").InnerText)
        {
          case "0":
            return ProjectValidity.noValid;
          case "1":
            return ProjectValidity.valid;
          default:
            return ProjectValidity.noValid;
        }
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }

    /// <summary>
    /// Stores the enum's underlying integer as decimal text, the same encoding SetProjectFunction
    /// uses, so GetProjectValidity reports valid only if that integer prints as "1".
    /// </summary>
    public static void SetProjectValidity(ProjectValidity pval)
    {
      try
      {
        XmlDoc.SelectSingleNode("//isvalidate").InnerText = Enum.Format(typeof(ProjectValidity), pval, "D");
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// Finds the first software element at any depth, and ver must be its direct child. A ver
    /// nested deeper, or one under a second software element, is not found.
    /// </summary>
    public static string GetVer()
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//software");
        return node.SelectSingleNode("ver").InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }

    /// <summary>
    /// Writes strVer verbatim with no format check into the same element GetVer reads.
    /// </summary>
    public static void SetVer(string strVer)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//software");
        node.SelectSingleNode("ver").InnerText = strVer;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }



    /// <summary>
    /// *****************************************************| PHISICAL CONFIG |
    /// </summary>
    #region pthysical

    /// <summary>
    /// Initial device configuration.
    /// </summary>
    public static string[] GetPhisicalConfiguration()
    {
      // Returns three strings. [0] is the project function as its integer value, and [1] and [2]
      // are the a and pl (or pf) texts of the module chosen by that function. For Scenari the
      // queries are "automazione/module/a" and "automazione/module/pl", relative to the first data
      // element, so every step must be a direct child, unlike the descendant searches the other
      // accessors use.
      string[] aaPl = new string[3];
      // Called outside the try block, so a failure here reaches the caller as the BTException
      // GetProjectFunction already raised, logged once rather than twice.
      Functions pMode = GetProjectFunction();

      // Stores the enum's integer value as text, not its name.
      aaPl[0] = ((int)pMode).ToString();

      string subtree = "";
      string nam = "";
      string plam = "";

      // The first address part is always read from a child named a; only the name of the second
      // part depends on the function.
      nam = "a";
      plam = "pl";

      try
      {
        switch (pMode)
        {
          case Functions.Scenari: // AUTOMAZIONE
            subtree = "automazione/module";
            break;
          case Functions.DiffusioneSonora: // DIFFUSIONE SONORA
            subtree = "diffusionesonora/amplifier";
            // Amplifiers keep their second address part in pf, so DiffusioneSonora reads a and pf,
            // matching GetDiffAmplifier.
            plam = "pf";
            break;
          // Both Termoregolazione modes read the same probe element.
          case Functions.TermoregolazioneMODa: 
          case Functions.TermoregolazioneMODb:
            subtree = "termoregolazione/probe";
            break;
        }

        XmlNode node = XmlDoc.SelectSingleNode("//data");
        // If no case matched, subtree stays empty and the query becomes "/a". That query finds nothing
        // under //data, so the call ends in the read error.
        aaPl[1] = node.SelectSingleNode(subtree + "/" + nam).InnerText;
        // If either element is absent, the exception lands in the catch below and no partly filled
        // array is returned.
        aaPl[2] = node.SelectSingleNode(subtree + "/" + plam).InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
      return aaPl;
    }
    #endregion







    #region "AUTOMAZIONE"

    /// <summary>
    /// ---> SCENARIO AUTOMATICO
    /// </summary>
    #region sceautomatico
    public static string[] GetScenModule()
    {
      // Reads a and then pl from the first module found anywhere under automazione under data, and
      // returns them as [a, pl] with the text unconverted.
      string[] aaPl = new string[2];
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//automazione//module");
        aaPl[0] = node.SelectSingleNode("a").InnerText;
        aaPl[1] = node.SelectSingleNode("pl").InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
      return aaPl;
    }

    /// <summary>
    /// Writes the integer as decimal text into the first a found anywhere below that module. That
    /// is the element GetScenModule reads when a is a direct child of module.
    /// </summary>
    public static void SetScenModuleA(int amb)
    {
      try
      {
        XmlDoc.SelectSingleNode("//data//automazione//module//a").InnerText = Convert.ToString(amb);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// Works like SetScenModuleA but for pl. The two parts are written by separate calls, so
    /// between those calls the document holds one new part and one old part.
    /// </summary>
    public static void SetScenModulePL(int pl)
    {
      try
      {
        XmlDoc.SelectSingleNode("//data//automazione//module//pl").InnerText = Convert.ToString(pl);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }


    /// <summary>
    /// aaPl[0] = num scenario
    /// aaPl[1] = nome
    /// aaPl[2] = icona
    /// </summary>
    public static string[] GetScenScenario(int n)
    {
      // The element name is built by appending n, so n = 2 queries //data//automazione//scen2.
      // There is no range check, and an index with no matching element ends in the read error.
      // Returns [num, name, icon] as stored text.
      string[] aaPl = new string[3];
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//automazione//scen" + n);
        aaPl[0] = node.SelectSingleNode("num").InnerText;
        aaPl[1] = node.SelectSingleNode("name").InnerText;
        aaPl[2] = node.SelectSingleNode("icon").InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
      return aaPl;
    }

    /// <summary>
    /// Stores num exactly as given, with no offset. Contrast GetScenSScenario, which adds one when
    /// reading the scenarievoluti entries.
    /// </summary>
    public static void SetScenScenarioNum(int n, int num)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//automazione//scen" + n);
        node.SelectSingleNode("num").InnerText = Convert.ToString(num);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// Replaces the name text of scenN under automazione; an empty string leaves an empty name
    /// element.
    /// </summary>
    public static void SetScenScenarioName(int n, string name)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//automazione//scen" + n);
        node.SelectSingleNode("name").InnerText = name;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// Writes the icon as the decimal text of the integer, so 7 becomes "7", and GetScenScenario
    /// returns it as that text.
    /// </summary>
    public static void SetScenScenarioIcon(int n, int icon)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//automazione//scen" + n);
        node.SelectSingleNode("icon").InnerText = Convert.ToString(icon);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }
    #endregion


    /// <summary>
    /// ---> SCENARIO EVOLUTO
    /// </summary>

    #region type
    public static string GetScenType()
    {
      // Returns the raw type text. A failure is reported with the xmlerrorwrite resource text, as
      // the setters do, not with the read text.
      try
      {
        return XmlDoc.SelectSingleNode("//data//scenarievoluti//type").InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }
    /// <summary>
    /// Stores type verbatim; this method checks no set of allowed values.
    /// </summary>
    public static void SetScenType(string type)
    {
      try
      {
        XmlDoc.SelectSingleNode("//data//scenarievoluti//type").InnerText = type;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }
    #endregion


    #region scenario
    /// <summary>
    /// aaPl[0] = a
    /// aaPl[1] = pl
    /// </summary>
    public static string[] GetScenSModule()
    {
      // Same shape as GetScenModule but under scenarievoluti: returns [a, pl] from the first
      // module element there.
      string[] aaPl = new string[2];
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//module");
        aaPl[0] = node.SelectSingleNode("a").InnerText;
        aaPl[1] = node.SelectSingleNode("pl").InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
      return aaPl;
    }

    /// <summary>
    /// Writes the integer as decimal text into the first a anywhere under that module.
    /// </summary>
    public static void SetScenSModuleA(int amb)
    {
      try
      {
        XmlDoc.SelectSingleNode("//data//scenarievoluti//module//a").InnerText = Convert.ToString(amb);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// Counterpart of SetScenSModuleA for pl.
    /// </summary>
    public static void SetScenSModulePL(int pl)
    {
      try
      {
        XmlDoc.SelectSingleNode("//data//scenarievoluti//module//pl").InnerText = Convert.ToString(pl);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }


    /// <summary>
    /// This path uses single slashes, so scenarievoluti must be a direct child of data and scennum
    /// a direct child of that. Text such as "" or "abc", or a number too large for an int, makes
    /// int.Parse throw and ends in the read error.
    /// </summary>
    public static int GetScenSnum()
    {
      try
      {
        return int.Parse(XmlDoc.SelectSingleNode("//data/scenarievoluti/scennum").InnerText);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }
    /// <summary>
    /// Takes the count as a string and stores it unchecked, so storing "x" makes every later
    /// GetScenSnum call fail. Its failures carry the xmlerrorread text, not xmlerrorwrite.
    /// </summary>
    public static void SetScenSnum(string val)
    {
      try
      {
        XmlDoc.SelectSingleNode("//data/scenarievoluti/scennum").InnerText = val;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }

    /// <summary>
    /// aaPl[0] = num scenario
    /// aaPl[1] = nome
    /// aaPl[2] = time
    /// aaPl[3] = enabled
    /// aaPl[4] = condizione (attiva/non attiva)
    /// aaPl[5] = a
    /// aaPl[6] = pl
    /// aaPl[7] = status
    /// </summary>
    public static string[] GetScenSScenario(int n)
    {
      // Returns eight strings in the order listed above, all read from scenN under scenarievoluti;
      // for example, n = 1 queries scen1.
      string[] aaPl = new string[8];
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//scen" + n);
        // Returns num one higher than stored: "0" returns "1" and "4" returns "5". Text that
        // int.Parse rejects, such as "" or "x", is returned as stored.
        try
        {
          aaPl[0] = (int.Parse(node.SelectSingleNode("num").InnerText) + 1).ToString();
        }
        catch
        {
          // If num itself is absent, this fallback also throws, and that exception reaches the
          // outer catch and becomes the read error.
          aaPl[0] = node.SelectSingleNode("num").InnerText.ToString();
        }
        aaPl[1] = node.SelectSingleNode("name").InnerText;
        aaPl[2] = node.SelectSingleNode("time").InnerText;
        aaPl[3] = node.SelectSingleNode("enabled").InnerText;
        // active is an attribute of condition, not a child element. If either the element or the
        // attribute is absent, the null result throws and the read fails.
        aaPl[4] = node.SelectSingleNode("condition").Attributes["active"].InnerText;
        // condition//a searches all descendants of condition, so a, pl and status may sit at any
        // depth below it, and the first match in document order is used.
        aaPl[5] = node.SelectSingleNode("condition//a").InnerText;
        aaPl[6] = node.SelectSingleNode("condition//pl").InnerText;
        aaPl[7] = node.SelectSingleNode("condition//status").InnerText;
      }
      catch(Exception ex)
      {
        // Unlike most accessors, this one logs the whole exception with a tag naming the class and
        // method, not just its message.
        calravia.TiLocalDisplay.Managers.LogManager.LogException(ex, "[XMLmanager][GetScenSScenario]");
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
      return aaPl;
    }

    /// <summary>
    /// Stores num unchanged, so storing 4 reads back through GetScenSScenario as "5".
    /// </summary>
    public static void SetScenSScenarioNum(int n, int num)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//scen" + n);
        node.SelectSingleNode("num").InnerText = Convert.ToString(num);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    public static void SetScenSScenarioName(int n, string name)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//scen" + n);
        node.SelectSingleNode("name").InnerText = name;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    public static void SetScenSScenarioTime(int n, string time)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//scen" + n);
        node.SelectSingleNode("time").InnerText = time;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// Stores true as "1" and false as "0", the same encoding used by the condition status,
    /// alarmenabled and zone enabled setters.
    /// </summary>
    public static void SetScenSScenarioEnabled(int n, bool val)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//scen" + n);
        node.SelectSingleNode("enabled").InnerText = val == true ? "1" : "0";
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// Writes any integer into the active attribute as decimal text, and GetScenSScenario returns
    /// it as that text without interpreting it.
    /// </summary>
    public static void SetScenSScenarioCondition(int n, int val)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//scen" + n);
        node.SelectSingleNode("condition").Attributes["active"].InnerText = val.ToString();
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// Writes into the first a anywhere under condition, which is the element GetScenSScenario
    /// reads back as [5].
    /// </summary>
    public static void SetScenSScenarioConditionA(int n, int amb)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//scen" + n);
        node.SelectSingleNode("condition//a").InnerText = Convert.ToString(amb);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    public static void SetScenSScenarioConditionPL(int n, int pl)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//scen" + n);
        node.SelectSingleNode("condition//pl").InnerText = Convert.ToString(pl);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// Stores true as "1" and false as "0", which GetScenSScenario reads back as [7].
    /// </summary>
    public static void SetScenSScenarioConditionStatus(int n, bool val)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//scen" + n);
        node.SelectSingleNode("condition//status").InnerText = val == true ? "1" : "0";
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }
    #endregion

    #region actuactor
    /// <summary>
    /// Follows the same rules as GetScenSnum, but for actnum: a direct-child path and int.Parse, so
    /// non-numeric text ends in the read error.
    /// </summary>
    public static int GetScenAnum()
    {
      try
      {
        return int.Parse(XmlDoc.SelectSingleNode("//data/scenarievoluti/actnum").InnerText);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }
    /// <summary>
    /// Stores the string unchecked, and its failures carry the xmlerrorread text.
    /// </summary>
    public static void SetScenAnum(string val)
    {
      try
      {
        XmlDoc.SelectSingleNode("//data/scenarievoluti/actnum").InnerText = val;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }

    /// <summary>
    /// aaPl[0] = ambiente
    /// aaPl[1] = pl
    /// aaPl[2] = nome
    /// aaPl[3] = time
    /// aaPl[4] = length
    /// aaPl[5] = enabled
    /// aaPl[6] = condizione (attiva/non attiva)
    /// aaPl[7] = a
    /// aaPl[8] = pl
    /// aaPl[9] = status
    /// </summary>
    public static string[] GetScenAActuator(int n)
    {
      // Returns ten strings in the order listed above from actN under scenarievoluti. Unlike the
      // scenario entries, there is no num field and no offset.
      string[] aaPl = new string[10];
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//act" + n);
        aaPl[0] = node.SelectSingleNode("a").InnerText;
        aaPl[1] = node.SelectSingleNode("pl").InnerText;
        aaPl[2] = node.SelectSingleNode("name").InnerText;
        aaPl[3] = node.SelectSingleNode("time").InnerText;
        // If length is absent or not an integer, [4] stays null and reading carries on with the
        // next field. A valid text is normalised by the round trip, so "007" or " 7 " becomes "7".
        try
        {
          int i = int.Parse(node.SelectSingleNode("length").InnerText);
          aaPl[4] = Convert.ToString(i);
        }
        catch
        {
        }
        aaPl[5] = node.SelectSingleNode("enabled").InnerText;
        // Uses the same layout as the scenario condition: an active attribute, plus a, pl and
        // status somewhere below the condition element.
        aaPl[6] = node.SelectSingleNode("condition").Attributes["active"].InnerText;
        aaPl[7] = node.SelectSingleNode("condition//a").InnerText;
        aaPl[8] = node.SelectSingleNode("condition//pl").InnerText;
        aaPl[9] = node.SelectSingleNode("condition//status").InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
      return aaPl;
    }

    /// <summary>
    /// Sets the actuator's own a, the direct child read back as [0], not the a under condition.
    /// </summary>
    public static void SetScenAActuatorA(int n, int amb)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//act" + n);
        node.SelectSingleNode("a").InnerText = Convert.ToString(amb);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// Sets the actuator's own pl, which is read back as [1].
    /// </summary>
    public static void SetScenAActuatorPL(int n, int pl)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//act" + n);
        node.SelectSingleNode("pl").InnerText = Convert.ToString(pl);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    public static void SetScenAActuatorName(int n, string name)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//act" + n);
        node.SelectSingleNode("name").InnerText = name;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    public static void SetScenAActuatorTime(int n, string time)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//act" + n);
        node.SelectSingleNode("time").InnerText = time;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// Writes the integer as text, so GetScenAActuator later returns it in normalised form; for
    /// example, -3 comes back as "-3".
    /// </summary>
    public static void SetScenAActuatorLength(int n, int val)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//act" + n);
        node.SelectSingleNode("length").InnerText = Convert.ToString(val);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// Stores true as "1" and false as "0", which is read back as [5].
    /// </summary>
    public static void SetScenAActuatorEnabled(int n, bool val)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//act" + n);
        node.SelectSingleNode("enabled").InnerText = val == true ? "1" : "0";
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// Writes any integer into the active attribute of the actuator's condition, which is read back
    /// as [6].
    /// </summary>
    public static void SetScenAActuatorCondition(int n, int val)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//act" + n);
        node.SelectSingleNode("condition").Attributes["active"].InnerText = val.ToString();
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// Writes the a under condition, read back as [7]; SetScenAActuatorA writes the actuator's own
    /// a.
    /// </summary>
    public static void SetScenAActuatorConditionA(int n, int amb)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//act" + n);
        node.SelectSingleNode("condition//a").InnerText = Convert.ToString(amb);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    public static void SetScenAActuatorConditionPL(int n, int pl)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//act" + n);
        node.SelectSingleNode("condition//pl").InnerText = Convert.ToString(pl);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// Stores true as "1" and false as "0", which is read back as [9].
    /// </summary>
    public static void SetScenAActuatorConditionStatus(int n, bool val)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//act" + n);
        node.SelectSingleNode("condition//status").InnerText = val == true ? "1" : "0";
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }
    #endregion

    #region option
    /// <summary>
    /// Each option getter finds the first option element under scenarievoluti and reads a direct
    /// child of it. All of them return raw text except GetScenPTone, which parses an integer.
    /// </summary>
    public static string GetScenPMaster()
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//option");
        return node.SelectSingleNode("master").InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }
    /// <summary>
    /// Stores "1" for true and "0" for false, and GetScenPMaster returns that text, not a bool.
    /// </summary>
    public static void SetScenPMaster(bool val)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//option");
        node.SelectSingleNode("master").InnerText = val == true ? "1" : "0";
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// Non-numeric tone text such as "" makes int.Parse throw, which ends in the read error.
    /// </summary>
    public static int GetScenPTone()
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//option");
        return int.Parse(node.SelectSingleNode("tone").InnerText);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }
    public static void SetScenPTone(int val)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//option");
        node.SelectSingleNode("tone").InnerText = Convert.ToString(val);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// Reads the direct child a of option, while the setter below searches all descendants of
    /// option. The two reach the same element when a is a direct child.
    /// </summary>
    public static string GetScenPA()
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//option");
        return node.SelectSingleNode("a").InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }

    public static void SetScenPA(int amb)
    {
      try
      {
        XmlDoc.SelectSingleNode("//data//scenarievoluti//option//a").InnerText = Convert.ToString(amb);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// Returns pf as raw text; SetScenPPF writes integers as decimal text.
    /// </summary>
    public static string GetScenPPF()
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//option");
        return node.SelectSingleNode("pf").InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }

    public static void SetScenPPF(int pf)
    {
      try
      {
        XmlDoc.SelectSingleNode("//data//scenarievoluti//option//pf").InnerText = Convert.ToString(pf);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    public static string GetScenPN()
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//option");
        return node.SelectSingleNode("n").InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }
    /// <summary>
    /// Stores n verbatim, and GetScenPN returns the same text.
    /// </summary>
    public static void SetScenPN(string n)
    {
      try
      {
        XmlDoc.SelectSingleNode("//data//scenarievoluti//option//n").InnerText = n;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    public static string GetScenPS()
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//option");
        return node.SelectSingleNode("s").InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }
    public static void SetScenPS(string s)
    {
      try
      {
        XmlDoc.SelectSingleNode("//data//scenarievoluti//option//s").InnerText = s;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// alarmtime is kept as free text, and neither the getter nor the setter checks its format.
    /// </summary>
    public static string GetScenPAlarmtime()
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//option");
        return node.SelectSingleNode("alarmtime").InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }
    public static void SetScenPAlarmtime(string alarmtime)
    {
      try
      {
        XmlDoc.SelectSingleNode("//data//scenarievoluti//option//alarmtime").InnerText = alarmtime;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    public static string GetScenPAlarmenabled()
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//option");
        return node.SelectSingleNode("alarmenabled").InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }
    /// <summary>
    /// Stores true as "1" and false as "0", and GetScenPAlarmenabled returns that text.
    /// </summary>
    public static void SetScenPAlarmenabled(bool val)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//scenarievoluti//option");
        node.SelectSingleNode("alarmenabled").InnerText = val == true ? "1" : "0";
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }
    #endregion
    #endregion

    #region "TERMOREGOLAZIONE"

    /// <summary>
    /// ***************************************************** | TERMOREGOLAZIONE |
    /// </summary>
    public static string GetTermoA()
    {
      // The probe address parts a and pl are plain strings in both directions, with no conversion.
      // The other termoregolazione getters read direct children of the first termoregolazione
      // element under data.
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//termoregolazione//probe");
        return node.SelectSingleNode("a").InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }
    /// <summary>
    /// Writes amb verbatim into the first a anywhere under the probe. That is the element GetTermoA
    /// reads when a is a direct child.
    /// </summary>
    public static void SetTermoA(string amb)
    {
      try
      {
        XmlDoc.SelectSingleNode("//data//termoregolazione//probe//a").InnerText = amb;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    public static string GetTermoPL()
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//termoregolazione//probe");
        return node.SelectSingleNode("pl").InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }
    public static void SetTermoPL(string pl)
    {
      try
      {
        XmlDoc.SelectSingleNode("//data//termoregolazione//probe//pl").InnerText = pl;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    public static string GetTermoFancoil()
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//termoregolazione");
        return node.SelectSingleNode("fancoil").InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }
    /// <summary>
    /// This mapping is the reverse of the other boolean setters: true is stored as "0" and false as
    /// "1". GetTermoFancoil returns the raw text, so a caller that converts it back must use the
    /// same mapping.
    /// </summary>
    public static void SetTermoFancoil(bool val)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//termoregolazione");
        node.SelectSingleNode("fancoil").InnerText = val == true ? "0" : "1";
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    public static string GetTermoPump()
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//termoregolazione");
        return node.SelectSingleNode("pump").InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }
    /// <summary>
    /// The getter reads pump as a direct child of termoregolazione, while this setter finds the
    /// first pump at any depth below it.
    /// </summary>
    public static void SetTermoPump(string pump)
    {
      try
      {
        XmlDoc.SelectSingleNode("//data//termoregolazione//pump").InnerText = pump;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    public static string GetTermoMod()
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//termoregolazione");
        return node.SelectSingleNode("mod").InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }
    public static void SetTermoMod(string mod)
    {
      try
      {
        XmlDoc.SelectSingleNode("//data//termoregolazione//mod").InnerText = mod;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// sla is the only numeric getter in this group. Text such as "" or "abc" makes int.Parse throw
    /// and ends in the read error.
    /// </summary>
    public static int GetTermoSla()
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//termoregolazione");
        return int.Parse(node.SelectSingleNode("sla").InnerText);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }
    public static void SetTermoSla(int sla)
    {
      try
      {
        XmlDoc.SelectSingleNode("//data//termoregolazione//sla").InnerText = Convert.ToString(sla);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    public static string GetTermoDel()
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//termoregolazione");
        return node.SelectSingleNode("del").InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }
    /// <summary>
    /// Stores del verbatim with no check.
    /// </summary>
    public static void SetTermoDel(string del)
    {
      try
      {
        XmlDoc.SelectSingleNode("//data//termoregolazione//del").InnerText = del;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    #endregion


    /// <summary>
    /// *******************************************| DIFFUSIONE SONORA |
    /// </summary>
    #region "DIFFUSIONE SONORA"

    /// <summary>
    /// DEFAULT amplifier address
    /// </summary>
    public static string[] GetDiffAmplifier()
    {
      // Returns [a, pf] for the first amplifier under diffusionesonora. GetPhisicalConfiguration
      // returns the same pair as [1] and [2] when the function is DiffusioneSonora.
      string[] aaPl = new string[2];
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//diffusionesonora//amplifier");
        aaPl[0] = node.SelectSingleNode("a").InnerText;
        aaPl[1] = node.SelectSingleNode("pf").InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
      return aaPl;
    }

    /// <summary>
    /// a is passed as a string here and pf as an int, but both are stored as text.
    /// </summary>
    public static void SetDiffAmplifierA(string amb)
    {
      try
      {
        XmlDoc.SelectSingleNode("//data//diffusionesonora//amplifier//a").InnerText = amb;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    public static void SetDiffAmplifierPF(int pf)
    {
      try
      {
        XmlDoc.SelectSingleNode("//data//diffusionesonora//amplifier//pf").InnerText = Convert.ToString(pf);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// DEFAULT source
    /// </summary>
    public static int GetDefaultSource()
    {
      // Any failure, including a missing element, non-numeric text or an unset document, returns 0
      // without logging. A caller therefore cannot tell a stored 0 from a value that could not be
      // read.
      try
      {
        return int.Parse(XmlDoc.SelectSingleNode("//data//diffusionesonora//m").InnerText);
      }
      catch (Exception)
      {
          return 0;
      }
    }
    /// <summary>
    /// Failures here carry the xmlerrorread text.
    /// </summary>
    public static void SetDefaultSource(int val)
    {
      try
      {
        XmlDoc.SelectSingleNode("//data//diffusionesonora//m").InnerText = Convert.ToString(val);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }

    /// <summary>
    /// SOURCE number
    /// </summary>
    public static int GetDiffSourceNum()
    {
      // A missing sourcenum element ends in the read error, but bad content does not. Text that
      // int.Parse rejects leaves t at 0, and a value outside 0 to 9 also returns 0: "7" gives 7,
      // while "12", "-1" and "abc" all give 0.
      try
      {
        string tstr = XmlDoc.SelectSingleNode("//data//diffusionesonora//sourcenum").InnerText;
        int t=0;
        try
        {
          t = int.Parse(tstr);
          if (t < 0 || t > 9) { return 0; }
        }
        catch { }
        return t;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }
    /// <summary>
    /// No range check is made: storing 12 succeeds but reads back through GetDiffSourceNum as 0.
    /// </summary>
    public static void SetDiffSourceNum(int val)
    {
      try
      {
        XmlDoc.SelectSingleNode("//data//diffusionesonora//sourcenum").InnerText = Convert.ToString(val);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }

    /// <summary>
    /// SOURCE name
    /// </summary>
    public static void SetDiffSourceName(int n, string name)
    {
      // Writes only the name child of sourceN; for n = 4 the query is
      // //data//diffusionesonora//source4.
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//diffusionesonora//source" + n);
        node.SelectSingleNode("name").InnerText = name;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// delete an element from list
    /// </summary>
    public static void DelDiffElement(int selectedEl, int numberEl)
    {
      // Removes entry selectedEl by shifting each later entry down one slot, then stores numberEl
      // - 1 as sourcenum. For selectedEl = 2 and numberEl = 4, source2 takes source3's texts,
      // source3 takes source4's, sourcenum becomes "3", and source4 keeps its old texts.
      XmlNode node = null;
      XmlNode next = null;

      try
      {
        // Every source element from index selectedEl up to index numberEl must exist, because each
        // step also reads the next one. A missing one throws midway, after the earlier copies have
        // been applied, and leaves sourcenum as it was. If selectedEl is not below numberEl,
        // nothing is copied but sourcenum is still set to numberEl - 1.
        for (int i = selectedEl; i < numberEl; i++)
        {
          node = _xmlDoc.SelectSingleNode("//data//diffusionesonora//source" + i);
          next = _xmlDoc.SelectSingleNode("//data//diffusionesonora//source" + (i + 1));
          // Children are matched by position, not by name, so this depends on every source element
          // listing its children in the same order. A child with no counterpart in the next
          // element is left unchanged.
          for (int j = 0; j < node.ChildNodes.Count; j++)
          {
            if (node.ChildNodes.Item(j) != null && next.ChildNodes.Item(j) != null)
              node.ChildNodes.Item(j).InnerText = next.ChildNodes.Item(j).InnerText;
          }
        }
        XmlDoc.SelectSingleNode("//data//diffusionesonora//sourcenum").InnerText = Convert.ToString(numberEl - 1);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }

    /// <summary>
    /// Move selected element in selected way - Up or Down
    /// </summary>
    public static void MoveDiffElement(int selectedEl, MoveWay moveWay)
    {
      // Swaps the child texts of the selected source with those of its neighbour, one lower for up
      // or one higher for down; for selectedEl = 3 and up, source3 and source2 exchange contents.
      // The element nodes stay where they are, and only their text moves.
      XmlNode node;
      XmlNode next;
      XmlNode cloneNext;
      int moveg = 0;

      // A MoveWay value other than up or down leaves moveg at 0, so the element is paired with
      // itself and nothing changes.
      switch (moveWay)
      {
        case MoveWay.up:
          moveg = -1;
          break;
        case MoveWay.down:
          moveg = 1;
          break;
      }

      try
      {
        node = _xmlDoc.SelectSingleNode("//data//diffusionesonora//source" + selectedEl);
        next = _xmlDoc.SelectSingleNode("//data//diffusionesonora//source" + (selectedEl + moveg));
        // Takes a deep copy of the neighbour before its texts are overwritten. The second loop
        // copies from this copy, because by then next already holds node's texts. If the neighbour
        // does not exist, calling Clone on null throws here, before either element has been
        // changed.
        cloneNext = next.Clone();

        // As in DelDiffElement, children are paired by position, and the loop bound is the
        // selected element's child count.
        for (int j = 0; j < node.ChildNodes.Count; j++)
        {
          if (next.ChildNodes.Item(j) != null && node.ChildNodes.Item(j) != null)
            next.ChildNodes.Item(j).InnerText = node.ChildNodes.Item(j).InnerText;
        }
        for (int j = 0; j < node.ChildNodes.Count; j++)
        {
          if (node.ChildNodes.Item(j) != null && cloneNext.ChildNodes.Item(j) != null)
            node.ChildNodes.Item(j).InnerText = cloneNext.ChildNodes.Item(j).InnerText;
        }
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }

    /// <summary>
    /// aaPl[0] = address
    /// aaPl[1] = name
    /// aaPl[2] = type
    /// </summary>
    public static string[] GetDiffSource(int n)
    {
      // Returns [address, name, type] as text from sourceN, with no range check against sourcenum.
      XmlNode node;
      string[] aaPl = new string[3];
      try
      {
        node = XmlDoc.SelectSingleNode("//data//diffusionesonora//source" + n);
        aaPl[0] = node.SelectSingleNode("address").InnerText;
        aaPl[1] = node.SelectSingleNode("name").InnerText;
        aaPl[2] = node.SelectSingleNode("type").InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
      return aaPl;
    }

    /// <summary>
    /// Writes type as decimal text, which GetDiffSource returns as [2].
    /// </summary>
    public static void SetDiffSourceType(int n, int type)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//diffusionesonora//source" + n);
        node.SelectSingleNode("type").InnerText = Convert.ToString(type);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }
    #endregion



    /// <summary>
    /// ********************************************| ANTIINTRUSIONE |
    /// </summary>
    #region "ANTIINTRUSIONE"
    public static string[] GetAntiintDisplayaddress()
    {
      // Returns [a, pl] of the first displayaddress element under antiintrusione.
      string[] aaPl = new string[2];
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//antiintrusione//displayaddress");
        aaPl[0] = node.SelectSingleNode("a").InnerText;
        aaPl[1] = node.SelectSingleNode("pl").InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
      return aaPl;
    }

    /// <summary>
    /// int.ToString here produces the same decimal text as Convert.ToString does in the other
    /// setters.
    /// </summary>
    public static void SetAntiintDisplayaddressA(int amb)
    {
      try
      {
        XmlDoc.SelectSingleNode("//data//antiintrusione//displayaddress//a").InnerText = amb.ToString();
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    public static void SetAntiintDisplayaddressPL(int pl)
    {
      try
      {
        XmlDoc.SelectSingleNode("//data//antiintrusione//displayaddress//pl").InnerText = pl.ToString();
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// aaPl[0] = enabled
    /// aaPl[1] = nome
    /// </summary>
    public static string[] GetAntiintZone(int n)
    {
      // A zone keeps its enabled flag in an attribute and its name as the element's own text. Only
      // "1" counts as enabled, so "0", "" and "yes" all give "0". A missing enabled attribute
      // makes the indexer return null, which throws and ends in the read error.
      XmlNode node;
      string[] aaPl = new string[2];
      try
      {
        node = XmlDoc.SelectSingleNode("//data//antiintrusione//zone" + n);

        switch (node.Attributes["enabled"].InnerText)
        {
          case "1":
            aaPl[0] = "1";
            break;
          default:
            aaPl[0] = "0";
            break;
        }
        // InnerText joins the text of all descendants, so any child elements of the zone would
        // have their text run together into the name.
        aaPl[1] = node.InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
      return aaPl;
    }
    /// <summary>
    /// Stores true as "1" and false as "0" in the enabled attribute that GetAntiintZone reads.
    /// </summary>
    public static void SetAntiintZoneEnabled(int n, bool val)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//antiintrusione//zone" + n);
        node.Attributes["enabled"].InnerText = val == true ? "1" : "0";
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// Setting InnerText replaces every child of the zone with a single text node. Attributes are
    /// not children, so the enabled attribute is kept.
    /// </summary>
    public static void SetAntiintZoneName(int n, string val)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//data//antiintrusione//zone" + n);
        node.InnerText = val;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.Log(e.Message);
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }
    #endregion



    #region "Miscellaneous"

    /// <summary>
    /// Stores val verbatim in the first clock element at any depth, with no check of the date
    /// format.
    /// </summary>
    public static void SetDateTime(string val)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//clock");
        node.InnerText = val;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.LogException(e, "[XMLManager][SetDateTime]");
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// Returns the clock text as stored; failures carry the xmlerrorwrite text.
    /// </summary>
    public static string GetDateTime()
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//clock");
        return node.InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.LogException(e, "[XMLManager][GetDateTime]");
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// The screensaver setting is plain text in both directions.
    /// </summary>
    public static void SetScreensaver(string val)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//screensaver");
        node.InnerText = val;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.LogException(e, "[XMLManager][SetScreensaver]");
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// Failures here also carry the xmlerrorwrite text.
    /// </summary>
    public static string GetScreensaver()
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//screensaver");
        return node.InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.LogException(e, "[XMLManager][GetScreensaver]");
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// Returns the dispdata text as stored.
    /// </summary>
    public static string GetDate()
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//dispdata");
        return node.InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.LogException(e, "[XMLManager][GetDate]");
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }

    /// <summary>
    /// Returns the dispora text as stored.
    /// </summary>
    public static string GetTime()
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//dispora");
        return node.InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.LogException(e, "[XMLManager][GetTime]");
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }

    /// <summary>
    /// The stored text must parse as an int. SetContrast takes a string and does not check it, so
    /// storing "high" makes this getter fail with the read error.
    /// </summary>
    public static int GetContrast()
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//contrast");
        return int.Parse(node.InnerText);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.LogException(e, "[XMLManager][GetContrast]");
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }
    public static void SetContrast(string val)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//contrast");
        node.InnerText = val;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.LogException(e, "[XMLManager][SetContrast]");
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// Parses the language text with int.Parse, so an empty or non-numeric value ends in the read
    /// error.
    /// </summary>
    public static int GetLanguage()
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//language");
        return int.Parse(node.InnerText);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.LogException(e, "[XMLManager][GetLanguage]");
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }
    public static void SetLanguage(int val)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//language");
        node.InnerText = Convert.ToString(val);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.LogException(e, "[XMLManager][SetLanguage]");
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// Returns raw text, even though SetBrightness writes an integer.
    /// </summary>
    public static string GetBrightness()
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//illumination");
        return node.InnerText;
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.LogException(e, "[XMLManager][GetBrightness]");
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }
    public static void SetBrightness(int val)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//illumination");
        node.InnerText = Convert.ToString(val);
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.LogException(e, "[XMLManager][SetBrightness]");
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }

    /// <summary>
    /// Enum.Parse accepts either a member name or numeric text, and numeric text parses even if no
    /// member has that value. An empty string or an unknown name throws and ends in the read error.
    /// </summary>
    public static Styles GetSkin()
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//skin");
        return (Styles)(Enum.Parse(typeof(Styles), node.InnerText));
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.LogException(e, "[XMLManager][GetSkin]");
        throw new BTException(GenericUtility.RM.GetString("xmlerrorread"));
      }
    }
    /// <summary>
    /// Writes the integer value, not the name, so GetSkin reads it back through the numeric path of
    /// Enum.Parse.
    /// </summary>
    public static void SetSkin(Styles val)
    {
      try
      {
        XmlNode node = XmlDoc.SelectSingleNode("//skin");
        node.InnerText = Convert.ToString(((int)val));
      }
      catch (Exception e)
      {
        calravia.TiLocalDisplay.Managers.LogManager.LogException(e, "[XMLManager][SetSkin]");
        throw new BTException(GenericUtility.RM.GetString("xmlerrorwrite"));
      }
    }
    #endregion

  }
}
