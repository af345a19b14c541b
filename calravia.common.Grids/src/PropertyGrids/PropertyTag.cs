/*
 * Status codes for a property's tag, and the two scopes of a validity check.
 */
namespace calravia.common.Grids.PropertyGrids
{
    public enum PropertyStatusTags
    {
        OK = 0, KO = 1, WA = 2, SP = 3, RO = 4
    }
}

namespace calravia.common.Grids
{
    public enum ValidityCheckModes
    {
        All, DependentDataOnly
    }
}
