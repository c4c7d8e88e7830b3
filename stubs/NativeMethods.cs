// Stand-in for the Win32 call GetUserDefaultUILanguage, which these machines lack: the LANGID of
// the current UI culture, which Mono takes from LANG (ja_JP gives 0x411, C the invariant 0x7f).
using System.Globalization;

internal static class NativeMethods
{
	public static ushort GetUserDefaultUILanguage()
	{
		return (ushort)CultureInfo.CurrentUICulture.LCID;
	}
}
