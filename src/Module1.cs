/*
 * Runs a Windows Forms xiangqi game and holds its engine. The engine uses a 256-byte board of 16
 * rows by 16 columns, where the playing squares are rows 2-11 and columns 3-11 and walls (0x40)
 * surround them. Each piece byte holds its side (16 red, 32 green) and its kind in the low three
 * bits, plus 8 once a pawn has crossed the river. Move records flow from the generators through fa
 * into caller buffers; gh plays one record, rebuilds the per-square move counts with gg and
 * rejects moves that leave the king exposed, and gt and gu search by negamax over copies of the
 * position. The rest is start-up and shutdown plumbing: ir runs the load steps, im and ik run the
 * exit lists, and counters, flags and a lock object held through a GCHandle are shared between
 * them.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using Microsoft.VisualC;
using System.Security;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using CrtImplementationDetails;

internal partial class Module1
{
    [FixedAddressValueType]
    internal static Progress dk;
    /// <summary>
    /// The first im call sets this to 1 through an atomic exchange, so its exit steps run only
    /// once; hu sets it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int dm;
    [FixedAddressValueType]
    internal static Progress dn;
    [FixedAddressValueType]
    internal static int dt;
    [FixedAddressValueType]
    internal static Progress du;
    [FixedAddressValueType]
    internal static bool dw;
    [FixedAddressValueType]
    internal static Progress dx;
    /// <summary>
    /// End pointer of the AppDomain exit list, stored encoded like its begin pointer. It equals the
    /// begin while the list is empty and becomes null once _app_exit_callback has run.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// GCHandle, as a raw pointer, of the object that jf and jg lock around exit-list changes; null
    /// while no such object exists.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* ek;
    /// <summary>
    /// Number of users added by jd to the lock object; je frees its handle when the count falls to
    /// 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int el;
    /// <summary>
    /// Capacity of the AppDomain exit list in 4-byte entries, 32 at first, raised by _atexit_helper
    /// as the list fills.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;
    [FixedAddressValueType]
    internal static XiangqiCpp.Position dq;
    [FixedAddressValueType]
    internal static int dz;
    [FixedAddressValueType]
    internal static XiangqiCpp.Think ea;
    /// <summary>
    /// Count of successful start-ups not yet undone: ir adds one, and im or io take one off.
    /// Whichever caller brings it to 0 also runs the process exit list through il.
    /// </summary>
    [FixedAddressValueType]
    internal static int ds;
    /// <summary>
    /// Set by hs once the default domain's start-up step has run, cleared by ik; hq treats the
    /// default domain as needing start-up while it is false.
    /// </summary>
    [FixedAddressValueType]
    internal static bool dr;
    /// <summary>
    /// Cleared by ik; hq counts a non-default domain as needing start-up only while this is false.
    /// </summary>
    [FixedAddressValueType]
    internal static bool dy;
    /// <summary>
    /// Set by ii at the end of start-up; hr reports it.
    /// </summary>
    [FixedAddressValueType]
    internal static bool dp;
    /// <summary>
    /// When set, ik also calls _cexit and puts the native start-up state back to uninitialized,
    /// then clears it.
    /// </summary>
    [FixedAddressValueType]
    internal static bool dv;
    /// <summary>
    /// Begin pointer of the process exit list, with em as its end and ej as its capacity in 4-byte
    /// entries; both pointers are stored encoded.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* ei;
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* em;
    [FixedAddressValueType]
    internal static uint ej;
    [FixedAddressValueType]
    internal static __scrt_native_startup_state __scrt_current_native_startup_state;
    [FixedAddressValueType]
    internal static uint __scrt_native_dllmain_reason;

    /// <summary>
    /// Both exit lists store their begin and end pointers encoded: every read goes through
    /// DecodePointer and every write through EncodePointer, and _exit_list_run tests the stored
    /// value for null before decoding it.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void* DecodePointer(void* _Ptr);

    [DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void* EncodePointer(void* _Ptr);

    [DllImport("WINMM.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int PlaySoundW(char* p0, HINSTANCE__* p1, uint p2);

    [DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe long _time64(long* p0);

    [DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int fopen_s(_iobuf** p0, sbyte* p1, sbyte* p2);

    [DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static int rand();

    [DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int fclose(_iobuf* p0);

    [DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void srand(uint p0);

    [DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static int clock();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* _getFiberPtrId();

    [DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void _cexit();

    [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void Sleep(uint p0);

    [DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void abort();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void __security_init_cookie();

    [DllImport("vcruntime140.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    internal static unsafe long en(long* _Time)
    {
        return _time64(_Time);
    }

    /// <summary>
    /// Larger of a and b; gt uses it to raise alpha.
    /// </summary>
    internal static int eo(int a, int b)
    {
        return (a > b) ? a : b;
    }

    /// <summary>
    /// A record counts as empty when its from and to bytes are both 0, which eq(a, 0) produces;
    /// square 0 is a wall, so no generated move starts or ends there.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ep(XiangqiCpp.Play* a)
    {
        return *(byte*)a == 0 && (*((byte*)a + 1) == 0);
    }

    internal static unsafe XiangqiCpp.Play* eq(XiangqiCpp.Play* a)
    {
        return a;
    }

    /// <summary>
    /// Clears every byte field and sets the int score at byte 8 to -9999999. That is below gt's
    /// loss score of -9000000 - depth for any depth under 999999, so in gu the first legal move
    /// always replaces it. The argument i is not read.
    /// </summary>
    internal static unsafe XiangqiCpp.Play* eq(XiangqiCpp.Play* a, int i)
    {
        *((sbyte*)a + 5) = 0;
        *((sbyte*)a + 3) = 0;
        *((sbyte*)a + 2) = 0;
        *((sbyte*)a + 1) = 0;
        *(sbyte*)a = 0;
        *((sbyte*)a + 4) = 0;
        *(int*)((byte*)a + 8) = -9999999;
        return a;
    }

    /// <summary>
    /// Record layout: from in byte 0, to in byte 1, the moving piece in byte 2, the piece captured
    /// on the target in byte 3, the promote flag in byte 4, the piece standing on the target after
    /// the move in byte 5, and the score as an int at byte 8.
    /// </summary>
    internal static unsafe XiangqiCpp.Play* eq(XiangqiCpp.Play* a, int f, int t, byte k, byte c, int K, [MarshalAs(UnmanagedType.U1)] bool p, int v)
    {
        *(sbyte*)a = (sbyte)f;
        *((sbyte*)a + 1) = (sbyte)t;
        *((byte*)a + 2) = k;
        *((byte*)a + 3) = c;
        *((sbyte*)a + 5) = (sbyte)K;
        *(bool*)((byte*)a + 4) = p;
        *(int*)((byte*)a + 8) = v;
        return a;
    }

    /// <summary>
    /// Returns 1 when the two records share from, to, moving piece and promote flag, else 0; the
    /// captured piece, the resulting piece and the score are not compared.
    /// </summary>
    internal static unsafe int er(XiangqiCpp.Play* b, XiangqiCpp.Play* a)
    {
        return (*(byte*)a == *(byte*)b && *((byte*)a + 1) == *((byte*)b + 1) && *((byte*)a + 2) == *((byte*)b + 2) && *((byte*)a + 4) == *((byte*)b + 4)) ? 1 : 0;
    }

    /// <summary>
    /// Walks from pos by dir and returns the first nonzero square, either a piece or a wall,
    /// skipping the empty ones. Walls are nonzero and frame every playing square, so the walk stops
    /// on the board. Example: pos 183 with dir -16 tests 167, 151 and so on until it meets a piece
    /// or the wall at 23 on row 1.
    /// </summary>
    internal static unsafe int es(XiangqiCpp.Position* a, int pos, int dir)
    {
        var n = dir + pos;
        if (*(n + (byte*)a) != 0) return n;
        do pos = dir + pos;
        while (*(pos + (byte*)a) == 0);
        return pos;
    }

    /// <summary>
    /// Records the step from from to from + diff as entry playNum of playTop, with K the byte that
    /// will stand on the target (the promote bit 8 added when promote is set), and returns the
    /// next free index.
    /// </summary>
    internal static unsafe int fa(XiangqiCpp.Position* a, int SorE, int playNum, XiangqiCpp.Play* playTop, int from, int diff, bool promote)
    {
        // k is the moving piece and the byte at from + diff is what it lands on, 0 for a quiet
        // move. With promote set, a red pawn 17 is stored as 25 and a green 33 as 41; both index 9
        // of gj.
        byte k = *(from + (byte*)a);
        eq(playTop + playNum, from, from + diff, k, *(from + diff + (byte*)a), promote ? k | 8 : k, promote, 0);
        return playNum + 1;
    }

    /// <summary>
    /// Cannon along dir: it records quiet moves over the empty run, then a capture of the first
    /// piece behind the screen. The pin test lets dir through when no pin is given, or when dir
    /// lies on the line of any given pin in either sense. The capture then also needs either no
    /// pins at all, or cPin equal to -dir with pin 0.
    /// </summary>
    internal static unsafe int fb(XiangqiCpp.Position* a, int SorE, int playNum, XiangqiCpp.Play* playTop, int from, int dir, int pin, int cPin, int sPin, bool promote)
    {
        if ((pin == 0 && cPin == 0 && sPin == 0) || pin == dir || pin == -dir || cPin == dir || cPin == -dir || sPin == dir || sPin == -dir)
        {
            int n = dir;
            if ((*((byte*)a + from) & SorE) != 0)
            {
                // When the square next to from is occupied it is itself the screen: the quiet loop
                // is skipped and n stays at dir.
                if (*(from + dir + (byte*)a) == 0)
                {
                    n = dir;
                    do
                    {
                        playNum = fa(a, SorE, playNum, playTop, from, n, false);
                        n += dir;
                    }
                    while (*(from + n + (byte*)a) == 0);
                }
                // Step past the screen, then skip empty squares to the first piece behind it. If
                // the screen is a wall, the next square is also a wall, because the border is at
                // least two squares deep on every side; the 0x40 test then refuses it.
                n += dir;
                if (*(n + from + (byte*)a) == 0) { do n += dir; while (*(from + n + (byte*)a) == 0); }
                var target = *(n + from + (byte*)a);
                if ((target & SorE) == 0 && (target & 0x40) == 0 && target != 0)
                    if (pin == 0 && cPin == 0 && sPin == 0) playNum = fa(a, SorE, playNum, playTop, from, n, false);
                    else if (cPin == -dir && pin == 0) playNum = fa(a, SorE, playNum, playTop, from, n, false);
            }
        }
        return playNum;
    }

    /// <summary>
    /// Same walk, pin filter and capture rule as fb, but the empty run before the screen is passed
    /// over without records, so at most the capture beyond the screen is written.
    /// </summary>
    internal static unsafe int fc(XiangqiCpp.Position* a, int SorE, int playNum, XiangqiCpp.Play* playTop, int from, int dir, int pin, int cPin, int sPin, bool promote)
    {
        if ((pin == 0 && cPin == 0 && sPin == 0) || pin == dir || pin == -dir || cPin == dir || cPin == -dir || sPin == dir || sPin == -dir)
        {
            int n = dir;
            if ((*((byte*)a + from) & SorE) != 0)
            {
                if (*(from + dir + (byte*)a) == 0)
                {
                    n = dir;
                    do n += dir; while (*(from + n + (byte*)a) == 0);
                }
                n += dir;
                if (*(n + from + (byte*)a) == 0) { do n += dir; while (*(from + n + (byte*)a) == 0); }
                var target = *(n + from + (byte*)a);
                if ((target & SorE) == 0 && (target & 0x40) == 0 && target != 0)
                    if (pin == 0 && cPin == 0 && sPin == 0) playNum = fa(a, SorE, playNum, playTop, from, n, false);
                    else if (cPin == -dir && pin == 0) playNum = fa(a, SorE, playNum, playTop, from, n, false);
            }
        }
        return playNum;
    }

    /// <summary>
    /// Rook generator along one direction, with the same pin filter as fb: records every quiet move
    /// across the empty run, then the first piece met when it is neither SorE's nor a wall.
    /// </summary>
    internal static unsafe int fd(XiangqiCpp.Position* a, int SorE, int playNum, XiangqiCpp.Play* playTop, int from, int dir, int pin, int cPin, int sPin, bool promote)
    {
        if ((pin == 0 && cPin == 0 && sPin == 0) || pin == dir || pin == -dir || cPin == dir || cPin == -dir || sPin == dir || sPin == -dir)
        {
            int n = dir;
            if ((*((byte*)a + from) & SorE) != 0)
            {
                // The loop needs no bound: every line from a playing square ends at a wall, and a
                // wall is nonzero.
                while (*(from + n + (byte*)a) == 0)
                {
                    playNum = fa(a, SorE, playNum, playTop, from, n, false);
                    n += dir;
                }
                var target = *(n + from + (byte*)a);
                // The loop stops only on a nonzero square, so target is a piece or a wall; the
                // 0x40 test drops walls and the SorE test drops own pieces, leaving enemy
                // captures.
                if ((target & SorE) == 0 && (target & 0x40) == 0)
                    playNum = fa(a, SorE, playNum, playTop, from, n, false);
            }
        }
        return playNum;
    }

    /// <summary>
    /// Pawn forward step by diff, -16 for red and 16 for green. With cPin set, only a step onto an
    /// empty square is kept. A pawn still showing its start byte that reaches the first row past
    /// the river (row 6 for red, row 7 for green) is recorded with promote set. Example: red 17 on
    /// 115 (row 7) steps to 99, row 6, and becomes 25.
    /// </summary>
    internal static unsafe int fe(XiangqiCpp.Position* a, int SorE, int playNum, XiangqiCpp.Play* playTop, int from, int diff, int pin, int cPin, int sPin, bool promote)
    {
        if ((pin == 0 && cPin == 0 && sPin == 0) || pin == diff || pin == -diff || cPin == diff || cPin == -diff || sPin == diff || sPin == -diff)
        {
            int n = from + diff;
            var row = n / 16;
            var target = *(n + (byte*)a);
            if ((target & SorE) == 0 && (target & 0x40) == 0)
                if (cPin != 0)
                {
                    if (target == 0)
                    {
                        // The byte is compared with exactly 17 or 33, so a pawn that already
                        // carries bit 8 is recorded unchanged.
                        byte f = *(from + (byte*)a);
                        if (f == 17 && row == 6) playNum = fa(a, SorE, playNum, playTop, from, diff, true);
                        else if (f == 33 && row == 7) playNum = fa(a, SorE, playNum, playTop, from, diff, true);
                        else playNum = fa(a, SorE, playNum, playTop, from, diff, false);
                    }
                }
                else
                {
                    byte f = *(from + (byte*)a);
                    if (f == 17 && row == 6) playNum = fa(a, SorE, playNum, playTop, from, diff, true);
                    else if (f == 33 && row == 7) playNum = fa(a, SorE, playNum, playTop, from, diff, true);
                    else playNum = fa(a, SorE, playNum, playTop, from, diff, false);
                }
        }
        return playNum;
    }

    /// <summary>
    /// One step by diff for an advisor, elephant, king or crossed pawn moving sideways; the caller
    /// applies the kind's own limits with fh beforehand. Own pieces and walls are never targets,
    /// and with cPin set only empty squares are.
    /// </summary>
    internal static unsafe int ff(XiangqiCpp.Position* a, int SorE, int playNum, XiangqiCpp.Play* playTop, int from, int diff, int pin, int cPin, int sPin, bool promote)
    {
        if ((pin == 0 && cPin == 0 && sPin == 0) || pin == diff || pin == -diff || cPin == diff || cPin == -diff || sPin == diff || sPin == -diff)
        {
            var target = *(from + diff + (byte*)a);
            if ((target & SorE) == 0 && (target & 0x40) == 0)
                if (cPin != 0)
                {
                    if (target == 0) playNum = fa(a, SorE, playNum, playTop, from, diff, false);
                }
                else playNum = fa(a, SorE, playNum, playTop, from, diff, false);
        }
        return playNum;
    }

    /// <summary>
    /// Offsets by piece kind (index 1-7): a crossed pawn's sideways steps, the advisor's, the
    /// elephant's and the horse's, then the four directions of cannon, rook and king.
    /// </summary>
    internal static readonly int[][] fg = { null, new[] { -1, 1 }, new[] { -15, 15, -17, 17 }, new[] { -30, 30, -34, 34 }, new[] { -14, 14, -18, 18, -31, 31, -33, 33 }, new[] { -1, 1, -16, 16 }, new[] { -1, 1, -16, 16 }, new[] { -1, 1, -16, 16 } };

    /// <summary>
    /// Whether the piece on from may step by diff as its kind allows: advisor and king only into
    /// the palace (columns 6-8 of rows 2-4 and 9-11), the elephant only over an empty eye
    /// (from + diff/2) and onto its own side (red rows 7-11, green rows 2-6).
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool fh(XiangqiCpp.Position* a, int SorE, int from, int diff)
    {
        var n = from + diff;
        switch (*(from + (byte*)a) & 7)
        {
            case 2:
            case 7:
                // Columns 6-8 are the middle three of the playing columns 3-11; rows 2-4 and 9-11
                // are the two palaces. Example: from 183 with diff -1 gives 182, column 6,
                // allowed; a further -1 reaches column 5 and is refused.
                return n % 16 >= 6 && n % 16 <= 8 && (n / 16 <= 4 || n / 16 >= 9);
            case 3:
                // Example: a red elephant on 181 (row 11) with diff -30 has its eye at 166 and
                // lands on 151, row 9, which is allowed; from 117 (row 7) the same diff lands on
                // row 5 and is refused.
                return *(from + diff / 2 + (byte*)a) == 0 && (SorE == 16 ? n / 16 >= 7 : n / 16 <= 6);
        }
        // Other kinds, in practice a crossed pawn's sideways step, have no extra limit.
        return true;
    }

    /// <summary>
    /// Horse leap by diff, blocked by the leg square beside from on the long side: -14 and 18 need
    /// from+1 empty, 31 and 33 need from+16, 14 and -18 need from-1, -31 and -33 need from-16. Each
    /// diff matches exactly one branch, so one call writes at most one record, and none when any
    /// pin is given.
    /// </summary>
    internal static unsafe int fi(XiangqiCpp.Position* a, int SorE, int playNum, XiangqiCpp.Play* playTop, int from, int diff, int pin, int cPin, int sPin, bool promote)
    {
        if (pin == 0 && cPin == 0 && sPin == 0)
        {
            var target = *(from + diff + (byte*)a);
            if ((target & SorE) == 0 && (target & 0x40) == 0)
            {
                if (*(from + 1 + (byte*)a) == 0)
                    if (diff == -14) playNum = fa(a, SorE, playNum, playTop, from, -14, false);
                    else if (diff == 18) playNum = fa(a, SorE, playNum, playTop, from, 18, false);
                if (*(from + 16 + (byte*)a) == 0)
                    if (diff == 33) playNum = fa(a, SorE, playNum, playTop, from, 33, false);
                    else if (diff == 31) playNum = fa(a, SorE, playNum, playTop, from, 31, false);
                if (*(from - 1 + (byte*)a) == 0)
                    if (diff == 14) playNum = fa(a, SorE, playNum, playTop, from, 14, false);
                    else if (diff == -18) playNum = fa(a, SorE, playNum, playTop, from, -18, false);
                if (*(from - 16 + (byte*)a) == 0)
                    if (diff == -33) playNum = fa(a, SorE, playNum, playTop, from, -33, false);
                    else if (diff == -31) playNum = fa(a, SorE, playNum, playTop, from, -31, false);
            }
        }
        return playNum;
    }

    /// <summary>
    /// Every move of SorE's pieces, with no pins, written from playTop on; returns the count. A
    /// pawn steps forward and, once crossed, sideways; advisor, elephant and king step as fh
    /// allows; the horse leaps through fi, the cannon through fb and the rook through fd.
    /// </summary>
    internal static unsafe int fj(XiangqiCpp.Position* a, int SorE, XiangqiCpp.Play* playTop)
    {
        int playNum = 0;
        // All 256 squares are scanned; walls and empty squares fail the SorE test, so no separate
        // bound or wall check is needed. Records are written with no bound check, so playTop must
        // have room for every move; every caller gives 256.
        for (int from = 0; from < 256; from++)
        {
            byte f = *(from + (byte*)a);
            if ((f & SorE) == 0)
                continue;
            int kind = f & 7;
            // Every pawn steps forward first; only a pawn with bit 8 set goes on to fg[1]'s
            // sideways steps.
            if (kind == 1)
                playNum = fe(a, SorE, playNum, playTop, from, SorE == 16 ? -16 : 16, 0, 0, 0, false);
            if (kind == 1 && (f & 8) == 0)
                continue;
            // Horse, cannon and rook each have their own walker; the remaining kinds take a single
            // step, but only when fh allows it.
            foreach (var diff in fg[kind])
                if (kind == 4) playNum = fi(a, SorE, playNum, playTop, from, diff, 0, 0, 0, false);
                else if (kind == 5) playNum = fb(a, SorE, playNum, playTop, from, diff, 0, 0, 0, false);
                else if (kind == 6) playNum = fd(a, SorE, playNum, playTop, from, diff, 0, 0, 0, false);
                else if (fh(a, SorE, from, diff)) playNum = ff(a, SorE, playNum, playTop, from, diff, 0, 0, 0, false);
        }
        return playNum;
    }

    /// <summary>
    /// Records the step from from by diff only when it lands exactly on to; the targeted walkers
    /// send every candidate through here.
    /// </summary>
    internal static unsafe int fr(XiangqiCpp.Position* a, int SorE, int playNum, XiangqiCpp.Play* playTop, int from, int to, int diff)
    {
        if (from + diff == to)
            playNum = fa(a, SorE, playNum, playTop, from, diff, false);
        return playNum;
    }

    /// <summary>
    /// Targeted form of fb: quiet moves and the jump capture after the screen are recorded only
    /// for the square equal to to. With only cPin set the capture needs cPin equal to -dir, as in
    /// fb.
    /// </summary>
    internal static unsafe int fs(XiangqiCpp.Position* a, int SorE, int playNum, XiangqiCpp.Play* playTop, int from, int to, int dir, int pin, int cPin, int sPin, bool promote)
    {
        if ((pin == 0 && cPin == 0 && sPin == 0) || pin == dir || pin == -dir || cPin == dir || cPin == -dir || sPin == dir || sPin == -dir)
        {
            int n = dir;
            if ((*((byte*)a + from) & SorE) != 0)
            {
                if (*(from + dir + (byte*)a) == 0)
                {
                    n = dir;
                    do
                    {
                        if (n + from == to)
                            playNum = fa(a, SorE, playNum, playTop, from, n, false);
                        n += dir;
                    }
                    while (*(from + n + (byte*)a) == 0);
                }
                n += dir;
                if (*(n + from + (byte*)a) == 0) { do n += dir; while (*(from + n + (byte*)a) == 0); }
                var target = *(n + from + (byte*)a);
                if ((target & SorE) == 0 && (target & 0x40) == 0 && target != 0)
                    if (pin == 0 && cPin == 0 && sPin == 0) playNum = fr(a, SorE, playNum, playTop, from, to, n);
                    else if (cPin == -dir && pin == 0) playNum = fr(a, SorE, playNum, playTop, from, to, n);
            }
        }
        return playNum;
    }

    /// <summary>
    /// Targeted form of fd: the rook's quiet moves and its capture, each through fr, so only the
    /// one landing on to is recorded.
    /// </summary>
    internal static unsafe int ft(XiangqiCpp.Position* a, int SorE, int playNum, XiangqiCpp.Play* playTop, int from, int to, int dir, int pin, int cPin, int sPin, bool promote)
    {
        if ((pin == 0 && cPin == 0 && sPin == 0) || pin == dir || pin == -dir || cPin == dir || cPin == -dir || sPin == dir || sPin == -dir)
        {
            int n = dir;
            if ((*((byte*)a + from) & SorE) != 0)
            {
                while (*(from + n + (byte*)a) == 0)
                {
                    playNum = fr(a, SorE, playNum, playTop, from, to, n);
                    n += dir;
                }
                var target = *(n + from + (byte*)a);
                if ((target & SorE) == 0 && (target & 0x40) == 0)
                    playNum = fr(a, SorE, playNum, playTop, from, to, n);
            }
        }
        return playNum;
    }

    /// <summary>
    /// Targeted form of fe: as there, a step into the river row is recorded once, with the flag
    /// true, and every other step once with it false.
    /// </summary>
    internal static unsafe int fu(XiangqiCpp.Position* a, int SorE, int playNum, XiangqiCpp.Play* playTop, int from, int to, int diff, int pin, int cPin, int sPin, bool promote)
    {
        if ((pin == 0 && cPin == 0 && sPin == 0) || pin == diff || pin == -diff || cPin == diff || cPin == -diff || sPin == diff || sPin == -diff)
        {
            if (from + diff == to)
            {
                var row = to / 16;
                var target = *(to + (byte*)a);
                if ((target & SorE) == 0 && (target & 0x40) == 0)
                    if (cPin != 0)
                    {
                        if (target == 0)
                        {
                            byte f = *(from + (byte*)a);
                            if (f == 17 && row == 6) playNum = fa(a, SorE, playNum, playTop, from, diff, true);
                            else if (f == 33 && row == 7) playNum = fa(a, SorE, playNum, playTop, from, diff, true);
                            else playNum = fa(a, SorE, playNum, playTop, from, diff, false);
                        }
                    }
                    else
                    {
                        byte f = *(from + (byte*)a);
                        if (f == 17 && row == 6) playNum = fa(a, SorE, playNum, playTop, from, diff, true);
                        else if (f == 33 && row == 7) playNum = fa(a, SorE, playNum, playTop, from, diff, true);
                        else playNum = fa(a, SorE, playNum, playTop, from, diff, false);
                    }
            }
        }
        return playNum;
    }

    /// <summary>
    /// Targeted form of ff: the single step is recorded only when from + diff equals to, with the
    /// same pin, wall and own-piece rules.
    /// </summary>
    internal static unsafe int fv(XiangqiCpp.Position* a, int SorE, int playNum, XiangqiCpp.Play* playTop, int from, int to, int diff, int pin, int cPin, int sPin, bool promote)
    {
        if ((pin == 0 && cPin == 0 && sPin == 0) || pin == diff || pin == -diff || cPin == diff || cPin == -diff || sPin == diff || sPin == -diff)
            if (from + diff == to)
            {
                var target = *(to + (byte*)a);
                if ((target & SorE) == 0 && (target & 0x40) == 0)
                    if (cPin != 0)
                    {
                        if (target == 0) playNum = fa(a, SorE, playNum, playTop, from, diff, false);
                    }
                    else playNum = fa(a, SorE, playNum, playTop, from, diff, false);
            }
        return playNum;
    }

    /// <summary>
    /// Targeted form of fi: the leap is recorded only when no pin is given and from + diff equals
    /// to, with the same leg squares.
    /// </summary>
    internal static unsafe int fx(XiangqiCpp.Position* a, int SorE, int playNum, XiangqiCpp.Play* playTop, int from, int to, int diff, int pin, int cPin, int sPin, bool promote)
    {
        if (pin == 0 && cPin == 0 && sPin == 0 && from + diff == to)
        {
            var target = *(to + (byte*)a);
            if ((target & SorE) == 0 && (target & 0x40) == 0)
            {
                if (*(from + 1 + (byte*)a) == 0)
                    if (diff == -14) playNum = (from - 14 == to) ? fa(a, SorE, playNum, playTop, from, -14, false) : playNum;
                    else if (diff == 18) playNum = (from + 18 == to) ? fa(a, SorE, playNum, playTop, from, 18, false) : playNum;
                if (*(from + 16 + (byte*)a) == 0)
                    if (diff == 33) playNum = (from + 33 == to) ? fa(a, SorE, playNum, playTop, from, 33, false) : playNum;
                    else if (diff == 31) playNum = (from + 31 == to) ? fa(a, SorE, playNum, playTop, from, 31, false) : playNum;
                if (*(from - 1 + (byte*)a) == 0)
                    if (diff == 14) playNum = (from + 14 == to) ? fa(a, SorE, playNum, playTop, from, 14, false) : playNum;
                    else if (diff == -18) playNum = (from - 18 == to) ? fa(a, SorE, playNum, playTop, from, -18, false) : playNum;
                if (*(from - 16 + (byte*)a) == 0)
                    if (diff == -33) playNum = (from - 33 == to) ? fa(a, SorE, playNum, playTop, from, -33, false) : playNum;
                    else if (diff == -31) playNum = (from - 31 == to) ? fa(a, SorE, playNum, playTop, from, -31, false) : playNum;
            }
        }
        return playNum;
    }

    /// <summary>
    /// The moves of SorE's piece on from that land on to, by the rules of fj, through fu, fv, fx,
    /// fs and ft; returns how many records it wrote from playTop on (0 when the move is not one).
    /// </summary>
    internal static unsafe int fy(XiangqiCpp.Position* a, int SorE, XiangqiCpp.Play* playTop, int from, int to)
    {
        int playNum = 0;
        byte f = *(from + (byte*)a);
        // This test also returns 0 for a wall or an empty square on from.
        if ((f & SorE) == 0)
            return 0;
        int kind = f & 7;
        if (kind == 1)
            playNum = fu(a, SorE, playNum, playTop, from, to, SorE == 16 ? -16 : 16, 0, 0, 0, false);
        if (kind == 1 && (f & 8) == 0)
            return playNum;
        foreach (var diff in fg[kind])
            if (kind == 4) playNum = fx(a, SorE, playNum, playTop, from, to, diff, 0, 0, 0, false);
            else if (kind == 5) playNum = fs(a, SorE, playNum, playTop, from, to, diff, 0, 0, 0, false);
            else if (kind == 6) playNum = ft(a, SorE, playNum, playTop, from, to, diff, 0, 0, 0, false);
            else if (fh(a, SorE, from, diff)) playNum = fv(a, SorE, playNum, playTop, from, to, diff, 0, 0, 0, false);
        return playNum;
    }

    /// <summary>
    /// Chebyshev distance, the larger of the row and column gaps. Example: 183 (row 11, column 7)
    /// and 99 (row 6, column 3) give max(5, 4) = 5.
    /// </summary>
    internal static int ga(int kingPos, int pos)
    {
        var a = Math.Abs(kingPos % 16 - pos % 16);
        return Math.Max(Math.Abs(kingPos / 16 - pos / 16), a);
    }

    /// <summary>
    /// Adds the bonus for pos to the total at byte 8716, but only while SorE's count for pos (ints
    /// 128 + pos for red, 384 + pos for green) is still 0, so each square pays once per rebuild.
    /// The bonus is 2^(11 - distance) to the other king: red measures from green's king at 8712 and
    /// green from red's at 8708. Green's bonus is subtracted because the total is kept from red's
    /// side. Example: distance 5 gives 64 and distance 0 gives 2048.
    /// </summary>
    internal static unsafe void gd(XiangqiCpp.Position* a, int SorE, int pos)
    {
        if (SorE == 16)
        {
            if (*((int*)a + 128 + pos) == 0)
                *(int*)((byte*)a + 8716) += (int)Math.Pow(2, 11 - ga(*(int*)((byte*)a + 8712), pos));
        }
        else if (*((int*)a + 384 + pos) == 0)
            *(int*)((byte*)a + 8716) -= (int)Math.Pow(2, 11 - ga(*(int*)((byte*)a + 8708), pos));
    }

    /// <summary>
    /// Inverse of gd with the same zero-count gate. It must therefore run after the count is
    /// zeroed, and while the king squares are the ones gd used, or the total drifts.
    /// </summary>
    internal static unsafe void ge(XiangqiCpp.Position* a, int SorE, int pos)
    {
        if (SorE == 16)
        {
            if (*((int*)a + 128 + pos) == 0)
                *(int*)((byte*)a + 8716) -= (int)Math.Pow(2, 11 - ga(*(int*)((byte*)a + 8712), pos));
        }
        else if (*((int*)a + 384 + pos) == 0)
            *(int*)((byte*)a + 8716) += (int)Math.Pow(2, 11 - ga(*(int*)((byte*)a + 8708), pos));
    }

    /// <summary>
    /// Clears both sides' counts: each nonzero one is set to 0 and its gd bonus taken back by ge.
    /// </summary>
    internal static unsafe void gf(XiangqiCpp.Position* a)
    {
        for (int pos = 0; pos < 256; pos++)
        {
            // Zeroing before ge is what lets ge's zero-count gate pass.
            if (*((int*)a + 128 + pos) != 0)
            {
                *((int*)a + 128 + pos) = 0;
                ge(a, 16, pos);
            }
            if (*((int*)a + 384 + pos) != 0)
            {
                *((int*)a + 384 + pos) = 0;
                ge(a, 32, pos);
            }
        }
    }

    /// <summary>
    /// Counts, for both sides, how many of their moves land on each square, adding the gd bonus
    /// the first time a square is counted.
    /// </summary>
    internal static unsafe void gg(XiangqiCpp.Position* a)
    {
        // Counts must be zero on entry, which gi's clear and gh's call to gf ensure; otherwise
        // squares that are already counted would get no bonus. The counts come from fj, so they
        // include moves that might later prove illegal.
        var playTop = stackalloc XiangqiCpp.Play[256];
        for (int SorE = 16; SorE <= 32; SorE += 16)
        {
            int playNum = fj(a, SorE, playTop);
            for (int i = 0; i < playNum; i++)
            {
                int to = *((byte*)(playTop + i) + 1);
                // gd runs before the increment, so the bonus is added only for the first move
                // found onto each square.
                gd(a, SorE, to);
                (*((int*)a + (SorE == 16 ? 128 : 384) + to))++;
            }
        }
    }

    /// <summary>
    /// Makes the move m on a: the piece K stands on t, f is emptied, a king's square follows the
    /// king, the total (seen from red) gains the captured piece's value and a crossing pawn's gain,
    /// and the counts are rebuilt. Returns false when the mover's king is then attacked or faces
    /// the other king on an open file; a is changed either way.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool gh(XiangqiCpp.Position* a, XiangqiCpp.Play* m)
    {
        // gf must run before the board changes, so ge takes back each bonus against the same king
        // squares gd measured from.
        gf(a);
        int f = *(byte*)m, t = *((byte*)m + 1);
        byte k = *((byte*)m + 2), c = *((byte*)m + 3), K = *((byte*)m + 5);
        // Bit 16 of the moving piece tells the side; a green piece carries 32 instead.
        bool red = (k & 16) != 0;
        *(f + (byte*)a) = 0;
        *(t + (byte*)a) = K;
        // A moving king (kind 7) updates its side's square: red's int at 8708, green's at 8712.
        if ((K & 7) == 7)
            *(int*)((byte*)a + (red ? 8708 : 8712)) = t;
        // Example: a red rook (22) taking a green horse (36) gains 40000 + 90000 - 90000 = 40000;
        // a red pawn crossing without capture gains 0 + 20000 - 10000 = 10000. Green's gains are
        // subtracted.
        var gain = gj[c & 15] + gj[K & 15] - gj[k & 15];
        *(int*)((byte*)a + 8716) += red ? gain : -gain;
        gg(a);
        int own = *(int*)((byte*)a + (red ? 8708 : 8712));
        int other = *(int*)((byte*)a + (red ? 8712 : 8708));
        // The mover's king is attacked when the opponent's count on its square is nonzero: green's
        // table (384) for red, red's table (128) for green.
        if (*((int*)a + (red ? 384 : 128) + own) != 0)
            return false;
        // Kings on different columns are fine. On one column, es walks from the mover's king
        // toward the other, and the move is refused when the first piece met is the other king.
        // Example: red on 183 and green on 39 with nothing between: es returns 39.
        return own % 16 != other % 16 || es(a, own, own < other ? 16 : -16) != other;
    }

    /// <summary>
    /// Sets up the starting position: walls around rows 2-11 and columns 3-11, green's pieces on
    /// rows 2-5 and red's on rows 8-11, the kings' squares, a total of 0, and the counts.
    /// </summary>
    internal static unsafe void gi(XiangqiCpp.Position* a)
    {
        // Back rank from left to right: rook, horse, elephant, advisor, king, advisor, elephant,
        // horse, rook, with the same order for both sides.
        var rank = stackalloc byte[] { 6, 4, 3, 2, 7, 2, 3, 4, 6 };
        // These 8720 bytes cover the board, both count tables, both king squares and the total at
        // 8716.
        for (int i = 0; i < 8720; i++)
            *(i + (byte*)a) = 0;
        for (int pos = 0; pos < 256; pos++)
            if (pos / 16 < 2 || pos / 16 > 11 || pos % 16 < 3 || pos % 16 > 11)
                *(pos + (byte*)a) = 0x40;
        for (int col = 0; col < 9; col++)
        {
            *(2 * 16 + 3 + col + (byte*)a) = (byte)(32 | rank[col]);
            *(11 * 16 + 3 + col + (byte*)a) = (byte)(16 | rank[col]);
            // Pawns go on playing columns 0, 2, 4, 6 and 8: green's 33 on row 5 and red's 17 on
            // row 8. The cannons (37 and 21) and kings follow.
            if (col % 2 == 0)
            {
                *(5 * 16 + 3 + col + (byte*)a) = 33;
                *(8 * 16 + 3 + col + (byte*)a) = 17;
            }
        }
        *(4 * 16 + 4 + (byte*)a) = *(4 * 16 + 10 + (byte*)a) = 37;
        *(9 * 16 + 4 + (byte*)a) = *(9 * 16 + 10 + (byte*)a) = 21;
        *(int*)((byte*)a + 8708) = 11 * 16 + 7;
        *(int*)((byte*)a + 8712) = 2 * 16 + 7;
        // gg needs zero counts, which the clear above provides; its bonuses go into the total.
        gg(a);
    }

    /// <summary>
    /// Piece values by the low four bits of a piece byte: pawn 10000, advisor and elephant 20000,
    /// horse 40000, cannon 45000, rook 90000, crossed pawn (9) 20000; the king and empty count 0.
    /// </summary>
    internal static readonly int[] gj = { 0, 10000, 20000, 20000, 40000, 45000, 90000, 0, 0, 20000 };

    /// <summary>
    /// Slot for a hash is its low 14 bits, 0 to 16383; a is not read.
    /// </summary>
    internal static unsafe ulong gk(XiangqiCpp.Standard* a, ulong hash)
    {
        return hash & 0x3FFF;
    }

    /// <summary>
    /// Next slot, wrapping at the end: + binds before &amp;, so 16383 gives 16384 &amp; 0x3FFF = 0.
    /// </summary>
    internal static unsafe ulong gl(XiangqiCpp.Standard* a, ulong slot)
    {
        return slot + 1 & 0x3FFF;
    }

    /// <summary>
    /// The total is kept from red's side, so green (32) gets its negation, as negamax needs.
    /// </summary>
    internal static unsafe int gs(XiangqiCpp.Think* a, int SorE, XiangqiCpp.Position* p)
    {
        return SorE == 16 ? *(int*)((byte*)p + 8716) : -*(int*)((byte*)p + 8716);
    }

    /// <summary>
    /// Negamax with alpha-beta: the score of p for SorE searched depth plies deep, gs at depth 0.
    /// A side with no legal move has lost: -9000000, lower the more depth is left.
    /// </summary>
    internal static unsafe int gt(XiangqiCpp.Think* a, XiangqiCpp.Position* p, int SorE, int depth, int alpha, int beta)
    {
        if (depth == 0)
            return gs(a, SorE, p);
        // Each ply has its own 256-record buffer on the stack.
        var playTop = stackalloc XiangqiCpp.Play[256];
        int playNum = fj(p, SorE, playTop);
        bool legal = false;
        XiangqiCpp.Position next;
        // The loop stops once alpha reaches beta, because the opponent already has a better line
        // elsewhere.
        for (int i = 0; i < playNum && alpha < beta; i++)
        {
            // gh changes the position it is given, so each move is tried on a fresh copy and p
            // stays as it was.
            next = *p;
            if (!gh(&next, playTop + i))
                continue;
            legal = true;
            // 48 - SorE swaps 16 and 32, and the child searches the parent's window negated and
            // swapped.
            alpha = eo(alpha, -gt(a, &next, 48 - SorE, depth - 1, -beta, -alpha));
        }
        // Because the loss score falls as depth rises, a parent that negates it prefers the
        // quicker win.
        return legal ? alpha : -9000000 - depth;
    }

    /// <summary>
    /// Searches SorE's legal moves on p depth plies deep and keeps the best one, with its score as
    /// v, in a's Play; it stays empty (ep) when SorE has no legal move.
    /// </summary>
    internal static unsafe void gu(XiangqiCpp.Think* a, XiangqiCpp.Position* p, int SorE, int depth)
    {
        // eq(…, 0) empties the Play at the start of a and sets its score to -9999999, so any legal
        // move replaces it.
        var best = eq((XiangqiCpp.Play*)a, 0);
        var playTop = stackalloc XiangqiCpp.Play[256];
        int playNum = fj(p, SorE, playTop);
        XiangqiCpp.Position next;
        for (int i = 0; i < playNum; i++)
        {
            next = *p;
            if (!gh(&next, playTop + i))
                continue;
            // The child's window (-9999999, -best) only asks whether a move beats the current
            // best; ties keep the earlier move. depth must be at least 1, since gt stops only when
            // its depth is exactly 0.
            var v = -gt(a, &next, 48 - SorE, depth - 1, -9999999, -*(int*)((byte*)best + 8));
            if (v > *(int*)((byte*)best + 8))
            {
                *best = playTop[i];
                *(int*)((byte*)best + 8) = v;
            }
        }
    }

    internal static unsafe XiangqiCpp.BUCKET* ha(XiangqiCpp.BUCKET* a)
    {
        return a;
    }

    internal static unsafe XiangqiCpp.data* hb(XiangqiCpp.data* a)
    {
        return a;
    }

    internal static unsafe XiangqiCpp.HashEntry* hc(XiangqiCpp.HashEntry* a)
    {
        return a;
    }

    internal static unsafe XiangqiCpp.Think* hf(XiangqiCpp.Think* a)
    {
        return a;
    }

    [STAThread]
    internal static int main()
    {
        // Runs the form's message loop and returns once that window closes.
        System.Windows.Forms.Application.Run(new XiangqiCpp.MyForm());
        return 0;
    }

    /// <summary>
    /// The entry point C# looks for; it starts the game through main.
    /// </summary>
    [STAThread]
    internal static int Main()
    {
        return main();
    }

    /// <summary>
    /// Used when cleanup after a failed start-up throws again; both exceptions go into the one
    /// thrown.
    /// </summary>
    internal static void hh(Exception innerException, Exception nestedException)
    {
        throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    /// <summary>
    /// ir passes the message that iu last stored, so the error names the step that failed.
    /// </summary>
    internal static void hi(string errorMessage)
    {
        throw new ModuleLoadException(errorMessage);
    }

    internal static void hi(string errorMessage, Exception innerException)
    {
        throw new ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// ih uses this so im is called when the module is unloaded.
    /// </summary>
    internal static void hj(EventHandler handler)
    {
        ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    [SecuritySafeCritical]
    internal static unsafe Guid hk(_GUID* guid)
    {
        // Reads a native GUID field by field: a 4-byte value, two 2-byte values and eight single
        // bytes.
        return new Guid(*(uint*)guid, *(ushort*)((byte*)guid + 4), *(ushort*)((byte*)guid + 6), *((byte*)guid + 8), *((byte*)guid + 9), *((byte*)guid + 10), *((byte*)guid + 11), *((byte*)guid + 12), *((byte*)guid + 13), *((byte*)guid + 14), *((byte*)guid + 15));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        return __scrt_native_dllmain_reason > 1U;
    }

    [SecuritySafeCritical]
    internal static unsafe int hn(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// Whether this code runs in the process's default AppDomain.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ho()
    {
        return AppDomain.CurrentDomain.IsDefaultAppDomain();
    }

    /// <summary>
    /// Whether this code runs in an AppDomain other than the default one.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool hp()
    {
        return !ho();
    }

    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool hq()
    {
        // Start-up is due in the default domain until dr is set, and in another domain while dy is
        // false and the native state is still uninitialized.
        return ho() && !dr || hp() && !dy && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool hr()
    {
        return dp;
    }

    /// <summary>
    /// Marks the default AppDomain's start-up as done.
    /// </summary>
    internal static void hs()
    {
        dr = true;
    }

    /// <summary>
    /// ht through hz each put one flag or progress field back to its starting value.
    /// </summary>
    internal static void ht()
    {
        dt = 0;
    }

    internal static void hu()
    {
        dm = 0;
    }

    internal static void hv()
    {
        dw = false;
    }

    internal static void hw()
    {
        dx = Progress.NotStarted;
    }

    internal static void hx()
    {
        du = Progress.NotStarted;
    }

    internal static void hy()
    {
        dk = Progress.NotStarted;
    }

    internal static void hz()
    {
        dn = Progress.NotStarted;
    }

    [SecuritySafeCritical]
    internal unsafe static void ib(LanguageSupport* a)
    {
        // iu stores the message first, so if the step that follows throws, ir reports this text.
        iu((ar*)a, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        hs();
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void ih(LanguageSupport* a)
    {
        // Same pattern as ib: the message is stored, then im is registered for unload.
        iu((ar*)a, "The C++ module failed to load during registration for the unload events.\n");
        hj(im);
    }

    /// <summary>
    /// The start-up steps: the default domain's in the default domain, then the registration for
    /// unload; dt and dp record that start-up has run.
    /// </summary>
    [SecurityCritical]
    internal unsafe static void ii(LanguageSupport* a)
    {
        if (ho())
            ib(a);
        ih(a);
        dt = 1;
        dp = true;
    }

    [SecurityCritical]
    internal static void ij()
    {
        _app_exit_callback();
    }

    [SecurityCritical]
    internal unsafe static int ik(void* cookie)
    {
        // The process exit list runs first. _cexit runs only when dv is set, and the flags are
        // cleared so hq sees start-up as due again.
        _exit_callback();
        dr = false;
        if (dv)
        {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            dv = false;
        }
        dy = false;
        return 0;
    }

    /// <summary>
    /// Runs ik, the process's exit steps.
    /// </summary>
    [SecurityCritical]
    internal unsafe static void il()
    {
        ik(null);
    }

    [SecurityCritical]
    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void im(object source, EventArgs arguments)
    {
        // Nothing happens before start-up (dt) is done, and the exchange on dm lets only the first
        // caller through. The domain's exit list runs each time; the caller that drops ds to 0
        // also runs the process list.
        if (dt != 0 && Interlocked.Exchange(ref dm, 1) == 0)
        {
            bool last = Interlocked.Decrement(ref ds) == 0;
            ij();
            if (last)
            {
                il();
            }
        }
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void io(LanguageSupport* a, Exception innerException)
    {
        // Undoes ir's count after a failed start-up and runs the exit lists as im does; hh wraps
        // any throw from them together with the original exception.
        try
        {
            bool last = Interlocked.Decrement(ref ds) == 0;
            ij();
            if (last)
            {
                il();
            }
        }
        catch (Exception nestedException)
        {
            hh(innerException, nestedException);
        }
        catch
        {
            hh(innerException, null);
        }
    }

    [SecurityCritical]
    internal unsafe static LanguageSupport* ip(LanguageSupport* a)
    {
        // Allocates the empty GCHandle that iu and it use for the failure message; iq frees it.
        iw((ar*)a);
        return a;
    }

    [SecurityCritical]
    internal unsafe static void iq(LanguageSupport* a)
    {
        iv((ar*)a);
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void ir(LanguageSupport* a)
    {
        // The increment sits in a finally block so ds and counted change together even if the
        // thread is interrupted; the catch blocks undo the count only when counted is set.
        bool counted = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            iu((ar*)a, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try { }
            finally
            {
                Interlocked.Increment(ref ds);
                counted = true;
            }
            ii(a);
        }
        catch (Exception innerException)
        {
            // io runs only when ds was actually raised, so a failure before the increment takes
            // nothing off.
            if (counted)
            {
                io(a, innerException);
            }
            // it reads back the message of the last step that iu recorded.
            hi(it((ar*)a), innerException);
        }
        catch
        {
            if (counted)
            {
                io(a, null);
            }
            hi(it((ar*)a), null);
        }
    }

    [SecuritySafeCritical]
    internal unsafe static string it(ar* a)
    {
        // The first 4 bytes at a hold a GCHandle as an int, and its target is the message string.
        return (string)GCHandle.FromIntPtr(new IntPtr(*(int*)a)).Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static ar* iu(ar* a, string t)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)a));
        handle.Target = t;
        return a;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void iv(ar* a)
    {
        // The slot is zeroed after Free so the same handle is not used again.
        GCHandle.FromIntPtr(new IntPtr(*(int*)a)).Free();
        *(int*)a = 0;
    }

    /// <summary>
    /// Stores a new GCHandle with no target in the first 4 bytes of a, ready for iu.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal unsafe static ar* iw(ar* a)
    {
        *(int*)a = (int)GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToPointer();
        return a;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static ValueType ix()
    {
        if (ek != null)
        {
            return GCHandle.FromIntPtr(new IntPtr(ek));
        }
        return null;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void iy(object value)
    {
        ek = null;
        iz(value);
    }

    /// <summary>
    /// Stores a GCHandle of value in ek.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void iz(object value)
    {
        ek = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
    }

    /// <summary>
    /// The object behind ek's GCHandle, or null while there is none.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static object ja()
    {
        return ek != null ? GCHandle.FromIntPtr(new IntPtr(ek)).Target : null;
    }

    /// <summary>
    /// Frees ek's GCHandle and clears ek.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void jb()
    {
        GCHandle.FromIntPtr(new IntPtr(ek)).Free();
        ek = null;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool jc()
    {
        return ja() != null;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void jd()
    {
        // The first user creates the lock object and resets el to 0 before the increment, so after
        // n calls el is n.
        if (!jc())
        {
            iy(new object());
            el = 0;
        }
        el++;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void je()
    {
        // The user that brings el to 0 frees the handle, and jc then reports no lock.
        el--;
        if (el == 0)
        {
            jb();
        }
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void jf()
    {
        Monitor.Enter(ja());
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void jg()
    {
        Monitor.Exit(ja());
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool jh()
    {
        bool result = false;
        // Enters the lock only when it exists and reports whether it did, so the caller knows
        // whether to leave it through ji.
        if (jc())
        {
            jf();
            result = true;
        }
        return result;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ji()
    {
        bool result = false;
        if (jc())
        {
            jg();
            result = true;
        }
        return result;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool jj()
    {
        // Adds a user, then reports whether the lock object now exists.
        jd();
        return jc();
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void jk()
    {
        je();
    }

    [SecurityCritical]
    internal unsafe static int _atexit_helper(delegate*<void> func, uint* __pexit_list_size, delegate*<void>** __ponexitend_e, delegate*<void>** __ponexitbegin_e)
    {
        delegate*<void> registered = null;
        // A null function is refused with -1.
        if (func == null)
        {
            return -1;
        }
        // Without a lock object nothing is registered and -1 is returned.
        if (jh())
        {
            try
            {
                try
                {
                    delegate*<void>* begin = (delegate*<void>*)DecodePointer(*__ponexitbegin_e);
                    delegate*<void>* end = (delegate*<void>*)DecodePointer(*__ponexitend_e);
                    // used is the list's size in bytes; entries are counted as 4 bytes each below.
                    var used = (int)((byte*)end - (byte*)begin);
                    // The list grows once it is full. Example: with capacity 32, 31 entries give
                    // 31 < 31, false, and the new entry takes the last slot; 32 entries give 31 <
                    // 32 and the list grows.
                    if (*__pexit_list_size - 1U < (uint)used >> 2)
                    {
                        try
                        {
                            // The block grows by its own size, up to 2048 bytes, and the capacity
                            // by up to 512 entries. Example: 32 entries is 128 bytes, so the block
                            // becomes 256 bytes and the capacity 64.
                            uint bytes = *__pexit_list_size << 2;
                            uint growth = bytes < 2048U ? bytes : 2048U;
                            IntPtr block = Marshal.ReAllocHGlobal(new IntPtr(begin), new IntPtr((int)(bytes + growth)));
                            end = (delegate*<void>*)((byte*)block.ToPointer() + used);
                            begin = (delegate*<void>*)block.ToPointer();
                            uint size = *__pexit_list_size;
                            *__pexit_list_size = size + (size < 512U ? size : 512U);
                        }
                        catch (OutOfMemoryException)
                        {
                            // If the larger block cannot be had, try just 16 more bytes, 4
                            // entries; a failure here reaches the outer catch, which leaves the
                            // list as it was, and -1 is returned.
                            IntPtr block = Marshal.ReAllocHGlobal(new IntPtr(begin), new IntPtr((int)(*__pexit_list_size << 2) + 16));
                            end = (delegate*<void>*)((byte*)block.ToPointer() + used);
                            begin = (delegate*<void>*)block.ToPointer();
                            *__pexit_list_size += 4;
                        }
                    }
                    *end = func;
                    end++;
                    // registered is set only after the append succeeds, so it marks success for
                    // the return value.
                    registered = func;
                    *__ponexitbegin_e = (delegate*<void>*)EncodePointer(begin);
                    *__ponexitend_e = (delegate*<void>*)EncodePointer(end);
                }
                catch (OutOfMemoryException)
                {
                }
            }
            finally
            {
                // The lock is left in every case, including when an exception is thrown.
                ji();
            }
            if (registered != null)
            {
                return 0;
            }
        }
        return -1;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static int _initatexit_m()
    {
        int result = 0;
        if (jj())
        {
            // 128 bytes hold 32 entries of 4 bytes; begin equal to end means empty. The result is
            // 1 only when the lock object exists.
            ei = (delegate*<void>*)EncodePointer(Marshal.AllocHGlobal(128).ToPointer());
            em = ei;
            ej = 32U;
            result = 1;
        }
        return result;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static int _initatexit_app_domain()
    {
        if (jj())
        {
            // Same setup as _initatexit_m, but 1 is returned even when the lock object is missing.
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(Marshal.AllocHGlobal(128).ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32U;
        }
        return 1;
    }

    /// <summary>
    /// Runs the AppDomain's exit list from its last entry back to its first, then frees it.
    /// </summary>
    [SecurityCritical]
    internal unsafe static void _app_exit_callback()
    {
        _exit_list_run(__onexitbegin_app_domain, __onexitend_app_domain);
        // Clearing both pointers means a second run finds a null begin and does nothing.
        __onexitbegin_app_domain = null;
        __onexitend_app_domain = null;
    }

    /// <summary>
    /// Runs the process's exit list from its last entry back to its first, then frees it.
    /// </summary>
    [SecurityCritical]
    internal unsafe static void _exit_callback()
    {
        _exit_list_run(ei, em);
        ei = null;
        em = null;
    }

    /// <summary>
    /// Decodes an exit list's begin and end pointers, calls its entries last-in first and frees
    /// it; a list that was never set up is left alone.
    /// </summary>
    [SecurityCritical]
    internal unsafe static void _exit_list_run(delegate*<void>* __onexitbegin_e, delegate*<void>* __onexitend_e)
    {
        if (__onexitbegin_e == null)
            return;
        delegate*<void>* begin = (delegate*<void>*)DecodePointer(__onexitbegin_e);
        delegate*<void>* end = (delegate*<void>*)DecodePointer(__onexitend_e);
        // Walks back from the entry before end down to begin and calls each non-null entry, so the
        // last one registered runs first.
        while (--end >= begin)
            if (*end != null)
                (*end)();
        Marshal.FreeHGlobal(new IntPtr(begin));
    }

    [DebuggerStepThrough]
    internal static ModuleHandle jl()
    {
        return typeof(ThisModule).Module.ModuleHandle;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static delegate*<void*> jm(delegate*<void*> methodToken)
    {
        // Treats the pointer's value as a metadata method token, resolves it in this module and
        // returns that method's native entry point.
        IntPtr functionPointer = jl().ResolveMethodHandle((int)(void*)methodToken).GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }
}
