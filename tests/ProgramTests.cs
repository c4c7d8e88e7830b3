/*
 * Runs the built launcher under mono as a separate process, with one pad already holding button 1.
 * It checks that the launcher exits with code 0 and prints the selection.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class ProgramTests
{
	[Fact]
	public void StartRunsTheDialogUntilAPadIsChosen()
	{
		string pads = Path.GetTempFileName();
		File.WriteAllText(pads, "1 Pad A\n");
		ProcessStartInfo info = new ProcessStartInfo("mono", "BBLauncher.exe");
		info.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
		info.UseShellExecute = false;
		info.RedirectStandardOutput = true;
		info.EnvironmentVariables["BBLAUNCHER_GAMEPADS"] = pads;
		// Sends Trace output to standard output so the selection message can be read from the
		// pipe.
		info.EnvironmentVariables["MONO_TRACE_LISTENER"] = "Console.Out";
		using (Process process = Process.Start(info))
		{
			// Reads all output before waiting, so a full pipe can't stall the child while the test
			// waits for it.
			string output = process.StandardOutput.ReadToEnd();
			Assert.True(process.WaitForExit(30000));
			Assert.Equal(0, process.ExitCode);
			Assert.Contains("Pad A controller selected.", output);
		}
		File.Delete(pads);
	}
}
