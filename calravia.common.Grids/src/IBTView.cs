/*
 * Contract shared by the grid views: load data, draw under a label, and report validity as a
 * NodeStatus.
 */
namespace calravia.common.Grids
{
    using calravia.GaldeTix.validation;

    public interface IBTView
    {
        void SetData(object data);

        void Draw(string label);

        [System.Obsolete]
        bool CheckValidity();

        bool CheckValidity(ValidityCheckModes validityCheckMode, out NodeStatus nodeStatus);
    }
}
