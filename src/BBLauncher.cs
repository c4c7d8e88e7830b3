/*
 * Provides a gamepad detection dialog, a table of UI strings and a parser that writes controller
 * assignments into native memory. PadDetectForm polls a GamePadManager on a 16 ms timer and closes
 * when any device reports a button trigger or when its cancel button is pressed.
 * MultiLanguageResource starts with built-in Japanese texts, can replace them from a file of
 * alternating key and value lines, and maps the Windows UI language to a BBLANG value.
 * AttachConfigParser takes one line at a time: a section line selects a controller slot, and the
 * next data line is written into the caller's PADATTACHDATA.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using System.IO;
using Microsoft.VisualC;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace BBLauncherGFWL
{
	public class PadDetectForm : Form
	{
		private Label label1;
		private Button CancelPadAttachButton;
		private PictureBox pictureBox1;
		private Timer timer2;
		private IContainer components;
		private GamePadManager m_GamePadManager;
		
		public unsafe PadDetectForm()
		{
			try
			{
				this.InitializeComponent();
				// The Windows Forms timer ticks on the UI thread, so no tick can run before the
				// manager below is created and initialized in this constructor.
				this.timer2.Enabled = true;
				this.m_GamePadManager = new GamePadManager();
				this.m_GamePadManager.Initialize((HWND__*)this.Handle);
			}
			catch
			{
				// Releases the timer and components already built before rethrowing, so a
				// half-built form does not keep ticking.
				this.Dispose(true);
				throw;
			}
		}

		private void ReleaseComponents()
		{
			this.timer2.Enabled = false;
			if (this.components != null)
			{
				this.components.Dispose();
			}
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			this.label1 = new Label();
			this.CancelPadAttachButton = new Button();
			this.pictureBox1 = new PictureBox();
			this.timer2 = new Timer(this.components);
			((ISupportInitialize)this.pictureBox1).BeginInit();
			base.SuspendLayout();
			this.label1.Location = new Point(12, 33);
			this.label1.Name = "label1";
			this.label1.Size = new Size(268, 51);
			this.label1.TabIndex = 0;
			this.label1.Text = "コントローラー1に割り当てる\r\nゲームパッドのボタンを押してください";
			this.label1.TextAlign = ContentAlignment.TopCenter;
			this.CancelPadAttachButton.Location = new Point(12, 120);
			this.CancelPadAttachButton.Name = "CancelPadAttachButton";
			this.CancelPadAttachButton.Size = new Size(268, 25);
			this.CancelPadAttachButton.TabIndex = 1;
			this.CancelPadAttachButton.Text = "ゲームパッドを割り当てない";
			this.CancelPadAttachButton.TextAlign = ContentAlignment.TopCenter;
			this.CancelPadAttachButton.UseVisualStyleBackColor = true;
			this.CancelPadAttachButton.Click += new EventHandler(this.CancelPadAttachButton_Click);
			this.pictureBox1.Dock = DockStyle.Fill;
			this.pictureBox1.Location = new Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size(292, 157);
			this.pictureBox1.TabIndex = 2;
			this.pictureBox1.TabStop = false;
			this.timer2.Interval = 16;
			this.timer2.Tick += new EventHandler(this.timer2_Tick);
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(292, 157);
			base.ControlBox = false;
			base.Controls.Add(this.CancelPadAttachButton);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.pictureBox1);
			base.Name = "PadDetectForm";
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "ゲームパッドの割り当て";
			((ISupportInitialize)this.pictureBox1).EndInit();
			base.ResumeLayout(false);
		}

		private void CancelPadAttachButton_Click(Object sender, EventArgs e)
		{
			base.Close();
		}

		private unsafe void timer2_Tick(Object sender, EventArgs e)
		{
			if (this.m_GamePadManager != null)
			{
				this.m_GamePadManager.Update();
			}
			foreach (GamePadInfo info in this.m_GamePadManager.GetDevices())
			{
				// A nonzero trigger mask means that device had a button press this update, and any
				// such device ends the dialog.
				if (info.m_dwButtonTrigger != 0u)
				{
					Debug.WriteLine(string.Format("{0} controller selected.", new string(info.RefDeviceInstance()->tszInstanceName)));
					base.Close();
				}
			}
		}

		public void SetGamePadManager(GamePadManager manager)
		{
		}

		/// <summary>
		/// When disposing, the timer is stopped before the components are disposed, and the finally
		/// block makes sure the base form is disposed even if that release throws.
		/// </summary>
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					this.ReleaseComponents();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
/// <summary>
/// Lookups fall back to the key itself, so a missing or empty table still yields text.
/// </summary>
internal class MultiLanguageResource : IDisposable
{
	public enum BBLANG
	{
		JPN = 0,
		ENG = 1,
		CHI = 2,
		FRE = 3,
		ITA = 4,
		GER = 5,
		SPA = 6,
		KOR = 7,
		RUS = 8
	}

	private Hashtable m_HashTable;
	
	public MultiLanguageResource()
	{
		this.m_HashTable = new Hashtable();
		this.m_HashTable.Add("LAUNCHER_OK", "決定ですね");
		this.m_HashTable.Add("LAUNCHER_CANCEL", "キャンセル");
		this.m_HashTable.Add("LAUNCHER_LAUNCH", "BLAZBLUEを起動");
		this.m_HashTable.Add("LAUNCHER_SELECTCONTROLLER", "コントローラーを選択");
		this.m_HashTable.Add("LAUNCHER_CONFIGBUTTON", "コントローラーのボタン設定");
		this.m_HashTable.Add("LAUNCHER_EXIT", "終了");
		this.m_HashTable.Add("LAUNCHER_DISCERROR", "ディスクを認識できません。Blazblue : Calamity Trigger のゲームディスクを挿入してください。");
		this.m_HashTable.Add("LAUNCHER_FAILEDTOINITIALIZE", "初期化に失敗しました。処理を終了します。");
		this.m_HashTable.Add("LAUNCHER_ERROROCCURRED", "予期せぬエラーが発生しました。処理を終了します。");
		this.m_HashTable.Add("LAUNCHER_MOVIEQUALITY", "動画再生品質");
		this.m_HashTable.Add("LAUNCHER_HIGH", "High");
		this.m_HashTable.Add("LAUNCHER_LOW", "Low");
	}
	
	/// <summary>
	/// Lines alternate between key and value. A final key with no value line is dropped, and a
	/// repeated key makes Hashtable.Add throw.
	/// </summary>
	public void Load(StringReader file)
	{
		this.m_HashTable = new Hashtable();
		bool isValue = false;
		string key = null;
		string line = file.ReadLine();
		while (line != null)
		{
			if (!isValue)
			{
				key = line;
			}
			else
			{
				this.m_HashTable.Add(key, line);
			}
			isValue = !isValue;
			line = file.ReadLine();
		}
	}

	public void Load(string file)
	{
		StreamReader streamReader = null;
		this.m_HashTable = new Hashtable();
		try
		{
			streamReader = new StreamReader(file);
		}
		catch (DirectoryNotFoundException ex)
		{
			Console.WriteLine(ex.Message);
			return;
		}
		catch (FileNotFoundException ex)
		{
			Console.WriteLine(ex.Message);
			return;
		}
		try
		{
			bool isValue = false;
			string key = null;
			string line = streamReader.ReadLine();
			while (line != null)
			{
				if (!isValue)
				{
					key = line;
				}
				else
				{
					this.m_HashTable.Add(key, line);
				}
				isValue = !isValue;
				line = streamReader.ReadLine();
			}
		}
		finally
		{
			streamReader.Close();
		}
	}
	
	public static BBLANG GetLocale()
	{
		// The low ten bits of a LANGID are the primary language. For example, Japanese 0x0411 &
		// 1023 is 0x11 = 17, and 17 − 4 = 13 gives JPN. Languages not listed fall back to ENG.
		switch ((NativeMethods.GetUserDefaultUILanguage() & 1023) - 4)
		{
		case 0:
			return BBLANG.CHI;
		case 3:
			return BBLANG.GER;
		case 6:
			return BBLANG.SPA;
		case 8:
			return BBLANG.FRE;
		case 12:
			return BBLANG.ITA;
		case 13:
			return BBLANG.JPN;
		case 14:
			return BBLANG.KOR;
		case 21:
			return BBLANG.RUS;
		}
		return BBLANG.ENG;
	}
	
	public string Get(string key)
	{
		if (this.m_HashTable.ContainsKey(key))
		{
			return this.m_HashTable[key].ToString();
		}
		return key;
	}
	
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
	}
	
	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}
}
internal class ConfigParser : IDisposable
{
	private unsafe PADCONFIGDATA* p;
	private bool axis;
	private int index;
	
	public unsafe ConfigParser(PADCONFIGDATA* data)
	{
		// Only the pointer is kept; the caller owns the memory and must keep it valid while
		// parsing.
		this.p = data;
	}
	
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
	}
	
	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}
}
internal class AttachConfigParser : IDisposable
{
	private unsafe PADATTACHDATA* p;
	private int index;

	public unsafe AttachConfigParser(PADATTACHDATA* data)
	{
		this.p = data;
		// −1 means no controller section is active, so data lines are ignored until a
		// ':Controller1' or ':Controller2' line appears.
		this.index = -1;
	}
	
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool Parse(string str)
	{
		// An empty string has no index 0 and throws here.
		if (str[0] == '#')
		{
			return true;
		}
		if (str[0] == ':')
		{
			string text = str.Substring(1);
			if (text == "Controller1")
			{
				this.index = 0;
				return true;
			}
			if (text == "Controller2")
			{
				this.index = 1;
				return true;
			}
		}
		else
		{
			if (this.index < 0)
			{
				return true;
			}
			// A data line shorter than 14 characters makes Substring throw.
			if (str.Substring(0, 14) == "XBoxController")
			{
				// The digit after the prefix is one-based and stored zero-based at byte offset 32
				// + slot·4; 'XBoxController2' stores 1.
				int* controller = (int*)((byte*)this.p + 32 + this.index * 4);
				*controller = int.Parse(str.Substring(14, 1));
				*controller += -1;
			}
			else
			{
				// Otherwise the line holds four 8-digit hex numbers, stored as four uints at byte
				// offset slot·16.
				uint* ptr = (uint*)((byte*)this.p + this.index * 16);
				ptr[0] = uint.Parse(str.Substring(0, 8), NumberStyles.AllowHexSpecifier);
				ptr[1] = uint.Parse(str.Substring(8, 8), NumberStyles.AllowHexSpecifier);
				ptr[2] = uint.Parse(str.Substring(16, 8), NumberStyles.AllowHexSpecifier);
				ptr[3] = uint.Parse(str.Substring(24, 8), NumberStyles.AllowHexSpecifier);
			}
			// Only one data line is taken per section header.
			this.index = -1;
		}
		return true;
	}

	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
	}
	
	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}
}
