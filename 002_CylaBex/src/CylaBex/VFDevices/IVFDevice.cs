/*
 * Marks a hardware device class; VFDevice and VFHardwareDevice implement it.
 */
namespace CylaBex.VFDevices
{
    public interface IVFDevice
    {
    }
}
