namespace calravia.TiLocalDisplay
{
	/// <summary>
	/// Defines the possible type of <see cref="ProjectModel"/>.
	/// </summary>
	public enum Functions {
    	/// <summary>
    	/// Values are explicit and not contiguous, so keep them unchanged when adding members.
    	/// </summary>
    	Undefined = -1,
    	Scenari = 0,
    	TermoregolazioneMODa = 3,
    	TermoregolazioneMODb = 4,
		DiffusioneSonora = 8

	}

	public enum ProjectValidity
	{
		noValid = 0,
		valid = 1
	}

	public enum ProjectState
	{
		saved = 0,
		noSaved = 1
	}
}
