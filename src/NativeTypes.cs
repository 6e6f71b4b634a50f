#region

using System.Runtime.InteropServices;

#endregion

// Native types that the runtime helpers' signatures name; nothing reads their fields.

/// <summary>
/// One 4-byte slot holding a GCHandle stored as an int (see Module1.it, iu, iv and iw).
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ar
{
}

internal struct HINSTANCE__
{
}

internal struct _iobuf
{
}

internal struct _EXCEPTION_POINTERS
{
}

/// <summary>
/// Native GUID layout read by Module1.hk: a 4-byte value, two 2-byte values, eight bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _GUID
{
}

internal enum __scrt_native_startup_state
{
	uninitialized,
	initializing,
	initialized
}
