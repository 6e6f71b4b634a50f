/*
 * Drives MyForm's private handlers by reflection and checks what they leave in Module1's static
 * game state: the board in dq, the side value in dz, and the form's private fields. Clicks are
 * synthesized at the centres of 32-pixel cells. Because that state is shared between tests, each
 * board test first starts a new game through a menu handler.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace XiangqiCpp.Tests
{
    public unsafe class FormTests
    {
        // The form loads its images from Graphics/ relative to the working directory, as it does
        // when started from the output folder.
        private static MyForm NewForm()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            return new MyForm();
        }

        private static void Invoke(MyForm form, string handler, EventArgs e)
        {
            // Handlers get a null sender, so only handlers that ignore it can be driven this way.
            typeof(MyForm).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, e });
        }

        private static object Field(MyForm form, string name)
        {
            return typeof(MyForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        // A click on the middle of a 32x32 cell of the board picture.
        private static void Click(MyForm form, int cellX, int cellY)
        {
            // Cell (1, 7) becomes the point (48, 240).
            Invoke(form, "pictureBox1_MouseClick", new MouseEventArgs(MouseButtons.Left, 1, cellX * 32 + 16, cellY * 32 + 16, 0));
        }

        private static byte At(int col, int row)
        {
            // fixed pins the static dq. At takes column then row, the reverse of Sq in the engine
            // tests.
            fixed (Position* p = &Module1.dq)
                return *((byte*)p + row * 16 + col);
        }

        // The 256 board bytes of a position; Board() is the game's, StartBoard() gi's.
        private static byte[] Squares(Position p)
        {
            var board = new byte[256];
            for (int pos = 0; pos < 256; pos++)
                board[pos] = *((byte*)&p + pos);
            return board;
        }

        /// <summary>
        /// dq is passed by value, so each snapshot is a copy that later moves don't change.
        /// </summary>
        private static byte[] Board() => Squares(Module1.dq);

        private static byte[] StartBoard()
        {
            var p = new Position();
            Module1.gi(&p);
            return Squares(p);
        }

        [Fact]
        public void NewGameAsRedSetsTheStartWithRedToMove()
        {
            using (var form = NewForm())
            {
                // dz is zeroed first so that the 16 read afterwards must come from the handler.
                Module1.dz = 0;
                Invoke(form, "先手赤SToolStripMenuItem_Click", EventArgs.Empty);
                Assert.Equal(16, Module1.dz);
                Assert.Equal(StartBoard(), Board());
            }
        }

        [Fact]
        public void TwoClicksMakeRedsMoveAndGreenReplies()
        {
            using (var form = NewForm())
            {
                Invoke(form, "先手赤SToolStripMenuItem_Click", EventArgs.Empty);
                // Board columns are cell x + 3 and rows are cell y + 2, so these clicks move the
                // red cannon (21) from column 4 to column 7 of row 9.
                Click(form, 1, 7);
                Click(form, 4, 7);
                Assert.Equal(0, At(4, 9));
                Assert.Equal(21, At(7, 9));
                // dz is 16 again after green's reply, and the square at to_x, to_y holds a green
                // piece (bit 32).
                Assert.Equal(16, Module1.dz);
                Assert.Equal(32, At((int)Field(form, "to_x"), (int)Field(form, "to_y")) & 32);
            }
        }

        [Fact]
        public void AnIllegalMoveLeavesTheBoardAsItWas()
        {
            using (var form = NewForm())
            {
                Invoke(form, "先手赤SToolStripMenuItem_Click", EventArgs.Empty);
                // The second click names a square that the piece on column 4, row 11 can't reach,
                // so the board is unchanged and from_x reads 0 again.
                Click(form, 1, 9);
                Click(form, 3, 8);
                Assert.Equal(StartBoard(), Board());
                Assert.Equal(16, Module1.dz);
                Assert.Equal(0, (int)Field(form, "from_x"));
            }
        }

        [Fact]
        public void NewGameAsGreenStartsWithOneRedMove()
        {
            using (var form = NewForm())
            {
                Invoke(form, "後手綠GToolStripMenuItem_Click", EventArgs.Empty);
                Assert.Equal(32, Module1.dz);
                var start = StartBoard();
                var board = Board();
                var changed = 0;
                for (int pos = 0; pos < 256; pos++)
                    if (board[pos] != start[pos])
                        changed++;
                // One red move changes two bytes: its origin and its destination.
                Assert.Equal(2, changed);
                Assert.Equal(16, At((int)Field(form, "to_x"), (int)Field(form, "to_y")) & 16);
            }
        }

        [Fact]
        public void AfterTheFlipAClickSelectsTheMirroredSquare()
        {
            using (var form = NewForm())
            {
                Invoke(form, "先手赤SToolStripMenuItem_Click", EventArgs.Empty);
                // After the flip, cell (0, 0) maps to column 11, row 11 instead of column 3, row
                // 2.
                Invoke(form, "後手綠OToolStripMenuItem_Click", EventArgs.Empty);
                Click(form, 0, 0);
                Assert.Equal(11, (int)Field(form, "from_x"));
                Assert.Equal(11, (int)Field(form, "from_y"));
            }
        }

        [Fact]
        public void PaintDrawsThePiecesOfAGameUnderWay()
        {
            using (var form = NewForm())
            using (var bitmap = new Bitmap(288, 320))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                Invoke(form, "先手赤SToolStripMenuItem_Click", EventArgs.Empty);
                // The 288 x 320 bitmap is 9 x 10 cells. The centre pixels of cells (4, 9) and (0,
                // 3) are compared with those of Image07 and Image11.
                Invoke(form, "pictureBox1_Paint", new PaintEventArgs(graphics, new Rectangle(0, 0, 288, 320)));
                Assert.Equal(((Bitmap)Field(form, "Image07")).GetPixel(16, 16), bitmap.GetPixel(4 * 32 + 16, 9 * 32 + 16));
                Assert.Equal(((Bitmap)Field(form, "Image11")).GetPixel(16, 16), bitmap.GetPixel(0 * 32 + 16, 3 * 32 + 16));
            }
        }

        [Fact]
        public void FormConstructsWithItsImagesAndResources()
        {
            using (var form = NewForm())
            {
                // Construction alone, with no game started, loads the board picture, the icon and
                // ImageGb.
                Assert.NotNull(((PictureBox)Field(form, "pictureBox1")).Image);
                Assert.NotNull(form.Icon);
                Assert.NotNull(Field(form, "ImageGb"));
            }
        }

        [Fact]
        public void ExitClosesTheForm()
        {
            // There is no using block because closing a shown modeless form disposes it, which is
            // what the test checks.
            var form = NewForm();
            form.Show();
            Invoke(form, "終了XToolStripMenuItem_Click", EventArgs.Empty);
            Assert.True(form.IsDisposed);
        }
    }
}
