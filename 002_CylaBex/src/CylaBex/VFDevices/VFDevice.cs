/*
 * Holds the enabled and connected flags for a device; IsEnabled is true only when the device is
 * both connected and enabled.
 */
namespace CylaBex.VFDevices
{
    public class VFDevice : IVFDevice
    {
        public const int VendorId = 0x16D0;

        protected bool enabled = true;
        public bool connected = false;

        public string evicePath = "";

        public virtual void setEnabled(bool value)
        {
            enabled = value;
        }

        public bool IsConnected()
        {
            return connected;
        }

        public bool IsEnabled()
        {
            return connected & enabled;
        }
    }
}
