#pragma warning disable 1591

namespace XiangqiCpp
{
    partial class MyForm
    {
        /// <summary>
        /// 必要なデザイナー変数です
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします
        /// </summary>
        /// <param name="disposing">マネージェリソースを破棄する場合は true、破棄しない場合は false</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コードエディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MyForm));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.対局TToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.先手赤SToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.後手綠GToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.終了XToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.盤面逆転BToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.先手赤EToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.後手綠OToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.定跡入力JToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.その他NToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.対局TToolStripMenuItem,
            this.盤面逆転BToolStripMenuItem,
            this.定跡入力JToolStripMenuItem,
            this.その他NToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(624, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // 対局TToolStripMenuItem
            // 
            this.対局TToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.先手赤SToolStripMenuItem,
            this.後手綠GToolStripMenuItem,
            this.終了XToolStripMenuItem});
            this.対局TToolStripMenuItem.Name = "対局TToolStripMenuItem";
            this.対局TToolStripMenuItem.Size = new System.Drawing.Size(57, 20);
            this.対局TToolStripMenuItem.Text = "対局(&T)";
            // 
            // 先手赤SToolStripMenuItem
            // 
            this.先手赤SToolStripMenuItem.Name = "先手赤SToolStripMenuItem";
            this.先手赤SToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.先手赤SToolStripMenuItem.Text = "先手（赤）(&S)";
            this.先手赤SToolStripMenuItem.Click += new System.EventHandler(this.先手赤SToolStripMenuItem_Click);
            // 
            // 後手綠GToolStripMenuItem
            // 
            this.後手綠GToolStripMenuItem.Name = "後手綠GToolStripMenuItem";
            this.後手綠GToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.後手綠GToolStripMenuItem.Text = "後手（綠）(&G)";
            this.後手綠GToolStripMenuItem.Click += new System.EventHandler(this.後手綠GToolStripMenuItem_Click);
            // 
            // 終了XToolStripMenuItem
            // 
            this.終了XToolStripMenuItem.Name = "終了XToolStripMenuItem";
            this.終了XToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.終了XToolStripMenuItem.Text = "終了(&X)";
            this.終了XToolStripMenuItem.Click += new System.EventHandler(this.終了XToolStripMenuItem_Click);
            // 
            // 盤面逆転BToolStripMenuItem
            // 
            this.盤面逆転BToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.先手赤EToolStripMenuItem,
            this.後手綠OToolStripMenuItem});
            this.盤面逆転BToolStripMenuItem.Name = "盤面逆転BToolStripMenuItem";
            this.盤面逆転BToolStripMenuItem.Size = new System.Drawing.Size(82, 20);
            this.盤面逆転BToolStripMenuItem.Text = "盤面逆転(&B)";
            // 
            // 先手赤EToolStripMenuItem
            // 
            this.先手赤EToolStripMenuItem.Name = "先手赤EToolStripMenuItem";
            this.先手赤EToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.先手赤EToolStripMenuItem.Text = "先手（赤）(&E)";
            this.先手赤EToolStripMenuItem.Click += new System.EventHandler(this.先手赤EToolStripMenuItem_Click);
            // 
            // 後手綠OToolStripMenuItem
            // 
            this.後手綠OToolStripMenuItem.Name = "後手綠OToolStripMenuItem";
            this.後手綠OToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.後手綠OToolStripMenuItem.Text = "後手（綠）(&O)";
            this.後手綠OToolStripMenuItem.Click += new System.EventHandler(this.後手綠OToolStripMenuItem_Click);
            // 
            // 定跡入力JToolStripMenuItem
            // 
            this.定跡入力JToolStripMenuItem.Name = "定跡入力JToolStripMenuItem";
            this.定跡入力JToolStripMenuItem.Size = new System.Drawing.Size(79, 20);
            this.定跡入力JToolStripMenuItem.Text = "定跡入力(&J)";
            // 
            // その他NToolStripMenuItem
            // 
            this.その他NToolStripMenuItem.Name = "その他NToolStripMenuItem";
            this.その他NToolStripMenuItem.Size = new System.Drawing.Size(67, 20);
            this.その他NToolStripMenuItem.Text = "その他(&N)";
            this.その他NToolStripMenuItem.Click += new System.EventHandler(this.その他NToolStripMenuItem_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(32, 32);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(288, 320);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
            this.pictureBox1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseClick);
            // 
            // MyForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Lime;
            this.ClientSize = new System.Drawing.Size(624, 441);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MyForm";
            this.Text = "象棋(Xiangqi)C++版Ver2.00";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ToolStripMenuItem 対局TToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 先手赤SToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 後手綠GToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 終了XToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 盤面逆転BToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 先手赤EToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 後手綠OToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 定跡入力JToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem その他NToolStripMenuItem;
    }
}
#pragma warning restore 1591
