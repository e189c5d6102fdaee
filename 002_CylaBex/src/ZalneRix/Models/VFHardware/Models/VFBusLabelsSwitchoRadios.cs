/*
 * Labels of the packets the Switcho Radios panel sends to the hub (VFBusFloatPacket). Label 0x32
 * is the panel's heartbeat, read by UARTDevice.
 */
namespace ZalneRix.Models.VFHardware.Models
{
    /// <summary>
    /// Names the panel bus labels 0x40 through 0x68, one per value with no gaps, 41 in all. The
    /// underlying type is ushort, the same type as VFBusFloatPacket.Label, so a received packet's
    /// label casts straight to a member and a member casts straight back to a label. A label
    /// outside that range, such as the heartbeat 0x32, has no name here and casts to an unnamed
    /// value.
    /// </summary>
    public enum VFBusLabelsSwitchoRadios : ushort
    {
        UPDATE_REQUEST = 0x40,
        AP_MASTER_PRESSED = 0x41,
        AP_HDG = 0x42,
        AP_NAV = 0x43,
        AP_VNAV = 0x44,
        AP_APR = 0x45,
        AP_REV = 0x46,
        AP_ALT = 0x47,
        AP_FLC = 0x48,
        AP_VS = 0x49,
        AP_UP = 0x4A,
        AP_DN = 0x4B,
        AP_FD = 0x4C,
        AP_YD = 0x4D,
        AP_AT = 0x4E,
        XPDR_CODE = 0x4F,
        XPDR_MODE = 0x50,
        COM1_FREQ = 0x51,
        NAV1_FREQ = 0x52,
        COM2_FREQ = 0x53,
        NAV2_FREQ = 0x54,
        ADF_FREQ = 0x55,
        COM1_STBY_FREQ = 0x56,
        NAV1_STBY_FREQ = 0x57,
        COM2_STBY_FREQ = 0x58,
        NAV2_STBY_FREQ = 0x59,
        ADF_STBY_FREQ = 0x5A,
        COM1_AUDIO = 0x5B,
        COM2_AUDIO = 0x5C,
        NAV1_AUDIO = 0x5D,
        NAV2_AUDIO = 0x5E,
        DME_AUDIO = 0x5F,
        MKR_AUDIO = 0x60,
        ADF_AUDIO = 0x61,
        AP_ALTITUDE = 0x62,
        AP_HEADING = 0x63,
        AP_IAS = 0x64,
        AP_CRS_NAV1 = 0x65,
        AP_CRS_NAV2 = 0x66,
        GYRO = 0x67,
        BARO = 0x68
    }
}
