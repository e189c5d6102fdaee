/*
 * A serial port found in the registry: its port name (COMn) and the 4-character product ID of the
 * device behind it.
 */
namespace ZalneRix.Models.VFHardware.Models
{
    public class COMPort
    {
        public string PortName { get; set; }
        public string PID { get; set; }

        public COMPort(string portName, string productDescription)
        {
            PortName = portName;
            PID = productDescription;
        }

        /// <summary>
        /// The port list is rebuilt on every scan, so two entries are the same port when name and
        /// PID match.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is COMPort other && other.PortName == PortName && other.PID == PID;
        }

        public override int GetHashCode()
        {
            return (PortName + "|" + PID).GetHashCode();
        }
    }
}
