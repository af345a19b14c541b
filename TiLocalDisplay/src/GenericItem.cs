/*
 * Holds a description string and an arbitrary object value, both settable; the parameterless
 * constructor leaves both null, and the other constructor sets them together.
 */
namespace calravia.TiLocalDisplay
{
    class GenericItem
    {
        private string _desc;
        public string Desc
        {
            get { return _desc; }
            set { _desc = value; }
        }
        private object _value;
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public GenericItem()
        {
            //Empty constructor for serialization
        }

        public GenericItem(string desc, object value)
        {
            _desc = desc;
            _value = value;
        }
    }
}
