/*
 * Tracks the controllers that DirectInput8 enumerates and turns each poll's button mask into a
 * mask of buttons newly pressed. Initialize wraps each device instance in a GamePadInfo, which
 * copies the instance into unmanaged memory that its finalizer frees. Update then pairs list
 * position i with device index i, so the list has to keep enumeration order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BBLauncherGFWL
{
	public struct HWND__
	{
	}

	public class GamePadInfo
	{
		/// <summary>
		/// The buttons that went down since the previous Update.
		/// </summary>
		public uint m_dwButtonTrigger;
		/// <summary>
		/// Mask from the previous Update; it starts at 0, so the first Update reports every button
		/// already held as triggered.
		/// </summary>
		internal uint m_dwButton;
		private unsafe DIDEVICEINSTANCE* m_pDeviceInstance;

		internal unsafe GamePadInfo(DIDEVICEINSTANCE instance)
		{
			this.m_pDeviceInstance = (DIDEVICEINSTANCE*)Marshal.AllocHGlobal(sizeof(DIDEVICEINSTANCE));
			*this.m_pDeviceInstance = instance;
		}

		unsafe ~GamePadInfo()
		{
			Marshal.FreeHGlobal((IntPtr)this.m_pDeviceInstance);
		}

		public unsafe DIDEVICEINSTANCE* RefDeviceInstance()
		{
			return this.m_pDeviceInstance;
		}
	}

	public class GamePadManager
	{
		private List<GamePadInfo> m_Devices = new List<GamePadInfo>();

		public unsafe void Initialize(HWND__* hWnd)
		{
			List<DIDEVICEINSTANCE> instances = DirectInput8.EnumDevices();
			for (int i = 0; i < instances.Count; i++)
			{
				this.m_Devices.Add(new GamePadInfo(instances[i]));
			}
		}

		public void Update()
		{
			for (int i = 0; i < this.m_Devices.Count; i++)
			{
				GamePadInfo info = this.m_Devices[i];
				uint button = DirectInput8.GetDeviceState(i);
				// Keeps only bits set now but clear at the last poll: previous 0x1 and now 0x3
				// gives 0x2, so a held button triggers once.
				info.m_dwButtonTrigger = button & ~info.m_dwButton;
				info.m_dwButton = button;
			}
		}

		public List<GamePadInfo> GetDevices()
		{
			return this.m_Devices;
		}
	}
}
