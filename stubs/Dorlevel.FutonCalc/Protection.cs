// Stand-in for the protection library Dorlevel.FutonCalc. It always refuses: every check fails whatever key,
// setting, file, date or flag there is, so the program's start-up ends in its own refusal path.
using System;
using System.Text;

namespace Dorlevel.FutonCalc
{
	public static class a
	{
		public static bool g()
		{
			return false;
		}

		public static void j()
		{
		}

		public static bool n()
		{
			return false;
		}

		public static void e(string a, IntPtr b, string c)
		{
		}

		public static int o(bool a)
		{
			return 1;
		}

		public static void h(bool a)
		{
		}
	}

	public class Protect
	{
		public bool ProtectCheck(IntPtr hwnd)
		{
			return false;
		}

		public void ProtectLogout()
		{
		}

		public StringBuilder GetKeySerialCode()
		{
			return new StringBuilder();
		}
	}

	public static class WebPeriod
	{
		public static bool IsWebPeriod()
		{
			return false;
		}
	}
}
