namespace COIClient
{
	/// <summary>
	/// What the remove dialog asks its caller to do.
	/// </summary>
	public enum FormResult
	{
		Delete,
		Log
	}
}
