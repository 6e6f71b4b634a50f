/*
 * Draws an image for each nonzero byte of Module1.dq onto pictureBox1 and turns menu choices and
 * mouse clicks into moves. Menu handlers reset the game or pick which side is drawn at the bottom.
 * A click picks a from-square, and the next click picks a to-square. When Module1.fy returns above
 * 0 and Module1.gh returns true, the result is copied back to dq and ComputerMove replies.
 * Module1.dz holds 16 or 32 while a game runs, and 48 - dz swaps them.
 */
using CrtImplementationDetails;
using System;
using System.Diagnostics.Eventing.Reader;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Windows.Forms;
namespace XiangqiCpp
{
    public partial class MyForm : Form
    {
        /// <summary>
        /// Images load from the Graphics folder under the working directory before
        /// InitializeComponent, so they exist before the first Paint. A missing file makes
        /// Image.FromFile throw and the form is never built.
        /// </summary>
        public MyForm()
        {
            Image01 = Image.FromFile("Graphics/01.png");
            Image02 = Image.FromFile("Graphics/02.png");
            Image03 = Image.FromFile("Graphics/03.png");
            Image04 = Image.FromFile("Graphics/04.png");
            Image05 = Image.FromFile("Graphics/05.png");
            Image06 = Image.FromFile("Graphics/06.png");
            Image07 = Image.FromFile("Graphics/07.png");

            Image11 = Image.FromFile("Graphics/11.png");
            Image12 = Image.FromFile("Graphics/12.png");
            Image13 = Image.FromFile("Graphics/13.png");
            Image14 = Image.FromFile("Graphics/14.png");
            Image15 = Image.FromFile("Graphics/15.png");
            Image16 = Image.FromFile("Graphics/16.png");
            Image17 = Image.FromFile("Graphics/17.png");

            ImageGf = Image.FromFile("Graphics/Gf.png");
            ImageGt = Image.FromFile("Graphics/Gt.png");
            ImageRk = Image.FromFile("Graphics/Rk.png");
            ImageGk = Image.FromFile("Graphics/Gk.png");
            ImageRi = Image.FromFile("Graphics/Ri.png");
            ImageGi = Image.FromFile("Graphics/Gi.png");
            ImageRb = Image.FromFile("Graphics/Rb.png");
            ImageGb = Image.FromFile("Graphics/Gb.png");

            InitializeComponent();
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        private void DisposeComponents()
        {
            if (components != null)
            {
                components.Dispose();
            }
        }

        /// <summary>
        /// Column and row of the marked squares. An x of 0 means no mark, since drawn columns start
        /// at 3.
        /// </summary>
        private int  from_x;
        private  int from_y;
        private int  to_x;
        private int  to_y;

        private Image Image01;
        private Image Image02;
        private Image Image03;
        private Image Image04;
        private Image Image05;
        private Image Image06;
        private Image Image07;

        private Image Image11;
        private Image Image12;
        private Image Image13;
        private Image Image14;
        private Image Image15;
        private Image Image16;
        private Image Image17;

        private Image ImageGf;
        private Image ImageGt;
        private Image ImageRk;
        private Image ImageGk;
        private Image ImageRi;
        private Image ImageGi;
        private Image ImageRb;
        private Image ImageGb;

        /// <summary>
        /// 32 turns the board half round; any other value, 0 at start or 16 from the menu, draws it
        /// unturned.
        /// </summary>
        private int SELForENEMY;


        /// <summary>
        /// fixed pins dq so its address stays valid while Module1.gi uses it. dz is then set to 16
        /// and the marks are cleared.
        /// </summary>
        private unsafe void 先手赤SToolStripMenuItem_Click(object sender, EventArgs e)
        {
            fixed (Position* p = &Module1.dq)
                Module1.gi(p);
            Module1.dz = 16;
            from_x = from_y = to_x = to_y = 0;
            pictureBox1.Invalidate();
        }

        private void 後手綠GToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // After the same reset, ComputerMove plays for dz 16 before any click.
            先手赤SToolStripMenuItem_Click(sender, e);
            ComputerMove();
        }

        private void 先手赤EToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SELForENEMY = 16;
            pictureBox1.Invalidate();
        }

        private void 後手綠OToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SELForENEMY = 32;
            pictureBox1.Invalidate();
        }

        /// <summary>
        /// Cell of the 32x32 grid on which board column x and row y are drawn: red at the bottom,
        /// or turned half round when SELForENEMY puts green there.
        /// </summary>
        private Point Cell(int x, int y)
        {
            // Example: column 3, row 2 maps to cell (0,0) unturned and (8,9) turned; column 11,
            // row 11 maps to (8,9) and (0,0).
            return SELForENEMY == 32 ? new Point(11 - x, 11 - y) : new Point(x - 3, y - 2);
        }

        private unsafe void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            // Bit 16 picks the red set, and (piece & 7) - 1 indexes it. For example, byte 19 has
            // bit 16 set and 19 & 7 = 3, so it draws Image03.
            Image[] red = { Image01, Image02, Image03, Image04, Image05, Image06, Image07 };
            Image[] green = { Image11, Image12, Image13, Image14, Image15, Image16, Image17 };
            fixed (Position* p = &Module1.dq)
                for (int y = 2; y <= 11; y++)
                    for (int x = 3; x <= 11; x++)
                    {
                        // dq is read as raw bytes with 16 per row, so row 2, column 3 is byte 35.
                        byte piece = *((byte*)p + y * 16 + x);
                        if (piece == 0)
                            continue;
                        var cell = Cell(x, y);
                        e.Graphics.DrawImage(((piece & 16) != 0 ? red : green)[(piece & 7) - 1], cell.X * 32, cell.Y * 32, 32, 32);
                    }
            // The marks are drawn after the pieces so they sit on top.
            if (from_x != 0)
                e.Graphics.DrawImage(ImageGf, Cell(from_x, from_y).X * 32, Cell(from_x, from_y).Y * 32, 32, 32);
            if (to_x != 0)
                e.Graphics.DrawImage(ImageGt, Cell(to_x, to_y).X * 32, Cell(to_x, to_y).Y * 32, 32, 32);
        }

        private unsafe void pictureBox1_MouseClick(object sender, MouseEventArgs e)
        {
            // dz 0 means the game has stopped, so clicks do nothing until a menu item starts a new
            // game.
            if (Module1.dz == 0)
                return;
            // Cell turns back into a board square the same way it was drawn.
            int x = SELForENEMY == 32 ? 11 - e.X / 32 : e.X / 32 + 3;
            int y = SELForENEMY == 32 ? 11 - e.Y / 32 : e.Y / 32 + 2;
            bool own;
            // A square counts as own when its byte shares a bit with dz, e.g. byte 19 with dz 16.
            fixed (Position* p = &Module1.dq)
                own = (*((byte*)p + y * 16 + x) & Module1.dz) != 0;
            // Clicking an own square selects it. With no selection, or after a finished pair, any
            // other square clears the marks.
            if (from_x == 0 || to_x != 0 || own)
            {
                from_x = own ? x : 0;
                from_y = own ? y : 0;
                to_x = to_y = 0;
            }
            else
            {
                to_x = x;
                to_y = y;
                // The move is tried on a copy, so dq changes only when both calls succeed.
                // stackalloc gives fy and gh room for 8 Play values.
                var next = Module1.dq;
                var play = stackalloc Play[8];
                if (Module1.fy(&next, Module1.dz, play, from_y * 16 + from_x, y * 16 + x) > 0 && Module1.gh(&next, play))
                {
                    Module1.dq = next;
                    Module1.dz = 48 - Module1.dz;
                    // ComputerMove answers for the side now in dz.
                    ComputerMove();
                }
                else
                    from_x = from_y = to_x = to_y = 0;
            }
            pictureBox1.Invalidate();
        }

        /// <summary>
        /// The computer plays dz's move searched 3 plies deep and from/to show it; when the side to
        /// move then has no legal move, the winner is announced and the game stops (dz 0).
        /// </summary>
        private unsafe void ComputerMove()
        {
            // fixed pins dq and ea during the calls. The start of ea is passed as a Play pointer
            // and also read as two bytes.
            fixed (Position* p = &Module1.dq)
            fixed (Think* think = &Module1.ea)
            {
                Module1.gu(think, p, Module1.dz, 3);
                if (!Module1.ep((Play*)think))
                {
                    Module1.gh(p, (Play*)think);
                    Module1.dz = 48 - Module1.dz;
                    // Each byte splits into column (% 16) and row (/ 16); for example, 35 gives
                    // column 3, row 2.
                    from_x = *(byte*)think % 16;
                    from_y = *(byte*)think / 16;
                    to_x = *((byte*)think + 1) % 16;
                    to_y = *((byte*)think + 1) / 16;
                    // A second gu call, with depth 1, refills ea for the new dz before ep is
                    // checked again.
                    Module1.gu(think, p, Module1.dz, 1);
                }
                if (Module1.ep((Play*)think))
                {
                    // ep holding while dz is 16 names green the winner; otherwise red wins.
                    MessageBox.Show(Module1.dz == 16 ? "後手（綠）の勝ち" : "先手（赤）の勝ち");
                    Module1.dz = 0;
                }
            }
        }

        private void 終了XToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // Close leads to the Dispose override, where DisposeComponents runs before the base
            // Dispose.
            Close();
        }

        private void その他NToolStripMenuItem_Click(object sender, EventArgs e)
        {
         MessageBox.Show("2018/12/27","SYDENEX");

        }
    }
}
