/*
 * Checks how MultiLanguageResource maps the UI culture to a language, looks up text, and rebuilds
 * its table from a reader or a file.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Xunit;

public class MultiLanguageResourceTests
{
	[Fact]
	public void GetLocaleMapsTheUiLanguage()
	{
		CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
		try
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo("ja-JP");
			Assert.Equal(MultiLanguageResource.BBLANG.JPN, MultiLanguageResource.GetLocale());
			Thread.CurrentThread.CurrentUICulture = new CultureInfo("pt-BR");
			// Brazilian Portuguese gets no language of its own and maps to ENG.
			Assert.Equal(MultiLanguageResource.BBLANG.ENG, MultiLanguageResource.GetLocale());
		}
		finally
		{
			// The culture belongs to the test thread, so it is restored for the tests that run
			// after this one.
			Thread.CurrentThread.CurrentUICulture = saved;
		}
	}

	[Fact]
	public void GetGivesTheTextOrTheKey()
	{
		MultiLanguageResource resource = new MultiLanguageResource();
		// A fresh instance already holds Japanese text, and an unknown key comes back unchanged.
		Assert.Equal("終了", resource.Get("LAUNCHER_EXIT"));
		Assert.Equal("NO_SUCH_KEY", resource.Get("NO_SUCH_KEY"));
	}

	[Fact]
	public void LoadReplacesTheTable()
	{
		MultiLanguageResource resource = new MultiLanguageResource();
		// Lines alternate between key and text, so the final key with no text line after it gets
		// no entry.
		resource.Load(new StringReader("LAUNCHER_EXIT\nQuit\nTRAILING_KEY"));
		Assert.Equal("Quit", resource.Get("LAUNCHER_EXIT"));
		// The loaded text has no LAUNCHER_OK, so that key comes back as itself.
		Assert.Equal("LAUNCHER_OK", resource.Get("LAUNCHER_OK"));
		Assert.Equal("TRAILING_KEY", resource.Get("TRAILING_KEY"));
	}

	[Fact]
	public void LoadReadsTheLanguageFileAndAMissingFileEmptiesTheTable()
	{
		MultiLanguageResource resource = new MultiLanguageResource();
		resource.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ENG.txt"));
		Assert.Equal("Initialisation failed. The program will now end.", resource.Get("LAUNCHER_FAILEDTOINITIALIZE"));
		resource.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FRE.txt"));
		// Loading a path with no file behind it leaves the table empty, so the key comes back.
		Assert.Equal("LAUNCHER_FAILEDTOINITIALIZE", resource.Get("LAUNCHER_FAILEDTOINITIALIZE"));
	}
}
