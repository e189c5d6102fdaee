/*
 * Fills a caller-supplied ValCommand array with one entry per panel control for either Microsoft
 * Flight Simulator (SimConnect events) or X-Plane (command path strings), then copies the panel's
 * per-control values into that same array. A caller first runs doFS2020Assignations or
 * doXplaneAssignations on an array to build the table, then calls the matching fill method each
 * time new readings arrive as an int array. The slot index is the only link between the two steps:
 * PFDButtons[k] always goes to vc[k], so the order of entries in a build method must match the
 * order of values in the readings. The class itself stores nothing; all state lives in the arrays
 * the caller owns.
 */
using VFConnect.Games;
using SolvoRio;

namespace CylaBex.VFConnect.Models
{
    /// <summary>
    /// Every method works only on the arrays passed in, so a table can be rebuilt or refilled
    /// without any other setup.
    /// </summary>
    public static class PFDAssignations
    {

        /// <summary>
        /// Writes 59 entries into slots 0 to 58, so vc must have a length of at least 59. A shorter
        /// array throws IndexOutOfRangeException at the first out-of-range slot, after the earlier
        /// slots have already been replaced. Elements past slot 58 in a longer array are left
        /// untouched.
        /// </summary>
        public static void doFS2020Assignations(ValCommand[] vc)
        {
            // Running slot counter: each entry is written at i and then i is advanced. Inserting
            // or removing an entry shifts every later slot by one, and that shift must be matched
            // in fillFS2020Vars and in the order of the button readings.
            int i = 0;

            // Rotary knobs pass the decrement event first and the increment event second. The slot
            // index i is also handed to the constructor, so the entry in slot 0 receives 0, the
            // entry in slot 1 receives 1, and so on.
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_COM_OUTER_DEC, GameFS2020.events.G1000_PFD_COM_OUTER_INC);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_COM_INNER_DEC, GameFS2020.events.G1000_PFD_COM_INNER_INC);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_BARO_DEC, GameFS2020.events.G1000_PFD_BARO_INC);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_CRS_DEC, GameFS2020.events.G1000_PFD_CRS_INC);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_RANGE_DEC, GameFS2020.events.G1000_PFD_RANGE_INC);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_FMS_OUTER_DEC, GameFS2020.events.G1000_PFD_FMS_OUTER_INC);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_FMS_INNER_DEC, GameFS2020.events.G1000_PFD_FMS_INNER_INC);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_ALT_OUTER_DEC, GameFS2020.events.G1000_PFD_ALT_OUTER_INC);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_ALT_INNER_DEC, GameFS2020.events.G1000_PFD_ALT_INNER_INC);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_HDG_DEC, GameFS2020.events.G1000_PFD_HDG_INC);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_NAV_OUTER_DEC, GameFS2020.events.G1000_PFD_NAV_OUTER_INC);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_NAV_INNER_DEC, GameFS2020.events.G1000_PFD_NAV_INNER_INC);
            i++;

            // Slots 0 to 12 are all decrement/increment pairs. Slot 12 is the last of them before
            // the single-event controls begin.
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_VOL_NAV_DEC, GameFS2020.events.G1000_PFD_VOL_NAV_INC);
            i++;

            // From here on most entries pass the same event in both positions. The only later pair
            // with distinct events is the VOL_COM knob at slot 57.
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_COM_PUSH, GameFS2020.events.G1000_PFD_COM_PUSH);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_CRS_PUSH, GameFS2020.events.G1000_PFD_CRS_PUSH);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_FMS_PUSH, GameFS2020.events.G1000_PFD_FMS_PUSH);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_HDG_PUSH, GameFS2020.events.G1000_PFD_HDG_PUSH);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_NAV_PUSH, GameFS2020.events.G1000_PFD_NAV_PUSH);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_VOL_NAV_PUSH, GameFS2020.events.G1000_PFD_VOL_NAV_PUSH);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_COM_SWAP, GameFS2020.events.G1000_PFD_COM_SWAP);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_MENU, GameFS2020.events.G1000_PFD_MENU);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_DTO, GameFS2020.events.G1000_PFD_DTO);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_PROC, GameFS2020.events.G1000_PFD_PROC);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_FPL, GameFS2020.events.G1000_PFD_FPL);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_ENT, GameFS2020.events.G1000_PFD_ENT);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_CLR, GameFS2020.events.G1000_PFD_CLR);
            i++;

            // Softkeys go in descending order: SOFTKEY_12 takes slot 26 and SOFTKEY_1 takes slot
            // 37. The k-th softkey therefore sits at slot 38 - k; for example, softkey 5 lands in
            // slot 33.
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_SOFTKEY_12, GameFS2020.events.G1000_PFD_SOFTKEY_12);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_SOFTKEY_11, GameFS2020.events.G1000_PFD_SOFTKEY_11);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_SOFTKEY_10, GameFS2020.events.G1000_PFD_SOFTKEY_10);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_SOFTKEY_9, GameFS2020.events.G1000_PFD_SOFTKEY_9);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_SOFTKEY_8, GameFS2020.events.G1000_PFD_SOFTKEY_8);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_SOFTKEY_7, GameFS2020.events.G1000_PFD_SOFTKEY_7);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_SOFTKEY_6, GameFS2020.events.G1000_PFD_SOFTKEY_6);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_SOFTKEY_5, GameFS2020.events.G1000_PFD_SOFTKEY_5);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_SOFTKEY_4, GameFS2020.events.G1000_PFD_SOFTKEY_4);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_SOFTKEY_3, GameFS2020.events.G1000_PFD_SOFTKEY_3);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_SOFTKEY_2, GameFS2020.events.G1000_PFD_SOFTKEY_2);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_SOFTKEY_1, GameFS2020.events.G1000_PFD_SOFTKEY_1);
            i++;

            // Slots 38 to 49 hold the autopilot keys, ending with AP_MASTER at slot 49.
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_AP_NOSE_DN, GameFS2020.events.G1000_PFD_AP_NOSE_DN);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_AP_FLC, GameFS2020.events.G1000_PFD_AP_FLC);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_AP_NOSE_UP, GameFS2020.events.G1000_PFD_AP_NOSE_UP);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_AP_VS, GameFS2020.events.G1000_PFD_AP_VS);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_AP_BC, GameFS2020.events.G1000_PFD_AP_BC);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_AP_APR, GameFS2020.events.G1000_PFD_AP_APR);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_AP_VNV, GameFS2020.events.G1000_PFD_AP_VNV);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_AP_NAV, GameFS2020.events.G1000_PFD_AP_NAV);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_AP_ALT, GameFS2020.events.G1000_PFD_AP_ALT);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_AP_HDG, GameFS2020.events.G1000_PFD_AP_HDG);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_AP_FD, GameFS2020.events.G1000_PFD_AP_FD);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_AP_MASTER, GameFS2020.events.G1000_PFD_AP_MASTER);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_NAV_SWAP, GameFS2020.events.G1000_PFD_NAV_SWAP);
            i++;

            // The four pan directions take slots 51 to 54, and the pan push takes slot 55.
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_PAN_RIGHT, GameFS2020.events.G1000_PFD_PAN_RIGHT);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_PAN_DOWN, GameFS2020.events.G1000_PFD_PAN_DOWN);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_PAN_LEFT, GameFS2020.events.G1000_PFD_PAN_LEFT);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_PAN_UP, GameFS2020.events.G1000_PFD_PAN_UP);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_PAN_PUSH, GameFS2020.events.G1000_PFD_PAN_PUSH);
            i++;

            // VOL_COM push sits at slot 56, ahead of its knob pair at slot 57.
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_VOL_COM_PUSH, GameFS2020.events.G1000_PFD_VOL_COM_PUSH);
            i++;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_VOL_COM_DEC, GameFS2020.events.G1000_PFD_VOL_COM_INC);
            i++;

            // ALT_PUSH is the last entry, at slot 58. After this line i equals 59, which is the
            // number of slots fillFS2020Vars copies.
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_PFD_ALT_PUSH, GameFS2020.events.G1000_PFD_ALT_PUSH);
            i++;
        }

        /// <summary>
        /// Writes 58 entries into slots 0 to 57 using command path strings in place of events, so
        /// vc needs a length of at least 58. Unlike the FS2020 form, no slot index is passed to the
        /// constructor. Softkeys, autopilot keys and pan controls sit in the same slots as in
        /// doFS2020Assignations (26 to 37, 38 to 49 and 51 to 55).
        /// </summary>
        public static void doXplaneAssignations(ValCommand[] vc)
        {
            int i = 0;

            // Rotary entries pass the down command, then the up command, then false, an empty
            // string, 0 and two more empty strings. Only the course and heading entries below fill
            // those trailing positions differently.
            vc[i] = new ValCommand("sim/GPS/g1000n1_com_outer_down", "sim/GPS/g1000n1_com_outer_up", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_com_inner_down", "sim/GPS/g1000n1_com_inner_up", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_baro_down", "sim/GPS/g1000n1_baro_up", false, "", 0, "", "");
            i++;

            // The course knob in slot 3 is one of only two entries that pass true. It also names
            // three sim/cockpit/radios paths and passes 1 where every other entry passes 0.
            vc[i] = new ValCommand("sim/GPS/g1000n1_crs_down", "sim/GPS/g1000n1_crs_up", true, "sim/cockpit/radios/nav1_obs_degm", 1, "sim/cockpit/radios/nav2_obs_degm", "sim/cockpit/radios/obs_mag");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_range_down", "sim/GPS/g1000n1_range_up", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_fms_outer_down", "sim/GPS/g1000n1_fms_outer_up", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_fms_inner_down", "sim/GPS/g1000n1_fms_inner_up", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_alt_outer_down", "sim/GPS/g1000n1_alt_outer_up", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_alt_inner_down", "sim/GPS/g1000n1_alt_inner_up", false, "", 0, "", "");
            i++;

            // The heading knob in slot 9 also passes true, but it names a single autopilot path
            // and keeps 0 and empty strings in the remaining positions.
            vc[i] = new ValCommand("sim/GPS/g1000n1_hdg_down", "sim/GPS/g1000n1_hdg_up", true, "sim/cockpit/autopilot/heading_mag", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_nav_outer_down", "sim/GPS/g1000n1_nav_outer_up", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_nav_inner_down", "sim/GPS/g1000n1_nav_inner_up", false, "", 0, "", "");
            i++;

            // From slot 12 on, each entry carries one command, with an empty string as the second
            // command.
            vc[i] = new ValCommand("sim/GPS/g1000n1_cvol", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_com12", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_crs_sync", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_cursor", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_hdg_sync", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_nav12", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_nvol", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_com_ff", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_menu", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_direct", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_proc", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_fpl", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_ent", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_clr", "", false, "", 0, "", "");
            i++;

            // Softkeys again descend, from 12 at slot 26 to 1 at slot 37, matching the FS2020
            // table.
            vc[i] = new ValCommand("sim/GPS/g1000n1_softkey12", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_softkey11", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_softkey10", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_softkey9", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_softkey8", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_softkey7", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_softkey6", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_softkey5", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_softkey4", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_softkey3", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_softkey2", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_softkey1", "", false, "", 0, "", "");
            i++;

            // Slots 38 to 49 are the autopilot keys, in the same positions as in the FS2020 table,
            // ending with the ap command at slot 49.
            vc[i] = new ValCommand("sim/GPS/g1000n1_nose_down", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_flc", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_nose_up", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_vs", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_bc", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_apr", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_vnv", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_nav", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_alt", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_hdg", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_fd", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_ap", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_nav_ff", "", false, "", 0, "", "");
            i++;

            // Pan directions occupy slots 51 to 54, as in the FS2020 table.
            vc[i] = new ValCommand("sim/GPS/g1000n1_pan_right", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_pan_down", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_pan_left", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_pan_up", "", false, "", 0, "", "");
            i++;

            // The same pan push command fills slots 55, 56 and 57. fillXplaneVars stops at slot
            // 55, so only the first of these three takes a value from PFDButtons.
            vc[i] = new ValCommand("sim/GPS/g1000n1_pan_push", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_pan_push", "", false, "", 0, "", "");
            i++;

            vc[i] = new ValCommand("sim/GPS/g1000n1_pan_push", "", false, "", 0, "", "");
            i++;
        }

        /// <summary>
        /// Copies PFDButtons[k] into vc[k] through setVal for k = 0 to 55. doXplaneAssignations
        /// must have run on this vc first, because calling setVal on a null slot throws
        /// NullReferenceException. Both arrays need at least 56 elements, and any extra elements in
        /// either are ignored.
        /// </summary>
        public static void fillXplaneVars(ValCommand[] vc, int[] PFDButtons)
        {
            // Slot indices on both sides are fixed, so the reading at PFDButtons[3] always reaches
            // the course entry built at slot 3.
            vc[0].setVal(PFDButtons[0]);
            vc[1].setVal(PFDButtons[1]);
            vc[2].setVal(PFDButtons[2]);
            vc[3].setVal(PFDButtons[3]);
            vc[4].setVal(PFDButtons[4]);
            vc[5].setVal(PFDButtons[5]);
            vc[6].setVal(PFDButtons[6]);
            vc[7].setVal(PFDButtons[7]);
            vc[8].setVal(PFDButtons[8]);
            vc[9].setVal(PFDButtons[9]);
            vc[10].setVal(PFDButtons[10]);
            vc[11].setVal(PFDButtons[11]);
            vc[12].setVal(PFDButtons[12]);
            vc[13].setVal(PFDButtons[13]);
            vc[14].setVal(PFDButtons[14]);
            vc[15].setVal(PFDButtons[15]);
            vc[16].setVal(PFDButtons[16]);
            vc[17].setVal(PFDButtons[17]);
            vc[18].setVal(PFDButtons[18]);
            vc[19].setVal(PFDButtons[19]);
            vc[20].setVal(PFDButtons[20]);
            vc[21].setVal(PFDButtons[21]);
            vc[22].setVal(PFDButtons[22]);
            vc[23].setVal(PFDButtons[23]);
            vc[24].setVal(PFDButtons[24]);
            vc[25].setVal(PFDButtons[25]);
            vc[26].setVal(PFDButtons[26]);
            vc[27].setVal(PFDButtons[27]);
            vc[28].setVal(PFDButtons[28]);
            vc[29].setVal(PFDButtons[29]);
            vc[30].setVal(PFDButtons[30]);
            vc[31].setVal(PFDButtons[31]);
            vc[32].setVal(PFDButtons[32]);
            vc[33].setVal(PFDButtons[33]);
            vc[34].setVal(PFDButtons[34]);
            vc[35].setVal(PFDButtons[35]);
            vc[36].setVal(PFDButtons[36]);
            vc[37].setVal(PFDButtons[37]);
            vc[38].setVal(PFDButtons[38]);
            vc[39].setVal(PFDButtons[39]);
            vc[40].setVal(PFDButtons[40]);
            vc[41].setVal(PFDButtons[41]);
            vc[42].setVal(PFDButtons[42]);
            vc[43].setVal(PFDButtons[43]);
            vc[44].setVal(PFDButtons[44]);
            vc[45].setVal(PFDButtons[45]);
            vc[46].setVal(PFDButtons[46]);
            vc[47].setVal(PFDButtons[47]);
            vc[48].setVal(PFDButtons[48]);
            vc[49].setVal(PFDButtons[49]);
            vc[50].setVal(PFDButtons[50]);
            vc[51].setVal(PFDButtons[51]);
            vc[52].setVal(PFDButtons[52]);
            vc[53].setVal(PFDButtons[53]);
            vc[54].setVal(PFDButtons[54]);
            vc[55].setVal(PFDButtons[55]);
        }
        /// <summary>
        /// Performs the same element-by-element copy as fillXplaneVars, but over slots 0 to 58,
        /// matching the 59 entries built by doFS2020Assignations. Both arrays need at least 59
        /// elements, and vc must already be filled by that method.
        /// </summary>
        public static void fillFS2020Vars(ValCommand[] vc, int[] PFDButtons)
        {
            // For example, PFDButtons[26] goes to the SOFTKEY_12 entry and PFDButtons[58] goes to
            // ALT_PUSH.
            vc[0].setVal(PFDButtons[0]);
            vc[1].setVal(PFDButtons[1]);
            vc[2].setVal(PFDButtons[2]);
            vc[3].setVal(PFDButtons[3]);
            vc[4].setVal(PFDButtons[4]);
            vc[5].setVal(PFDButtons[5]);
            vc[6].setVal(PFDButtons[6]);
            vc[7].setVal(PFDButtons[7]);
            vc[8].setVal(PFDButtons[8]);
            vc[9].setVal(PFDButtons[9]);
            vc[10].setVal(PFDButtons[10]);
            vc[11].setVal(PFDButtons[11]);
            vc[12].setVal(PFDButtons[12]);
            vc[13].setVal(PFDButtons[13]);
            vc[14].setVal(PFDButtons[14]);
            vc[15].setVal(PFDButtons[15]);
            vc[16].setVal(PFDButtons[16]);
            vc[17].setVal(PFDButtons[17]);
            vc[18].setVal(PFDButtons[18]);
            vc[19].setVal(PFDButtons[19]);
            vc[20].setVal(PFDButtons[20]);
            vc[21].setVal(PFDButtons[21]);
            vc[22].setVal(PFDButtons[22]);
            vc[23].setVal(PFDButtons[23]);
            vc[24].setVal(PFDButtons[24]);
            vc[25].setVal(PFDButtons[25]);
            vc[26].setVal(PFDButtons[26]);
            vc[27].setVal(PFDButtons[27]);
            vc[28].setVal(PFDButtons[28]);
            vc[29].setVal(PFDButtons[29]);
            vc[30].setVal(PFDButtons[30]);
            vc[31].setVal(PFDButtons[31]);
            vc[32].setVal(PFDButtons[32]);
            vc[33].setVal(PFDButtons[33]);
            vc[34].setVal(PFDButtons[34]);
            vc[35].setVal(PFDButtons[35]);
            vc[36].setVal(PFDButtons[36]);
            vc[37].setVal(PFDButtons[37]);
            vc[38].setVal(PFDButtons[38]);
            vc[39].setVal(PFDButtons[39]);
            vc[40].setVal(PFDButtons[40]);
            vc[41].setVal(PFDButtons[41]);
            vc[42].setVal(PFDButtons[42]);
            vc[43].setVal(PFDButtons[43]);
            vc[44].setVal(PFDButtons[44]);
            vc[45].setVal(PFDButtons[45]);
            vc[46].setVal(PFDButtons[46]);
            vc[47].setVal(PFDButtons[47]);
            vc[48].setVal(PFDButtons[48]);
            vc[49].setVal(PFDButtons[49]);
            vc[50].setVal(PFDButtons[50]);
            vc[51].setVal(PFDButtons[51]);
            vc[52].setVal(PFDButtons[52]);
            vc[53].setVal(PFDButtons[53]);
            vc[54].setVal(PFDButtons[54]);
            vc[55].setVal(PFDButtons[55]);
            // Slots 56 to 58 are copied only here: VOL_COM push, the VOL_COM knob and ALT_PUSH.
            vc[56].setVal(PFDButtons[56]);
            vc[57].setVal(PFDButtons[57]);
            vc[58].setVal(PFDButtons[58]);
        }

    }
}
