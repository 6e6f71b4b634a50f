namespace CrtImplementationDetails
{
	/// <summary>
	/// Start-up state handed to the initialisers; its only slot is the GCHandle of the error
	/// message reported when loading fails.
	/// </summary>
	internal struct LanguageSupport
	{
		internal ar errorMessage;
	}
}
