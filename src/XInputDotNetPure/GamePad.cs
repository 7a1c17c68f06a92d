/*
 * Wraps native gamepad calls. GetState fills a temporary unmanaged buffer with a RawState, copies
 * it into a managed struct and frees the buffer. It then pairs the struct with whether the call
 * returned zero. SetVibration passes the motor values straight through.
 */
using System.Runtime.InteropServices;

namespace XInputDotNetPure
{
	public class GamePad
	{
		public static GamePadState GetState(PlayerIndex playerIndex)
		{
			var statePtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(GamePadState.RawState)));
			uint result = Imports.XInputGamePadGetState((uint)playerIndex, statePtr);
			var state = (GamePadState.RawState)Marshal.PtrToStructure(statePtr, typeof(GamePadState.RawState));
			Marshal.FreeHGlobal(statePtr);
			return new GamePadState(result == 0, state);
		}

		public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
		{
			Imports.XInputGamePadSetState((uint)playerIndex, leftMotor, rightMotor);
		}
	}
}
