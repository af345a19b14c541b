/*
 * Tests the Janus FilterEditor against a minimal ISupportFilterEditor whose root table is passed
 * to its constructor. The editor's context menus are driven by command key, as a user would pick
 * them, and results are read from the editor and from the JanusTable. The tests cover when a
 * condition reaches the table, which tables the editor accepts, and how field keys stay unique
 * across a table and its child tables.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Janus.Data;
using Janus.Windows.FilterEditor;
using Janus.Windows.UI.CommandBars;
using Xunit;

namespace TiLocalDisplay.Tests
{
    public class FilterEditorTests
    {
        /// <summary>
        /// Hands out the table it was built with and creates conditions from it; nothing in these
        /// tests replaces that table.
        /// </summary>
        class Source : ISupportFilterEditor
        {
            public Source(IJanusTable rootTable) { RootTable = rootTable; }
            public IJanusTable RootTable { get; private set; }
            public IJanusCondition CreateCondition() { return RootTable.CreateCondition(); }
            public event EventHandler RootTableChanged;
        }

        static JanusTable People()
        {
            return new JanusTable("People", "People", new JanusField("Name", "Name"), new JanusField("City", "City"));
        }

        static void Click(UIContextMenu menu, string key)
        {
            // The command is looked up by key, so the keys used are those the menus build.
            menu.PerformClick(menu.Commands[key]);
        }

        [Fact]
        public void AConditionAddedForAFieldAndAppliedReachesTheTable()
        {
            JanusTable people = People();
            using (FilterEditor editor = new FilterEditor())
            {
                editor.SourceControl = new Source(people);
                // Adds a condition, then picks the City field for it from the field list.
                Click(editor.GetAddConditionContextMenu(), "cmdAddCondition");
                Click(editor.GetFieldListContextMenu(), "City");
                IJanusCondition condition = editor.FilterCondition;
                condition.Value1 = "Milano";
                // The condition is set back after Value1 changes; until ApplyFilter the table's
                // filter stays null.
                editor.FilterCondition = condition;
                Assert.Null(people.FilterCondition);

                editor.ApplyFilter();
                Assert.Equal("City = 'Milano'", people.FilterCondition.ToString());
            }
        }

        [Fact]
        public void ATableThatIsNotTheSourcesIsRefused()
        {
            JanusTable people = People();
            JanusTable orders = new JanusTable("Orders", "Orders", new JanusField("Total", "Total"));
            people.AddChildTable(orders);
            using (FilterEditor editor = new FilterEditor())
            {
                editor.SourceControl = new Source(people);
                // A second People table with the same fields is still refused, and the editor
                // keeps its table.
                Assert.Throws<ArgumentException>(() => editor.Table = People());
                Assert.Same(people, editor.Table);

                // the editor still follows its own table's filter
                editor.AutoApply = true;
                people.FilterCondition = new JanusCondition(new JanusField("Name", "Name"), ConditionOperator.Equal, "Rossi");
                Assert.Equal("Name = 'Rossi'", editor.FilterCondition.ToString());

                // a child table of the source's table is taken
                editor.Table = orders;
                // orders was added as a child of the source's root table, so it is accepted.
                Assert.Same(orders, editor.Table);
            }
        }

        [Fact]
        public void FieldsWithTheSameKeyGetKeysOfTheirOwn()
        {
            JanusTable people = new JanusTable("People", "People", new JanusField("Code", "Code"), new JanusField("Code1", "Code 1"));
            // The child table's field reuses the key Code.
            people.AddChildTable(new JanusTable("Details", "Details", new JanusField("Code", "Code")));
            using (FilterEditor editor = new FilterEditor())
            {
                editor.Table = people;
                // built on another thread, so that a builder that loops fails the test instead of hanging it
                Task<UIContextMenu> build = Task.Run(() => editor.GetFieldListContextMenu());
                Assert.True(build.Wait(5000));
                UICommandCollection commands = build.Result.Commands;
                // Top-level keys stay Code and Code1, and the child table appears under its name.
                Assert.Equal(new[] { "Code", "Code1", "", "Details" }, commands.Cast<UICommand>().Select(c => c.Key));
                // With Code and Code1 taken, the child's Code field gets Code2.
                Assert.Equal("Code2", commands["Details"].Commands[0].Key);
            }
        }
    }
}
