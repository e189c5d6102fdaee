/*
 * Builds two command tables, one per simulator, where each array position stands for one control
 * on the MFD panel, then copies current hardware readings into them. doFS2020Assignations and
 * doXplaneAssignations overwrite the front of a caller-supplied ValCommand array in a fixed order:
 * 59 entries for FS2020 and 56 for X-Plane. A control's place in that sequence is therefore its
 * slot number. fillFS2020Vars and fillXplaneVars then pass the integer at the same index of the
 * button-state array to each entry's setVal. The matching assignation method runs first on the
 * same array, so the fill step writes into entries it built. The class keeps no state; everything
 * lives in the arrays the caller owns.
 */
using VFConnect.Games;

namespace CylaBex.VFConnect.Models

{
    /// <summary>
    /// Static and stateless, so the four methods can be called in any thread or order the caller
    /// chooses, as long as each table is assigned before it is filled.
    /// </summary>
    public static class MFDAssignations
    {
        /// <summary>
        /// Writes slots 0 to 58 of vc, so vc needs at least 59 elements or the first out-of-range
        /// write throws IndexOutOfRangeException. Any elements beyond 58 are left untouched.
        /// </summary>
        public static void doFS2020Assignations(ValCommand[] vc)
        {
            // i is both the array slot and the first constructor argument, so every FS2020 entry
            // carries its own slot number. For example, COM outer is stored at vc[0] with id 0,
            // and then i becomes 1.
            int i = 0;    
            // Rotary knobs pass two different events, the DEC event first and the INC event
            // second. Slots 0 to 12 all follow this pattern.
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_COM_OUTER_DEC, GameFS2020.events.G1000_MFD_COM_OUTER_INC); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_COM_INNER_DEC, GameFS2020.events.G1000_MFD_COM_INNER_INC); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_BARO_DEC, GameFS2020.events.G1000_MFD_BARO_INC); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_CRS_DEC, GameFS2020.events.G1000_MFD_CRS_INC); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_RANGE_DEC, GameFS2020.events.G1000_MFD_RANGE_INC); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_FMS_OUTER_DEC, GameFS2020.events.G1000_MFD_FMS_OUTER_INC); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_FMS_INNER_DEC, GameFS2020.events.G1000_MFD_FMS_INNER_INC); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_ALT_OUTER_DEC, GameFS2020.events.G1000_MFD_ALT_OUTER_INC); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_ALT_INNER_DEC, GameFS2020.events.G1000_MFD_ALT_INNER_INC); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_HDG_DEC, GameFS2020.events.G1000_MFD_HDG_INC); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_NAV_OUTER_DEC, GameFS2020.events.G1000_MFD_NAV_OUTER_INC); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_NAV_INNER_DEC, GameFS2020.events.G1000_MFD_NAV_INNER_INC); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_VOL_NAV_DEC, GameFS2020.events.G1000_MFD_VOL_NAV_INC); i++;
            // From here on, single-action controls pass the same event in both positions, so
            // either direction of the entry maps to the one command. Slots 13 to 18 are the knob
            // push actions, and slot 19 is the COM swap.
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_COM_PUSH, GameFS2020.events.G1000_MFD_COM_PUSH); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_CRS_PUSH, GameFS2020.events.G1000_MFD_CRS_PUSH); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_FMS_PUSH, GameFS2020.events.G1000_MFD_FMS_PUSH); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_HDG_PUSH, GameFS2020.events.G1000_MFD_HDG_PUSH); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_NAV_PUSH, GameFS2020.events.G1000_MFD_NAV_PUSH); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_VOL_NAV_PUSH, GameFS2020.events.G1000_MFD_VOL_NAV_PUSH); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_COM_SWAP, GameFS2020.events.G1000_MFD_COM_SWAP); i++;
            // The menu and flight-plan keys take slots 20 to 25 in the order MENU, DTO, PROC, FPL,
            // ENT, CLR.
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_MENU, GameFS2020.events.G1000_MFD_MENU); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_DTO, GameFS2020.events.G1000_MFD_DTO); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_PROC, GameFS2020.events.G1000_MFD_PROC); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_FPL, GameFS2020.events.G1000_MFD_FPL); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_ENT, GameFS2020.events.G1000_MFD_ENT); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_CLR, GameFS2020.events.G1000_MFD_CLR); i++;
            // The softkeys are listed from 12 down to 1, so SOFTKEY_12 lands in slot 26 and
            // SOFTKEY_1 in slot 37. Reordering these lines would remap every physical softkey.
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_SOFTKEY_12, GameFS2020.events.G1000_MFD_SOFTKEY_12); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_SOFTKEY_11, GameFS2020.events.G1000_MFD_SOFTKEY_11); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_SOFTKEY_10, GameFS2020.events.G1000_MFD_SOFTKEY_10); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_SOFTKEY_9, GameFS2020.events.G1000_MFD_SOFTKEY_9); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_SOFTKEY_8, GameFS2020.events.G1000_MFD_SOFTKEY_8); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_SOFTKEY_7, GameFS2020.events.G1000_MFD_SOFTKEY_7); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_SOFTKEY_6, GameFS2020.events.G1000_MFD_SOFTKEY_6); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_SOFTKEY_5, GameFS2020.events.G1000_MFD_SOFTKEY_5); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_SOFTKEY_4, GameFS2020.events.G1000_MFD_SOFTKEY_4); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_SOFTKEY_3, GameFS2020.events.G1000_MFD_SOFTKEY_3); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_SOFTKEY_2, GameFS2020.events.G1000_MFD_SOFTKEY_2); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_SOFTKEY_1, GameFS2020.events.G1000_MFD_SOFTKEY_1); i++;
            // The autopilot keys take slots 38 to 49, ending with AP_MASTER at slot 49.
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_AP_NOSE_DN, GameFS2020.events.G1000_MFD_AP_NOSE_DN); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_AP_FLC, GameFS2020.events.G1000_MFD_AP_FLC); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_AP_NOSE_UP, GameFS2020.events.G1000_MFD_AP_NOSE_UP); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_AP_VS, GameFS2020.events.G1000_MFD_AP_VS); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_AP_BC, GameFS2020.events.G1000_MFD_AP_BC); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_AP_APR, GameFS2020.events.G1000_MFD_AP_APR); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_AP_VNV, GameFS2020.events.G1000_MFD_AP_VNV); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_AP_NAV, GameFS2020.events.G1000_MFD_AP_NAV); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_AP_ALT, GameFS2020.events.G1000_MFD_AP_ALT); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_AP_HDG, GameFS2020.events.G1000_MFD_AP_HDG); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_AP_FD, GameFS2020.events.G1000_MFD_AP_FD); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_AP_MASTER, GameFS2020.events.G1000_MFD_AP_MASTER); i++;

            // These entries continue the numbering at slot 50. Inserting a line anywhere above
            // shifts NAV_SWAP and every control after it to a different hardware index.
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_NAV_SWAP, GameFS2020.events.G1000_MFD_NAV_SWAP); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_PAN_RIGHT, GameFS2020.events.G1000_MFD_PAN_RIGHT); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_PAN_DOWN, GameFS2020.events.G1000_MFD_PAN_DOWN); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_PAN_LEFT, GameFS2020.events.G1000_MFD_PAN_LEFT); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_PAN_UP, GameFS2020.events.G1000_MFD_PAN_UP); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_PAN_PUSH, GameFS2020.events.G1000_MFD_PAN_PUSH); i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_VOL_COM_PUSH, GameFS2020.events.G1000_MFD_VOL_COM_PUSH); i++;
            // This is the only knob after the button block, and it keeps the DEC then INC order.
            // It sits at slot 57, so MFDButtons[57] feeds it in fillFS2020Vars.
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_VOL_COM_DEC, GameFS2020.events.G1000_MFD_VOL_COM_INC); i++;
            // ALT_PUSH is the last entry, at slot 58. This is the highest index fillFS2020Vars
            // reads, so the table and the fill method must grow together.
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_MFD_ALT_PUSH, GameFS2020.events.G1000_MFD_ALT_PUSH); i++;

        }
        /// <summary>
        /// Writes slots 0 to 55, so vc needs at least 56 elements. Unlike the FS2020 table, the
        /// constructor here takes no slot number; position is carried only by where each entry is
        /// stored.
        /// </summary>
        public static void doXplaneAssignations(ValCommand[] vc)
        {
            // i is used only to walk the array here, because these ValCommand entries are built
            // from command path strings rather than from an index.
            int i = 0;
            // A knob gets its "down" command path first and its "up" path second. The false flag,
            // empty strings and 0 mark an entry with no linked dataref.
            vc[i] = new ValCommand("sim/GPS/g1000n3_com_outer_down","sim/GPS/g1000n3_com_outer_up",false,"",0,"",""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_com_inner_down", "sim/GPS/g1000n3_com_inner_up", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_baro_down","sim/GPS/g1000n3_baro_up", false, "", 0, "", ""); i++;
            // The course knob is one of only two entries built with the flag set to true. It
            // passes a NAV1 OBS dataref, the number 1, a NAV2 OBS dataref and a magnetic OBS
            // dataref.
            vc[i] = new ValCommand("sim/GPS/g1000n3_crs_down", "sim/GPS/g1000n3_crs_up", true, "sim/cockpit/radios/nav1_obs_degm", 1, "sim/cockpit/radios/nav2_obs_degm", "sim/cockpit/radios/obs_mag" ); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_range_down", "sim/GPS/g1000n3_range_up", false, "", 0, "", "");  i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_fms_outer_down", "sim/GPS/g1000n3_fms_outer_up", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_fms_inner_down", "sim/GPS/g1000n3_fms_inner_up", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_alt_outer_down", "sim/GPS/g1000n3_alt_outer_up", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_alt_inner_down", "sim/GPS/g1000n3_alt_inner_up", false, "", 0, "", ""); i++;
            // The heading knob also sets the flag to true. It names a single autopilot heading
            // dataref and passes 0 with empty strings in the last two positions, unlike the course
            // knob.
            vc[i] = new ValCommand("sim/GPS/g1000n3_hdg_down", "sim/GPS/g1000n3_hdg_up", true, "sim/cockpit/autopilot/heading_mag", 0, "", ""); i++; 
            vc[i] = new ValCommand("sim/GPS/g1000n3_nav_outer_down", "sim/GPS/g1000n3_nav_outer_up", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_nav_inner_down", "sim/GPS/g1000n3_nav_inner_up", false, "", 0, "", ""); i++;
            // From slot 12 onward, each control has one command path and an empty second command.
            // That makes these entries single-action in X-Plane, including the volume, COM and NAV
            // entries in slots 12 to 19.
            vc[i] = new ValCommand("sim/GPS/g1000n3_cvol", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_com12", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_crs_sync", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_cursor", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_hdg_sync", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_nav12", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_nvol", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_com_ff", "", false, "", 0, "", ""); i++;
            // Slots 20 to 25 hold the menu and flight-plan keys in the same order as the FS2020
            // table: menu, direct, proc, fpl, ent, clr.
            vc[i] = new ValCommand("sim/GPS/g1000n3_menu", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_direct", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_proc", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_fpl", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_ent", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_clr", "", false, "", 0, "", ""); i++;
            // Softkeys run from 12 down to 1 across slots 26 to 37, matching the order used in the
            // FS2020 table.
            vc[i] = new ValCommand("sim/GPS/g1000n3_softkey12", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_softkey11", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_softkey10", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_softkey9", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_softkey8", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_softkey7", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_softkey6", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_softkey5", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_softkey4", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_softkey3", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_softkey2", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_softkey1", "", false, "", 0, "", ""); i++;
            // Autopilot commands occupy slots 38 to 49, ending with the autopilot master command
            // at slot 49.
            vc[i] = new ValCommand("sim/GPS/g1000n3_nose_down", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_flc", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_nose_up", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_vs", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_bc", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_apr", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_vnv", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_nav", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_alt", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_hdg", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_fd", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_ap", "", false, "", 0, "", ""); i++;
            // Slot 50 is the last non-pan command. The five pan controls follow it in slots 51 to
            // 55.
            vc[i] = new ValCommand("sim/GPS/g1000n3_nav_ff", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_pan_right", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_pan_down", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_pan_left", "", false, "", 0, "", ""); i++;
            vc[i] = new ValCommand("sim/GPS/g1000n3_pan_up", "", false, "", 0, "", ""); i++;
            // pan_push is the final X-Plane entry at slot 55, so this table has 56 entries, three
            // fewer than the FS2020 table.
            vc[i] = new ValCommand("sim/GPS/g1000n3_pan_push", "", false, "", 0, "", ""); i++;

        }
        /// <summary>
        /// Copies hardware states one to one: MFDButtons[k] goes to vc[k] for k from 0 to 55. Both
        /// arrays need at least 56 elements, or the first missing index throws
        /// IndexOutOfRangeException. Extra elements in either array are ignored. The entries
        /// touched are the ones doXplaneAssignations placed at the same indices.
        /// </summary>
        public static void fillXplaneVars(ValCommand[] vc, int[] MFDButtons)
        {
            // Each call passes the raw integer for one slot. For example, the state of the course
            // knob at MFDButtons[3] goes to the CRS entry with its linked datarefs.
            vc[0].setVal(MFDButtons[0]);
            vc[1].setVal(MFDButtons[1]);
            vc[2].setVal(MFDButtons[2]);
            vc[3].setVal(MFDButtons[3]);
            vc[4].setVal(MFDButtons[4]);
            vc[5].setVal(MFDButtons[5]);
            vc[6].setVal(MFDButtons[6]);
            vc[7].setVal(MFDButtons[7]);
            vc[8].setVal(MFDButtons[8]);
            vc[9].setVal(MFDButtons[9]);
            vc[10].setVal(MFDButtons[10]);
            vc[11].setVal(MFDButtons[11]);
            vc[12].setVal(MFDButtons[12]);
            vc[13].setVal(MFDButtons[13]);
            vc[14].setVal(MFDButtons[14]);
            vc[15].setVal(MFDButtons[15]);
            vc[16].setVal(MFDButtons[16]);
            vc[17].setVal(MFDButtons[17]);
            vc[18].setVal(MFDButtons[18]);
            vc[19].setVal(MFDButtons[19]);
            vc[20].setVal(MFDButtons[20]);
            vc[21].setVal(MFDButtons[21]);
            vc[22].setVal(MFDButtons[22]);
            vc[23].setVal(MFDButtons[23]);
            vc[24].setVal(MFDButtons[24]);
            vc[25].setVal(MFDButtons[25]);
            vc[26].setVal(MFDButtons[26]);
            vc[27].setVal(MFDButtons[27]);
            vc[28].setVal(MFDButtons[28]);
            vc[29].setVal(MFDButtons[29]);
            vc[30].setVal(MFDButtons[30]);
            vc[31].setVal(MFDButtons[31]);
            vc[32].setVal(MFDButtons[32]);
            vc[33].setVal(MFDButtons[33]);
            vc[34].setVal(MFDButtons[34]);
            vc[35].setVal(MFDButtons[35]);
            vc[36].setVal(MFDButtons[36]);
            vc[37].setVal(MFDButtons[37]);
            vc[38].setVal(MFDButtons[38]);
            vc[39].setVal(MFDButtons[39]);
            vc[40].setVal(MFDButtons[40]);
            vc[41].setVal(MFDButtons[41]);
            vc[42].setVal(MFDButtons[42]);
            vc[43].setVal(MFDButtons[43]);
            vc[44].setVal(MFDButtons[44]);
            vc[45].setVal(MFDButtons[45]);
            vc[46].setVal(MFDButtons[46]);
            vc[47].setVal(MFDButtons[47]);
            vc[48].setVal(MFDButtons[48]);
            vc[49].setVal(MFDButtons[49]);
            vc[50].setVal(MFDButtons[50]);
            vc[51].setVal(MFDButtons[51]);
            vc[52].setVal(MFDButtons[52]);
            vc[53].setVal(MFDButtons[53]);
            vc[54].setVal(MFDButtons[54]);
            // Slot 55 is the X-Plane pan push entry, the last one doXplaneAssignations creates.
            // Later button states are never read for X-Plane.
            vc[55].setVal(MFDButtons[55]);
        }

        /// <summary>
        /// Copies MFDButtons[k] into vc[k] for k from 0 to 58, which covers every entry
        /// doFS2020Assignations builds. Both arrays need at least 59 elements, or an
        /// IndexOutOfRangeException is thrown once the copy goes past the shorter one.
        /// </summary>
        public static void fillFS2020Vars(ValCommand[] vc, int[] MFDButtons)
        {
            // Slot 0 is the COM outer knob, so its hardware value reaches the entry that holds the
            // COM outer DEC and INC events.
            vc[0].setVal(MFDButtons[0]);
            vc[1].setVal(MFDButtons[1]);
            vc[2].setVal(MFDButtons[2]);
            vc[3].setVal(MFDButtons[3]);
            vc[4].setVal(MFDButtons[4]);
            vc[5].setVal(MFDButtons[5]);
            vc[6].setVal(MFDButtons[6]);
            vc[7].setVal(MFDButtons[7]);
            vc[8].setVal(MFDButtons[8]);
            vc[9].setVal(MFDButtons[9]);
            vc[10].setVal(MFDButtons[10]);
            vc[11].setVal(MFDButtons[11]);
            vc[12].setVal(MFDButtons[12]);
            vc[13].setVal(MFDButtons[13]);
            vc[14].setVal(MFDButtons[14]);
            vc[15].setVal(MFDButtons[15]);
            vc[16].setVal(MFDButtons[16]);
            vc[17].setVal(MFDButtons[17]);
            vc[18].setVal(MFDButtons[18]);
            vc[19].setVal(MFDButtons[19]);
            vc[20].setVal(MFDButtons[20]);
            vc[21].setVal(MFDButtons[21]);
            vc[22].setVal(MFDButtons[22]);
            vc[23].setVal(MFDButtons[23]);
            vc[24].setVal(MFDButtons[24]);
            vc[25].setVal(MFDButtons[25]);
            vc[26].setVal(MFDButtons[26]);
            vc[27].setVal(MFDButtons[27]);
            vc[28].setVal(MFDButtons[28]);
            vc[29].setVal(MFDButtons[29]);
            vc[30].setVal(MFDButtons[30]);
            vc[31].setVal(MFDButtons[31]);
            vc[32].setVal(MFDButtons[32]);
            vc[33].setVal(MFDButtons[33]);
            vc[34].setVal(MFDButtons[34]);
            vc[35].setVal(MFDButtons[35]);
            vc[36].setVal(MFDButtons[36]);
            vc[37].setVal(MFDButtons[37]);
            vc[38].setVal(MFDButtons[38]);
            vc[39].setVal(MFDButtons[39]);
            vc[40].setVal(MFDButtons[40]);
            vc[41].setVal(MFDButtons[41]);
            vc[42].setVal(MFDButtons[42]);
            vc[43].setVal(MFDButtons[43]);
            vc[44].setVal(MFDButtons[44]);
            vc[45].setVal(MFDButtons[45]);
            vc[46].setVal(MFDButtons[46]);
            vc[47].setVal(MFDButtons[47]);
            vc[48].setVal(MFDButtons[48]);
            vc[49].setVal(MFDButtons[49]);
            vc[50].setVal(MFDButtons[50]);
            vc[51].setVal(MFDButtons[51]);
            vc[52].setVal(MFDButtons[52]);
            vc[53].setVal(MFDButtons[53]);
            vc[54].setVal(MFDButtons[54]);
            vc[55].setVal(MFDButtons[55]);
            // Slots 56 to 58 exist only in the FS2020 table. They carry the COM volume push, the
            // COM volume knob and the ALT push.
            vc[56].setVal(MFDButtons[56]);
            vc[57].setVal(MFDButtons[57]);
            // Slot 58 is the final index, matching ALT_PUSH as the last entry assigned in
            // doFS2020Assignations.
            vc[58].setVal(MFDButtons[58]);
        }

    }

}
