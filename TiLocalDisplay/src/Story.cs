namespace calravia.TiLocalDisplay
{
	/// <summary>
	/// Class to pass update of Application and PIC
	/// </summary>
	public static class Story
	{
		/// <summary>
		/// Story of application update
		/// </summary>
		public static string FwStory = "";

		/// <summary>
		/// Story of PIC update
		/// </summary>
		public static string PicStory = "";

		/// <summary>
		/// Modern / Classic skin
		/// </summary>
		public static int SkinStory = 0;

		/// <summary>
		/// Int to select the function to do
		/// </summary>
		public static int Function = 0;
	}
}
