/*
 * Holds the state of the project being edited: a save state, a validity flag, a name and a
 * selected function, each exposed through a plain get/set property with no checks.
 */
namespace calravia.TiLocalDisplay
{
    public class CurrentProject
    {
        /// <summary>
        /// A new project starts unsaved, not valid, with a null name and the Scenari function
        /// selected.
        /// </summary>
        public CurrentProject() { _projectState = ProjectState.noSaved;
                                  _projectValidity = ProjectValidity.noValid;
                                  _name = null;
                                  _function = Functions.Scenari;
                                }

        public ProjectState projectState
        {
            get { return _projectState; }
            set { _projectState = value; }
        }

        public ProjectValidity ProjectValidity
        {
            get { return _projectValidity; }
            set { _projectValidity = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public Functions Function
        {
            get { return _function; }
            set { _function = value; }
        }

        private ProjectState _projectState;
        private ProjectValidity _projectValidity;
        private Functions _function;
        private string _name;

    }
}
