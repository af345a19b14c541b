// Stand-in for the Janus UI library (Janus.Windows.UI.CommandBars), written from the project's callers; not the vendor's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.UI.CommandBars
{
    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(UICommand command) { Command = command; }
        public UICommand Command { get; private set; }
    }

    public delegate void CommandEventHandler(object sender, CommandEventArgs e);

    /// <summary>A menu entry: key, caption, image, any tag, and optional child commands (a submenu).</summary>
    public class UICommand : Component
    {
        private readonly UICommandCollection _commands = new UICommandCollection();

        public UICommand() : this("") { }
        public UICommand(string key) { Key = key ?? ""; Text = ""; }

        public string Key { get; set; }
        public string Text { get; set; }
        public Image Image { get; set; }
        public object Tag { get; set; }
        public UICommandCollection Commands { get { return _commands; } }

        /// <summary>True for the entries made by <see cref="UICommandCollection.AddSeparator"/>.</summary>
        public bool IsSeparator { get; internal set; }

        public override string ToString() { return Text; }
    }

    public class UICommandCollection : IEnumerable
    {
        private readonly List<UICommand> _list = new List<UICommand>();

        public int Count { get { return _list.Count; } }
        public UICommand this[int index] { get { return _list[index]; } }

        /// <summary>The command with that key, or null.</summary>
        public UICommand this[string key]
        {
            get
            {
                foreach (UICommand c in _list)
                    if (!c.IsSeparator && c.Key == key) return c;
                return null;
            }
        }

        public void Add(UICommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
            _list.Add(command);
        }

        public void AddSeparator()
        {
            _list.Add(new UICommand("") { IsSeparator = true });
        }

        public bool Contains(string key) { return this[key] != null; }
        public void Clear() { _list.Clear(); }
        public IEnumerator GetEnumerator() { return _list.GetEnumerator(); }
    }

    /// <summary>Owns commands shared by menus and bars, and their look.</summary>
    public class UICommandManager : Component
    {
        private readonly UICommandCollection _commands = new UICommandCollection();
        public UICommandCollection Commands { get { return _commands; } }
        public string ColorScheme { get; set; }
        public VisualStyleManager VisualStyleManager { get; set; }
    }

    /// <summary>A popup menu of <see cref="UICommand"/>s; a click on a leaf entry raises <see cref="CommandClick"/>.</summary>
    public class UIContextMenu : Component
    {
        private readonly UICommandCollection _commands = new UICommandCollection();
        private ContextMenuStrip _strip;

        public UICommandCollection Commands { get { return _commands; } }
        /// <summary>
        /// Nothing here reads this manager, whereas the library's context menu takes its commands
        /// and appearance from the command manager it is given.
        /// </summary>
        public UICommandManager CommandManager { get; set; }
        /// <summary>When false, an '&amp;' in a caption is shown as is instead of marking an access key.</summary>
        public bool UseMnemonic { get; set; } = true;

        public event CommandEventHandler CommandClick;

        protected virtual void OnCommandClick(CommandEventArgs e)
        {
            CommandEventHandler h = CommandClick;
            if (h != null) h(this, e);
        }

        /// <summary>Raises <see cref="CommandClick"/> for a command, as a click on its entry does.</summary>
        public void PerformClick(UICommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
            OnCommandClick(new CommandEventArgs(command));
        }

        /// <summary>Shows the menu at the mouse position over <paramref name="control"/>.</summary>
        public void Show(Control control)
        {
            if (control == null) throw new ArgumentNullException("control");
            Show(control, control.PointToClient(Control.MousePosition));
        }

        public void Show(Control control, Point position)
        {
            DisposeStrip();
            // A plain Windows Forms strip with its standard renderer, so no Janus visual style or
            // color scheme applies to the menu shown here.
            _strip = new ContextMenuStrip();
            _strip.ShowImageMargin = true;
            AddItems(_strip.Items, _commands);
            _strip.Show(control, position);
        }

        private void AddItems(ToolStripItemCollection items, UICommandCollection commands)
        {
            foreach (UICommand cmd in commands)
            {
                if (cmd.IsSeparator)
                {
                    items.Add(new ToolStripSeparator());
                    continue;
                }
                string text = UseMnemonic ? cmd.Text : (cmd.Text ?? "").Replace("&", "&&");
                ToolStripMenuItem item = new ToolStripMenuItem(text, cmd.Image);
                item.Tag = cmd;
                if (cmd.Commands.Count > 0)
                    AddItems(item.DropDownItems, cmd.Commands);
                else
                    item.Click += Item_Click;
                items.Add(item);
            }
        }

        private void Item_Click(object sender, EventArgs e)
        {
            UICommand cmd = ((ToolStripItem)sender).Tag as UICommand;
            if (cmd != null) OnCommandClick(new CommandEventArgs(cmd));
        }

        private void DisposeStrip()
        {
            if (_strip != null)
            {
                _strip.Dispose();
                _strip = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) DisposeStrip();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Paints nothing and holds no commands, and its style properties are stored but never read,
    /// unlike the library's command bar, which draws its commands in the chosen visual style.
    /// </summary>
    public class UICommandBar : Control
    {
        public UICommandBar() { Dock = DockStyle.Top; Height = 26; }
        public Janus.Windows.UI.VisualStyle VisualStyle { get; set; }
        public Janus.Windows.UI.Office2007ColorScheme Office2007ColorScheme { get; set; }
        public Color Office2007CustomColor { get; set; }
    }

    public class UIRebar : Control
    {
        public UIRebar() { Dock = DockStyle.Top; Height = 28; }
        public Janus.Windows.UI.VisualStyle VisualStyle { get; set; }
        public Janus.Windows.UI.Office2007ColorScheme Office2007ColorScheme { get; set; }
        public Color Office2007CustomColor { get; set; }
    }
}
