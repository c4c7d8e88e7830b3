/*
 * Drives PadDetectForm and GamePadManager through the controller file named by
 * BBLAUNCHER_GAMEPADS. Each test gets a fresh temp file. DirectInput8 reads that file again at
 * every poll, so rewriting it between polls acts as pressing or releasing buttons.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using BBLauncherGFWL;
using Xunit;

public class PadDetectFormTests : IDisposable
{
	private string m_PadsFile = Path.GetTempFileName();

	public PadDetectFormTests()
	{
		// The variable is process-wide, so Dispose clears it along with the file.
		Environment.SetEnvironmentVariable("BBLAUNCHER_GAMEPADS", this.m_PadsFile);
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("BBLAUNCHER_GAMEPADS", null);
		File.Delete(this.m_PadsFile);
	}

	/// <summary>
	/// Runs the message loop so the form's events can fire, stopping once the form closes or the
	/// time runs out.
	/// </summary>
	private static void Pump(Form form, int milliseconds)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!form.IsDisposed && watch.ElapsedMilliseconds < milliseconds)
		{
			Application.DoEvents();
		}
	}

	[Fact]
	public void ButtonGoingDownClosesTheDialogAndNamesThePad()
	{
		File.WriteAllText(this.m_PadsFile, "0 Pad A\n0 Pad B\n");
		StringWriter output = new StringWriter();
		TextWriterTraceListener listener = new TextWriterTraceListener(output);
		Trace.Listeners.Add(listener);
		try
		{
			PadDetectForm form = new PadDetectForm();
			form.Show();
			PadDetectFormTests.Pump(form, 300);
			// With every mask at 0 nothing triggers, so the dialog stays open.
			Assert.False(form.IsDisposed);
			// Pad B's mask goes from 0 to 4, a fresh press, which closes the dialog and writes the
			// pad's name to Trace.
			File.WriteAllText(this.m_PadsFile, "0 Pad A\n4 Pad B\n");
			PadDetectFormTests.Pump(form, 10000);
			Assert.True(form.IsDisposed);
		}
		finally
		{
			Trace.Listeners.Remove(listener);
		}
		Assert.Equal("Pad B controller selected.", output.ToString().Trim());
	}

	[Fact]
	public void CancelClosesTheDialog()
	{
		File.WriteAllText(this.m_PadsFile, "0 Pad A\n");
		PadDetectForm form = new PadDetectForm();
		form.Show();
		((Button)form.Controls["CancelPadAttachButton"]).PerformClick();
		PadDetectFormTests.Pump(form, 10000);
		Assert.True(form.IsDisposed);
	}

	[Fact]
	public void UnreadablePadsFileFailsTheDialog()
	{
		File.Delete(this.m_PadsFile);
		// The constructor lets the read failure through, which Program catches to show its error.
		Assert.Throws<FileNotFoundException>(() => new PadDetectForm());
	}

	[Fact]
	public unsafe void HeldButtonTriggersOnce()
	{
		File.WriteAllText(this.m_PadsFile, "1 Pad A\n");
		GamePadManager manager = new GamePadManager();
		manager.Initialize(null);
		GamePadInfo info = manager.GetDevices()[0];
		manager.Update();
		// The first Update sees 1 against a previous mask of 0; later polls give 0 while held, 0
		// on release, then 3 for a fresh press.
		Assert.Equal(1u, info.m_dwButtonTrigger);
		manager.Update();
		Assert.Equal(0u, info.m_dwButtonTrigger);
		File.WriteAllText(this.m_PadsFile, "0 Pad A\n");
		manager.Update();
		Assert.Equal(0u, info.m_dwButtonTrigger);
		File.WriteAllText(this.m_PadsFile, "3 Pad A\n");
		manager.Update();
		Assert.Equal(3u, info.m_dwButtonTrigger);
	}
}
