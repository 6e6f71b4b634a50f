/*
 * Exception thrown when a module fails to load, built from a message, a message with an inner
 * exception, or serialized data through the protected constructor.
 */
#region

using System;
using System.Runtime.Serialization;

#endregion

namespace CrtImplementationDetails
{
	[Serializable]
	internal class ModuleLoadException : Exception
	{
		protected ModuleLoadException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public ModuleLoadException(string message)
			: base(message)
		{
		}

		public ModuleLoadException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
