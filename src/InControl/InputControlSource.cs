/*
 * Reads a control's analog value or pressed state from a given input device.
 */
namespace InControl
{
	public interface InputControlSource
	{
		float GetValue(InputDevice inputDevice);

		bool GetState(InputDevice inputDevice);
	}
}
