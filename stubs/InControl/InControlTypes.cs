// Stand-in for three types of the InControl input library that src/InControl's interfaces name:
// empty, since nothing calls a member of them.
namespace InControl
{
	public class BindingSource
	{
	}

	public class BindingListenOptions
	{
	}

	public class InputDevice
	{
	}
}
