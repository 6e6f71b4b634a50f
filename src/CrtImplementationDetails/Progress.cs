namespace CrtImplementationDetails
{
	/// <summary>
	/// How far one step of the module's start-up has come.
	/// </summary>
	internal enum Progress
	{
		NotStarted,
		Started,
		Finished
	}
}
