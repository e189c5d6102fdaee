/*
 * Lists the machine's physical disks through WMI and turns the IDE ones into a text summary.
 * getHdCollection builds one HardDrive per Win32_DiskDrive row, holding its model and interface
 * type. It then fills in serial numbers from Win32_PhysicalMedia rows, matched to the drives by
 * position. getHdSerials walks that list and keeps drives whose type is exactly "IDE". It stores
 * the joined lines in the static thisPCHD and also returns them.
 */
using System;
using System.Collections;
using System.Management;

namespace SolvoRio.LicenseService
{
    class HardDrive
    {
        string model;
        string type;
        string serialNo;

        public static string thisPCHD;

        public string Model
        {
            get { return model; }
            set { model = value; }
        }

        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        public string SerialNo
        {
            get { return serialNo; }
            set { serialNo = value; }
        }

        ArrayList hdCollection = new ArrayList();

        public static ArrayList getHdCollection()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");
            System.Collections.ArrayList res = new System.Collections.ArrayList();
            foreach (ManagementObject share in searcher.Get())
            {
                HardDrive hd = new HardDrive();
                hd.Model = share["Model"].ToString();
                hd.Type = share["InterfaceType"].ToString();
                res.Add(hd);
            }
            ManagementObjectSearcher searcher1 = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");
            // q pairs the nth physical-media row with the nth drive. The break stops at res.Count,
            // so extra media rows never index past the list. Drives with no matching row keep a
            // null SerialNo.
            int q = 0;
            foreach (ManagementObject share in searcher1.Get())
            {
                HardDrive hd = (HardDrive)res[q];
                if (share["SerialNumber"] == null)
                {
                    // A missing serial is stored as the literal "None" so the summary line still
                    // has three fields.
                    hd.SerialNo = "None";
                }
                else
                {
                    hd.SerialNo = share["SerialNumber"].ToString();

                }
                q++;
                if (q == res.Count)
                    break;
            }
            return res;
        }

        public static string getHdSerials()
        {
            

            // Reset on each call so repeated calls do not pile up; with no IDE drives the result
            // is an empty string.
            thisPCHD = "";
            foreach (HardDrive hd in getHdCollection())
            {
                if (hd.Type == "IDE")
                {
                    thisPCHD += hd.Model + ">>>";
                    thisPCHD += hd.Type + ">>>";
                    // Each kept drive becomes one line "Model>>>Type>>>SerialNo" ending in the
                    // platform newline.
                    thisPCHD += hd.SerialNo+ Environment.NewLine;
                }
            
            }
            return thisPCHD;
        
        
        
        }

    }
}
