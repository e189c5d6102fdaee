/*
 * Holds enabled and connected flags for a hardware device. IsEnabled needs both flags set, while
 * IsOnlyEnabled means enabled but not connected.
 */
namespace CylaBex.VFDevices
{
    public class VFHardwareDevice : IVFDevice
    {
        /// <summary>
        /// Starts true, so a new device counts as enabled once it is connected.
        /// </summary>
        protected bool enabled = true;
        public bool connected = false;
        public const int VendorId = 0x16d0;


        public virtual void setEnabled(bool value)
        {
            this.enabled = value;
        }
        public bool IsConnected()
        {
            return this.connected;
        }

        public bool IsEnabled()
        {
            return this.connected && this.enabled;
        }

        public bool IsOnlyEnabled()
        {
            return this.enabled && !this.connected;
        }
    }
}
