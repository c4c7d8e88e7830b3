/*
 * Picks the UI language and loads that language's text file from the start-up folder unless it is
 * Japanese, which keeps the built-in table. Then it runs the pad-detection dialog, or shows a
 * localized error and exits if the dialog can't be built.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace BBLauncherGFWL
{
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			MultiLanguageResource resource = new MultiLanguageResource();
			MultiLanguageResource.BBLANG locale = MultiLanguageResource.GetLocale();
			if (locale != MultiLanguageResource.BBLANG.JPN)
			{
				resource.Load(Path.Combine(Application.StartupPath, locale.ToString() + ".txt"));
			}
			PadDetectForm form;
			try
			{
				form = new PadDetectForm();
			}
			catch
			{
				MessageBox.Show(resource.Get("LAUNCHER_FAILEDTOINITIALIZE"));
				return;
			}
			Application.Run(form);
		}
	}
}
