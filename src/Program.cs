using System;
using System.Windows.Forms;

namespace GpsReceiver
{
	public class Program
	{
		/// <summary>
		/// "progress" as the first argument runs the progress dialog (Form2); otherwise the silent fix (Form1).
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			if(args.Length > 0 && args[0] == "progress")
			{
				Application.Run(new Form2());
			}
			else
			{
				Application.Run(new Form1());
			}
		}
	}
}
