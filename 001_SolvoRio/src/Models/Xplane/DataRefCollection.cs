/*
 * The list of X-Plane data references the hub subscribes to. Each one gets the next index, which
 * is the number X-Plane sends back with its value, so the order of the Add calls is the order of
 * the reply records.
 */
using System.Collections.Generic;

namespace SolvoRio.Models.Xplane
{
    public static class DataRefCollection
    {
        static readonly List<DataRef> dataRefs = new List<DataRef>();

        public static int count
        {
            get { lock (dataRefs) return dataRefs.Count; }
        }

        /// <summary>
        /// A path that is already held is not added again, so connecting twice keeps one list.
        /// </summary>
        public static void Add(string name, int offset, float sum, float mult, DataRef.types xPlaneType, DataRef.types PreparType, int bitIndex)
        {
            lock (dataRefs)
            {
                if (dataRefs.Exists(d => d.name == name)) return;
                dataRefs.Add(new DataRef(dataRefs.Count, name, offset, sum, mult, xPlaneType, PreparType, bitIndex));
            }
        }

        public static List<DataRef> getList()
        {
            lock (dataRefs) return new List<DataRef>(dataRefs);
        }

        public static float getValueByOffset(int offset)
        {
            lock (dataRefs)
            {
                DataRef d = dataRefs.Find(x => x.offset == offset);
                return d == null ? 0 : d.currentValue;
            }
        }
    }
}
