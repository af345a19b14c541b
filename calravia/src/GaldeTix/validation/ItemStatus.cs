/*
 * Holds one validation result as a source key plus a message, with subclasses marking its kind and
 * severity.
 */
namespace calravia.GaldeTix.validation
{
	public class ItemStatus
	{
		private string _sourceKey;
		public string SourceKey
		{
			get { return _sourceKey; }
			set { _sourceKey = value; }
		}

		private string _msg;
		public string Msg
		{
			get { return _msg; }
			set { _msg = value; }
		}

		public ItemStatus(string sourceKey, string msg)
		{
			_sourceKey = sourceKey;
			_msg = msg;
		}

		/// <summary>
		/// Equality needs the same runtime type and the same key, and Msg is ignored:
		/// Error("k","a") equals Error("k","b") but not Warning("k","a").
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is ItemStatus)) return false;
			if (obj.GetType() != this.GetType()) return false;

			return (this.SourceKey == (obj as ItemStatus).SourceKey);
		}
	}
}
