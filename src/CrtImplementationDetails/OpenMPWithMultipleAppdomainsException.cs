/*
 * An exception type with no members of its own; the protected constructor lets it be rebuilt from
 * serialized data.
 */
#region

using System;
using System.Runtime.Serialization;

#endregion

namespace CrtImplementationDetails
{
	[Serializable]
	internal class OpenMPWithMultipleAppdomainsException : Exception
	{
		protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public OpenMPWithMultipleAppdomainsException()
		{
		}
	}
}
