// Stand-in for DirectInput 8, which these machines lack. The game controllers are the lines of the
// text file that the environment variable BBLAUNCHER_GAMEPADS names: the pressed buttons as a hex
// bit mask, a space, then the instance name ("1 Pad A"). The file is read again at every poll; with
// the variable unset there are no controllers, and a file that can't be read throws.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace BBLauncherGFWL
{
	/// <summary>
	/// DirectInput's field order up to the instance name, which starts at byte 40.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public unsafe struct DIDEVICEINSTANCE
	{
		public uint dwSize;
		public Guid guidInstance;
		public Guid guidProduct;
		public uint dwDevType;
		public fixed char tszInstanceName[260];
	}

	internal static class DirectInput8
	{
		private static string[] ReadDevices()
		{
			string path = Environment.GetEnvironmentVariable("BBLAUNCHER_GAMEPADS");
			if (path == null)
			{
				return new string[0];
			}
			return File.ReadAllLines(path);
		}

		public static unsafe List<DIDEVICEINSTANCE> EnumDevices()
		{
			List<DIDEVICEINSTANCE> instances = new List<DIDEVICEINSTANCE>();
			foreach (string line in DirectInput8.ReadDevices())
			{
				string name = line.Substring(line.IndexOf(' ') + 1);
				DIDEVICEINSTANCE instance = new DIDEVICEINSTANCE();
				instance.dwSize = (uint)sizeof(DIDEVICEINSTANCE);
				for (int i = 0; i < name.Length && i < 259; i++)
				{
					instance.tszInstanceName[i] = name[i];
				}
				instances.Add(instance);
			}
			return instances;
		}

		/// <summary>
		/// The pressed buttons of the controller on the given line; 0 once that line is gone.
		/// </summary>
		public static uint GetDeviceState(int device)
		{
			string[] lines = DirectInput8.ReadDevices();
			if (device >= lines.Length)
			{
				return 0u;
			}
			string line = lines[device];
			return uint.Parse(line.Substring(0, line.IndexOf(' ')), NumberStyles.AllowHexSpecifier);
		}
	}
}
