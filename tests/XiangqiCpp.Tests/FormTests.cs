using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace XiangqiCpp.Tests
{
    public class FormTests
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
            typeof(MyForm).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, e });
        }

        [Fact]
        public void FormConstructsWithItsImagesAndResources()
        {
            using (var form = NewForm())
            {
                var pictureBox = (PictureBox)typeof(MyForm).GetField("pictureBox1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                Assert.NotNull(pictureBox.Image);
                Assert.NotNull(form.Icon);
                Assert.NotNull(typeof(MyForm).GetField("ImageGb", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
            }
        }

        [Fact]
        public void ExitClosesTheForm()
        {
            var form = NewForm();
            form.Show();
            Invoke(form, "終了XToolStripMenuItem_Click", EventArgs.Empty);
            Assert.True(form.IsDisposed);
        }
    }
}
