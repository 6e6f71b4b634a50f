#region

using System;
using System.Runtime.Serialization;

#endregion

namespace CrtImplementationDetails
{
	/// <summary>
	/// Raised when cleaning up after a failed load throws again; the first exception is the inner
	/// one and the later one is kept as NestedException.
	/// </summary>
	[Serializable]
	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
			: base(message, innerException)
		{
			NestedException = nestedException;
		}

		public Exception NestedException { get; }
	}
}
