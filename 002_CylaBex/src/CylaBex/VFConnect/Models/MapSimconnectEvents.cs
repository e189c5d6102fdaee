/*
 * Binds the button and knob actions of two mirrored avionics display units and an audio panel to
 * simulator events over SimConnect. doMapSimconnectEventsCustom works on a Flight Simulator 2020
 * connection. It pairs each client event ID with a dotted custom event name, adds every one to a
 * single notification group, then raises that group to the highest priority. The two audio-panel
 * methods only map client IDs to stock simulator event names, one for a 2020 connection and one
 * for a Prepar3D connection. No state is kept here: every effect lands in the connection object
 * passed in, and the nested enums are separate numeric event tables.
 */
using System;
using LockheedMartin.Prepar3D.SimConnect;
using VFConnect.Games;

namespace CylaBex.VFConnect.Models
{
	/// <summary>
	/// Static and fieldless, so nothing records whether a connection has already been mapped.
	/// SimConnect mappings belong to one connection, so a freshly opened connection needs these
	/// methods called again. The methods never check for an earlier call on the same connection, so
	/// avoiding a repeat is left to the caller.
	/// </summary>
	public static class MapSimconnectEvents
	{
		/// <summary>
		/// Makes 304 calls in a fixed rhythm. For each of 152 events (76 named PFD, then 76 named
		/// MFD) it maps the ID to a name and then adds it to GROUP_1; only after the last pair does
		/// it set the group priority, once. A null simconnect2020 throws NullReferenceException at
		/// the first call. If any call throws partway through, the pairs before it stay registered
		/// on the connection. The later pairs and the priority step never run, so the group keeps
		/// whatever priority it had.
		/// </summary>
		public static void doMapSimconnectEventsCustom(
            Microsoft.FlightSimulator.SimConnect.SimConnect simconnect2020)
        {
			// The name string carries a period, which SimConnect treats as a custom event rather
			// than one of its stock events, so these names need not exist in the simulator's
			// built-in list. In every pair, mapping comes before the group add, so the ID already
			// stands for a named event when it joins the group. The string, not the enum member
			// name, is what identifies the event to the simulator, so it must match the custom
			// event name character for character.
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_VOL_NAV_DEC, "MELVOTIX.G1000_PFD_VOL_NAV_DEC");
			// Every event in this method goes into the same GROUP_1, so the single priority call
			// at the end covers all 152. The true argument marks the event maskable: a group at a
			// high enough priority can mask it so that it does not travel on to lower-priority
			// receivers.
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_VOL_NAV_DEC, true);
			// Each knob is registered as separate DEC and INC IDs rather than one ID with a
			// direction, usually with a third PUSH ID beside them. A knob added later needs every
			// one of its IDs mapped and grouped, or only some of its directions will be
			// registered.
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_VOL_NAV_INC, "MELVOTIX.G1000_PFD_VOL_NAV_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_VOL_NAV_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_VOL_NAV_PUSH, "MELVOTIX.G1000_PFD_VOL_NAV_PUSH");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_VOL_NAV_PUSH, true);
			// NAV_SWAP sits between the volume knob and the dual NAV knob. This mirrors FSevents,
			// where NAV_SWAP is 3, the OUTER/INNER DEC/INC entries run 4 to 7 and NAV_PUSH is 8.
			// Keeping the calls in the enum's order lets the two lists be checked against each
			// other line by line.
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_NAV_SWAP, "MELVOTIX.G1000_PFD_NAV_SWAP");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_NAV_SWAP, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_NAV_OUTER_DEC, "MELVOTIX.G1000_PFD_NAV_OUTER_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_NAV_OUTER_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_NAV_OUTER_INC, "MELVOTIX.G1000_PFD_NAV_OUTER_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_NAV_OUTER_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_NAV_INNER_DEC, "MELVOTIX.G1000_PFD_NAV_INNER_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_NAV_INNER_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_NAV_INNER_INC, "MELVOTIX.G1000_PFD_NAV_INNER_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_NAV_INNER_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_NAV_PUSH, "MELVOTIX.G1000_PFD_NAV_PUSH");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_NAV_PUSH, true);
			// Unlike NAV, ALT, FMS and COM, HDG has no OUTER/INNER split, so it takes three IDs
			// instead of five; in FSevents these are 9, 10 and 11.
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_HDG_DEC, "MELVOTIX.G1000_PFD_HDG_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_HDG_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_HDG_INC, "MELVOTIX.G1000_PFD_HDG_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_HDG_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_HDG_PUSH, "MELVOTIX.G1000_PFD_HDG_PUSH");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_HDG_PUSH, true);
			// Twelve AP button IDs follow, from AP_MASTER to AP_NOSE_DN, each a single event with
			// no INC/DEC partner. In FSevents they fill 12 through 23 without gaps, so each value
			// is 12 plus the zero-based position in this run; for example, AP_VS at position 8
			// gives 20.
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_AP_MASTER, "MELVOTIX.G1000_PFD_AP_MASTER");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_AP_MASTER, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_AP_FD, "MELVOTIX.G1000_PFD_AP_FD");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_AP_FD, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_AP_HDG, "MELVOTIX.G1000_PFD_AP_HDG");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_AP_HDG, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_AP_ALT, "MELVOTIX.G1000_PFD_AP_ALT");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_AP_ALT, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_AP_NAV, "MELVOTIX.G1000_PFD_AP_NAV");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_AP_NAV, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_AP_VNV, "MELVOTIX.G1000_PFD_AP_VNV");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_AP_VNV, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_AP_APR, "MELVOTIX.G1000_PFD_AP_APR");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_AP_APR, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_AP_BC, "MELVOTIX.G1000_PFD_AP_BC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_AP_BC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_AP_VS, "MELVOTIX.G1000_PFD_AP_VS");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_AP_VS, true);
			// NOSE_UP and NOSE_DN sit apart with FLC between them, matching FSevents, where FLC is
			// 22, between 21 and 23. Each ID value is fixed by its enum, so moving these lines
			// does not change any mapping.
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_AP_NOSE_UP, "MELVOTIX.G1000_PFD_AP_NOSE_UP");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_AP_NOSE_UP, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_AP_FLC, "MELVOTIX.G1000_PFD_AP_FLC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_AP_FLC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_AP_NOSE_DN, "MELVOTIX.G1000_PFD_AP_NOSE_DN");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_AP_NOSE_DN, true);
			// ALT takes five IDs: OUTER and INNER, each as a DEC/INC pair, plus one PUSH. NAV and
			// FMS use the same shape, and COM extends it with its swap IDs. In FSevents the ALT
			// entries run 24 to 28.
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_ALT_OUTER_DEC, "MELVOTIX.G1000_PFD_ALT_OUTER_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_ALT_OUTER_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_ALT_OUTER_INC, "MELVOTIX.G1000_PFD_ALT_OUTER_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_ALT_OUTER_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_ALT_INNER_DEC, "MELVOTIX.G1000_PFD_ALT_INNER_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_ALT_INNER_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_ALT_INNER_INC, "MELVOTIX.G1000_PFD_ALT_INNER_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_ALT_INNER_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_ALT_PUSH, "MELVOTIX.G1000_PFD_ALT_PUSH");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_ALT_PUSH, true);
			// Twelve softkeys, each with its own ID and name. In FSevents, PFD softkey n is 28 +
			// n, so SOFTKEY_1 is 29 and SOFTKEY_12 is 40. MFD softkey n is 104 + n, so MFD
			// SOFTKEY_7 is 111.
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_SOFTKEY_1, "MELVOTIX.G1000_PFD_SOFTKEY_1");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_SOFTKEY_1, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_SOFTKEY_2, "MELVOTIX.G1000_PFD_SOFTKEY_2");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_SOFTKEY_2, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_SOFTKEY_3, "MELVOTIX.G1000_PFD_SOFTKEY_3");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_SOFTKEY_3, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_SOFTKEY_4, "MELVOTIX.G1000_PFD_SOFTKEY_4");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_SOFTKEY_4, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_SOFTKEY_5, "MELVOTIX.G1000_PFD_SOFTKEY_5");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_SOFTKEY_5, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_SOFTKEY_6, "MELVOTIX.G1000_PFD_SOFTKEY_6");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_SOFTKEY_6, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_SOFTKEY_7, "MELVOTIX.G1000_PFD_SOFTKEY_7");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_SOFTKEY_7, true);
            simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_SOFTKEY_8, "MELVOTIX.G1000_PFD_SOFTKEY_8");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_SOFTKEY_8, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_SOFTKEY_9, "MELVOTIX.G1000_PFD_SOFTKEY_9");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_SOFTKEY_9, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_SOFTKEY_10, "MELVOTIX.G1000_PFD_SOFTKEY_10");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_SOFTKEY_10, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_SOFTKEY_11, "MELVOTIX.G1000_PFD_SOFTKEY_11");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_SOFTKEY_11, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_SOFTKEY_12, "MELVOTIX.G1000_PFD_SOFTKEY_12");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_SOFTKEY_12, true);
			// The FMS knob follows the softkey run. Its five IDs are 41 to 45 in FSevents,
			// directly after PFD SOFTKEY_12 at 40, and the same five names reappear for the MFD at
			// 117 to 121.
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_FMS_OUTER_DEC, "MELVOTIX.G1000_PFD_FMS_OUTER_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_FMS_OUTER_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_FMS_OUTER_INC, "MELVOTIX.G1000_PFD_FMS_OUTER_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_FMS_OUTER_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_FMS_INNER_DEC, "MELVOTIX.G1000_PFD_FMS_INNER_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_FMS_INNER_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_FMS_INNER_INC, "MELVOTIX.G1000_PFD_FMS_INNER_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_FMS_INNER_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_FMS_PUSH, "MELVOTIX.G1000_PFD_FMS_PUSH");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_FMS_PUSH, true);
			// ENT, CLR and CLR_LONG are three distinct IDs (46, 47 and 48 in FSevents). A long
			// press of CLR is not a flag on the CLR event but a separate event with its own name,
			// so whatever raises these must pick one of the two IDs per press.
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_ENT, "MELVOTIX.G1000_PFD_ENT");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_ENT, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_CLR, "MELVOTIX.G1000_PFD_CLR");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_CLR, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_CLR_LONG, "MELVOTIX.G1000_PFD_CLR_LONG");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_CLR_LONG, true);
			// PROC, FPL, MENU and DTO are single IDs with no DEC/INC partner, values 49 to 52 in
			// FSevents, so each needs only its one map-and-add pair.
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_PROC, "MELVOTIX.G1000_PFD_PROC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_PROC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_FPL, "MELVOTIX.G1000_PFD_FPL");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_FPL, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_MENU, "MELVOTIX.G1000_PFD_MENU");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_MENU, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_DTO, "MELVOTIX.G1000_PFD_DTO");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_DTO, true);
			// Six PAN IDs: four directions, CENTER and PUSH, 53 to 58 in FSevents. Here CENTER is
			// registered before PUSH, while the MFD block registers PUSH before CENTER. Both
			// orders give the same result because each call names its ID explicitly.
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_PAN_LEFT, "MELVOTIX.G1000_PFD_PAN_LEFT");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_PAN_LEFT, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_PAN_UP, "MELVOTIX.G1000_PFD_PAN_UP");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_PAN_UP, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_PAN_RIGHT, "MELVOTIX.G1000_PFD_PAN_RIGHT");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_PAN_RIGHT, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_PAN_DOWN, "MELVOTIX.G1000_PFD_PAN_DOWN");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_PAN_DOWN, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_PAN_CENTER, "MELVOTIX.G1000_PFD_PAN_CENTER");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_PAN_CENTER, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_PAN_PUSH, "MELVOTIX.G1000_PFD_PAN_PUSH");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_PAN_PUSH, true);
			// RANGE, BARO and CRS each have one DEC/INC pair. RANGE is 59/60 and BARO is 61/62 in
			// FSevents, and only CRS among the three adds a PUSH, at 65.
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_RANGE_DEC, "MELVOTIX.G1000_PFD_RANGE_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_RANGE_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_RANGE_INC, "MELVOTIX.G1000_PFD_RANGE_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_RANGE_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_BARO_DEC, "MELVOTIX.G1000_PFD_BARO_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_BARO_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_BARO_INC, "MELVOTIX.G1000_PFD_BARO_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_BARO_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_CRS_DEC, "MELVOTIX.G1000_PFD_CRS_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_CRS_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_CRS_INC, "MELVOTIX.G1000_PFD_CRS_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_CRS_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_CRS_PUSH, "MELVOTIX.G1000_PFD_CRS_PUSH");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_CRS_PUSH, true);
			// The COM knob uses the five-ID shape and then adds SWAP and SWAP_LONG, 66 to 72 in
			// FSevents. As with CLR, the long press is its own named event.
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_COM_OUTER_DEC, "MELVOTIX.G1000_PFD_COM_OUTER_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_COM_OUTER_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_COM_OUTER_INC, "MELVOTIX.G1000_PFD_COM_OUTER_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_COM_OUTER_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_COM_INNER_DEC, "MELVOTIX.G1000_PFD_COM_INNER_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_COM_INNER_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_COM_INNER_INC, "MELVOTIX.G1000_PFD_COM_INNER_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_COM_INNER_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_COM_PUSH, "MELVOTIX.G1000_PFD_COM_PUSH");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_COM_PUSH, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_COM_SWAP, "MELVOTIX.G1000_PFD_COM_SWAP");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_COM_SWAP, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_COM_SWAP_LONG, "MELVOTIX.G1000_PFD_COM_SWAP_LONG");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_COM_SWAP_LONG, true);
			// VOL_COM ends the PFD block. Its PUSH is 75 in FSevents, so the PFD range is 0 to 75,
			// or 76 IDs, and 76 map-and-add pairs have been made up to this point.
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_VOL_COM_DEC, "MELVOTIX.G1000_PFD_VOL_COM_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_VOL_COM_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_VOL_COM_INC, "MELVOTIX.G1000_PFD_VOL_COM_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_VOL_COM_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_PFD_VOL_COM_PUSH, "MELVOTIX.G1000_PFD_VOL_COM_PUSH");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_PFD_VOL_COM_PUSH, true);
			// From here the PFD list is repeated name for name, with MFD in place of PFD, giving
			// another 76 pairs. In FSevents each MFD value is its PFD counterpart plus 76:
			// PFD_HDG_INC is 10, so MFD_HDG_INC is 86, and PFD_VOL_COM_PUSH is 75, so
			// MFD_VOL_COM_PUSH is 151. A control added to one display needs its twin in the other
			// block, and in the enum, to keep that offset.
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_VOL_NAV_DEC, "MELVOTIX.G1000_MFD_VOL_NAV_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_VOL_NAV_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_VOL_NAV_INC, "MELVOTIX.G1000_MFD_VOL_NAV_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_VOL_NAV_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_VOL_NAV_PUSH, "MELVOTIX.G1000_MFD_VOL_NAV_PUSH");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_VOL_NAV_PUSH, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_NAV_SWAP, "MELVOTIX.G1000_MFD_NAV_SWAP");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_NAV_SWAP, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_NAV_OUTER_DEC, "MELVOTIX.G1000_MFD_NAV_OUTER_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_NAV_OUTER_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_NAV_OUTER_INC, "MELVOTIX.G1000_MFD_NAV_OUTER_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_NAV_OUTER_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_NAV_INNER_DEC, "MELVOTIX.G1000_MFD_NAV_INNER_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_NAV_INNER_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_NAV_INNER_INC, "MELVOTIX.G1000_MFD_NAV_INNER_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_NAV_INNER_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_NAV_PUSH, "MELVOTIX.G1000_MFD_NAV_PUSH");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_NAV_PUSH, true);
			// MFD HDG is 85 to 87 in FSevents, the PFD 9 to 11 plus 76.
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_HDG_DEC, "MELVOTIX.G1000_MFD_HDG_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_HDG_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_HDG_INC, "MELVOTIX.G1000_MFD_HDG_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_HDG_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_HDG_PUSH, "MELVOTIX.G1000_MFD_HDG_PUSH");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_HDG_PUSH, true);
			// MFD AP buttons take 88 to 99 in FSevents, the PFD 12 to 23 shifted by 76, so
			// MFD_AP_VS is 20 + 76 = 96.
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_AP_MASTER, "MELVOTIX.G1000_MFD_AP_MASTER");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_AP_MASTER, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_AP_FD, "MELVOTIX.G1000_MFD_AP_FD");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_AP_FD, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_AP_HDG, "MELVOTIX.G1000_MFD_AP_HDG");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_AP_HDG, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_AP_ALT, "MELVOTIX.G1000_MFD_AP_ALT");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_AP_ALT, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_AP_NAV, "MELVOTIX.G1000_MFD_AP_NAV");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_AP_NAV, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_AP_VNV, "MELVOTIX.G1000_MFD_AP_VNV");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_AP_VNV, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_AP_APR, "MELVOTIX.G1000_MFD_AP_APR");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_AP_APR, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_AP_BC, "MELVOTIX.G1000_MFD_AP_BC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_AP_BC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_AP_VS, "MELVOTIX.G1000_MFD_AP_VS");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_AP_VS, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_AP_NOSE_UP, "MELVOTIX.G1000_MFD_AP_NOSE_UP");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_AP_NOSE_UP, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_AP_FLC, "MELVOTIX.G1000_MFD_AP_FLC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_AP_FLC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_AP_NOSE_DN, "MELVOTIX.G1000_MFD_AP_NOSE_DN");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_AP_NOSE_DN, true);
			// MFD ALT is 100 to 104 in FSevents, the PFD 24 to 28 plus 76. The PFD and MFD knobs
			// share a shape, but each string names its own display, so a turn on one display
			// travels under a different event name from the same turn on the other.
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_ALT_OUTER_DEC, "MELVOTIX.G1000_MFD_ALT_OUTER_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_ALT_OUTER_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_ALT_OUTER_INC, "MELVOTIX.G1000_MFD_ALT_OUTER_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_ALT_OUTER_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_ALT_INNER_DEC, "MELVOTIX.G1000_MFD_ALT_INNER_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_ALT_INNER_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_ALT_INNER_INC, "MELVOTIX.G1000_MFD_ALT_INNER_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_ALT_INNER_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_ALT_PUSH, "MELVOTIX.G1000_MFD_ALT_PUSH");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_ALT_PUSH, true);
			// MFD softkeys are 105 to 116 in FSevents; by the 104 + n rule, SOFTKEY_10 is 114.
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_SOFTKEY_1, "MELVOTIX.G1000_MFD_SOFTKEY_1");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_SOFTKEY_1, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_SOFTKEY_2, "MELVOTIX.G1000_MFD_SOFTKEY_2");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_SOFTKEY_2, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_SOFTKEY_3, "MELVOTIX.G1000_MFD_SOFTKEY_3");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_SOFTKEY_3, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_SOFTKEY_4, "MELVOTIX.G1000_MFD_SOFTKEY_4");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_SOFTKEY_4, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_SOFTKEY_5, "MELVOTIX.G1000_MFD_SOFTKEY_5");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_SOFTKEY_5, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_SOFTKEY_6, "MELVOTIX.G1000_MFD_SOFTKEY_6");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_SOFTKEY_6, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_SOFTKEY_7, "MELVOTIX.G1000_MFD_SOFTKEY_7");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_SOFTKEY_7, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_SOFTKEY_8, "MELVOTIX.G1000_MFD_SOFTKEY_8");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_SOFTKEY_8, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_SOFTKEY_9, "MELVOTIX.G1000_MFD_SOFTKEY_9");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_SOFTKEY_9, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_SOFTKEY_10, "MELVOTIX.G1000_MFD_SOFTKEY_10");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_SOFTKEY_10, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_SOFTKEY_11, "MELVOTIX.G1000_MFD_SOFTKEY_11");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_SOFTKEY_11, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_SOFTKEY_12, "MELVOTIX.G1000_MFD_SOFTKEY_12");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_SOFTKEY_12, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_FMS_OUTER_DEC, "MELVOTIX.G1000_MFD_FMS_OUTER_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_FMS_OUTER_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_FMS_OUTER_INC, "MELVOTIX.G1000_MFD_FMS_OUTER_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_FMS_OUTER_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_FMS_INNER_DEC, "MELVOTIX.G1000_MFD_FMS_INNER_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_FMS_INNER_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_FMS_INNER_INC, "MELVOTIX.G1000_MFD_FMS_INNER_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_FMS_INNER_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_FMS_PUSH, "MELVOTIX.G1000_MFD_FMS_PUSH");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_FMS_PUSH, true);
			// MFD ENT, CLR and CLR_LONG are 122, 123 and 124, which is 46, 47 and 48 plus 76.
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_ENT, "MELVOTIX.G1000_MFD_ENT");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_ENT, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_CLR, "MELVOTIX.G1000_MFD_CLR");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_CLR, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_CLR_LONG, "MELVOTIX.G1000_MFD_CLR_LONG");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_CLR_LONG, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_PROC, "MELVOTIX.G1000_MFD_PROC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_PROC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_FPL, "MELVOTIX.G1000_MFD_FPL");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_FPL, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_MENU, "MELVOTIX.G1000_MFD_MENU");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_MENU, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_DTO, "MELVOTIX.G1000_MFD_DTO");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_DTO, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_PAN_LEFT, "MELVOTIX.G1000_MFD_PAN_LEFT");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_PAN_LEFT, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_PAN_UP, "MELVOTIX.G1000_MFD_PAN_UP");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_PAN_UP, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_PAN_RIGHT, "MELVOTIX.G1000_MFD_PAN_RIGHT");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_PAN_RIGHT, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_PAN_DOWN, "MELVOTIX.G1000_MFD_PAN_DOWN");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_PAN_DOWN, true);
			// PUSH is mapped before CENTER in this block. FSevents still gives CENTER 133 and PUSH
			// 134, the PFD 57 and 58 plus 76, so the enum keeps the PFD order even where the calls
			// do not.
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_PAN_PUSH, "MELVOTIX.G1000_MFD_PAN_PUSH");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_PAN_PUSH, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_PAN_CENTER, "MELVOTIX.G1000_MFD_PAN_CENTER");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_PAN_CENTER, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_RANGE_DEC, "MELVOTIX.G1000_MFD_RANGE_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_RANGE_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_RANGE_INC, "MELVOTIX.G1000_MFD_RANGE_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_RANGE_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_BARO_DEC, "MELVOTIX.G1000_MFD_BARO_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_BARO_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_BARO_INC, "MELVOTIX.G1000_MFD_BARO_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_BARO_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_CRS_DEC, "MELVOTIX.G1000_MFD_CRS_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_CRS_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_CRS_INC, "MELVOTIX.G1000_MFD_CRS_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_CRS_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_CRS_PUSH, "MELVOTIX.G1000_MFD_CRS_PUSH");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_CRS_PUSH, true);
			// The MFD COM knob and swaps are 142 to 148 in FSevents, 66 to 72 plus 76.
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_COM_OUTER_DEC, "MELVOTIX.G1000_MFD_COM_OUTER_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_COM_OUTER_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_COM_OUTER_INC, "MELVOTIX.G1000_MFD_COM_OUTER_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_COM_OUTER_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_COM_INNER_DEC, "MELVOTIX.G1000_MFD_COM_INNER_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_COM_INNER_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_COM_INNER_INC, "MELVOTIX.G1000_MFD_COM_INNER_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_COM_INNER_INC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_COM_PUSH, "MELVOTIX.G1000_MFD_COM_PUSH");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_COM_PUSH, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_COM_SWAP, "MELVOTIX.G1000_MFD_COM_SWAP");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_COM_SWAP, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_COM_SWAP_LONG, "MELVOTIX.G1000_MFD_COM_SWAP_LONG");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_COM_SWAP_LONG, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_VOL_COM_DEC, "MELVOTIX.G1000_MFD_VOL_COM_DEC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_VOL_COM_DEC, true);
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_VOL_COM_INC, "MELVOTIX.G1000_MFD_VOL_COM_INC");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_VOL_COM_INC, true);
			// This is the last of the 152 pairs; MFD_VOL_COM_PUSH is 151 in FSevents, the top of
			// the MFD block. A new pair must also use GROUP_1 to fall under the priority set
			// below.
			simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_MFD_VOL_COM_PUSH, "MELVOTIX.G1000_MFD_VOL_COM_PUSH");
			simconnect2020.AddClientEventToNotificationGroup((Enum)GameFS2020.groupIds.GROUP_1, (Enum)GameFS2020.events.G1000_MFD_VOL_COM_PUSH, true);
			// Runs once, after all the adds, and applies to the group as a whole.
			// SIMCONNECT_GROUP_PRIORITY_HIGHEST places GROUP_1 ahead of every other notification
			// group. Together with the maskable flag on each add, this means this client sees the
			// 152 events before lower-priority receivers. If this line is never reached, for
			// example because an earlier call threw, the group keeps its earlier priority.
			simconnect2020.SetNotificationGroupPriority((Enum)GameFS2020.groupIds.GROUP_1, Microsoft.FlightSimulator.SimConnect.SimConnect.SIMCONNECT_GROUP_PRIORITY_HIGHEST);
		}

        /// <summary>
        /// Maps eight audio-panel IDs on a 2020 connection to stock simulator event names, which
        /// have no period, so these are built-in events rather than custom ones. Unlike the method
        /// above, it adds nothing to a notification group and sets no priority; the IDs are only
        /// given names on the connection. The client ID names and the simulator names differ here,
        /// so the string argument decides which simulator event each ID stands for. A null
        /// simconnect2020 throws NullReferenceException at the first call.
        /// </summary>
        public static void doMapSimconnectFS2020AudioPanelEvents(
            Microsoft.FlightSimulator.SimConnect.SimConnect simconnect2020)
        {
            // COM1_MIC is tied to COM1_TRANSMIT_SELECT and COM2_MIC to COM2_TRANSMIT_SELECT. In
            // FSevents these names are 152 and 154, and the plain COM1 and COM2 entries at 153 and
            // 155 are not mapped here.
            simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_AUDIO_COM1_MIC, "COM1_TRANSMIT_SELECT");
            simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_AUDIO_COM2_MIC, "COM2_TRANSMIT_SELECT");
            // The client ID here carries the G1000_ prefix but not AUDIO_, while the simulator
            // name is the stock COM_RECEIVE_ALL_TOGGLE, which the Prepar3D method maps as well.
            simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_COM_RECEIVE_ALL_TOGGLE, "COM_RECEIVE_ALL_TOGGLE");
            // MKR_MUTE goes to MARKER_SOUND_TOGGLE, a toggle, so each transmission of this one ID
            // flips the marker sound state instead of setting it to a fixed value.
            simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_AUDIO_MKR_MUTE, "MARKER_SOUND_TOGGLE");
            // The four ident toggles follow the FSevents order: DME 164, NAV1 165, ADF 166, NAV2
            // 167. NAV1 and NAV2 map to the VOR1 and VOR2 ident events, so the numbering in the
            // client names carries straight over to the simulator's.
            simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_AUDIO_DME, "RADIO_DME1_IDENT_TOGGLE");
            simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_AUDIO_NAV1, "RADIO_VOR1_IDENT_TOGGLE");
            simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_AUDIO_ADF, "RADIO_ADF_IDENT_TOGGLE");
            simconnect2020.MapClientEventToSimEvent((Enum)GameFS2020.events.G1000_AUDIO_NAV2, "RADIO_VOR2_IDENT_TOGGLE");
        }

        /// <summary>
        /// Does the same job for a Prepar3D connection, taking its IDs from GamePrepar3D.events. In
        /// every line here the member name matches the simulator string exactly, so the enum name
        /// and the string agree. It maps seven events, again without any notification group or
        /// priority, and throws NullReferenceException at the first call when simconnectP3D is
        /// null.
        /// </summary>
        public static void doMapSimconnectP3DAudioPanelEvents(
            LockheedMartin.Prepar3D.SimConnect.SimConnect simconnectP3D)
        {
            // The two transmit selects come first, as in the 2020 method, so both lists compare
            // line by line in the same order.
            simconnectP3D.MapClientEventToSimEvent((Enum)GamePrepar3D.events.COM1_TRANSMIT_SELECT, "COM1_TRANSMIT_SELECT");
            simconnectP3D.MapClientEventToSimEvent((Enum)GamePrepar3D.events.COM2_TRANSMIT_SELECT, "COM2_TRANSMIT_SELECT");
            simconnectP3D.MapClientEventToSimEvent((Enum)GamePrepar3D.events.COM_RECEIVE_ALL_TOGGLE, "COM_RECEIVE_ALL_TOGGLE");
            simconnectP3D.MapClientEventToSimEvent((Enum)GamePrepar3D.events.MARKER_SOUND_TOGGLE, "MARKER_SOUND_TOGGLE");
            // DME, VOR1 and VOR2 ident toggles share their names with FSeventsOlc values 35, 40
            // and 41.
            simconnectP3D.MapClientEventToSimEvent((Enum)GamePrepar3D.events.RADIO_DME1_IDENT_TOGGLE, "RADIO_DME1_IDENT_TOGGLE");
            simconnectP3D.MapClientEventToSimEvent((Enum)GamePrepar3D.events.RADIO_VOR1_IDENT_TOGGLE, "RADIO_VOR1_IDENT_TOGGLE");
            simconnectP3D.MapClientEventToSimEvent((Enum)GamePrepar3D.events.RADIO_VOR2_IDENT_TOGGLE, "RADIO_VOR2_IDENT_TOGGLE");
        }

        public static void doMapSimconnectEvents(
            Microsoft.FlightSimulator.SimConnect.SimConnect simconnect2020)
        {
        }

        /// <summary>
        /// A group enum with one member. VFGroup takes the implicit value 0, the first value C#
        /// assigns when none is written, so default(FSGroups) is VFGroup.
        /// </summary>
        public enum FSGroups
        {
            VFGroup
        }

        /// <summary>
        /// A 178-entry table in three blocks: PFD 0 to 75, MFD 76 to 151 and audio panel 152 to
        /// 177. The names in the first two blocks follow nearly the same order as the map-and-add
        /// pairs in doMapSimconnectEventsCustom, so each block reads as a checklist for those
        /// calls. Every value is written out, so inserting a name does not renumber the rest; the
        /// new name needs a number by hand. C# accepts duplicate enum values silently, so a clash
        /// would go unnoticed at compile time.
        /// </summary>
        public enum FSevents
        {
            /// <summary>
            /// Zero is a real control here, not a placeholder, so default(FSevents) equals
            /// G1000_PFD_VOL_NAV_DEC. Code that uses a zero value to mean no event would instead
            /// get this knob.
            /// </summary>
            G1000_PFD_VOL_NAV_DEC = 0,
            G1000_PFD_VOL_NAV_INC = 1,
            G1000_PFD_VOL_NAV_PUSH = 2,
            G1000_PFD_NAV_SWAP = 3,
            G1000_PFD_NAV_OUTER_DEC = 4,
            G1000_PFD_NAV_OUTER_INC = 5,
            G1000_PFD_NAV_INNER_DEC = 6,
            G1000_PFD_NAV_INNER_INC = 7,
            G1000_PFD_NAV_PUSH = 8,
            G1000_PFD_HDG_DEC = 9,
            G1000_PFD_HDG_INC = 10,
            G1000_PFD_HDG_PUSH = 11,
            G1000_PFD_AP_MASTER = 12,
            G1000_PFD_AP_FD = 13,
            G1000_PFD_AP_HDG = 14,
            G1000_PFD_AP_ALT = 15,
            G1000_PFD_AP_NAV = 16,
            G1000_PFD_AP_VNV = 17,
            G1000_PFD_AP_APR = 18,
            G1000_PFD_AP_BC = 19,
            G1000_PFD_AP_VS = 20,
            G1000_PFD_AP_NOSE_UP = 21,
            G1000_PFD_AP_FLC = 22,
            G1000_PFD_AP_NOSE_DN = 23,
            G1000_PFD_ALT_OUTER_DEC = 24,
            G1000_PFD_ALT_OUTER_INC = 25,
            G1000_PFD_ALT_INNER_DEC = 26,
            G1000_PFD_ALT_INNER_INC = 27,
            G1000_PFD_ALT_PUSH = 28,
            G1000_PFD_SOFTKEY_1 = 29,
            G1000_PFD_SOFTKEY_2 = 30,
            G1000_PFD_SOFTKEY_3 = 31,
            G1000_PFD_SOFTKEY_4 = 32,
            G1000_PFD_SOFTKEY_5 = 33,
            G1000_PFD_SOFTKEY_6 = 34,
            G1000_PFD_SOFTKEY_7 = 35,
            G1000_PFD_SOFTKEY_8 = 36,
            G1000_PFD_SOFTKEY_9 = 37,
            G1000_PFD_SOFTKEY_10 = 38,
            G1000_PFD_SOFTKEY_11 = 39,
            G1000_PFD_SOFTKEY_12 = 40,
            G1000_PFD_FMS_OUTER_DEC = 41,
            G1000_PFD_FMS_OUTER_INC = 42,
            G1000_PFD_FMS_INNER_DEC = 43,
            G1000_PFD_FMS_INNER_INC = 44,
            G1000_PFD_FMS_PUSH = 45,
            G1000_PFD_ENT = 46,
            G1000_PFD_CLR = 47,
            G1000_PFD_CLR_LONG = 48,
            G1000_PFD_PROC = 49,
            G1000_PFD_FPL = 50,
            G1000_PFD_MENU = 51,
            G1000_PFD_DTO = 52,
            G1000_PFD_PAN_LEFT = 53,
            G1000_PFD_PAN_UP = 54,
            G1000_PFD_PAN_RIGHT = 55,
            G1000_PFD_PAN_DOWN = 56,
            G1000_PFD_PAN_CENTER = 57,
            G1000_PFD_PAN_PUSH = 58,
            G1000_PFD_RANGE_DEC = 59,
            G1000_PFD_RANGE_INC = 60,
            G1000_PFD_BARO_DEC = 61,
            G1000_PFD_BARO_INC = 62,
            G1000_PFD_CRS_DEC = 63,
            G1000_PFD_CRS_INC = 64,
            G1000_PFD_CRS_PUSH = 65,
            G1000_PFD_COM_OUTER_DEC = 66,
            G1000_PFD_COM_OUTER_INC = 67,
            G1000_PFD_COM_INNER_DEC = 68,
            G1000_PFD_COM_INNER_INC = 69,
            G1000_PFD_COM_PUSH = 70,
            G1000_PFD_COM_SWAP = 71,
            G1000_PFD_COM_SWAP_LONG = 72,
            G1000_PFD_VOL_COM_DEC = 73,
            G1000_PFD_VOL_COM_INC = 74,
            G1000_PFD_VOL_COM_PUSH = 75,
            /// <summary>
            /// The MFD block starts at 76, the size of the PFD block, which is what gives the
            /// offset rule: MFD value = PFD value + 76. Because values are explicit, adding a PFD
            /// control means either appending it with a fresh number or renumbering the whole MFD
            /// block to keep that offset.
            /// </summary>
            G1000_MFD_VOL_NAV_DEC = 76,
            G1000_MFD_VOL_NAV_INC = 77,
            G1000_MFD_VOL_NAV_PUSH = 78,
            G1000_MFD_NAV_SWAP = 79,
            G1000_MFD_NAV_OUTER_DEC = 80,
            G1000_MFD_NAV_OUTER_INC = 81,
            G1000_MFD_NAV_INNER_DEC = 82,
            G1000_MFD_NAV_INNER_INC = 83,
            G1000_MFD_NAV_PUSH = 84,
            G1000_MFD_HDG_DEC = 85,
            G1000_MFD_HDG_INC = 86,
            G1000_MFD_HDG_PUSH = 87,
            G1000_MFD_AP_MASTER = 88,
            G1000_MFD_AP_FD = 89,
            G1000_MFD_AP_HDG = 90,
            G1000_MFD_AP_ALT = 91,
            G1000_MFD_AP_NAV = 92,
            G1000_MFD_AP_VNV = 93,
            G1000_MFD_AP_APR = 94,
            G1000_MFD_AP_BC = 95,
            G1000_MFD_AP_VS = 96,
            G1000_MFD_AP_NOSE_UP = 97,
            G1000_MFD_AP_FLC = 98,
            G1000_MFD_AP_NOSE_DN = 99,
            G1000_MFD_ALT_OUTER_DEC = 100,
            G1000_MFD_ALT_OUTER_INC = 101,
            G1000_MFD_ALT_INNER_DEC = 102,
            G1000_MFD_ALT_INNER_INC = 103,
            G1000_MFD_ALT_PUSH = 104,
            G1000_MFD_SOFTKEY_1 = 105,
            G1000_MFD_SOFTKEY_2 = 106,
            G1000_MFD_SOFTKEY_3 = 107,
            G1000_MFD_SOFTKEY_4 = 108,
            G1000_MFD_SOFTKEY_5 = 109,
            G1000_MFD_SOFTKEY_6 = 110,
            G1000_MFD_SOFTKEY_7 = 111,
            G1000_MFD_SOFTKEY_8 = 112,
            G1000_MFD_SOFTKEY_9 = 113,
            G1000_MFD_SOFTKEY_10 = 114,
            G1000_MFD_SOFTKEY_11 = 115,
            G1000_MFD_SOFTKEY_12 = 116,
            G1000_MFD_FMS_OUTER_DEC = 117,
            G1000_MFD_FMS_OUTER_INC = 118,
            G1000_MFD_FMS_INNER_DEC = 119,
            G1000_MFD_FMS_INNER_INC = 120,
            G1000_MFD_FMS_PUSH = 121,
            G1000_MFD_ENT = 122,
            G1000_MFD_CLR = 123,
            G1000_MFD_CLR_LONG = 124,
            G1000_MFD_PROC = 125,
            G1000_MFD_FPL = 126,
            G1000_MFD_MENU = 127,
            G1000_MFD_DTO = 128,
            G1000_MFD_PAN_LEFT = 129,
            G1000_MFD_PAN_UP = 130,
            G1000_MFD_PAN_RIGHT = 131,
            G1000_MFD_PAN_DOWN = 132,
            G1000_MFD_PAN_CENTER = 133,
            G1000_MFD_PAN_PUSH = 134,
            G1000_MFD_RANGE_DEC = 135,
            G1000_MFD_RANGE_INC = 136,
            G1000_MFD_BARO_DEC = 137,
            G1000_MFD_BARO_INC = 138,
            G1000_MFD_CRS_DEC = 139,
            G1000_MFD_CRS_INC = 140,
            G1000_MFD_CRS_PUSH = 141,
            G1000_MFD_COM_OUTER_DEC = 142,
            G1000_MFD_COM_OUTER_INC = 143,
            G1000_MFD_COM_INNER_DEC = 144,
            G1000_MFD_COM_INNER_INC = 145,
            G1000_MFD_COM_PUSH = 146,
            G1000_MFD_COM_SWAP = 147,
            G1000_MFD_COM_SWAP_LONG = 148,
            G1000_MFD_VOL_COM_DEC = 149,
            G1000_MFD_VOL_COM_INC = 150,
            G1000_MFD_VOL_COM_PUSH = 151,
            /// <summary>
            /// The audio block runs 152 to 177, 26 names. Seven of them (COM1_MIC, COM2_MIC,
            /// MKR_MUTE, DME, NAV1, ADF and NAV2, at 152, 154, 162, 164, 165, 166 and 167) share
            /// names with the IDs mapped in doMapSimconnectFS2020AudioPanelEvents. The MIC and
            /// plain COM entries alternate, so COMn_MIC is 150 + 2n and COMn is 151 + 2n for n from
            /// 1 to 3.
            /// </summary>
            G1000_AUDIO_COM1_MIC = 152,
            G1000_AUDIO_COM1 = 153,
            G1000_AUDIO_COM2_MIC = 154,
            G1000_AUDIO_COM2 = 155,
            G1000_AUDIO_COM3_MIC = 156,
            G1000_AUDIO_COM3 = 157,
            G1000_AUDIO_COM12 = 158,
            G1000_AUDIO_TEL = 159,
            G1000_AUDIO_PA = 160,
            G1000_AUDIO_SPKR = 161,
            G1000_AUDIO_MKR_MUTE = 162,
            G1000_AUDIO_HI_SENS = 163,
            G1000_AUDIO_DME = 164,
            G1000_AUDIO_NAV1 = 165,
            G1000_AUDIO_ADF = 166,
            G1000_AUDIO_NAV2 = 167,
            G1000_AUDIO_AUX = 168,
            G1000_AUDIO_MAN_SQ = 169,
            G1000_AUDIO_PLAY = 170,
            G1000_AUDIO_PILOT = 171,
            G1000_AUDIO_COPLT = 172,
            G1000_AUDIO_VOL_PILOT_DEC = 173,
            G1000_AUDIO_VOL_PILOT_INC = 174,
            G1000_AUDIO_VOL_COPLT_DEC = 175,
            G1000_AUDIO_VOL_COPLT_INC = 176,
            /// <summary>
            /// The table ends at 177, so the named values span 0 to 177 with no gaps, 178 in all. A
            /// cast from any other integer still compiles and yields an enum value with no name.
            /// </summary>
            G1000_AUDIO_DISPLAY_BACKUP = 177,
        }

        /// <summary>
        /// A second numbering with 90 members, 0 to 89, whose values do not line up with FSevents:
        /// G1000_HDG_DEC sits at 72 here, while FSevents puts G1000_PFD_HDG_DEC at 9. Values up to
        /// 42 carry names without the G1000_ prefix. From 43 on, most names take that prefix, with
        /// a few unprefixed ones mixed in.
        /// </summary>
        public enum FSeventsOlc
        {
            /// <summary>
            /// EVENT_NULL holds 0, so default(FSeventsOlc), and any field of this type never
            /// assigned, reads as EVENT_NULL rather than as a real control. In FSevents, by
            /// contrast, 0 is a control.
            /// </summary>
            EVENT_NULL = 0,
            /// <summary>
            /// Values 1 to 5 are one swap plus WHOLE and FRACT each as an INC/DEC pair, so each
            /// direction of each part is its own ID.
            /// </summary>
            NAV1_RADIO_SWAP = 1,
            NAV1_RADIO_WHOLE_INC = 2,
            NAV1_RADIO_WHOLE_DEC = 3,
            NAV1_RADIO_FRACT_INC = 4,
            NAV1_RADIO_FRACT_DEC = 5,
            HEADING_BUG_DEC = 6,
            HEADING_BUG_INC = 7,
            HEADING_BUG_SET = 8,
            AP_MASTER = 9,
            TOGGLE_FLIGHT_DIRECTOR = 10,
            AP_PANEL_HEADING_HOLD = 11,
            AP_ALT_HOLD = 12,
            AP_NAV1_HOLD = 13,
            AP_VNAV_HOLD = 14,
            AP_APR_HOLD = 15,
            AP_BC_HOLD = 16,
            AP_PANEL_VS_HOLD = 17,
            AP_PITCH_REF_INC_UP = 18,
            AP_SPD_VAR_SET = 19,
            AP_PITCH_REF_INC_DN = 20,
            /// <summary>
            /// Four ALT_VAR IDs in two pairs, the _1000 pair at 21/22 and the plain pair at 23/24,
            /// with INC before DEC in both. HEADING_BUG puts DEC first at 6, so code that finds one
            /// member of a pair from the other by adding one has to check each pair's order.
            /// </summary>
            AP_ALT_VAR_INC_1000 = 21,
            AP_ALT_VAR_DEC_1000 = 22,
            AP_ALT_VAR_INC = 23,
            AP_ALT_VAR_DEC = 24,
            COM_STBY_RADIO_SWAP = 25,
            COM_RADIO_WHOLE_INC = 26,
            COM_RADIO_WHOLE_DEC = 27,
            COM_RADIO_FRACT_INC = 28,
            COM_RADIO_FRACT_DEC = 29,
            VOR1_OBI_INC = 30,
            VOR1_OBI_DEC = 31,
            BAROMETRIC = 32,
            /// <summary>
            /// KOHLSMAN_INC_5 and KOHLSMAN_DEC_5 at 33 and 34 follow BAROMETRIC at 32. The _5 is
            /// part of the name, and nothing in this table supplies a step amount separately.
            /// </summary>
            KOHLSMAN_INC_5 = 33,
            KOHLSMAN_DEC_5 = 34,
            /// <summary>
            /// Entries 35, 36 and 38 to 42 carry the same names as simulator event strings mapped
            /// in the audio-panel methods. COM2_TRANSMIT_SELECT comes before COM1_TRANSMIT_SELECT
            /// here, at 38 and 39, the reverse of the order in those methods.
            /// </summary>
            RADIO_DME1_IDENT_TOGGLE = 35,
            MARKER_SOUND_TOGGLE = 36,
            COM_RECEIVE_ALL_SET_1 = 37,
            COM2_TRANSMIT_SELECT = 38,
            COM1_TRANSMIT_SELECT = 39,
            RADIO_VOR1_IDENT_TOGGLE = 40,
            RADIO_VOR2_IDENT_TOGGLE = 41,
            RADIO_ADF_IDENT_TOGGLE = 42,

            /// <summary>
            /// From 43 the entries take the G1000_ prefix but, unlike FSevents, mostly without a
            /// PFD or MFD part. G1000_BARO_DEC at 58 and G1000_HDG_DEC at 72 name no display, while
            /// the softkeys, menu, enter and several buttons from 77 on carry PFD.
            /// </summary>
            G1000_PFD_DIRECTTO_BUTTON = 43,
            G1000_PFD_SOFTKEY1 = 44,
            G1000_PFD_SOFTKEY2 = 45,
            G1000_PFD_SOFTKEY3 = 46,
            G1000_PFD_SOFTKEY4 = 47,
            G1000_PFD_SOFTKEY5 = 48,
            G1000_PFD_SOFTKEY6 = 49,
            G1000_PFD_SOFTKEY7 = 50,
            G1000_PFD_SOFTKEY8 = 51,
            G1000_PFD_SOFTKEY9 = 52,
            G1000_PFD_SOFTKEY10 = 53,
            G1000_PFD_SOFTKEY11 = 54,
            G1000_PFD_SOFTKEY12 = 55,
            G1000_PFD_MENU_BUTTON = 56,
            G1000_PFD_ENTER_BUTTON = 57,
            G1000_BARO_DEC = 58,
            G1000_BARO_INC = 59,
            G1000_CRS_DEC = 60,
            G1000_CRS_INC = 61,
            /// <summary>
            /// RANGE_OUT and RANGE_IN at 62 and 63 use OUT/IN where FSevents uses DEC/INC, so a
            /// name-based lookup between the two tables will not find these.
            /// </summary>
            G1000_RANGE_OUT = 62,
            G1000_RANGE_IN = 63,
            G1000_FMS_OUTER_DEC = 64,
            G1000_FMS_OUTER_INC = 65,
            G1000_FMS_INNER_DEC = 66,
            G1000_FMS_INNER_INC = 67,
            G1000_ALT_OUTER_DEC = 68,
            G1000_ALT_OUTER_INC = 69,
            G1000_ALT_INNER_DEC = 70,
            G1000_ALT_INNER_INC = 71,
            G1000_HDG_DEC = 72,
            G1000_HDG_INC = 73,
            /// <summary>
            /// The run from 74 to 80 mixes prefixed and unprefixed names: G1000_VOL_COM at 74,
            /// COM_RADIO_SWAP at 75, G1000_CRS_SYNC at 76, then NAV_RADIO_SWAP at 79 among G1000_
            /// entries. The G1000_ prefix alone therefore does not mark the second half of the
            /// table.
            /// </summary>
            G1000_VOL_COM = 74,
            COM_RADIO_SWAP = 75,
            G1000_CRS_SYNC = 76,
            G1000_PFD_CURSOR_BUTTON = 77,
            G1000_HDG_SYNC = 78,
            NAV_RADIO_SWAP = 79,
            G1000_VOL_NAV = 80,
            G1000_PFD_PROCEDURE_BUTTON = 81,
            G1000_PFD_FLIGHTPLAN_BUTTON = 82,
            G1000_PFD_CLEAR_BUTTON = 83,
            G1000_FLC_BUTTON = 84,
            G1000_PAN_RIGHT = 85,
            G1000_PAN_DOWN = 86,
            G1000_PAN_LEFT = 87,
            G1000_PAN_UP = 88,
            /// <summary>
            /// G1000_PAN_PUSH ends the table at 89, so the named values here span 0 to 89. The five
            /// PAN entries, 85 to 89, run RIGHT, DOWN, LEFT, UP, PUSH, unlike the LEFT, UP, RIGHT,
            /// DOWN order of FSevents, so index arithmetic cannot be carried from one table to the
            /// other.
            /// </summary>
            G1000_PAN_PUSH = 89,
        }
    }
}
