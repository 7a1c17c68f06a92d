/*
 * Per-control input state: pressed, press and release edges, change flag, and a way to clear them.
 */
namespace InControl
{
	public interface IInputControl
	{
		bool HasChanged { get; }

		bool IsPressed { get; }

		bool WasPressed { get; }

		bool WasReleased { get; }

		void ClearInputState();
	}
}
