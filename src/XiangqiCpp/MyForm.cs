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
        public MyForm()
        {
            // Image paths are relative, so they resolve against the process working directory, and
            // a missing file makes Image.FromFile throw, aborting construction of the form. Every
            // image is loaded before InitializeComponent runs.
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

            // Designer setup comes after the images, so the Paint handler it wires can assume
            // every image field is already set.
            InitializeComponent();
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        private void DisposeComponents()
        {
            // The designer container stays null when no components were added, so it is disposed
            // only if it exists.
            if (components != null)
            {
                components.Dispose();
            }
        }

        /// <summary>
        /// Source and destination squares of the move being entered; they start at zero until set.
        /// </summary>
        private int  from_x;
        private  int from_y;
        private int  to_x;
        private int  to_y;

        /// <summary>
        /// Each image is loaded once and kept for the lifetime of the form.
        /// </summary>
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

        private int SELForENEMY;


        private void 先手赤SToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void 後手綠GToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void 先手赤EToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void 後手綠OToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
        }

        private void pictureBox1_MouseClick(object sender, MouseEventArgs e)
        {
        }

        private void 終了XToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // Closing the main form ends the message loop and so the application.
            Close();
        }

        private void その他NToolStripMenuItem_Click(object sender, EventArgs e)
        {
         MessageBox.Show("2018/12/27","SYDENEX");

        }
    }
}
