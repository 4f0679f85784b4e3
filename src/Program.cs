/*
 * Starts the softphone by running Form1 as the main window.
 */
using System;
using System.Windows.Forms;

namespace freesoftphone
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new Form1());
		}
	}
}
