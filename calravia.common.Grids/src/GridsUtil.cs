/*
 * Turns a node's validation status for one item into a property tag, with errors taking precedence
 * over warnings.
 */
namespace calravia.common.Grids
{
    using calravia.GaldeTix.validation;
    using common.Grids.PropertyGrids;
    using VisualHint.SmartPropertyGrid;

    public class GridsUtil
    {
        public static BTPropertyTag GetTagFromStatus(NodeStatus currentNodeStatus, int id)
        {
            string message = string.Empty;
            var btPrpTag = new BTPropertyTag(PropertyStatusTags.OK);

            // An item with both an error and a warning yields KO with the error message; with
            // neither, the result is the OK tag with no message.
            if (currentNodeStatus.ItemHasError(id, out message))
            {
                return new BTPropertyTag(PropertyStatusTags.KO, message);
            }

            if (currentNodeStatus.ItemHasWarning(id, out message))
            {
                return new BTPropertyTag(PropertyStatusTags.WA, message);
            }

            return btPrpTag;
        }
    }
}
