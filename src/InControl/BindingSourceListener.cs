/*
 * Listener that can be reset and polled for a binding source, given listen options and a device.
 */
namespace InControl
{
	public interface BindingSourceListener
	{
		void Reset();

		BindingSource Listen(BindingListenOptions listenOptions, InputDevice device);
	}
}
