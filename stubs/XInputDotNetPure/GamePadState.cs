// Stand-in for the types of the XInputDotNetPure pad library that GamePad uses: the player index
// and the pad's state as the native part fills it in.
using System.Runtime.InteropServices;

namespace XInputDotNetPure
{
	public enum PlayerIndex
	{
		One,
		Two,
		Three,
		Four
	}

	public struct GamePadState
	{
		/// <summary>
		/// The pad's state as the native part writes it: a packet number, then the pad.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct RawState
		{
			public uint PacketNumber;
			public Pad Pad;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct Pad
		{
			public ushort Buttons;
			public byte LeftTrigger;
			public byte RightTrigger;
			public short LeftThumbX;
			public short LeftThumbY;
			public short RightThumbX;
			public short RightThumbY;
		}

		public GamePadState(bool isConnected, RawState rawState)
		{
			IsConnected = isConnected;
			Raw = rawState;
		}

		public bool IsConnected { get; }
		public RawState Raw { get; }
	}
}
