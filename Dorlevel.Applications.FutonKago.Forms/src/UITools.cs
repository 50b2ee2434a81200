using ComponentFactory.Krypton.Toolkit;
using System.Windows.Forms;

namespace Dorlevel.Applications.FutonKago.Forms
{
	public static class UITools
	{
		/// <summary>
		/// Every KryptonNumericUpDown on the form, in any container, selects its whole text when it
		/// gets the focus, so that a typed value replaces the old one.
		/// </summary>
		public static void SetEnterEventToKryptonNumericUpDownOnForm(Form form)
		{
			setEnterEvent(form);
		}

		private static void setEnterEvent(Control parent)
		{
			foreach (Control control in parent.Controls)
			{
				KryptonNumericUpDown numericUpDown = control as KryptonNumericUpDown;
				if (numericUpDown != null)
				{
					numericUpDown.Enter += (sender, e) => numericUpDown.Select(0, numericUpDown.Text.Length);
				}
				setEnterEvent(control);
			}
		}
	}
}
