/*
 * Maps the audio panel's button states onto simulator commands for FS2020, X-Plane and Prepar3D.
 * Each do…Assignations method fills a caller-supplied ValCommand array with one command per slot.
 * The matching fill…Vars method later writes the current button states into those same slots, so
 * the two methods must agree on slot order. Button states arrive as a bool array indexed by
 * physical button, and Convert.ToInt32 turns a pressed button into 1 and a released one into 0.
 */
using System;
using VFConnect.Games;

namespace CylaBex.VFConnect.Models
{
    public static class AudioPanelAssignations
    {
        /// <summary>
        /// Writes slots 0 to 8, so vc needs at least 9 elements or the write throws
        /// IndexOutOfRangeException. Each ValCommand gets its slot index and the same event for
        /// both event arguments.
        /// </summary>
        public static void doFS2020Assignations(ValCommand[] vc)
        {
            int i = 0;

            vc[i] = new ValCommand(i, GameFS2020.events.G1000_AUDIO_COM1_MIC, GameFS2020.events.G1000_AUDIO_COM1_MIC);
            i++;
            // Slots 1 and 3 both carry the receive-all toggle, so buttons 1 and 3 trigger the same
            // command.
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_COM_RECEIVE_ALL_TOGGLE, GameFS2020.events.G1000_COM_RECEIVE_ALL_TOGGLE);
            i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_AUDIO_COM2_MIC, GameFS2020.events.G1000_AUDIO_COM2_MIC);
            i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_COM_RECEIVE_ALL_TOGGLE, GameFS2020.events.G1000_COM_RECEIVE_ALL_TOGGLE);
            i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_AUDIO_MKR_MUTE, GameFS2020.events.G1000_AUDIO_MKR_MUTE);
            i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_AUDIO_DME, GameFS2020.events.G1000_AUDIO_DME);
            i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_AUDIO_NAV1, GameFS2020.events.G1000_AUDIO_NAV1);
            i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_AUDIO_ADF, GameFS2020.events.G1000_AUDIO_ADF);
            i++;
            vc[i] = new ValCommand(i, GameFS2020.events.G1000_AUDIO_NAV2, GameFS2020.events.G1000_AUDIO_NAV2);
            i++;
        }

        /// <summary>
        /// Writes slots 0 to 9, one more than FS2020. Each command is named by its X-Plane command
        /// path, with the remaining arguments empty, false or 0.
        /// </summary>
        public static void doXplaneAssignations(ValCommand[] vc)
        {
            int i = 0;
            vc[i] = new ValCommand("sim/audio_panel/transmit_audio_com1", "", false, "", 0, "", "");
            i++;
            vc[i] = new ValCommand("sim/audio_panel/select_audio_com1", "", false, "", 0, "", "");
            i++;
            vc[i] = new ValCommand("sim/audio_panel/transmit_audio_com2", "", false, "", 0, "", "");
            i++;
            vc[i] = new ValCommand("sim/audio_panel/select_audio_com2", "", false, "", 0, "", "");
            i++;
            vc[i] = new ValCommand("sim/audio_panel/monitor_audio_mkr", "", false, "", 0, "", "");
            i++;
            vc[i] = new ValCommand("sim/audio_panel/monitor_audio_dme", "", false, "", 0, "", "");
            i++;
            vc[i] = new ValCommand("sim/audio_panel/select_audio_nav1", "", false, "", 0, "", "");
            i++;
            vc[i] = new ValCommand("sim/audio_panel/select_audio_adf1", "", false, "", 0, "", "");
            i++;
            vc[i] = new ValCommand("sim/audio_panel/select_audio_nav2", "", false, "", 0, "", "");
            i++;
            // Slot 9 has no counterpart in the other simulators and is fed from button 25 by
            // fillXplaneVars.
            vc[i] = new ValCommand("sim/GPS/G1000_display_reversion", "", false, "", 0, "", "");
            i++;
            
        }

        /// <summary>
        /// Writes only slots 0 to 7. There is no ADF entry, so the second identifier toggle moves
        /// up to slot 7.
        /// </summary>
        public static void doPrepar3DAssignations(ValCommand[] vc)
        {
            int i = 0;
            vc[i] = new ValCommand(i, GamePrepar3D.events.COM1_TRANSMIT_SELECT, GamePrepar3D.events.COM1_TRANSMIT_SELECT);
            i++;
            vc[i] = new ValCommand(i, GamePrepar3D.events.COM_RECEIVE_ALL_TOGGLE, GamePrepar3D.events.COM_RECEIVE_ALL_TOGGLE);
            i++;
            vc[i] = new ValCommand(i, GamePrepar3D.events.COM2_TRANSMIT_SELECT, GamePrepar3D.events.COM2_TRANSMIT_SELECT);
            i++;
            vc[i] = new ValCommand(i, GamePrepar3D.events.COM_RECEIVE_ALL_TOGGLE, GamePrepar3D.events.COM_RECEIVE_ALL_TOGGLE);
            i++;
            vc[i] = new ValCommand(i, GamePrepar3D.events.MARKER_SOUND_TOGGLE, GamePrepar3D.events.MARKER_SOUND_TOGGLE);
            i++;
            vc[i] = new ValCommand(i, GamePrepar3D.events.RADIO_DME1_IDENT_TOGGLE, GamePrepar3D.events.RADIO_DME1_IDENT_TOGGLE);
            i++;
            vc[i] = new ValCommand(i, GamePrepar3D.events.RADIO_VOR1_IDENT_TOGGLE, GamePrepar3D.events.RADIO_VOR1_IDENT_TOGGLE);
            i++;
            vc[i] = new ValCommand(i, GamePrepar3D.events.RADIO_VOR2_IDENT_TOGGLE, GamePrepar3D.events.RADIO_VOR2_IDENT_TOGGLE);
            i++;
            
        }

        /// <summary>
        /// Reads buttons 0 to 3, 10, 12 to 15 and 25, so audioPanelButtons needs at least 26
        /// elements. Example: if button 12 is pressed, vc[5] gets the value 1, which is the DME
        /// monitor command set up by doXplaneAssignations.
        /// </summary>
        public static void fillXplaneVars(ValCommand[] vc, bool[] audioPanelButtons)
        {
            vc[0].setVal(Convert.ToInt32(audioPanelButtons[0]));
            vc[1].setVal(Convert.ToInt32(audioPanelButtons[1]));
            vc[2].setVal(Convert.ToInt32(audioPanelButtons[2]));
            vc[3].setVal(Convert.ToInt32(audioPanelButtons[3]));
            vc[4].setVal(Convert.ToInt32(audioPanelButtons[10]));
            vc[5].setVal(Convert.ToInt32(audioPanelButtons[12]));
            vc[6].setVal(Convert.ToInt32(audioPanelButtons[13]));
            vc[7].setVal(Convert.ToInt32(audioPanelButtons[14]));
            vc[8].setVal(Convert.ToInt32(audioPanelButtons[15]));
            vc[9].setVal(Convert.ToInt32(audioPanelButtons[25]));

        }

        /// <summary>
        /// Skips button 14, so button 15 lands in slot 7. This matches the eight slots that
        /// doPrepar3DAssignations sets up.
        /// </summary>
        public static void fillPrepar3DVars(ValCommand[] vc, bool[] audioPanelButtons)
        {
            vc[0].setVal(Convert.ToInt32(audioPanelButtons[0]));
            vc[1].setVal(Convert.ToInt32(audioPanelButtons[1]));
            vc[2].setVal(Convert.ToInt32(audioPanelButtons[2]));
            vc[3].setVal(Convert.ToInt32(audioPanelButtons[3]));
            vc[4].setVal(Convert.ToInt32(audioPanelButtons[10]));
            vc[5].setVal(Convert.ToInt32(audioPanelButtons[12]));
            vc[6].setVal(Convert.ToInt32(audioPanelButtons[13]));
            vc[7].setVal(Convert.ToInt32(audioPanelButtons[15]));
    }


        /// <summary>
        /// Uses the same button-to-slot mapping as X-Plane for slots 0 to 8, without button 25. i
        /// ends at 9, matching the nine slots written by doFS2020Assignations.
        /// </summary>
        public static void fillFS2020Vars(ValCommand[] vc, bool[] audioPanelButtons)
        {
            int i = 0;
            vc[i].setVal(Convert.ToInt32(audioPanelButtons[0]));
            i++;
            vc[i].setVal(Convert.ToInt32(audioPanelButtons[1]));
            i++;
            vc[i].setVal(Convert.ToInt32(audioPanelButtons[2]));
            i++;
            vc[i].setVal(Convert.ToInt32(audioPanelButtons[3]));
            i++;
            vc[i].setVal(Convert.ToInt32(audioPanelButtons[10]));
            i++;
            vc[i].setVal(Convert.ToInt32(audioPanelButtons[12]));
            i++;
            vc[i].setVal(Convert.ToInt32(audioPanelButtons[13]));
            i++;
            vc[i].setVal(Convert.ToInt32(audioPanelButtons[14]));
            i++;
            vc[i].setVal(Convert.ToInt32(audioPanelButtons[15]));
            i++;
        }
    }
}
