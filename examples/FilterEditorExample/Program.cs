using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.EditControls;
using Janus.Windows.FilterEditor;
using Janus.Windows.UI.CommandBars;

namespace FilterEditorExample
{
    /// <summary>
    /// A FilterEditor on a small table: a condition is added and given its field through the
    /// editor's own context menus, given a value, negated with the editor's button and applied;
    /// the table's resulting condition is printed.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            JanusTable people = new JanusTable("People", "People",
                new JanusField("Name", "Name"), new JanusField("Age", "Age"), new JanusField("City", "City"));

            Form form = new Form { Text = "FilterEditor example", ClientSize = new Size(400, 120) };
            FilterEditor editor = new FilterEditor { Dock = DockStyle.Fill, AllowNegateRootCondition = true, Table = people };
            editor.FetchFieldValues += (sender, e) => Console.WriteLine("Field chosen: " + e.Condition.Field.DisplayName);
            form.Controls.Add(editor);

            form.Shown += delegate
            {
                // Each command is clicked as a click on its menu entry would.
                UIContextMenu addCondition = editor.GetAddConditionContextMenu();
                addCondition.PerformClick(addCondition.Commands["cmdAddCondition"]);
                UIContextMenu fieldList = editor.GetFieldListContextMenu();
                fieldList.PerformClick(fieldList.Commands["City"]);

                // The editor hands out a copy of its condition: the value is set on it and given back.
                IJanusCondition condition = editor.FilterCondition;
                condition.Value1 = "Milano";
                editor.FilterCondition = condition;
                Console.WriteLine("Edited: " + editor.FilterCondition);

                editor.ChildControl.Controls.OfType<UIButton>().First().PerformClick();
                Console.WriteLine("Negated: " + editor.FilterCondition);

                editor.ApplyFilter();
                Console.WriteLine("Table " + people.TableCaption + ": " + people.FilterCondition);
                form.Close();
            };
            Application.Run(form);
        }
    }
}
