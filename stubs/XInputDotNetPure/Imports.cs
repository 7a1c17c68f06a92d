// Stand-in for the pad library's native part and the pads themselves: a caller connects a pad by
// giving its state, and reads back the motor speeds last set on it.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace XInputDotNetPure
{
	public static class Imports
	{
		const uint DeviceNotConnected = 1167;

		public static readonly Dictionary<uint, GamePadState.RawState> Pads = new Dictionary<uint, GamePadState.RawState>();
		public static readonly Dictionary<uint, (float Left, float Right)> Motors = new Dictionary<uint, (float Left, float Right)>();

		public static uint XInputGamePadGetState(uint playerIndex, IntPtr state)
		{
			if (!Pads.TryGetValue(playerIndex, out GamePadState.RawState raw))
				return DeviceNotConnected;
			Marshal.StructureToPtr(raw, state, false);
			return 0;
		}

		public static uint XInputGamePadSetState(uint playerIndex, float leftMotor, float rightMotor)
		{
			if (!Pads.ContainsKey(playerIndex))
				return DeviceNotConnected;
			Motors[playerIndex] = (leftMotor, rightMotor);
			return 0;
		}
	}
}
