/*
 * Applies a visual theme to a Windows Forms control tree using a zip package that holds an XML
 * template and image files. A factory builds an instance, which extracts the zip into a temporary
 * folder and loads the XML; the caller may keep one instance in a shared static slot. ApplyTheme
 * walks the control tree depth first. Each control's Tag is taken as a path under theme_template,
 * and the element name found there picks a handler that copies colours, images, icons and numbers
 * onto the control's properties by reflection. Every image and icon is loaded under the caller id,
 * which Dispose passes to BTUtil.SafeDisposeImages before it empties the extracted folder.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using System.IO;
using System.Reflection;
using Janus.Windows.EditControls;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Janus.Windows.UI.StatusBar;
using calravia.common.utils;
using calravia.common.Exceptions;
using DevComponents.DotNetBar.Rendering;
using DevComponents.DotNetBar.Metro;
using Janus.Windows.GridEX;
using VisualHint.SmartPropertyGrid;

namespace calravia.SyvaLio
{
    /// <summary>
    /// Holds one extracted theme and its parsed XML template. The RightToLeft flag affects both the
    /// right-to-left layout of themed controls and which icon buttons receive.
    /// </summary>
    public class BTThemeParser
    {
        /// <summary>
        /// Serialises construction in CreateInstance, so two threads cannot empty and unzip into
        /// the shared resources folder at the same moment. The static instance accessors do not
        /// take this lock.
        /// </summary>
        private static readonly object _lockObj = new object();
        //
        // Members
        //
        private int _id;

        /// <summary>
        /// Extracts the theme pack and parses its XML. If startupFolder plus themePackFilename does
        /// not exist, it only logs and returns, leaving _xmlDocument null and _resourcesDirectory
        /// empty, so later theming sets only right-to-left properties. Errors during extraction or
        /// parsing are shown in a message box and not propagated, so a caller always gets an
        /// instance back.
        /// </summary>
        private BTThemeParser(string callerId, string startupFolder, string tmpFolder, string themePackFilename, string xmlFileName)
        {
            _callerId = callerId;

            // A random number that tags this instance in console log lines and in ToString;
            // nothing checks it for uniqueness.
            _id = new Random().Next();

            _startupFolder = startupFolder;
            _tmpFolder = tmpFolder;
            _themePackFilename = themePackFilename;
            _xmlFileName = xmlFileName;

            Console.WriteLine("[BTThemeParser] Init: {0}", _id);

            String msg = "[BTThemeParser] startupFolder = {0}\ntmpFolder = {1}\nthemePackFilename = {2}\nxmlFileName = {3}\n";
            Console.WriteLine(String.Format(msg,startupFolder,tmpFolder,themePackFilename,xmlFileName));

            // The pack is looked up in startupFolder, not in tmpFolder; tmpFolder only receives
            // the extracted files.
            if (!File.Exists(Path.Combine(startupFolder, themePackFilename)))
            {
                Console.WriteLine("[BTThemeParser] NO THEME FOR:   {0}", _id);
                return;
            }

            //EXTRACT THEME ELEMENTS (IMAGES)
            try
            {
                // Every instance uses this same folder name under tmpFolder, so constructing a
                // second instance with the same tmpFolder empties the files the first one
                // extracted.
                _resourcesDirectory = Path.Combine(_tmpFolder, "BTThemeParser.Resources");
                if (Directory.Exists(_resourcesDirectory))
                {
                    // Emptied first so that files from an earlier extraction do not stay next to
                    // the new theme's files.
                    BTUtil.ClearFolder(_resourcesDirectory, BTUtil.DeleteOptions.filesAndSubdirectories);
                }
                BTUtil.CreateFolder(_resourcesDirectory);

                // Image and icon names in the XML are later joined to this folder with a
                // backslash, so they are paths relative to the root of the zip contents.
                BTUtil.UnzipAll(Path.Combine(_startupFolder, _themePackFilename), null, _resourcesDirectory, false, true);

                // Create the XML document
                _xmlDocument = new XmlDocument();
                // If the XML file is missing from the zip, the reader throws here. _xmlDocument
                // has already been created at that point, so the instance keeps an empty document:
                // every SelectSingleNode on it returns null and no theme value is applied.
                using (StreamReader xmlStreamReader = new StreamReader(Path.Combine(_resourcesDirectory, _xmlFileName)))
                {
                    _xmlDocument.LoadXml(xmlStreamReader.ReadToEnd());
                }
            }
            catch (Exception e)
            {
                // Shows the message and stack trace to the user and then continues; nothing is
                // rethrown.
                MessageBox.Show(string.Format("Internal error while opening zip: {0}\n{1}", e.Message, e.StackTrace));
            }
        }

        /// <summary>
        /// Uses theme.zip and themeTemplate.xml from the folder of the executing assembly.
        /// </summary>
        public static BTThemeParser CreateInstance(String callerId, String tmpFolder)
        {
            String themePackFile = "theme.zip";
            String startupFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            String xmlFileName = "themeTemplate.xml";

            return CreateInstance(callerId, tmpFolder, themePackFile, xmlFileName, startupFolder);
        }
        /// <summary>
        /// Takes the pack name from the caller and uses themeTemplate.xml from the folder of the
        /// executing assembly.
        /// </summary>
        public static BTThemeParser CreateInstance(String callerId, String tmpFolder, String themePackFilename)
        {
            String startupFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            String xmlFileName = "themeTemplate.xml";

            return CreateInstance(callerId, tmpFolder, themePackFilename, xmlFileName, startupFolder);
        }
        /// <summary>
        /// Lets the caller choose both the pack name and the folder it is read from; the XML name
        /// stays themeTemplate.xml.
        /// </summary>
        public static BTThemeParser CreateInstance(String callerId, String tmpFolder, String themePackFilename, String startupFolder)
        {
            String xmlFileName = "themeTemplate.xml";

            return CreateInstance(callerId, tmpFolder, themePackFilename, xmlFileName, startupFolder);
        }
        /// <summary>
        /// All overloads end here. The parameter order differs from the constructor's: here
        /// xmlFileName comes before startupFolder. The new instance is not stored in the static
        /// slot; call SetInstance or the Instance setter for that.
        /// </summary>
        public static BTThemeParser CreateInstance(String callerID, String tmpFolder, String themePackFilename, String xmlFileName, String startupFolder)
        {
            lock(_lockObj)
            {
                BTThemeParser instance = new BTThemeParser(callerID, startupFolder, tmpFolder, themePackFilename, xmlFileName);

                Console.WriteLine("[CreateInstance] CREATED:   {0}", instance._id);

                return instance;
            }
    
        }

        /// <summary>
        /// Replaces the shared instance without disposing the previous one. Call ReleaseInstance
        /// first if the old instance's images and extracted folder should be handed to Dispose.
        /// </summary>
        public static void SetInstance(BTThemeParser instance)
        {
            _staticInstance = instance;
        }

        /// <summary>
        /// Returns null until SetInstance or the Instance setter has run, and returns null again
        /// after ReleaseInstance.
        /// </summary>
        public static BTThemeParser GetInstance()
        {
            return _staticInstance;
        }

        /// <summary>
        /// Disposes the shared instance and clears the slot. A second call finds null and does
        /// nothing.
        /// </summary>
        public static void ReleaseInstance()
        {
            if (_staticInstance != null)
            {
                Console.WriteLine("[ReleaseInstance] RELEASED: {0}", _staticInstance._id);
                _staticInstance.Dispose();
                _staticInstance = null;
            }
        }

        /// <summary>
        /// Passes _callerId to BTUtil.SafeDisposeImages, empties the extracted folder and drops the
        /// XML. After this, ApplyTheme still walks the controls and sets their right-to-left
        /// properties, but applies no theme values because _xmlDocument is null. The folder is
        /// shared by name, so disposing one instance also empties the files of any other instance
        /// built with the same tmpFolder.
        /// </summary>
        public void Dispose()
        {
            //Dispose Images
            BTUtil.SafeDisposeImages(_callerId);
            if (!String.IsNullOrEmpty(_resourcesDirectory) && Directory.Exists(_resourcesDirectory))
            {
                BTUtil.ClearFolder(_resourcesDirectory, BTUtil.DeleteOptions.filesAndSubdirectories);                
            }
            _xmlDocument = null;
        }

        //
        // Properties
        //

        public override string ToString()
        {
            return String.Format("BTThemeParser Id={0}", _id);
        }

        /// <summary>
        /// The same slot used by SetInstance and GetInstance. Setting it does not dispose the
        /// instance it replaces.
        /// </summary>
        public static BTThemeParser Instance { 
          get { return _staticInstance; } 
          set { _staticInstance = value; } 
        }

        /// <summary>
        /// Read during theming: ApplyThemeToControl sets RightToLeft and RightToLeftLayout from it,
        /// and ApplyThemeToButton uses it to choose iconRtL over icon. Set it before calling
        /// ApplyTheme, because controls that are already themed are not updated when it changes.
        /// </summary>
        public bool RightToLeft
        {
            get { return _rightToLeft; }
            set { _rightToLeft = value; }
        }

        #region "Private methods"

        /// <summary>
        /// Entry point for theming a window or any subtree. The control passed in is themed before
        /// its children.
        /// </summary>
        public void ApplyTheme(Control control)
        {
            Cycle(control);
        }

        /// <summary>
        /// Pre-order depth-first walk: a parent's properties are set before its children are
        /// visited. Every descendant is visited, whether or not its parent had a theme node.
        /// </summary>
        private void Cycle(Control ctrl)
        {
            ApplyThemeToControl(ctrl);

            foreach (Control childCtrl in ctrl.Controls)
            {
                Cycle(childCtrl);
            }
        }

        /// <summary>
        /// Dispatches on the element name of the node matched from the Tag, which is the last step
        /// of the Tag path. For example, Tag standardForm/toolStrip selects the node toolStrip and
        /// calls ApplyThemeToToolStrip. Names not listed here do nothing. The cases that cast with
        /// as pass null when the control has another type, and ChangePropertyWithReflection needs a
        /// non-null object, so a Tag must match the actual type of its control.
        /// </summary>
        private void ApplyThemeToSpecificControl(Control ctrl, XmlNode node)
        {
            switch (node.Name)
            {
                case "buttonsNext":
                case "buttonsBack":
                case "buttonsNextSquare":
                case "buttonsBackSquare":
                case "buttonsUpSquare":
                case "buttonsDownSquare":
                case "buttonsHomeSquare":
                    // All seven button names share one handler; only their XML nodes differ, so
                    // each button can carry its own scheme and icons.
                    ApplyThemeToButton(ctrl, node);
                    break;
                case "splitter":
                    Splitter sp = ctrl as Splitter;
                    ApplyThemeToSplitter(sp, node);
                    break;
                case "mainPanel":
                    Panel panel = ctrl as Panel;
                    ApplyThemeToMainPanel(panel, node);
                    break;
                case "groupBox":
                    ApplyThemeToGroupBox(ctrl, node);
                    break;
                case "gridEx":
                    ApplyThemeToGridEx(ctrl, node);
                    break;                    
                case "treeView":
                    TreeView tv = ctrl as TreeView;
                    ApplyThemeToTreeView(tv, node);
                    break;
                case "propertyGrid":
                    VisualHint.SmartPropertyGrid.PropertyGrid propGrid = ctrl as VisualHint.SmartPropertyGrid.PropertyGrid;
                    ApplyThemeToPropertyGrid(propGrid,node);
                    break;
                case "listColor":
                    ListView colorList = ctrl as ListView;
                    ApplyThemeToListView(colorList, node);
                    break;
                case "menuStrip":
                    MenuStrip ms = ctrl as MenuStrip;
                    ApplyThemeToMenuStrip(ms, node);
                    break;
                case "toolStrip":
                    ToolStrip ts = ctrl as ToolStrip;
                    ApplyThemeToToolStrip(ts, node);
                    break;
                case "tableLayoutPanel":
                    TableLayoutPanel tLP = ctrl as TableLayoutPanel;
                    ApplyThemeToTableLayoutPanel(tLP, node);
                    break;
                case "main":
                    // Calls the two-argument overload, which sets only backColor and icon. It is
                    // not the one-argument per-control entry used by the tree walk.
                    ApplyThemeToControl(ctrl, node);
                    break;
                case "panel":
                    Panel p = ctrl as Panel;
                    ApplyThemeToPanel(p,node);
                    break;
                case "panelInfo":
                  ApplyThemeToPanel(ctrl as Panel, node);
                  break;
                case "panelGradient":
                    ApplyThemeToPanel(ctrl as Panel, node);
                    break;
                case "mainSplash":
                    Form f = ctrl as Form;
                    ApplyThemeToMainSplash(f,node);
                    break;
                case "pictureBox":
                    PictureBox pb = ctrl as PictureBox;
                    ApplyThemeToPictureBox(pb,node);
                    break;
                case "smallLogoPictureBox":
                    PictureBox smallLogoPictureBox = ctrl as PictureBox;
                    ApplyThemeToPictureBox(smallLogoPictureBox, node);
                    break;
                case "label":
                    Label label = ctrl as Label;
                    // Only the text element is read for this node, so a label node can change Text
                    // but not colours.
                    ApplyThemeToCopyright(label, node);
                    break;
                case "uiStatusBar":
                    ApplyThemeToUiStatusBar(ctrl, node);
                    break;
                case "panelHeader":
                    Panel panelHeader = ctrl as Panel;
                    ApplyThemeToPanelHeader(panelHeader, node);
                    break;
                // Only PictureBox and ReflectionImage controls are themed here; any other control
                // with this tag is left unchanged.
                case "centralLogo":
                    //se il controllo è di tipo picturebox
                    if (ctrl is PictureBox)
                    {
                        ApplyThemeToCentralLogo(ctrl, node);
                    }
                    else//se il controllo è di tipo reflectionimage
                        if (ctrl is ReflectionImage)
                        {
                            ApplyThemeToCentralLogo(ctrl, node);
                        }
                    break;
                case "listBox":
                    ListBox lb = ctrl as ListBox;
                    ApplyThemeToListBox(lb, node);
                    break;
                case "uiCommandBar":
                    ApplyThemeToUiCommandBar(ctrl as Janus.Windows.UI.CommandBars.UICommandBar, node);
                    break;
                case "uiTab":
                    ApplyThemeToUiTab(ctrl as Janus.Windows.UI.Tab.UITab, node);
                    break;
                case "colorLabelSplash":
                    Label lbSplash= ctrl as Label;
                    ApplyThemeToLabelSplash(lbSplash, node);
                    break;
                case "uiRebar":
                    ApplyThemeToUiRebar(ctrl as Janus.Windows.UI.CommandBars.UIRebar, node);
                    break;
                case "mainOffice2007Form":
                    ApplyThemeToMainOffice2007Form(ctrl, node);
                    break;
            }
            
        }

        /// <summary>
        /// Applies a colour scheme number by copying the Form colour table of a newly built
        /// Office2007ColorTable into the global renderer's table, and then asks
        /// RibbonPredefinedColorSchemes to apply it to the form. When color is present and the
        /// global renderer is not an Office2007Renderer, the method returns at once, so backColor
        /// and icon are skipped even if they are present.
        /// </summary>
        private void ApplyThemeToMainOffice2007Form(Control c, XmlNode node)
        {
            if (c is Office2007Form)
            {
                int colorScheme;
                if (PropertyToBeChanged(node, "color", out colorScheme))
                {
                    Office2007Renderer renderer = GlobalManager.Renderer as Office2007Renderer;
                    if (renderer == null) return;
                    // The integer from the XML is cast straight to eOffice2007ColorScheme; no
                    // range check is made here.
                    Office2007ColorTable colorTable = new Office2007ColorTable((eOffice2007ColorScheme)colorScheme);
                    renderer.ColorTable.Form = colorTable.Form;
                    RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(c);
                }
                string backColor;
                if (PropertyToBeChanged(node, "backColor", out backColor))
                {
                    ChangePropertyWithReflection(c, "BackColor", this.getColorFromString(backColor));
                }
                string icon;
                if (PropertyToBeChanged(node, "icon", out icon))
                {
                    // The icon file is resolved inside the extracted folder and loaded under
                    // _callerId, the same key Dispose later passes on.
                    Icon ic = BTUtil.SafeLoadIcon(_callerId, _resourcesDirectory + "\\" + icon);
                    ChangePropertyWithReflection(c, "Icon", ic);
                }
     
            }
        }

        /// <summary>
        /// The type test is false only when tab is null, which happens when the dispatcher's cast
        /// failed, so such controls are skipped. visualStyle and office2007ColorScheme are passed
        /// as plain integers. If office2007ColorScheme is missing or not a number, the int overload
        /// of PropertyToBeChanged leaves it at 0, so the custom colour is read only for an explicit
        /// 4.
        /// </summary>
        private void ApplyThemeToUiTab(Janus.Windows.UI.Tab.UITab tab, XmlNode node)
        {
            if (tab is Janus.Windows.UI.Tab.UITab)
            {
                //visualStyle,office2007ColorScheme,office2007CustomColor
                int visualStyle;
                if (PropertyToBeChanged(node, "visualStyle", out visualStyle))
                {
                    ChangePropertyWithReflection(tab, "VisualStyle", visualStyle);
                }
                int office2007ColorScheme;
                if (PropertyToBeChanged(node, "office2007ColorScheme", out office2007ColorScheme))
                {
                    ChangePropertyWithReflection(tab, "Office2007ColorScheme", office2007ColorScheme);
                }
                if (office2007ColorScheme == 4)
                {
                    string customScheme;
                    if (PropertyToBeChanged(node, "office2007CustomColor", out customScheme))
                    {
                        ChangePropertyWithReflection(tab, "Office2007CustomColor", this.getColorFromString(customScheme));
                    }
                }
            }
        }

        /// <summary>
        /// Works like the tab handler and also sets ForeColor. The type test fails only for null,
        /// which is what a failed cast in the dispatcher produces.
        /// </summary>
        private void ApplyThemeToUiCommandBar(Janus.Windows.UI.CommandBars.UICommandBar commandBar, XmlNode node)
        {
            if (commandBar is Janus.Windows.UI.CommandBars.UICommandBar)
            {
                //visualStyle,office2007ColorScheme,office2007CustomColor,foreColor
                int visualStyle;
                if (PropertyToBeChanged(node, "visualStyle", out visualStyle))
                {
                    ChangePropertyWithReflection(commandBar, "VisualStyle", visualStyle);
                }
                int office2007ColorScheme;
                if (PropertyToBeChanged(node, "office2007ColorScheme", out office2007ColorScheme))
                {
                    ChangePropertyWithReflection(commandBar, "Office2007ColorScheme", office2007ColorScheme);
                }
                if (office2007ColorScheme == 4)
                {
                    string customScheme;
                    if (PropertyToBeChanged(node, "office2007CustomColor", out customScheme))
                    {
                        ChangePropertyWithReflection(commandBar, "Office2007CustomColor", this.getColorFromString(customScheme));
                    }
                }
                string foreColor;
                if (PropertyToBeChanged(node, "foreColor", out foreColor))
                {
                    ChangePropertyWithReflection(commandBar, "ForeColor", this.getColorFromString(foreColor));
                }
            }
        }

        /// <summary>
        /// Same steps as the command bar handler, applied to a rebar: visual style, scheme, a
        /// custom colour only for scheme 4, then ForeColor.
        /// </summary>
        private void ApplyThemeToUiRebar(Janus.Windows.UI.CommandBars.UIRebar rebar, XmlNode node)
        {
            if (rebar is Janus.Windows.UI.CommandBars.UIRebar)
            {
                //visualStyle,office2007ColorScheme,office2007CustomColor,foreColor
                int visualStyle;
                if (PropertyToBeChanged(node, "visualStyle", out visualStyle))
                {
                    ChangePropertyWithReflection(rebar, "VisualStyle", visualStyle);
                }
                int office2007ColorScheme;
                if (PropertyToBeChanged(node, "office2007ColorScheme", out office2007ColorScheme))
                {
                    ChangePropertyWithReflection(rebar, "Office2007ColorScheme", office2007ColorScheme);
                }
                if (office2007ColorScheme == 4)
                {
                    string customScheme;
                    if (PropertyToBeChanged(node, "office2007CustomColor", out customScheme))
                    {
                        ChangePropertyWithReflection(rebar, "Office2007CustomColor", this.getColorFromString(customScheme));
                    }
                }
                string foreColor;
                if (PropertyToBeChanged(node, "foreColor", out foreColor))
                {
                    ChangePropertyWithReflection(rebar, "ForeColor", this.getColorFromString(foreColor));
                }
            }
        }

        /// <summary>
        /// Only the background colour of a list box is themable. The colour text must be in R;G;B
        /// or A;R;G;B form, otherwise getColorFromString throws BTException.
        /// </summary>
        private void ApplyThemeToListBox(ListBox l, XmlNode node)
        {
            string backColor;
            if (PropertyToBeChanged(node, "backColor", out backColor))
            {
                ChangePropertyWithReflection(l,"BackColor",this.getColorFromString(backColor));
            }
        }
        
        /// <summary>
        /// Sets BackgroundImage on a PictureBox but Image on a ReflectionImage. The text is read
        /// from the node a second time, which gives the same value PropertyToBeChanged already
        /// returned. Any load or set failure is replaced by a BTException, so the original
        /// exception is not carried along.
        /// </summary>
        private void ApplyThemeToCentralLogo(Control p,XmlNode node)
        {
            String image;
            if (PropertyToBeChanged(node, "image", out image))
            {
                image = node.SelectSingleNode("image").InnerText;
                if (string.Compare(string.Empty,image)!=0)
                {
                    try
                    {
                        Image img = BTUtil.SafeLoadImage(_callerId, _resourcesDirectory + "\\" + image);
                        
                        if (p is PictureBox)
                        {
                            ChangePropertyWithReflection(p, "BackgroundImage", img);
                        }
                        else
                        {
                            if (p is ReflectionImage)
                            {
                                ChangePropertyWithReflection(p, "Image", img);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        throw (new BTException("Unable to set: centralLogo")); 
                    }
                    
                }
            }
        }

        /// <summary>
        /// Background colour and background image are applied independently, and either element may
        /// be absent. A failure while loading or setting the image becomes a BTException.
        /// </summary>
        private void ApplyThemeToPanelHeader(Panel p, XmlNode node)
        {
            String backColor;
            String image;
            if (PropertyToBeChanged(node, "backColor", out backColor))
            {
                ChangePropertyWithReflection(p, "BackColor", this.getColorFromString(backColor));
            }
            if (PropertyToBeChanged(node, "backgroundImage", out image))
            {
                image = node.SelectSingleNode("backgroundImage").InnerText;
                if (string.Compare(string.Empty, image) != 0)
                {
                    try
                    {
                        Image img = BTUtil.SafeLoadImage(_callerId, _resourcesDirectory + "\\" + image);
                        ChangePropertyWithReflection(p, "BackgroundImage", img);
                    }
                    catch (Exception)
                    {
                        throw (new BTException("Unable to set: panel/backgroundImage"));
                    }

                }
            }
        }
        /// <summary>
        /// The colour and style settings go to the status bar itself. foreColor is set on the bar's
        /// PanelsFormatStyle object, not on the bar.
        /// </summary>
        private void ApplyThemeToUiStatusBar(Control c, XmlNode node)
        {
            //"visualStyle", "office2007ColorScheme", "office2007CustomColor","foreColor"
            if (c is Janus.Windows.UI.StatusBar.UIStatusBar)
            {
                Janus.Windows.UI.StatusBar.UIStatusBar s = c as Janus.Windows.UI.StatusBar.UIStatusBar;

                int visualStyle;
                if (PropertyToBeChanged(node, "visualStyle", out visualStyle))
                {
                    ChangePropertyWithReflection(s, "VisualStyle", visualStyle);
                }
                int office2007ColorScheme;
                if (PropertyToBeChanged(node, "office2007ColorScheme", out office2007ColorScheme))
                {
                    ChangePropertyWithReflection(s, "Office2007ColorScheme", office2007ColorScheme);
                }
                if (office2007ColorScheme == 4)
                {
                    string customScheme;
                    if (PropertyToBeChanged(node, "office2007CustomColor", out customScheme))
                    {
                        ChangePropertyWithReflection(s, "Office2007CustomColor", this.getColorFromString(customScheme));
                    }
                }
                string foreColor;
                if (PropertyToBeChanged(node, "foreColor", out foreColor))
                {
                    // The target is the PanelsFormatStyle object, so reflection looks for
                    // ForeColor on that object's type and not on the status bar.
                    ChangePropertyWithReflection(s.PanelsFormatStyle, "ForeColor", this.getColorFromString(foreColor));
                }
            }
        }

        /// <summary>
        /// Copies the text exactly as it appears in the XML. An empty element leaves the current
        /// text in place, because PropertyToBeChanged returns false for empty values.
        /// </summary>
        private void ApplyThemeToCopyright(Label l, XmlNode node)
        {
            string text;
            if (this.PropertyToBeChanged(node, "text", out text))
            {

                this.ChangePropertyWithReflection(l, "Text", text);
            }
        }

        /// <summary>
        /// Only the label's text colour is themed for this node; other label properties are left
        /// unchanged.
        /// </summary>
        private void ApplyThemeToLabelSplash(Label l, XmlNode node)
        {
            string foreColor;
            if (this.PropertyToBeChanged(node, "foreColor", out foreColor))
            {

                this.ChangePropertyWithReflection(l, "ForeColor", this.getColorFromString(foreColor));
            }
        }


        /// <summary>
        /// Sets the Image property. The central logo handler uses BackgroundImage for a PictureBox
        /// instead. The nested checks repeat what PropertyToBeChanged already ensured: the element
        /// exists and its text is not empty.
        /// </summary>
        private void ApplyThemeToPictureBox(PictureBox pb, XmlNode node)
        {
            String image="";
            if (PropertyToBeChanged(node, "image", out image))
            {
                if (node.SelectSingleNode("image") != null)
                {
                    image = node.SelectSingleNode("image").InnerText;
                    if (!string.IsNullOrEmpty(image))
                    {
                        image = node.SelectSingleNode("image").InnerText;
                        if (string.Compare(string.Empty, image) != 0)
                        {
                            try
                            {
                                Image img = BTUtil.SafeLoadImage(_callerId, _resourcesDirectory + "\\" + image);
                                ChangePropertyWithReflection(pb, "Image", img);
                            }
                            catch (Exception)
                            {
                                throw (new BTException("Unable to set image: splash"));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the form's BackgroundImage from the extracted folder. A load or set failure becomes
        /// a BTException, which propagates out of ApplyTheme and stops the rest of the walk.
        /// </summary>
        private void ApplyThemeToMainSplash(Form f, XmlNode node)
        {
            String image;
            if (PropertyToBeChanged(node, "backgroundImage", out image))
            {
                image = node.SelectSingleNode("backgroundImage").InnerText;
                if (string.Compare(string.Empty, image) != 0)
                {
                    try
                    {
                        Image img = BTUtil.SafeLoadImage(_callerId, _resourcesDirectory + "\\" + image);
                        ChangePropertyWithReflection(f, "BackgroundImage", img);
                    }
                    catch (Exception)
                    {
                        throw (new BTException("Unable to set: splash/main"));
                    }

                }
            }
        }

        /// <summary>
        /// Shared by the panel, panelInfo and panelGradient nodes, so all three accept the same two
        /// elements: backColor and backgroundImage.
        /// </summary>
        private void ApplyThemeToPanel(Panel p, XmlNode node)
        {
            string backColor;
            if (this.PropertyToBeChanged(node, "backColor", out backColor))
            {
                this.ChangePropertyWithReflection(p, "BackColor", this.getColorFromString(backColor));
            }
            string image;
            if (this.PropertyToBeChanged(node, "backgroundImage", out image))
            {
                image = node.SelectSingleNode("backgroundImage").InnerText;
                if (string.Compare(string.Empty, image) != 0)
                {
                    try
                    {
                        Image img = BTUtil.SafeLoadImage(_callerId, this._resourcesDirectory + "\\" + image);
                        this.ChangePropertyWithReflection(p, "BackgroundImage", img);
                    }
                    catch (Exception)
                    {

                        throw (new BTException("Unable to set: panel/backgroundImage"));
                    }

                }
            }
        }

        

        /// <summary>
        /// backColor is applied twice: first to the grid's SelectedFormatStyle object, and then,
        /// after the visual style and scheme, to the grid's own BackColor. Both therefore receive
        /// the same colour. A custom colour is applied only when the parsed scheme is 4.
        /// </summary>
        private void ApplyThemeToGridEx(Control cg,XmlNode node)
        {
            Janus.Windows.GridEX.GridEX gE;
            //back-color
            if (cg is Janus.Windows.GridEX.GridEX)
            {
                gE = cg as Janus.Windows.GridEX.GridEX;
                string backColor;
                if (PropertyToBeChanged(node, "backColor", out backColor))
                {
                    // Reflection targets the SelectedFormatStyle object's type, so BackColor is
                    // looked up on that object and not on the grid.
                    ChangePropertyWithReflection(gE.SelectedFormatStyle, "BackColor", this.getColorFromString(backColor));
                }

            }
            if (cg is Janus.Windows.GridEX.GridEX)
            {
                gE = cg as Janus.Windows.GridEX.GridEX;
                /*  BackColor          visualStyle      office2007ColorScheme          office2007CustomColor
                 * */
                int visualStyle;
                if (PropertyToBeChanged(node, "visualStyle", out visualStyle))
                {
                    ChangePropertyWithReflection(gE, "VisualStyle", visualStyle);

                }
                int office2007ColorScheme;
                if (PropertyToBeChanged(node, "office2007ColorScheme", out office2007ColorScheme))
                {
                    ChangePropertyWithReflection(gE, "Office2007ColorScheme", office2007ColorScheme);
                }
                if (office2007ColorScheme == 4) 
                {
                    string customScheme;
                    if (PropertyToBeChanged(node, "office2007CustomColor", out customScheme))
                    {
                        ChangePropertyWithReflection(gE, "Office2007CustomColor", this.getColorFromString(customScheme));
                    }
                }

                string backColor;
                if (PropertyToBeChanged(node, "backColor", out backColor))
                {
                    ChangePropertyWithReflection(gE, "BackColor", this.getColorFromString(backColor));
                }
            }
        }
        

        /// <summary>
        /// Most keys here start with a capital letter and target properties of pg.DrawManager.
        /// XPath names are case-sensitive, so the XML must use the same spelling, for example
        /// LeftColumnBackground and not leftColumnBackground. Only gridColor, readOnlyForeColor,
        /// SelectedBackColor and BackColor are set on the grid itself. Each key is optional, and
        /// any DrawManager property the type does not have is ignored by
        /// ChangePropertyWithReflection.
        /// </summary>
        private void ApplyThemeToPropertyGrid(VisualHint.SmartPropertyGrid.PropertyGrid pg, XmlNode node)
        {
            //gridColor
            string gridColor;
            if (PropertyToBeChanged(node, "gridColor", out gridColor))
            {
                this.ChangePropertyWithReflection(pg, "GridColor", this.getColorFromString(gridColor));
            }
            //titleForeColor
            string titleForeColor;
            if (PropertyToBeChanged(node, "titleForeColor", out titleForeColor))
            {
            }
string readOnlyForeColor;
if (this.PropertyToBeChanged(node, "readOnlyForeColor", out readOnlyForeColor))
{
    this.ChangePropertyWithReflection(pg, "ReadOnlyForeColor", this.getColorFromString(readOnlyForeColor));
}
string VisualTipPreset;
if (this.PropertyToBeChanged(node, "VisualTipPreset", out VisualTipPreset))
{
}
string LeftColumnBackground;
if (this.PropertyToBeChanged(node, "LeftColumnBackground", out LeftColumnBackground))
{
    // The DrawManager object is the reflection target, so each name is looked up on its runtime
    // type.
    this.ChangePropertyWithReflection(pg.DrawManager, "LeftColumnBackground", this.getColorFromString(LeftColumnBackground));
}
string PropertyLabelBackgroundBegin;
if (this.PropertyToBeChanged(node, "PropertyLabelBackgroundBegin", out PropertyLabelBackgroundBegin))
{
    this.ChangePropertyWithReflection(pg.DrawManager, "PropertyLabelBackgroundBegin", this.getColorFromString(PropertyLabelBackgroundBegin));
}
string PropertyLabelBackgroundEnd;
if (this.PropertyToBeChanged(node, "PropertyLabelBackgroundEnd", out PropertyLabelBackgroundEnd))
{
    this.ChangePropertyWithReflection(pg.DrawManager, "PropertyLabelBackgroundEnd", this.getColorFromString(PropertyLabelBackgroundEnd));
}
string PropertyLabelBackgroundKOBegin;
if (this.PropertyToBeChanged(node, "PropertyLabelBackgroundKOBegin", out PropertyLabelBackgroundKOBegin))
{
    this.ChangePropertyWithReflection(pg.DrawManager, "PropertyLabelBackgroundKOBegin", this.getColorFromString(PropertyLabelBackgroundKOBegin));
}
string PropertyLabelBackgroundKOEnd;
if (this.PropertyToBeChanged(node, "PropertyLabelBackgroundKOEnd", out PropertyLabelBackgroundKOEnd))
{
    this.ChangePropertyWithReflection(pg.DrawManager, "PropertyLabelBackgroundKOEnd", this.getColorFromString(PropertyLabelBackgroundKOEnd));
}
string PropertyLabelBackgroundNotEnableBegin;
if (this.PropertyToBeChanged(node, "PropertyLabelBackgroundNotEnableBegin", out PropertyLabelBackgroundNotEnableBegin))
{
    this.ChangePropertyWithReflection(pg.DrawManager, "PropertyLabelBackgroundNotEnableBegin", this.getColorFromString(PropertyLabelBackgroundNotEnableBegin));
}
string PropertyLabelBackgroundNotEnabledEnd;
if (this.PropertyToBeChanged(node, "PropertyLabelBackgroundNotEnabledEnd", out PropertyLabelBackgroundNotEnabledEnd))
{
    this.ChangePropertyWithReflection(pg.DrawManager, "PropertyLabelBackgroundNotEnabledEnd", this.getColorFromString(PropertyLabelBackgroundNotEnabledEnd));
}
string PropertyLabelBackgroundSPSelected;
if (this.PropertyToBeChanged(node, "PropertyLabelBackgroundSPSelected", out PropertyLabelBackgroundSPSelected))
{
    this.ChangePropertyWithReflection(pg.DrawManager, "PropertyLabelBackgroundSPSelected", this.getColorFromString(PropertyLabelBackgroundSPSelected));
}
string PropertyLabelBackgroundSPNOTSelectedBegin;
if (this.PropertyToBeChanged(node, "PropertyLabelBackgroundSPNOTSelectedBegin", out PropertyLabelBackgroundSPNOTSelectedBegin))
{
    this.ChangePropertyWithReflection(pg.DrawManager, "PropertyLabelBackgroundSPNOTSelectedBegin", this.getColorFromString(PropertyLabelBackgroundSPNOTSelectedBegin));
}
string PropertyLabelBackgroundSPNOTSelectedEnd;
if (this.PropertyToBeChanged(node, "PropertyLabelBackgroundSPNOTSelectedEnd", out PropertyLabelBackgroundSPNOTSelectedEnd))
{
    this.ChangePropertyWithReflection(pg.DrawManager, "PropertyLabelBackgroundSPNOTSelectedEnd", this.getColorFromString(PropertyLabelBackgroundSPNOTSelectedEnd));
}
string PropertyValueBackgroundDisableBegin;
if (this.PropertyToBeChanged(node, "PropertyValueBackgroundDisableBegin", out PropertyValueBackgroundDisableBegin))
{
    this.ChangePropertyWithReflection(pg.DrawManager, "PropertyValueBackgroundDisableBegin", this.getColorFromString(PropertyValueBackgroundDisableBegin));
}
string PropertyValueBackgroundDisableEnd;
if (this.PropertyToBeChanged(node, "PropertyValueBackgroundDisableEnd", out PropertyValueBackgroundDisableEnd))
{
    this.ChangePropertyWithReflection(pg.DrawManager, "PropertyValueBackgroundDisableEnd", this.getColorFromString(PropertyValueBackgroundDisableEnd));
}
string PropertyValueBackground;
if (this.PropertyToBeChanged(node, "PropertyValueBackground", out PropertyValueBackground))
{
    this.ChangePropertyWithReflection(pg.DrawManager, "PropertyValueBackground", this.getColorFromString(PropertyValueBackground));
}
string CategoryLabelBackgroundBegin;
if (this.PropertyToBeChanged(node, "CategoryLabelBackgroundBegin", out CategoryLabelBackgroundBegin))
{
    this.ChangePropertyWithReflection(pg.DrawManager, "CategoryLabelBackgroundBegin", this.getColorFromString(CategoryLabelBackgroundBegin));
}
string CategoryLabelBackgroundEnd;
if (this.PropertyToBeChanged(node, "CategoryLabelBackgroundEnd", out CategoryLabelBackgroundEnd))
{
    this.ChangePropertyWithReflection(pg.DrawManager, "CategoryLabelBackgroundEnd", this.getColorFromString(CategoryLabelBackgroundEnd));
}
string CategoryLabelBackgroundDisableBegin;
if (this.PropertyToBeChanged(node, "CategoryLabelBackgroundDisableBegin", out CategoryLabelBackgroundDisableBegin))
{
    this.ChangePropertyWithReflection(pg.DrawManager, "CategoryLabelBackgroundDisableBegin", this.getColorFromString(CategoryLabelBackgroundDisableBegin));
}
string CategoryLabelBackgroundDisableEnd;
if (this.PropertyToBeChanged(node, "CategoryLabelBackgroundDisableEnd", out CategoryLabelBackgroundDisableEnd))
{
    this.ChangePropertyWithReflection(pg.DrawManager, "CategoryLabelBackgroundDisableEnd", this.getColorFromString(CategoryLabelBackgroundDisableEnd));
}
string SubCategoryLabelBackgroundBegin;
if (this.PropertyToBeChanged(node, "SubCategoryLabelBackgroundBegin", out SubCategoryLabelBackgroundBegin))
{
    this.ChangePropertyWithReflection(pg.DrawManager, "SubCategoryLabelBackgroundBegin", this.getColorFromString(SubCategoryLabelBackgroundBegin));
}
string SubCategoryLabelBackgroundEnd;
if (this.PropertyToBeChanged(node, "SubCategoryLabelBackgroundEnd", out SubCategoryLabelBackgroundEnd))
{
    this.ChangePropertyWithReflection(pg.DrawManager, "SubCategoryLabelBackgroundEnd", this.getColorFromString(SubCategoryLabelBackgroundEnd));
}
string SubCategoryLabelBackgroundKOBegin;
if (this.PropertyToBeChanged(node, "SubCategoryLabelBackgroundKOBegin", out SubCategoryLabelBackgroundKOBegin))
{
    this.ChangePropertyWithReflection(pg.DrawManager, "SubCategoryLabelBackgroundKOBegin", this.getColorFromString(SubCategoryLabelBackgroundKOBegin));
}
string SubCategoryLabelBackgroundKOEnd;
if (this.PropertyToBeChanged(node, "SubCategoryLabelBackgroundKOEnd", out SubCategoryLabelBackgroundKOEnd))
{
    this.ChangePropertyWithReflection(pg.DrawManager, "SubCategoryLabelBackgroundKOEnd", this.getColorFromString(SubCategoryLabelBackgroundKOEnd));
}
string SubCategoryLabelBackgroundDisableBegin;
if (this.PropertyToBeChanged(node, "SubCategoryLabelBackgroundDisableBegin", out SubCategoryLabelBackgroundDisableBegin))
{
    this.ChangePropertyWithReflection(pg.DrawManager, "SubCategoryLabelBackgroundDisableBegin", this.getColorFromString(SubCategoryLabelBackgroundDisableBegin));
}
string SubCategoryLabelBackgroundDisableEnd;
if (this.PropertyToBeChanged(node, "SubCategoryLabelBackgroundDisableEnd", out SubCategoryLabelBackgroundDisableEnd))
{
    this.ChangePropertyWithReflection(pg.DrawManager, "SubCategoryLabelBackgroundDisableEnd", this.getColorFromString(SubCategoryLabelBackgroundDisableEnd));
}
string CommentsBackgroundBegin;
if (this.PropertyToBeChanged(node, "CommentsBackgroundBegin", out CommentsBackgroundBegin))
{
    this.ChangePropertyWithReflection(pg.DrawManager, "CommentsBackgroundBegin", this.getColorFromString(CommentsBackgroundBegin));
}
string CommentsBackgroundEnd;
if (this.PropertyToBeChanged(node, "CommentsBackgroundEnd", out CommentsBackgroundEnd))
{
    this.ChangePropertyWithReflection(pg.DrawManager, "CommentsBackgroundEnd", this.getColorFromString(CommentsBackgroundEnd));
}
string SelectedBackColor;
if (this.PropertyToBeChanged(node, "SelectedBackColor", out SelectedBackColor))
{
    this.ChangePropertyWithReflection(pg, "SelectedBackColor", this.getColorFromString(SelectedBackColor));
}
string BackColor;
if (this.PropertyToBeChanged(node, "BackColor", out BackColor))
{
    this.ChangePropertyWithReflection(pg, "BackColor", this.getColorFromString(BackColor));
}

// Repaints once after all values have been set, so the grid shows the new colours.
pg.Refresh();
        }

        /// <summary>
        /// gridColor feeds both LineColor and ForeColor, so lines and text share one colour; this
        /// node has no separate foreColor key.
        /// </summary>
        private void ApplyThemeToTreeView(TreeView tv, XmlNode node)
        {
            //gridColor
            string gridColor;
            if (PropertyToBeChanged(node, "gridColor", out gridColor))
            {
                ChangePropertyWithReflection(tv, "LineColor", this.getColorFromString(gridColor));
            }
            string backColor;
            if (PropertyToBeChanged(node, "backColor", out backColor))
            {
                ChangePropertyWithReflection(tv, "BackColor", this.getColorFromString(backColor));
            }
            if (PropertyToBeChanged(node, "gridColor", out gridColor))
            {
                ChangePropertyWithReflection(tv, "ForeColor", this.getColorFromString(gridColor));
            }
        }

        /// <summary>
        /// height is parsed as an integer. A value that is not a number makes the int overload
        /// return false, so the height stays unchanged.
        /// </summary>
        private void ApplyThemeToSplitter(Splitter s, XmlNode node)
        {
            //backColor
            String backColor;
            if (PropertyToBeChanged(node, "backColor", out backColor))
            {
                ChangePropertyWithReflection(s, "BackColor", this.getColorFromString(backColor));
            }
            //height
            int height;
            if (PropertyToBeChanged(node, "height", out height))
            {
                ChangePropertyWithReflection(s, "Height", height);
            }
        }

        /// <summary>
        /// Only Janus UIButton controls are themed. styleScheme is cast to the Janus
        /// Office2007ColorScheme enum, and customScheme is read only when the parsed scheme is 4; a
        /// missing styleScheme leaves colorScheme at 0, so no custom colour is applied. With
        /// RightToLeft on, only iconRtL is used. There is no fallback to icon, so a right-to-left
        /// theme without iconRtL leaves the button's icon as it is.
        /// </summary>
        private void ApplyThemeToButton(Control button, XmlNode node)
        {
            //If button type equals UIButton
            if (button is UIButton)
            {
                
                int colorScheme;
                if (PropertyToBeChanged(node, "styleScheme", out colorScheme))
                {
                    ChangePropertyWithReflection(button, "Office2007ColorScheme", (Janus.Windows.UI.Office2007ColorScheme)colorScheme);
                }

                if (colorScheme == 4)
                {
                    string customScheme;
                    if (PropertyToBeChanged(node, "customScheme", out customScheme))
                    {
                        ChangePropertyWithReflection(button, "Office2007CustomColor", this.getColorFromString(customScheme));
                    }
                }

                string icon;
                if (RightToLeft == true)
                {
                    if (PropertyToBeChanged(node, "iconRtL", out icon))
                    {
                        // Reads the same text that icon already holds, and the check below repeats
                        // the non-empty test. The file is loaded from the icon variable.
                        String image = node.SelectSingleNode("iconRtL").InnerText;
                        if (string.Compare(string.Empty, image) != 0)
                        {
                            try
                            {
                                Icon ic = BTUtil.SafeLoadIcon(_callerId, _resourcesDirectory + "\\" + icon);
                                ChangePropertyWithReflection(button, "Icon", ic);
                            }
                            catch (Exception)
                            {
                                throw (new BTException("Unable to set: standardForm/buttons"));
                            }

                        }
                    }
                }
                else
                {
                    if (PropertyToBeChanged(node, "icon", out icon))
                    {
                        String image = node.SelectSingleNode("icon").InnerText;
                        if (string.Compare(string.Empty, image) != 0)
                        {
                            try
                            {
                                Icon ic = BTUtil.SafeLoadIcon(_callerId, _resourcesDirectory + "\\" + icon);
                                ChangePropertyWithReflection(button, "Icon", ic);
                            }
                            catch (Exception)
                            {
                                throw (new BTException("Unable to set: standardForm/buttons"));
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns early on a null node, although the dispatcher only passes a node it found.
        /// Colour is applied before the background image.
        /// </summary>
        private void ApplyThemeToMainPanel(Panel panel, XmlNode node)
        {
            if (node == null) return;
            string backColor;
            if (PropertyToBeChanged(node, "backColor", out backColor))
            {
                ChangePropertyWithReflection(panel, "BackColor", this.getColorFromString(backColor));
            }
            String image = string.Empty;
            if (PropertyToBeChanged(node, "backgroundImage", out image))
            {
                image = node.SelectSingleNode("backgroundImage").InnerText;
                if (string.Compare(string.Empty, image) != 0)
                {
                    try
                    {
                        Image img = BTUtil.SafeLoadImage(_callerId, _resourcesDirectory + "\\" + image);
                        ChangePropertyWithReflection(panel, "BackgroundImage", img);
                    }
                    catch (Exception)
                    {
                        throw (new BTException("Unable to set: standardForm/toolStrip/backgroundImage"));
                    }

                }
            }
        }

        /// <summary>
        /// Only UIGroupBox controls are themed. Unlike the button handler, customScheme is applied
        /// whatever styleScheme says, so a custom colour is set even when the scheme is not 4.
        /// </summary>
        private void ApplyThemeToGroupBox(Control groupBox, XmlNode node)
        {
            if(node==null)return;

            if (groupBox is UIGroupBox)
            {
                string backColor;
                if (PropertyToBeChanged(node,"backColor",out backColor))
                {
                    ChangePropertyWithReflection(groupBox, "BackColor", this.getColorFromString(backColor));
                }
            }

            if (groupBox is UIGroupBox)
            {
                int colorScheme;
                if (PropertyToBeChanged(node, "styleScheme", out colorScheme))
                {
                    ChangePropertyWithReflection(groupBox, "Office2007ColorScheme", (Janus.Windows.UI.Office2007ColorScheme)colorScheme);
                }

                string customScheme;
                if (PropertyToBeChanged(node, "customScheme", out customScheme))
                {
                    ChangePropertyWithReflection(groupBox, "Office2007CustomColor", this.getColorFromString(customScheme));
                }

                string backColor;
                if (PropertyToBeChanged(node, "backColor", out backColor))
                {
                    ChangePropertyWithReflection(groupBox, "BackColor", this.getColorFromString(backColor));
                }
            }
        }

        /// <summary>
        /// Only the background colour is themed. The node name listColor selects this handler, and
        /// the cast in the dispatcher expects a ListView.
        /// </summary>
        private void ApplyThemeToListView(ListView lv, XmlNode node)
        {
            string backColor;
            if (PropertyToBeChanged(node, "backColor", out backColor))
            {
                this.ChangePropertyWithReflection(lv, "BackColor", this.getColorFromString(backColor));
            }
        }

        /// <summary>
        /// Themes a menu bar in four steps: the text colour of top-level items, the background of
        /// second-level menu items, the image of the Home Page item under the info menu, and the
        /// bar's own colour and background image. A load failure in either image step becomes a
        /// BTException.
        /// </summary>
        private void ApplyThemeToMenuStrip(MenuStrip ms, XmlNode node)
        {
            //"foreColor", "backGroundItem",backgroundImage,image

            String image;
            String backgroundImage;
            String backColor;
            String itemBackColor;
            ToolStripItemCollection items = ms.Items;
            // The menu must contain an item named infoToolStripMenuItem. Otherwise infoMenuItem is
            // null, and reading DropDownItems throws before any theming is done.
            ToolStripMenuItem infoMenuItem = items["infoToolStripMenuItem"] as ToolStripMenuItem;
            ToolStripItemCollection infoItems = infoMenuItem.DropDownItems;

            //Color changes in the first level of toolstrip items (starting from menuStrip)
            string foreColor;
            // Because of the loop variable's type, C# casts each top-level item, so every item
            // directly on the strip must be a ToolStripMenuItem; a separator there throws
            // InvalidCastException. The foreColor lookup runs once per item but returns the same
            // value each time.
            foreach (ToolStripMenuItem menuItem in items)
            {
                //Change foreColor property of the children of menuStrip named 'items'
                //(ToolStripItem items)
                if (PropertyToBeChanged(node, "foreColor", out foreColor))
                {
                    ChangePropertyWithReflection(menuItem, "ForeColor", this.getColorFromString(foreColor));
                }
            }
            
            //Colore dello sfondo delle voci del menu
            if (PropertyToBeChanged(node, "backGroundItem", out itemBackColor))
            {
                foreach (ToolStripMenuItem menuItem in items)
                {
                    ToolStripItemCollection dropDownItems = menuItem.DropDownItems;
                    foreach (ToolStripItem item in dropDownItems)
                    {
                        if (item is ToolStripMenuItem)
                        {
                            this.ChangePropertyWithReflection(item, "BackColor", this.getColorFromString(itemBackColor));
                        }
                    }

                }
            }

            //HomePageButton image property
            if (PropertyToBeChanged(node, "image", out image))
            {
                // image already holds this text, and the load below uses image, so the value is
                // the same.
                String imageNameFile = node.SelectSingleNode("image").InnerText;
                if (string.Compare(string.Empty, imageNameFile) != 0)
                {
                    try
                    {
                        // The Home Page item under the info menu receives the image. If no item
                        // has that name, ChangePropertyWithReflection receives null, and the
                        // exception from GetType is turned into a BTException.
                        Image img = BTUtil.SafeLoadImage(_callerId, _resourcesDirectory + "\\" + image);
                        //infoItems["btHomePageToolStripMenuItem"] == HomePage button of MenuStrip
                        ChangePropertyWithReflection(infoItems["btHomePageToolStripMenuItem"], "Image", img);
                    }
                    catch (Exception)
                    {
                        throw (new BTException("Unable to set: standardForm/menuStrip/image"));
                    }

                }
            }

            //MenuStrip BackColor property
            if (PropertyToBeChanged(node, "backColor", out backColor))
            {
                ChangePropertyWithReflection(ms, "BackColor", this.getColorFromString(backColor));
            }

            //MenuStrip BackgroundImage property
            if (PropertyToBeChanged(node, "backgroundImage", out backgroundImage))
            {
                backgroundImage = node.SelectSingleNode("backgroundImage").InnerText;
                if (string.Compare(string.Empty, backgroundImage) != 0)
                {
                    try
                    {
                        Image img = BTUtil.SafeLoadImage(_callerId, _resourcesDirectory + "\\" + backgroundImage);
                        ChangePropertyWithReflection(ms, "BackgroundImage", img);
                    }
                    catch (Exception)
                    {
                        throw (new BTException("Unable to set: standardForm/menuStrip/image"));
                    }

                }
            }
        }

        /// <summary>
        /// Themes a tool bar: the text colour of every item, the image of the button named
        /// btLinkToolStripButton, and the bar's own colour and background image.
        /// </summary>
        private void ApplyThemeToToolStrip(ToolStrip ts, XmlNode node)
        {
            string image;
            string imageBackgroundToolStrip;
            string backColor;
            string backgroundImage;

            ToolStripItemCollection items = ts.Items;

            string foreColor;
            // Unlike the menu handler, the loop variable is ToolStripItem, so separators and every
            // other item type receive ForeColor as well.
            foreach (ToolStripItem item in items)
            {
                if (PropertyToBeChanged(node, "foreColor", out foreColor))
                {
                    ChangePropertyWithReflection(item, "ForeColor", this.getColorFromString(foreColor));
                }
            }

            //HomePageButton's image property
            
            if (PropertyToBeChanged(node, "image", out image))
            {
                imageBackgroundToolStrip = node.SelectSingleNode("image").InnerText;
                if (string.Compare(string.Empty, imageBackgroundToolStrip) != 0)
                {
                    //If the property exists
                    try
                    {
                        Image img = BTUtil.SafeLoadImage(_callerId, _resourcesDirectory + "\\" + image);
                        // If no item is named btLinkToolStripButton, the indexer returns null, and
                        // the resulting exception is turned into the BTException below.
                        ChangePropertyWithReflection(items["btLinkToolStripButton"], "Image", img);
                    }
                    catch (Exception)
                    {
                        throw (new BTException("Unable to set: standardForm/toolStrip/image"));
                    }

                }
            }

            // ToolStrip BackColor property
            if (PropertyToBeChanged(node, "backColor", out backColor))
            {
                ChangePropertyWithReflection(ts, "BackColor", this.getColorFromString(backColor));
            }

            //ToolStrip BackgroundImage property
            if (PropertyToBeChanged(node, "backgroundImage", out backgroundImage))
            {
                imageBackgroundToolStrip = node.SelectSingleNode("backgroundImage").InnerText;
                if (string.Compare(string.Empty, imageBackgroundToolStrip) != 0)
                {
                    //If the property exists
                    try
                    {
                        Image img = BTUtil.SafeLoadImage(_callerId, _resourcesDirectory + "\\" + backgroundImage);
                        ChangePropertyWithReflection(ts, "BackgroundImage", img);
                    }
                    catch (Exception)
                    {
                        throw (new BTException("Unable to set: standardForm/toolStrip/backgroundImage"));
                    }

                }
            }
        }

        /// <summary>
        /// Background colour, then background image. The image file name is the same text that
        /// backgroundImage already holds.
        /// </summary>
        private void ApplyThemeToTableLayoutPanel(TableLayoutPanel tLP, XmlNode node)
        {
            String image;
            String backColor;
            String backgroundImage;

            if (PropertyToBeChanged(node, "backColor", out backColor))
            {
                ChangePropertyWithReflection(tLP, "BackColor", this.getColorFromString(backColor));
            }

            if (PropertyToBeChanged(node, "backgroundImage", out backgroundImage))
            {
                image = node.SelectSingleNode("backgroundImage").InnerText;
                if (string.Compare(string.Empty, image) != 0)
                {
                    try
                    {
                        Image img = BTUtil.SafeLoadImage(_callerId, _resourcesDirectory + "\\" + backgroundImage);
                        ChangePropertyWithReflection(tLP, "BackgroundImage", img);
                    }
                    catch (Exception)
                    {
                        throw (new BTException("Unable to set: tableLayoutPanel/backgroundImage"));
                    }
                }
            }
        }

        /// <summary>
        /// Used for the main node to set backColor and icon. Icon is set only when the control's
        /// type exposes an Icon property, such as a Form; on other controls reflection finds
        /// nothing and the value is ignored.
        /// </summary>
        private void ApplyThemeToControl(Control f, XmlNode node)
        {
            String image;
            String backColor;
            if (PropertyToBeChanged(node, "backColor", out backColor))
            {
                ChangePropertyWithReflection(f, "BackColor", this.getColorFromString(backColor));
            }
            if (PropertyToBeChanged(node, "icon", out image))
            {
                // The icon is loaded before the property lookup, so the file is opened even when
                // the control has no Icon property.
                Icon ic = BTUtil.SafeLoadIcon(_callerId, _resourcesDirectory + "\\" + image);
                ChangePropertyWithReflection(f, "Icon", ic); 
            }
        }

        /// <summary>
        /// Applied to every visited control before that control's specific node, so specific
        /// settings win when both set the same property. Each value is set only where the control's
        /// type has the property; a TextBox, for example, gets ForeColor but no
        /// Office2007ColorScheme. The text colour key is editForeColor, not foreColor.
        /// </summary>
        private void ApplyThemeToGenericControl(Control ctrl, XmlNode genericComponentsNode)
        {
            if (genericComponentsNode == null) return;
            
            int colorScheme;
            if (PropertyToBeChanged(genericComponentsNode, "styleScheme", out colorScheme))
            {
                ChangePropertyWithReflection(ctrl, "Office2007ColorScheme", (Janus.Windows.UI.Office2007ColorScheme)colorScheme);
            }

            string customScheme;
            if (PropertyToBeChanged(genericComponentsNode, "customScheme", out customScheme))
            {
                ChangePropertyWithReflection(ctrl, "Office2007CustomColor", this.getColorFromString(customScheme));
            }

            string foreColor;
            if (PropertyToBeChanged(genericComponentsNode, "editForeColor", out foreColor))
            {
                ChangePropertyWithReflection(ctrl, "ForeColor", this.getColorFromString(foreColor));
            }
        }

        /// <summary>
        /// Looks up a public property by name on the object's runtime type and sets it. If the type
        /// has no such property, the call does nothing. obj must not be null, because GetType is
        /// called on it, and a value whose type does not fit the property makes SetValue throw.
        /// </summary>
        private void ChangePropertyWithReflection(object obj, String propertyName, Object value)
        {
            Type objType = obj.GetType();
            PropertyInfo pInfo = objType.GetProperty(propertyName);
            if (pInfo != null)
            {
                pInfo.SetValue(obj, value, null);
            }
        }

        #region Common property

        /// <summary>
        /// Per-control step of the walk. It reads the Tag as a path below theme_template, sets
        /// right-to-left properties, applies the genericComponents node, and then applies the node
        /// at the Tag path if one exists. Controls without a Tag still receive the generic
        /// settings.
        /// </summary>
        private void ApplyThemeToControl(Control ctrl)
        {
            string originalName = string.Empty;
            
            object tag = ctrl.Tag;
            if (tag != null)
            {
                originalName = tag.ToString();
            }
            
            // Controls with an empty Tag, or a Tag that starts with splash/, keep their own text
            // direction. Splash controls are still themed from the XML below.
            if (!String.IsNullOrEmpty(originalName) && !originalName.StartsWith("splash/"))
            {
                Type ctrlType = ctrl.GetType();
                // Control itself declares RightToLeft, so this lookup normally succeeds, and the
                // value is then set directly.
                PropertyInfo rtlPropertyInfo = ctrlType.GetProperty("RightToLeft");
                if (rtlPropertyInfo != null)
                {
                    if (_rightToLeft == true)
                    {
                        ctrl.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
                    }
                    else
                    {
                        ctrl.RightToLeft = System.Windows.Forms.RightToLeft.No;
                    }
                }

                Type formType = ctrl.GetType();
                // RightToLeftLayout exists only on some types, such as Form, so it is set by
                // reflection and only where the property is present.
                PropertyInfo rtlLayoutPropertyInfo = formType.GetProperty("RightToLeftLayout");
                if (rtlLayoutPropertyInfo != null)
                {
                    // Office2007Form handles autonomously this property
                    // while buttons positions, instead it doesn't 
                    if (!(ctrl is Office2007Form))
                    {
                        rtlLayoutPropertyInfo.SetValue(ctrl, _rightToLeft, null);
                    }
                }
            }

            // Reached when no theme was loaded or Dispose has run: the right-to-left settings
            // above have been applied, but no theme values will be.
            if (_xmlDocument == null)
            {
                return;
            }

            // Assign theme data from XML to the control received
            ApplyThemeToGenericControl(ctrl, _xmlDocument.SelectSingleNode("theme_template/genericComponents"));

            // If the control has a matching node in the theme, apply specific settings
            XmlNode controlNode = null;
            
            try
            {
                if (string.Compare(originalName,string.Empty) != 0)
                {   
                    // For example, a Tag of standardForm/menuStrip becomes
                    // theme_template/standardForm/menuStrip. A Tag that is not a valid XPath makes
                    // SelectSingleNode throw; the exception is swallowed, so that control gets
                    // only the generic settings.
                    string nodePath = "theme_template/" + originalName;
                    controlNode = _xmlDocument.SelectSingleNode(nodePath);
                }
            }
            catch
            {
            }

            if (controlNode != null)
            {
                ApplyThemeToSpecificControl(ctrl, controlNode);
            }
        }

        #endregion

        #region Attribute methods

        /// <summary>
        /// Returns the text of the first node matching an absolute XPath, or null when nothing
        /// matches. It requires a loaded document, because _xmlDocument is used without a null
        /// check.
        /// </summary>
        private string getXmlNodeValue(string XPath)
        {
            XmlNode currentNode = _xmlDocument.SelectSingleNode(XPath);
            if (currentNode != null)
            {
                return currentNode.InnerText;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Turns any load failure into a null result instead of an exception, unlike the handlers,
        /// which wrap failures in BTException.
        /// </summary>
        private Image getImageFromFileName(string fileName)
        {
            Image image;
            try
            {
                image = BTUtil.SafeLoadImage(_callerId, _resourcesDirectory + "\\" + fileName);
            }
            catch
            {
                image = null;
            }

            return image;
        }

        /// <summary>
        /// Parses R;G;B or A;R;G;B decimal components, each from 0 to 255. For example, 255;128;0
        /// gives Color.FromArgb(255,128,0), which is opaque, and 128;255;0;0 gives alpha 128 with
        /// red 255. Two parts, five parts, a non-number or 256 each throw BTException. int.Parse
        /// accepts spaces around a number, so " 10; 20; 30" is valid.
        /// </summary>
        private Color getColorFromString(string colorText)
        {
            Color color = Color.White;
            // Split the color string
            string[] tokenized = colorText.Split(';');

            // Check if the string is correct
            if (tokenized.Length != 3 && tokenized.Length != 4)
            {
                throw (new BTException("Error: unable to load color"));
            }

            // Check if the string contains strings
            for (int i = 0; i < tokenized.Length; i++)
            {
                try
                {
                    int component = int.Parse(tokenized[i]);
                    if (component < 0 || component > 0xFF)
                    {
                        throw (new BTException("Error: unable to load color"));
                    }
                }
                catch (Exception)
                {
                    throw (new BTException("Error: unable to load color"));
                }
            }

            // After validation every TryParse succeeds, so the White default is never returned for
            // input that passed the checks.
            switch (tokenized.Length)
            {
                case 3:
                    int R, G, B;
                    if (int.TryParse(tokenized[0], out R)
                        && int.TryParse(tokenized[1], out G)
                        && int.TryParse(tokenized[2], out B))
                    {
                        color = Color.FromArgb(R, G, B);
                    }
                    break;
                case 4:
                    int A;
                    if (int.TryParse(tokenized[0], out A)
                        && int.TryParse(tokenized[1], out R)
                        && int.TryParse(tokenized[2], out G)
                        && int.TryParse(tokenized[3], out B))
                    {
                        color = Color.FromArgb(A, R, G, B);
                    }
                    break;
            }

            return color;
        }

        /// <summary>
        /// Returns true only when node has a child element with this name and non-empty text. value
        /// is null when the child is missing and empty when the child exists but has no text;
        /// callers skip the property in both cases. The name is an XPath relative to node, so an
        /// invalid expression is caught and gives false.
        /// </summary>
        private bool PropertyToBeChanged(XmlNode node, String name, out String value)
        {
            value = null;
            bool result = false;
            
            try
            {
                XmlNode selectedNode = node.SelectSingleNode(name);
                if (selectedNode == null) return false;
                value = node.SelectSingleNode(name).InnerText;
                //If the property exists
                if (string.Compare(string.Empty, value) != 0)
                {
                    result = true;
                }
            }
            catch
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// value is 0 when the child is missing, and TryParse also sets 0 when the text is not an
        /// integer. The handlers' checks against 4 therefore see 0 in both cases. For example,
        /// &lt;visualStyle&gt;3&lt;/visualStyle&gt; gives true and 3, while
        /// &lt;visualStyle&gt;x&lt;/visualStyle&gt; or an empty element gives false and 0.
        /// </summary>
        private bool PropertyToBeChanged(XmlNode node, String name, out int value)
        {
            value = 0;

            try
            {
                XmlNode selectedNode = node.SelectSingleNode(name);
                if (selectedNode == null)
                {
                    return false;
                }

                return int.TryParse(node.SelectSingleNode(name).InnerText, out value);
            }
            catch (Exception e)
            {
                Console.WriteLine("cannot change '{0}'", name);
                Console.WriteLine(e.Message);
                Console.WriteLine(e.StackTrace);
                return false;
            }
        }

        #endregion

        #endregion public methods

        #region Member Variables

        
        /// <summary>
        /// The instance
        /// </summary>
        private static BTThemeParser _staticInstance;

        readonly string _themePackPath;
        /// <summary>
        /// Parent folder for the extracted resources; the constructor stores it before the theme
        /// pack is checked.
        /// </summary>
        private string _tmpFolder;

        /// <summary>
        /// Null when the theme pack was missing, when extraction failed before the document was
        /// created, or after Dispose. It is checked before each control is themed.
        /// </summary>
        XmlDocument _xmlDocument;

        /// <summary>
        /// The constructor overwrites this. Every image and icon load in this class uses it, and
        /// Dispose passes the same value to SafeDisposeImages.
        /// </summary>
        private string _callerId = "BTThemeParser";
        private string _themePackFilename;
        private string _xmlFileName;
        /// <summary>
        /// Stays empty until the constructor reaches the extraction step; Dispose checks for empty
        /// before clearing the folder.
        /// </summary>
        private string _resourcesDirectory = string.Empty;
        private string _startupFolder;
        /// <summary>
        /// Backing field of RightToLeft; it defaults to left-to-right.
        /// </summary>
        private bool _rightToLeft = false;
        #endregion
        /// <summary>
        /// The adorner is not part of the Controls tree, so its node standardForm/formAdorner is
        /// applied separately, before the walk. When no document is loaded, SelectSingleNode
        /// throws, the catch leaves formAdornerNode null, and only the walk runs.
        /// </summary>
        public void ApplyTheme(Control ctrl, Janus.Windows.Ribbon.OfficeFormAdorner officeFormAdorner)
        {
            XmlNode formAdornerNode = null;
            try
            {
                formAdornerNode = _xmlDocument.SelectSingleNode("theme_template/standardForm/formAdorner");
            }
            catch
            {
                // Do Nothing
            }
            if (formAdornerNode != null)
            {
                ApplyThemeToFormAdorner(officeFormAdorner, formAdornerNode);
            }
            ApplyTheme(ctrl);
        }

        /// <summary>
        /// Sets the adorner's scheme as a plain integer and, for an explicit scheme value of 4, its
        /// custom colour. Elements that are missing leave the adorner unchanged.
        /// </summary>
        private void ApplyThemeToFormAdorner(Janus.Windows.Ribbon.OfficeFormAdorner officeFormAdorner, XmlNode node)
        {
            int colorScheme;
            if (PropertyToBeChanged(node, "office2007ColorScheme", out colorScheme))
            {
                ChangePropertyWithReflection(officeFormAdorner, "Office2007ColorScheme", colorScheme);
            }
            // colorScheme holds the parsed office2007ColorScheme, or 0 when it is missing or
            // unparsable, so the custom colour is applied only for an explicit 4.
            if (colorScheme == 4)
            {
                String custom;
                if (PropertyToBeChanged(node, "office2007CustomColor", out custom))
                {
                    ChangePropertyWithReflection(officeFormAdorner, "Office2007CustomColor", this.getColorFromString(custom));
                }
            }

        }


    }
}
