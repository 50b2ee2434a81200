// Stand-in for the splash screen library FormSplash.Forms: a plain borderless window shown while the program starts.
using System.Drawing;
using System.Windows.Forms;

namespace FormSplash.Forms
{
	public class SplashForm : Form
	{
		public SplashForm()
		{
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.CenterScreen;
			ShowInTaskbar = false;
			ClientSize = new Size(360, 120);
			BackColor = Color.White;
			Label label = new Label();
			label.Dock = DockStyle.Fill;
			label.TextAlign = ContentAlignment.MiddleCenter;
			label.Text = "起動しています...";
			Controls.Add(label);
		}
	}
}
