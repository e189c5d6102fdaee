/*
 * Builds one command table per simulator for a second PFD panel, then copies the panel's button
 * readings into the matching table. doFS2020Assignations and doXplaneAssignations fill a
 * caller-owned ValCommand array slot by slot with new objects. fillFS2020Vars and fillXplaneVars
 * later call setVal on those same objects, so a table must be built before it is filled. A
 * hardware control is linked to a simulator command only by position: PFDButtons[i] always goes to
 * vc[i], so the button array, both tables and both fill methods must agree on one slot order. The
 * FS2020 table has 59 slots (0 to 58) and the X-Plane table 57 (0 to 56), and nothing here checks
 * lengths or nulls.
 */
namespace CylaBex.VFConnect.Models
{
    /// <summary>
    /// Holds no state of its own; every method works only on the arrays passed in, so the caller
    /// owns the tables and decides when they are rebuilt or refreshed.
    /// </summary>
    public static class PFD2Assignations
    {
        /// <summary>
        /// Fills vc[0] through vc[58] with new ValCommand objects for FS2020, replacing whatever
        /// those slots held. vc must be non-null and at least 59 long; a shorter array throws
        /// IndexOutOfRangeException partway through, with the earlier slots already overwritten.
        /// Knobs pass a decrement event and then an increment event, while buttons pass the same
        /// event twice.
        /// </summary>
        public static void doFS2020Assignations(ValCommand[] vc)
        {
            // Single counter that serves as both the slot index and the id given to each
            // ValCommand; it ends at 59 after the last assignment.
            var iter = 0;

            // C# evaluates the array index before the right-hand side, so vc[iter] uses the
            // current value, and iter++ passes that same value before advancing. With iter at 0
            // this stores ValCommand(0, ...) in vc[0] and leaves iter at 1, so each id always
            // equals its slot. The global:: prefix is needed because inside
            // CylaBex.VFConnect a bare VFConnect would resolve to this nested namespace
            // rather than the root one that holds GameFS2020.
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_COM_OUTER_DEC, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_COM_OUTER_INC);
            // Slots 0 to 12 are knobs, each giving its DEC event before its INC event; the X-Plane
            // table keeps the same knob order for slots 0 to 11, with the down command before the
            // up one.
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_COM_INNER_DEC, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_COM_INNER_INC);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_BARO_DEC, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_BARO_INC);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_CRS_DEC, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_CRS_INC);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_RANGE_DEC, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_RANGE_INC);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_FMS_OUTER_DEC, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_FMS_OUTER_INC);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_FMS_INNER_DEC, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_FMS_INNER_INC);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_ALT_OUTER_DEC, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_ALT_OUTER_INC);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_ALT_INNER_DEC, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_ALT_INNER_INC);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_HDG_DEC, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_HDG_INC);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_NAV_OUTER_DEC, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_NAV_OUTER_INC);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_NAV_INNER_DEC, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_NAV_INNER_INC);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_VOL_NAV_DEC, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_VOL_NAV_INC);
            // From slot 13 on, buttons pass one event as both arguments, so whichever of the two
            // the entry uses, it is the same event.
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_COM_PUSH, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_COM_PUSH);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_CRS_PUSH, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_CRS_PUSH);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_FMS_PUSH, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_FMS_PUSH);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_HDG_PUSH, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_HDG_PUSH);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_NAV_PUSH, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_NAV_PUSH);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_VOL_NAV_PUSH, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_VOL_NAV_PUSH);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_COM_SWAP, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_COM_SWAP);
            // Slots 20 to 25 hold menu, DTO, PROC, FPL, ENT and CLR, in the same order as slots 20
            // to 25 of the X-Plane table.
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_MENU, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_MENU);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_DTO, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_DTO);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_PROC, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_PROC);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_FPL, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_FPL);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_ENT, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_ENT);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_CLR, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_CLR);
            // Softkeys run from 12 down to 1, so slot 26 is softkey 12 and slot 37 is softkey 1;
            // the X-Plane table lists them in the same descending order at the same slots.
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_SOFTKEY_12, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_SOFTKEY_12);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_SOFTKEY_11, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_SOFTKEY_11);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_SOFTKEY_10, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_SOFTKEY_10);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_SOFTKEY_9, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_SOFTKEY_9);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_SOFTKEY_8, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_SOFTKEY_8);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_SOFTKEY_7, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_SOFTKEY_7);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_SOFTKEY_6, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_SOFTKEY_6);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_SOFTKEY_5, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_SOFTKEY_5);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_SOFTKEY_4, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_SOFTKEY_4);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_SOFTKEY_3, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_SOFTKEY_3);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_SOFTKEY_2, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_SOFTKEY_2);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_SOFTKEY_1, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_SOFTKEY_1);
            // Slots 38 to 49 are the AP keys, in the same order as the X-Plane entries at slots 38
            // to 49.
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_AP_NOSE_DN, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_AP_NOSE_DN);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_AP_FLC, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_AP_FLC);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_AP_NOSE_UP, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_AP_NOSE_UP);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_AP_VS, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_AP_VS);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_AP_BC, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_AP_BC);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_AP_APR, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_AP_APR);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_AP_VNV, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_AP_VNV);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_AP_NAV, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_AP_NAV);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_AP_ALT, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_AP_ALT);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_AP_HDG, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_AP_HDG);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_AP_FD, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_AP_FD);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_AP_MASTER, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_AP_MASTER);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_NAV_SWAP, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_NAV_SWAP);
            // Slots 51 to 55 hold the four pan directions and then pan push, matching slots 51 to
            // 55 of the X-Plane table.
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_PAN_RIGHT, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_PAN_RIGHT);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_PAN_DOWN, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_PAN_DOWN);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_PAN_LEFT, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_PAN_LEFT);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_PAN_UP, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_PAN_UP);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_PAN_PUSH, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_PAN_PUSH);
            // The COM volume knob is split across two slots, with its push at slot 56 and its
            // DEC/INC pair at slot 57, after all the buttons; PFDButtons index 57 therefore feeds
            // the knob pair.
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_VOL_COM_PUSH, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_VOL_COM_PUSH);
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_VOL_COM_DEC, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_VOL_COM_INC);
            // Last slot, 58; iter is 59 after this line, which is the minimum length the caller's
            // array must have.
            vc[iter] = new ValCommand(iter++, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_ALT_PUSH, global::VFConnect.Games.GameFS2020.events.G1000_PFD2_ALT_PUSH);
        }

        /// <summary>
        /// Fills vc[0] through vc[56] with new ValCommand objects for X-Plane, using the
        /// seven-argument constructor that takes command path strings instead of an id. vc must be
        /// non-null and at least 57 long, or IndexOutOfRangeException is thrown after the earlier
        /// slots have already been replaced.
        /// </summary>
        public static void doXplaneAssignations(ValCommand[] vc)
        {
            // Used only as the slot index; unlike the FS2020 table, no id is passed to ValCommand,
            // so position in the array is the only link to a panel control.
            var iter = 0;

            // iter++ inside the index writes the current slot and then advances, so this line
            // writes vc[0] and the next line writes vc[1]. Knob entries give the down command
            // first and the up command second, then false, 0 and empty strings for the remaining
            // arguments.
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_com_outer_down", "sim/GPS/g1000n2_com_outer_up", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_com_inner_down", "sim/GPS/g1000n2_com_inner_up", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_baro_down", "sim/GPS/g1000n2_baro_up", false, "", 0, "", "");
            // Slot 3 is one of only two entries whose third argument is true; it is also the only
            // entry that fills every remaining argument, with three dataref paths and a 1 where
            // every other entry passes 0.
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_crs_down", "sim/GPS/g1000n2_crs_up", true, "sim/cockpit/radios/nav1_obs_degm", 1, "sim/cockpit/radios/nav2_obs_degm", "sim/cockpit/radios/obs_mag");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_range_down", "sim/GPS/g1000n2_range_up", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_fms_outer_down", "sim/GPS/g1000n2_fms_outer_up", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_fms_inner_down", "sim/GPS/g1000n2_fms_inner_up", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_alt_outer_down", "sim/GPS/g1000n2_alt_outer_up", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_alt_inner_down", "sim/GPS/g1000n2_alt_inner_up", false, "", 0, "", "");
            // Slot 9 is the other entry with true; it names a single dataref path but leaves the
            // int at 0 and the last two strings empty.
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_hdg_down", "sim/GPS/g1000n2_hdg_up", true, "sim/cockpit/autopilot/heading_mag", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_nav_outer_down", "sim/GPS/g1000n2_nav_outer_up", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_nav_inner_down", "sim/GPS/g1000n2_nav_inner_up", false, "", 0, "", "");
            // From slot 12 on, each entry names one command and leaves the second name empty, the
            // form used for buttons. Slot 12 is therefore a single command here, while FS2020 slot
            // 12 is a DEC/INC pair.
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_cvol", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_com12", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_crs_sync", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_cursor", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_hdg_sync", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_nav12", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_nvol", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_com_ff", "", false, "", 0, "", "");
            // Slots 20 to 25 line up name for name with FS2020 slots 20 to 25: menu, direct, proc,
            // fpl, ent, clr.
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_menu", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_direct", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_proc", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_fpl", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_ent", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_clr", "", false, "", 0, "", "");
            // Softkeys descend from 12 to 1 across slots 26 to 37, the same order as the FS2020
            // table.
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_softkey12", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_softkey11", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_softkey10", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_softkey9", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_softkey8", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_softkey7", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_softkey6", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_softkey5", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_softkey4", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_softkey3", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_softkey2", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_softkey1", "", false, "", 0, "", "");
            // Slots 38 to 49 are the AP keys, in the same order as FS2020 slots 38 to 49.
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_nose_down", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_flc", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_nose_up", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_vs", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_bc", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_apr", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_vnv", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_nav", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_alt", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_hdg", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_fd", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_ap", "", false, "", 0, "", "");
            // Slot 50; the FS2020 table holds its NAV_SWAP event at this slot.
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_nav_ff", "", false, "", 0, "", "");
            // Slots 51 to 55 are pan right, down, left, up and push, matching FS2020 slots 51 to
            // 55.
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_pan_right", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_pan_down", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_pan_left", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_pan_up", "", false, "", 0, "", "");
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_pan_push", "", false, "", 0, "", "");
            // Slot 56, the last one; iter ends at 57, so this table has 57 entries compared with
            // 59 in the FS2020 table.
            vc[iter++] = new ValCommand("sim/GPS/g1000n2_pan_push", "", false, "", 0, "", "");
        }

        /// <summary>
        /// Copies PFDButtons[i] into vc[i] for i from 0 to 55 by calling setVal on each existing
        /// entry. Every slot used must already hold an object, so doXplaneAssignations must run on
        /// this array first; a null slot throws NullReferenceException. PFDButtons needs at least
        /// 56 entries and vc at least 56 slots. Slots after 55 are not touched by this method.
        /// </summary>
        public static void fillXplaneVars(ValCommand[] vc, int[] PFDButtons)
        {
            // Advances in step with the literal PFDButtons index, since both start at 0. Call k
            // therefore writes vc[k] from PFDButtons[k]; for example, the seventh call writes
            // vc[6] from PFDButtons[6].
            var iter = 0;

            // Slot 0 is the COM outer knob entry built first by doXplaneAssignations.
            vc[iter++].setVal(PFDButtons[0]);
            vc[iter++].setVal(PFDButtons[1]);
            vc[iter++].setVal(PFDButtons[2]);
            vc[iter++].setVal(PFDButtons[3]);
            vc[iter++].setVal(PFDButtons[4]);
            vc[iter++].setVal(PFDButtons[5]);
            vc[iter++].setVal(PFDButtons[6]);
            vc[iter++].setVal(PFDButtons[7]);
            vc[iter++].setVal(PFDButtons[8]);
            vc[iter++].setVal(PFDButtons[9]);
            vc[iter++].setVal(PFDButtons[10]);
            vc[iter++].setVal(PFDButtons[11]);
            // Index 12 reaches the first single-command X-Plane entry, and every later value goes
            // to an entry of that form.
            vc[iter++].setVal(PFDButtons[12]);
            vc[iter++].setVal(PFDButtons[13]);
            vc[iter++].setVal(PFDButtons[14]);
            vc[iter++].setVal(PFDButtons[15]);
            vc[iter++].setVal(PFDButtons[16]);
            vc[iter++].setVal(PFDButtons[17]);
            vc[iter++].setVal(PFDButtons[18]);
            vc[iter++].setVal(PFDButtons[19]);
            vc[iter++].setVal(PFDButtons[20]);
            vc[iter++].setVal(PFDButtons[21]);
            vc[iter++].setVal(PFDButtons[22]);
            vc[iter++].setVal(PFDButtons[23]);
            vc[iter++].setVal(PFDButtons[24]);
            vc[iter++].setVal(PFDButtons[25]);
            vc[iter++].setVal(PFDButtons[26]);
            vc[iter++].setVal(PFDButtons[27]);
            vc[iter++].setVal(PFDButtons[28]);
            vc[iter++].setVal(PFDButtons[29]);
            vc[iter++].setVal(PFDButtons[30]);
            vc[iter++].setVal(PFDButtons[31]);
            vc[iter++].setVal(PFDButtons[32]);
            vc[iter++].setVal(PFDButtons[33]);
            vc[iter++].setVal(PFDButtons[34]);
            vc[iter++].setVal(PFDButtons[35]);
            vc[iter++].setVal(PFDButtons[36]);
            vc[iter++].setVal(PFDButtons[37]);
            vc[iter++].setVal(PFDButtons[38]);
            vc[iter++].setVal(PFDButtons[39]);
            vc[iter++].setVal(PFDButtons[40]);
            vc[iter++].setVal(PFDButtons[41]);
            vc[iter++].setVal(PFDButtons[42]);
            vc[iter++].setVal(PFDButtons[43]);
            vc[iter++].setVal(PFDButtons[44]);
            vc[iter++].setVal(PFDButtons[45]);
            vc[iter++].setVal(PFDButtons[46]);
            vc[iter++].setVal(PFDButtons[47]);
            vc[iter++].setVal(PFDButtons[48]);
            vc[iter++].setVal(PFDButtons[49]);
            vc[iter++].setVal(PFDButtons[50]);
            vc[iter++].setVal(PFDButtons[51]);
            vc[iter++].setVal(PFDButtons[52]);
            vc[iter++].setVal(PFDButtons[53]);
            vc[iter++].setVal(PFDButtons[54]);
            // Last call, index 55, which is the pan push slot; iter is 56 afterwards.
            vc[iter++].setVal(PFDButtons[55]);
        }

        /// <summary>
        /// Copies PFDButtons[i] into vc[i] for i from 0 to 58 using fixed indices, which covers
        /// every slot doFS2020Assignations creates. Both arrays need at least 59 entries, and every
        /// vc slot must already hold an object, so the FS2020 table must be built first. Otherwise
        /// IndexOutOfRangeException or NullReferenceException stops the copy partway, with the
        /// earlier slots already updated.
        /// </summary>
        public static void fillFS2020Vars(ValCommand[] vc, int[] PFDButtons)
        {
            // Each trailing comment names the first event its slot was built with; for knobs that
            // is the DEC event, although the same slot also holds the INC event.
            vc[0].setVal(PFDButtons[0]); // G1000_PFD2_COM_OUTER_DEC
            vc[1].setVal(PFDButtons[1]); // G1000_PFD2_COM_INNER_DEC
            vc[2].setVal(PFDButtons[2]); // G1000_PFD2_BARO_DEC
            vc[3].setVal(PFDButtons[3]); // G1000_PFD2_CRS_DEC
            vc[4].setVal(PFDButtons[4]); // G1000_PFD2_RANGE_DEC
            vc[5].setVal(PFDButtons[5]); // G1000_PFD2_FMS_OUTER_DEC
            vc[6].setVal(PFDButtons[6]); // G1000_PFD2_FMS_INNER_DEC
            vc[7].setVal(PFDButtons[7]); // G1000_PFD2_ALT_OUTER_DEC
            vc[8].setVal(PFDButtons[8]); // G1000_PFD2_ALT_INNER_DEC
            vc[9].setVal(PFDButtons[9]); // G1000_PFD2_HDG_DEC
            vc[10].setVal(PFDButtons[10]); // G1000_PFD2_NAV_OUTER_DEC
            vc[11].setVal(PFDButtons[11]); // G1000_PFD2_NAV_INNER_DEC
            vc[12].setVal(PFDButtons[12]); // G1000_PFD2_VOL_NAV_DEC
            vc[13].setVal(PFDButtons[13]); // G1000_PFD2_COM_PUSH
            vc[14].setVal(PFDButtons[14]); // G1000_PFD2_CRS_PUSH
            vc[15].setVal(PFDButtons[15]); // G1000_PFD2_FMS_PUSH
            vc[16].setVal(PFDButtons[16]); // G1000_PFD2_HDG_PUSH
            vc[17].setVal(PFDButtons[17]); // G1000_PFD2_NAV_PUSH
            vc[18].setVal(PFDButtons[18]); // G1000_PFD2_VOL_NAV_PUSH
            vc[19].setVal(PFDButtons[19]); // G1000_PFD2_COM_SWAP
            vc[20].setVal(PFDButtons[20]); // G1000_PFD2_MENU
            vc[21].setVal(PFDButtons[21]); // G1000_PFD2_DTO
            vc[22].setVal(PFDButtons[22]); // G1000_PFD2_PROC
            vc[23].setVal(PFDButtons[23]); // G1000_PFD2_FPL
            vc[24].setVal(PFDButtons[24]); // G1000_PFD2_ENT
            vc[25].setVal(PFDButtons[25]); // G1000_PFD2_CLR
            vc[26].setVal(PFDButtons[26]); // G1000_PFD2_SOFTKEY_12
            vc[27].setVal(PFDButtons[27]); // G1000_PFD2_SOFTKEY_11
            vc[28].setVal(PFDButtons[28]); // G1000_PFD2_SOFTKEY_10
            vc[29].setVal(PFDButtons[29]); // G1000_PFD2_SOFTKEY_9
            vc[30].setVal(PFDButtons[30]); // G1000_PFD2_SOFTKEY_8
            vc[31].setVal(PFDButtons[31]); // G1000_PFD2_SOFTKEY_7
            vc[32].setVal(PFDButtons[32]); // G1000_PFD2_SOFTKEY_6
            vc[33].setVal(PFDButtons[33]); // G1000_PFD2_SOFTKEY_5
            vc[34].setVal(PFDButtons[34]); // G1000_PFD2_SOFTKEY_4
            vc[35].setVal(PFDButtons[35]); // G1000_PFD2_SOFTKEY_3
            vc[36].setVal(PFDButtons[36]); // G1000_PFD2_SOFTKEY_2
            vc[37].setVal(PFDButtons[37]); // G1000_PFD2_SOFTKEY_1
            vc[38].setVal(PFDButtons[38]); // G1000_PFD2_AP_NOSE_DN
            vc[39].setVal(PFDButtons[39]); // G1000_PFD2_AP_FLC
            vc[40].setVal(PFDButtons[40]); // G1000_PFD2_AP_NOSE_UP
            vc[41].setVal(PFDButtons[41]); // G1000_PFD2_AP_VS
            vc[42].setVal(PFDButtons[42]); // G1000_PFD2_AP_BC
            vc[43].setVal(PFDButtons[43]); // G1000_PFD2_AP_APR
            vc[44].setVal(PFDButtons[44]); // G1000_PFD2_AP_VNV
            vc[45].setVal(PFDButtons[45]); // G1000_PFD2_AP_NAV
            vc[46].setVal(PFDButtons[46]); // G1000_PFD2_AP_ALT
            vc[47].setVal(PFDButtons[47]); // G1000_PFD2_AP_HDG
            vc[48].setVal(PFDButtons[48]); // G1000_PFD2_AP_FD
            vc[49].setVal(PFDButtons[49]); // G1000_PFD2_AP_MASTER
            vc[50].setVal(PFDButtons[50]); // G1000_PFD2_NAV_SWAP
            vc[51].setVal(PFDButtons[51]); // G1000_PFD2_PAN_RIGHT
            vc[52].setVal(PFDButtons[52]); // G1000_PFD2_PAN_DOWN
            vc[53].setVal(PFDButtons[53]); // G1000_PFD2_PAN_LEFT
            vc[54].setVal(PFDButtons[54]); // G1000_PFD2_PAN_UP
            vc[55].setVal(PFDButtons[55]); // G1000_PFD2_PAN_PUSH
            // Slots 56 to 58 have no counterpart in fillXplaneVars, which stops at index 55.
            vc[56].setVal(PFDButtons[56]); // G1000_PFD2_VOL_COM_PUSH
            vc[57].setVal(PFDButtons[57]); // G1000_PFD2_VOL_COM_DEC
            // Last slot, 58, the end of the table built by doFS2020Assignations.
            vc[58].setVal(PFDButtons[58]); // G1000_PFD2_ALT_PUSH
        }
    }
}
