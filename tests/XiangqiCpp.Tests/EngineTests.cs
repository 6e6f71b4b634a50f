/*
 * Checks the engine's move rules on hand-built positions through Module1's pointer helpers. Board
 * clears a start position and places pieces. Targets, LegalMoveCount and Move take that Position
 * by value, fill stack Play buffers from fj or fy and apply entries with gh, so the caller's board
 * never changes. Squares are row * 16 + col, and side 16 is red and 32 is green.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using XiangqiCpp;

namespace XiangqiCpp.Tests
{
    public unsafe class EngineTests
    {
        /// <summary>
        /// Each piece is a side bit plus a kind: RedHorse 20 = 16 + 4 and GreenHorse 36 = 32 + 4.
        /// RedCrossedPawn is RedPawn plus 8.
        /// </summary>
        private const byte RedPawn = 17, RedCrossedPawn = 25, RedAdvisor = 18, RedElephant = 19, RedHorse = 20, RedCannon = 21, RedRook = 22, RedKing = 23;
        private const byte GreenPawn = 33, GreenHorse = 36, GreenRook = 38, GreenKing = 39;

        /// <summary>
        /// Sq(7, 7) is 7 * 16 + 7 = 119.
        /// </summary>
        private static int Sq(int row, int col) => row * 16 + col;

        // The starting position emptied, then the given pieces written byte by byte, the kings'
        // squares set and the counts rebuilt with gg.
        private static Position Board(params (int pos, byte piece)[] pieces)
        {
            var p = new Position();
            Module1.gi(&p);
            Module1.gf(&p);
            // Only the 256 board bytes are touched, and bytes equal to 0x40 are kept.
            for (int pos = 0; pos < 256; pos++)
                if (*(pos + (byte*)&p) != 0x40)
                    *(pos + (byte*)&p) = 0;
            foreach (var (pos, piece) in pieces)
            {
                *(pos + (byte*)&p) = piece;
                // Writing the piece byte alone leaves the king squares at 8708 and 8712 unchanged,
                // so they are set here.
                if (piece == RedKing) *(int*)((byte*)&p + 8708) = pos;
                if (piece == GreenKing) *(int*)((byte*)&p + 8712) = pos;
            }
            Module1.gg(&p);
            return p;
        }

        // Where fj lets the piece on from go.
        private static int[] Targets(Position p, int side, int from)
        {
            var playTop = stackalloc Play[256];
            int playNum = Module1.fj(&p, side, playTop);
            var targets = new List<int>();
            for (int i = 0; i < playNum; i++)
                if (*(byte*)(playTop + i) == from)
                    targets.Add(*((byte*)(playTop + i) + 1));
            targets.Sort();
            return targets.ToArray();
        }

        private static int[] Squares(params int[] squares) => squares.OrderBy(s => s).ToArray();

        private static int LegalMoveCount(Position p, int side)
        {
            var playTop = stackalloc Play[256];
            int playNum = Module1.fj(&p, side, playTop), legal = 0;
            for (int i = 0; i < playNum; i++)
            {
                // Each move gets a fresh copy because gh writes into the position it is given, as
                // the pawn test shows.
                var next = p;
                if (Module1.gh(&next, playTop + i)) legal++;
            }
            return legal;
        }

        private static bool Move(Position p, int from, int to)
        {
            var playTop = stackalloc Play[8];
            // & 48 keeps the side bits of the piece on from; for example, a red rook gives 22 & 48
            // = 16.
            Assert.Equal(1, Module1.fy(&p, *(from + (byte*)&p) & 48, playTop, from, to));
            return Module1.gh(&p, playTop);
        }

        [Fact]
        public void RedHas44LegalMovesFromTheStart()
        {
            var p = new Position();
            Module1.gi(&p);
            Assert.Equal(44, LegalMoveCount(p, 16));
        }

        [Fact]
        public void HorseIsBlockedByItsLeg()
        {
            var p = Board((Sq(7, 7), RedHorse), (Sq(6, 7), RedPawn), (Sq(11, 6), RedKing), (Sq(2, 8), GreenKing));
            // The pawn at (6, 7) blocks the leg of both upward leaps, which removes (5, 6) and (5,
            // 8).
            Assert.Equal(Squares(Sq(9, 6), Sq(9, 8), Sq(6, 5), Sq(8, 5), Sq(6, 9), Sq(8, 9)), Targets(p, 16, Sq(7, 7)));
        }

        [Fact]
        public void ElephantIsBlockedByItsEyeAndStaysOnItsSide()
        {
            var p = Board((Sq(7, 5), RedElephant), (Sq(8, 6), GreenPawn), (Sq(11, 6), RedKing), (Sq(2, 8), GreenKing));
            // (9, 7) is blocked by the green pawn on the eye at (8, 6), and (5, 3) and (5, 7) lie
            // on the other side.
            Assert.Equal(Squares(Sq(9, 3)), Targets(p, 16, Sq(7, 5)));
        }

        [Fact]
        public void AdvisorAndKingStayInThePalace()
        {
            var p = Board((Sq(9, 6), RedAdvisor), (Sq(9, 8), RedKing), (Sq(2, 8), GreenKing));
            // From (9, 6) only (10, 7) stays within rows 9-11 and columns 6-8. The king at (9, 8)
            // loses (8, 8) and (9, 9) the same way.
            Assert.Equal(Squares(Sq(10, 7)), Targets(p, 16, Sq(9, 6)));
            Assert.Equal(Squares(Sq(9, 7), Sq(10, 8)), Targets(p, 16, Sq(9, 8)));
        }

        [Fact]
        public void CannonCapturesOverOneScreenAndRookStopsAtTheFirstPiece()
        {
            var p = Board((Sq(7, 3), RedCannon), (Sq(7, 6), GreenPawn), (Sq(7, 8), GreenRook), (Sq(7, 10), GreenHorse),
                (Sq(9, 11), RedRook), (Sq(9, 8), GreenPawn), (Sq(7, 11), RedPawn), (Sq(11, 6), RedKing), (Sq(2, 8), GreenKing));
            // The cannon jumps the screen at (7, 6) to take the rook at (7, 8), but it reaches
            // neither (7, 7) nor the horse at (7, 10).
            Assert.Equal(Squares(Sq(6, 3), Sq(5, 3), Sq(4, 3), Sq(3, 3), Sq(2, 3), Sq(8, 3), Sq(9, 3), Sq(10, 3), Sq(11, 3), Sq(7, 4), Sq(7, 5), Sq(7, 8)),
                Targets(p, 16, Sq(7, 3)));
            // The rook takes the pawn at (9, 8) and stops there, and upward it stops below the red
            // pawn at (7, 11).
            Assert.Equal(Squares(Sq(9, 10), Sq(9, 9), Sq(9, 8), Sq(8, 11), Sq(10, 11), Sq(11, 11)), Targets(p, 16, Sq(9, 11)));
        }

        [Fact]
        public void PawnStepsSidewaysOnlyAfterCrossingAndCrossingSetsTheFlag()
        {
            var p = Board((Sq(8, 5), RedPawn), (Sq(7, 9), RedPawn), (Sq(5, 3), RedCrossedPawn), (Sq(11, 6), RedKing), (Sq(2, 8), GreenKing));
            Assert.Equal(Squares(Sq(7, 5)), Targets(p, 16, Sq(8, 5)));
            Assert.Equal(Squares(Sq(4, 3), Sq(5, 4)), Targets(p, 16, Sq(5, 3)));

            var step = stackalloc Play[256];
            Module1.fj(&p, 16, step);
            while (*(byte*)step != Sq(7, 9)) step++;
            Assert.Equal(1, *((byte*)step + 4));
            Assert.True(Module1.gh(&p, step));
            Assert.Equal(RedCrossedPawn, *(Sq(6, 9) + (byte*)&p));
        }

        [Fact]
        public void MakingAMoveRefusesAnAttackedKingAndFacingKings()
        {
            var pinned = Board((Sq(10, 7), RedKing), (Sq(8, 7), RedRook), (Sq(5, 7), GreenRook), (Sq(2, 6), GreenKing));
            // The rook at (8, 7) shields the king at (10, 7) from the rook at (5, 7), so leaving
            // column 7 is refused and moving along it is accepted.
            Assert.False(Move(pinned, Sq(8, 7), Sq(8, 6)));
            Assert.True(Move(pinned, Sq(8, 7), Sq(7, 7)));

            var facing = Board((Sq(11, 7), RedKing), (Sq(6, 7), RedRook), (Sq(2, 7), GreenKing));
            // Leaving column 7 would let the kings at (11, 7) and (2, 7) face each other.
            Assert.False(Move(facing, Sq(6, 7), Sq(6, 3)));
            Assert.True(Move(facing, Sq(6, 7), Sq(5, 7)));
        }

        [Fact]
        public void TargetedMovesLandOnlyOnTheClickedSquareOnce()
        {
            var p = Board((Sq(7, 3), RedCannon), (Sq(7, 6), GreenPawn), (Sq(7, 8), GreenRook), (Sq(7, 9), RedPawn), (Sq(11, 6), RedKing), (Sq(2, 8), GreenKing));
            var playTop = stackalloc Play[8];
            // (7, 7) is past the screen but empty, so no move lands there.
            Assert.Equal(0, Module1.fy(&p, 16, playTop, Sq(7, 3), Sq(7, 7)));
            Assert.Equal(1, Module1.fy(&p, 16, playTop, Sq(7, 3), Sq(7, 4)));
            Assert.Equal(Sq(7, 4), *((byte*)playTop + 1));
            Assert.Equal(1, Module1.fy(&p, 16, playTop, Sq(7, 3), Sq(7, 8)));
            Assert.Equal(GreenRook, *((byte*)playTop + 3));
            Assert.Equal(1, Module1.fy(&p, 16, playTop, Sq(7, 9), Sq(6, 9)));
            // With only the check pin set along the ray, the jump capture is allowed for -dir, as fb allows it.
            Assert.Equal(1, Module1.fs(&p, 16, 0, playTop, Sq(7, 3), Sq(7, 8), 1, 0, -1, 0, false));
        }

        [Fact]
        public void SearchFindsAMateInOneAndIsEmptyForTheMatedSide()
        {
            var p = Board((Sq(3, 11), RedRook), (Sq(5, 3), RedRook), (Sq(11, 8), RedKing), (Sq(2, 6), GreenKing));
            var think = new Think();
            // Think is read as a Play because both have the same 12-byte layout. After gh applies
            // the move, green has no legal move.
            Module1.gu(&think, &p, 16, 2);
            Assert.False(Module1.ep((Play*)&think));
            Assert.True(Module1.gh(&p, (Play*)&think));
            Assert.Equal(0, LegalMoveCount(p, 32));

            // Searching for green in the mated position gives a result that ep reports as true.
            Module1.gu(&think, &p, 32, 2);
            Assert.True(Module1.ep((Play*)&think));
        }
    }
}
