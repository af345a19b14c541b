/*
 * Shows three properties of this object as rows under one root category and validates them into
 * CurrentNodeStatus. CheckValidity must run before Draw, because each row's tag is taken from the
 * status at the moment the row is appended.
 */
using System;
using calravia.common.Grids;
using calravia.common.Grids.PropertyGrids;
using calravia.GaldeTix.validation;
using VisualHint.SmartPropertyGrid;

namespace GridsExample
{
    /// <summary>
    /// The rows of one device; each row takes its status from the node's check through
    /// GridsUtil.GetTagFromStatus, keyed by the row's id.
    /// </summary>
    public class DeviceGrid : BTPropertyGrid
    {
        /// <summary>
        /// These ids serve as the rows' property ids and, turned into strings, as the keys of their
        /// status entries: name is 1, address 2 and room 3.
        /// </summary>
        public enum PrpGridID { root = 0, name, address, room }

        public string DeviceName { get; set; } = "";
        /// <summary>
        /// With these defaults a fresh grid fails validation, since the empty name gives an error
        /// and 120 gives a warning.
        /// </summary>
        public int Address { get; set; } = 120;
        public string Room { get; set; } = "Kitchen";

        public DeviceGrid()
            : base("device", null)
        {
        }

        public override void SetData(object data)
        {
        }

        [Obsolete]
        public override bool CheckValidity()
        {
            NodeStatus nodeStatus;
            return CheckValidity(ValidityCheckModes.All, out nodeStatus);
        }

        /// <summary>
        /// An empty name is an error, an address above 100 a warning.
        /// </summary>
        public override bool CheckValidity(ValidityCheckModes validityCheckMode, out NodeStatus nodeStatus)
        {
            // Earlier entries are cleared first, so each check reports only the current values.
            CurrentNodeStatus.ResetAll();
            if (DeviceName == "")
                CurrentNodeStatus.AddErrorInternal(((int)PrpGridID.name).ToString(), "The name is empty.");
            if (Address > 100)
                CurrentNodeStatus.AddWarningInternal(((int)PrpGridID.address).ToString(), "Addresses above 100 need a bridge.");
            nodeStatus = CurrentNodeStatus;
            // Warnings do not fail the check; only errors make it return false.
            return nodeStatus.Errors.Count == 0;
        }

        public override void Draw(string nodeLabel)
        {
            base.Draw(nodeLabel);
            RootEnum = AppendRootCategory((int)PrpGridID.root, nodeLabel);
            AddRow(PrpGridID.name, "Name", "DeviceName");
            AddRow(PrpGridID.address, "Address", "Address");
            AddRow(PrpGridID.room, "Room", "Room");
        }

        private void AddRow(PrpGridID id, string label, string memberName)
        {
            // The row is bound to the member named memberName on this object, so editing the row
            // edits DeviceName, Address or Room.
            PropertyEnumerator prop = AppendProperty(RootEnum, (int)id, label, this, memberName, label + " of the device.");
            prop.Property.Tag = GridsUtil.GetTagFromStatus(CurrentNodeStatus, (int)id);
        }
    }
}
