/*
 * Shows a dialog for picking a language. The constructor switches the thread's UI culture to the
 * current language, fills the control texts from Lang, maps each Languages value to its radio
 * button and applies a theme. On activation, the buttons of languages the Manager reports as
 * available are enabled and the current one is checked. Checking any button stores its enum name
 * in SelectedLanguage through a reverse lookup in that map. Confirm and Cancel close the form with
 * OK or Cancel, and the caller then reads SelectedLanguage.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using Janus.Windows.UI.Dock;

using AlreNo;
using AlreNo.Resources;
namespace calravia.common.AlreNo
{
    public partial class LanguageChooser : DevComponents.DotNetBar.Office2007Form
    {
        /// <summary>
        /// Win32 binding that asks the system to make the window with the given handle the
        /// foreground window, returning false if it refuses.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32", EntryPoint = "SetForegroundWindow")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Created and owned by this form and disposed in its Dispose; it holds the set of
        /// available languages and the theme parser.
        /// </summary>
        private readonly Manager _manager;
        /// <summary>
        /// Matched exactly, case included, against Languages names in FormActivated, so only a code
        /// written like an enum name, such as "zh_CN", gets its button checked.
        /// </summary>
        private readonly string _currentLanguage;
        /// <summary>
        /// Maps each Languages value to its radio button; filled once by InitHT and read by
        /// FormActivated and every CheckedChanged handler.
        /// </summary>
        private Hashtable _radioButtonHT;
        /// <summary>
        /// Stays null until some radio button is checked, so confirming with nothing checked
        /// returns OK with a null language.
        /// </summary>
        private string _selectedLanguage;
        public string SelectedLanguage
        {
            get { return _selectedLanguage; }
            internal set { _selectedLanguage = value; }
        }
        /// <summary>
        /// The culture change comes before SetText, so lookups in Lang that follow the UI culture
        /// use the current language. InitHT fills the map before any Activated event can read it.
        /// The theme is applied last, after the texts and size are set. A currentLanguage that is
        /// null, or that is not a culture name after the underscore swap, makes the constructor
        /// throw.
        /// </summary>
        public LanguageChooser(string currentLanguage, string availableLanguages, calravia.SyvaLio.BTThemeParser themeParser)
        {

            InitializeComponent();

            _manager = new Manager();
            _manager.ThemeParser = themeParser;
            _currentLanguage = currentLanguage;
            _manager.SetAvailableLanguages(availableLanguages);
            ChangeThreadLanguage(currentLanguage);
            SetText();
            // Replaces the designer's 578 by 452 client size with an outer size of 600 by 500.
            this.Size = new Size(600, 500);
            InitHT();
            _manager.ThemeParser.ApplyTheme(this);

        }



        /// <summary>
        /// Replaces the designer's "$" placeholder texts with Lang strings; calling it again after
        /// a culture change relabels the form.
        /// </summary>
        public void SetText()
        {
            this.Text = Lang.changeLanguage;
            btnCancel.Text = Lang.cancel;
            btnConfirm.Text = Lang.confirm;
            rdIT.Text = Lang.italian;
            rdFR.Text = Lang.french;
            rdEN.Text = Lang.english;
            rdDE.Text = Lang.german;
            rdES.Text = Lang.spanish;
            rdNL.Text = Lang.flemish;
            rdPT.Text = Lang.portuguese;
            rdAR.Text = Lang.arabic;
            rdZHCN.Text = Lang.simplifiedChinese;
            rdZHTW.Text = Lang.traditionalChinese;
            rdRU.Text = Lang.russian;
            rdTR.Text = Lang.turkish;
            rdEL.Text = Lang.greek;
            rdPL.Text = Lang.polish;
            rdHU.Text = Lang.hungarian;
            rdCS.Text = Lang.czech;
            rdHR.Text = Lang.croatian;
            rdRO.Text = Lang.romanian;
            rdBG.Text = Lang.bulgarian;
            rdSR.Text = Lang.serbian;
            rdSL.Text = Lang.slovenian;



        }
        private void InitHT()
        {
            // The capacity is the number of Languages values. Add throws on a repeated key, so
            // each language may appear only once.
            _radioButtonHT = new Hashtable(Enum.GetValues(typeof(Languages)).Length);
            _radioButtonHT.Add(Languages.it, rdIT);
            _radioButtonHT.Add(Languages.fr, rdFR);
            _radioButtonHT.Add(Languages.en, rdEN);
            _radioButtonHT.Add(Languages.de, rdDE);
            _radioButtonHT.Add(Languages.es, rdES);
            _radioButtonHT.Add(Languages.nl, rdNL);
            _radioButtonHT.Add(Languages.pt, rdPT);
            _radioButtonHT.Add(Languages.zh_CN, rdZHCN);
            _radioButtonHT.Add(Languages.zh_TW, rdZHTW);
            _radioButtonHT.Add(Languages.ar, rdAR);
            _radioButtonHT.Add(Languages.ru, rdRU);
            _radioButtonHT.Add(Languages.tr, rdTR);
            _radioButtonHT.Add(Languages.el, rdEL);
            _radioButtonHT.Add(Languages.pl, rdPL);
            _radioButtonHT.Add(Languages.hu, rdHU);
            _radioButtonHT.Add(Languages.cs, rdCS);
            _radioButtonHT.Add(Languages.hr, rdHR);
            _radioButtonHT.Add(Languages.ro, rdRO);
            _radioButtonHT.Add(Languages.bg, rdBG);
            _radioButtonHT.Add(Languages.sr, rdSR);
            _radioButtonHT.Add(Languages.sl, rdSL);
            


        }
        /// <summary>
        /// Runs on every activation, not only the first. Each available language's button is
        /// enabled, and the button whose name equals _currentLanguage is checked, which also sets
        /// SelectedLanguage back to that name. Buttons of unavailable languages keep the designer's
        /// Enabled=false. An available language with no entry in the map makes the lookup return
        /// null, and setting Enabled on it then throws.
        /// </summary>
        private void FormActivated(object sender, EventArgs e)
        {
            var languageNames = Enum.GetNames(typeof(Languages));
            foreach (var languageName in languageNames)
            {
                // Parsing the name back gives the enum value used as the map key.
                var language = (Languages)Enum.Parse(typeof(Languages), languageName);
                if (_manager.IsAvailableLanguage(language))
                {
                    ((RadioButton)_radioButtonHT[language]).Enabled = true;
                    if (_currentLanguage == languageName)
                    {
                        ((RadioButton)_radioButtonHT[language]).Checked = true;
                        SelectedLanguage = languageName;
                    }
                }
            }
            // This brings the dialog to the foreground so it receives input when it opens over
            // other windows; the Windows call SetForegroundWindow is not there under Mono.
            BringToFront();

        }
        private void btnConfirm_Click(object sender, EventArgs e)
        {
           
            // Setting DialogResult before Close lets a ShowDialog caller see OK and then read
            // SelectedLanguage.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }


        /// <summary>
        /// All radio buttons sit in one table panel, so checking one unchecks the previous one and
        /// both fire CheckedChanged. The Checked test keeps only the newly checked button. The loop
        /// finds that button's key by reference and stores the enum name; for example, rdZHTW
        /// yields "zh_TW".
        /// </summary>
        private void CheckChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                foreach (Languages l in _radioButtonHT.Keys)
                {
                    if (_radioButtonHT[l] == sender)
                    {
                        SelectedLanguage = l.ToString();

                        break;
                    }
                }
            }
        }
        private void ChangeThreadLanguage(string currentLanguageCode)
        {
            // Enum-style codes use underscores while culture names use hyphens, so "zh_TW" becomes
            // "zh-TW". An unknown name makes the CultureInfo constructor throw. Only the calling
            // thread's UI culture changes.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(currentLanguageCode.Replace("_", "-"));
        }

        /// <summary>
        /// Same reverse lookup as CheckChanged, wired only to rdRU.
        /// </summary>
        private void rdRU_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                foreach (Languages l in _radioButtonHT.Keys)
                {
                    if (_radioButtonHT[l] == sender)
                    {
                        SelectedLanguage = l.ToString();

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same reverse lookup as CheckChanged, wired only to rdTR.
        /// </summary>
        private void rdTR_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                foreach (Languages l in _radioButtonHT.Keys)
                {
                    if (_radioButtonHT[l] == sender)
                    {
                        SelectedLanguage = l.ToString();

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same reverse lookup as CheckChanged, wired only to rdEL.
        /// </summary>
        private void rdEL_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                foreach (Languages l in _radioButtonHT.Keys)
                {
                    if (_radioButtonHT[l] == sender)
                    {
                        SelectedLanguage = l.ToString();

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same reverse lookup as CheckChanged, wired only to rdPL.
        /// </summary>
        private void rdPL_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                foreach (Languages l in _radioButtonHT.Keys)
                {
                    if (_radioButtonHT[l] == sender)
                    {
                        SelectedLanguage = l.ToString();

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same reverse lookup as CheckChanged, wired only to rdHU.
        /// </summary>
        private void rdHU_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                foreach (Languages l in _radioButtonHT.Keys)
                {
                    if (_radioButtonHT[l] == sender)
                    {
                        SelectedLanguage = l.ToString();

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same reverse lookup as CheckChanged, wired only to rdCS.
        /// </summary>
        private void rdCS_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                foreach (Languages l in _radioButtonHT.Keys)
                {
                    if (_radioButtonHT[l] == sender)
                    {
                        SelectedLanguage = l.ToString();

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same reverse lookup as CheckChanged, wired only to rdHR.
        /// </summary>
        private void rdHR_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                foreach (Languages l in _radioButtonHT.Keys)
                {
                    if (_radioButtonHT[l] == sender)
                    {
                        SelectedLanguage = l.ToString();

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same reverse lookup as CheckChanged, wired only to rdRO.
        /// </summary>
        private void rdRO_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                foreach (Languages l in _radioButtonHT.Keys)
                {
                    if (_radioButtonHT[l] == sender)
                    {
                        SelectedLanguage = l.ToString();

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same reverse lookup as CheckChanged, wired only to rdBG.
        /// </summary>
        private void rdBG_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                foreach (Languages l in _radioButtonHT.Keys)
                {
                    if (_radioButtonHT[l] == sender)
                    {
                        SelectedLanguage = l.ToString();

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same reverse lookup as CheckChanged, wired only to rdSR.
        /// </summary>
        private void rdSR_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                foreach (Languages l in _radioButtonHT.Keys)
                {
                    if (_radioButtonHT[l] == sender)
                    {
                        SelectedLanguage = l.ToString();

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same reverse lookup as CheckChanged, wired only to rdSL; an unchecked sender leaves
        /// SelectedLanguage as it was.
        /// </summary>
        private void rdSL_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                foreach (Languages l in _radioButtonHT.Keys)
                {
                    if (_radioButtonHT[l] == sender)
                    {
                        SelectedLanguage = l.ToString();

                        break;
                    }
                }
            }
        }
    }
}
