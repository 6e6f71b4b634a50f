using System.Runtime.InteropServices;
namespace XiangqiCpp
{
    /// <summary>
    /// One move: byte 0 f, byte 1 t, byte 2 k, byte 3 c, byte 4 p, byte 5 K, int at byte 8 v
    /// (see Module1.eq).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct Play
    {
    }

    /// <summary>
    /// Bytes 0-255 the 16x16 board; int index 128+pos and 384+pos how many of red's and green's
    /// moves land on pos; int at 8708 and 8712 red's and green's king square; int at 8716 the
    /// total seen from red.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8720)]
    internal struct Position
    {
    }

    /// <summary>
    /// The best move of the last search, as a Play.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct Think
    {
    }

    // Declared so that their helpers in Module1 compile; nothing reads them.
    internal struct Standard
    {
    }

    internal struct BUCKET
    {
    }

    internal struct data
    {
    }

    internal struct HashEntry
    {
    }
}
