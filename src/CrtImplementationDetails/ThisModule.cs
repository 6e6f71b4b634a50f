namespace CrtImplementationDetails
{
	/// <summary>
	/// Marker type whose Module is this assembly's module.
	/// </summary>
	internal class ThisModule
	{
	}
}
