namespace COIClient
{
	/// <summary>
	/// The state of an add-on; a visible state's value is its image index in the image list.
	/// </summary>
	public enum AddonState
	{
		Invisible
	}
}
