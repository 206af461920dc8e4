/*
 * A borderless splash form whose status label is replaced by updateText. fadeIn and fadeOut change
 * Opacity by 0.01 per step, with a repaint and a 2 ms pause each time, so a fade takes about 100
 * steps plus a final 50 ms pause.
 */
using System.Windows.Forms;

namespace SFTPServer
{
    public partial class frmSplash : Form
    {
        public frmSplash()
        {
            InitializeComponent();
        }

        public void updateText(string text)
        {
            label1.Text = text;
            // Update repaints the changed label immediately instead of waiting for a paint
            // message.
            this.Update();
            // Under Mono a window is painted only from the message queue, which is not running yet.
            Application.DoEvents();
            System.Threading.Thread.Sleep(50);
        }

        public void fadeIn()
        {
            while (Opacity < 1)
            {
                Opacity = Opacity + 0.01;
                this.Update();
                System.Threading.Thread.Sleep(2);
            }

            System.Threading.Thread.Sleep(50);
        }

        public void fadeOut()
        {
            while (Opacity > 0)
            {
                Opacity = Opacity - 0.01;
                this.Update();
                System.Threading.Thread.Sleep(2);
            }
            System.Threading.Thread.Sleep(50);
        }
    }
}
