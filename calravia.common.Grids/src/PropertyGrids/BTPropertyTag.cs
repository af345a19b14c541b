/*
 * Pairs a status value with an optional message for a property, and turns into text as the status
 * name alone.
 */
namespace calravia.common.Grids.PropertyGrids
{
    public class BTPropertyTag
    {
        private PropertyStatusTags _prpStatus;
        private string _message;

        /// <summary>
        /// Leaves Message null.
        /// </summary>
        public BTPropertyTag(PropertyStatusTags prpStatus)
        {
            this.PrpStatus = prpStatus;
        }

        public BTPropertyTag(PropertyStatusTags prpStatus, string msg)
        {
            this.PrpStatus = prpStatus;
            Message = msg;
        }

        public PropertyStatusTags PrpStatus
        {
            get { return _prpStatus; }
            set { _prpStatus = value; }
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        /// <summary>
        /// Message is left out, so two tags with the same status but different messages give the
        /// same text.
        /// </summary>
        public override string ToString()
        {
            return PrpStatus.ToString();
        }
    }
}
