using System.Runtime.InteropServices;

/// <summary>
/// The layout that AttachConfigParser writes: two 16-byte device GUIDs, then the two zero-based
/// XBox controller numbers.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal unsafe struct PADATTACHDATA
{
	public fixed byte guidController1[16];
	public fixed byte guidController2[16];
	public int xboxController1;
	public int xboxController2;
}

internal struct PADCONFIGDATA
{
}
