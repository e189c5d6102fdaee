/*
 * Registers a fixed list of simulator value paths in DataRefCollection and then calls
 * XplaneSubscribe, so connect is the step that builds the whole watch list before subscribing. The
 * partial GameXplane class shares the udpXplane field and the static xplaneVersion field with its
 * other parts. CloseConnection releases udpXplane, and Dispose goes through it before the base
 * class runs its own cleanup. CheckVersion is static and reads a float from VFData instead of
 * anything on this instance, so it can run without a connected object and its result is seen by
 * every instance.
 */
using SolvoRio.Models;
using SolvoRio.Models.Xplane;
using VFData = VFConnect.Models.VFData;
using Microsoft.CSharp;
using System;
using System.Linq;
using System.Timers;
using System.Net.Sockets;

namespace VFConnect.Games
    {
    public partial class GameXplane
        {
        /// <summary>
        /// Every call appends the whole list again. Nothing here clears DataRefCollection first, so
        /// whether a second call creates duplicate entries depends on how Add handles a path it
        /// already holds.
        /// </summary>
        public void connect()
            {
            // Each entry passes a path, a number, the pair 0.0f and 1.0f, typeFloat, a sixth type
            // value and 0. This entry and the bus_volts entry below pass DataRef.types.write in
            // the sixth slot, while every other entry passes typeInteger.
            DataRefCollection.Add("sim/cockpit2/gauges/indicators/compass_heading_deg_mag", 716, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.write, 0);
            // A bracketed suffix such as [0] is part of the path string. Array elements are
            // registered one at a time, as with oil_pressure_psi[0] and oil_pressure_psi[1]
            // further down, and each element gets its own number.
            DataRefCollection.Add("sim/cockpit2/electrical/battery_on[0]", 10268, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/electrical/bus_volts[0]", 10304, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.write, 0);
            // The second argument is distinct for every entry in the list. It is 3 and 4 here and
            // 61454 to 61504 in the next block. From the audio_selection_adf1 entry on, it starts
            // at 11 and rises by one per line until the last entry reaches 102, so a new entry
            // must not reuse any of these numbers.
            DataRefCollection.Add("sim/cockpit2/electrical/generator_on[0]", 3, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/switches/avionics_power_on", 4, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            // These six entries use large second arguments that are not consecutive. They sit
            // between 4 and 11 in the list but do not continue either run.
            DataRefCollection.Add("sim/aircraft/overflow/acf_has_beta", 61454, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/aircraft/controls/acf_RSC_redline_prp", 61455, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/aircraft/controls/acf_RSC_mingov_prp", 61456, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/aircraft/prop/acf_en_type[0]", 61472, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/engine/indicators/oil_pressure_psi[0]", 61488, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/engine/indicators/oil_pressure_psi[1]", 61504, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/actuators/audio_selection_adf1", 11, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/actuators/audio_dme_enabled", 12 , 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/actuators/audio_marker_enabled", 13, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/actuators/audio_selection_nav1", 14, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/actuators/audio_selection_nav2", 15, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/actuators/audio_com_selection", 16, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/actuators/audio_selection_com1", 17, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/actuators/audio_selection_com2", 18, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/actuators/HSI_source_select_pilot", 19, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            // COM1 is registered under both the older sim/cockpit/radios paths and the
            // sim/cockpit2 actuator paths further down, and each path gets its own number.
            DataRefCollection.Add("sim/cockpit/radios/com1_freq_hz", 20, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit/radios/com1_stdby_freq_hz", 21, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit/radios/nav1_obs_degm", 22, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit/radios/nav2_obs_degm", 23, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/gauges/indicators/heading_AHARS_deg_mag_pilot", 24, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit/radios/obs_mag", 25, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/engine/actuators/ignition_on[0]", 26, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/engine/actuators/ignition_on[1]", 27, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            // Time, trim, gear and autopilot values are mixed in this list in no particular
            // grouping, so the list order follows the numbers and not the subsystem.
            DataRefCollection.Add("sim/time/total_running_time_sec", 28, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/aircraft/controls/acf_flap_detents", 29, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/controls/flap_ratio", 30, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            // A path outside the sim/ tree, such as this laminar/c90 one, is added with the same
            // arguments as the built-in paths. None of these calls tells the two kinds apart.
            DataRefCollection.Add("laminar/c90/avionics/switch_pos/EFIS_power", 31, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/aircraft/engine/acf_num_engines", 32, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/controls/elevator_trim", 33, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/controls/rudder_trim", 34, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/flightmodel2/gear/deploy_ratio[0]", 35, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/flightmodel2/gear/deploy_ratio[1]", 36, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/flightmodel2/gear/deploy_ratio[2]", 37, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/autopilot/flight_director_mode", 38, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/autopilot/heading_dial_deg_mag_pilot", 39, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/controls/aileron_trim", 40, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/controls/flap_handle_deploy_ratio", 41, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/actuators/com1_frequency_hz_833", 42, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/actuators/com1_standby_frequency_hz_833", 43, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/actuators/nav1_frequency_hz", 44, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/actuators/nav1_standby_frequency_hz", 45, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/actuators/com2_frequency_hz_833", 46, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/actuators/com2_standby_frequency_hz_833", 47, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/actuators/nav2_frequency_hz", 48, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/actuators/nav2_standby_frequency_hz", 49, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/indicators/nav1_dme_distance_nm", 50, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/indicators/nav1_dme_speed_kts", 51, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/indicators/nav1_dme_time_min", 52, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/indicators/nav2_dme_distance_nm", 53, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/indicators/nav2_dme_speed_kts", 54, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/indicators/nav2_dme_time_min", 55, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/actuators/transponder_code", 56, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/actuators/transponder_mode", 57, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/actuators/adf1_frequency_hz", 58, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/actuators/adf1_standby_frequency_hz", 59, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/indicators/over_inner_marker", 60, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/indicators/over_middle_marker", 61, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/indicators/over_outer_marker", 62, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            // Annunciator paths get the same 0.0f, 1.0f pair and types as continuous values like
            // altitude. Nothing in these calls marks them as on/off flags.
            DataRefCollection.Add("sim/cockpit2/annunciators/oil_pressure", 63, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/annunciators/fuel_pressure", 64, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/annunciators/low_voltage", 65, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/annunciators/generator", 66, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/annunciators/gear_unsafe", 67, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/annunciators/fuel_quantity", 68, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/annunciators/low_vacuum", 69, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/controls/parking_brake_ratio", 70, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/engine/actuators/carb_heat_ratio", 71, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/ice/ice_pitot_heat_on_pilot", 72, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/annunciators/yaw_damper", 73, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/autopilot/autothrottle_on", 74, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit/autopilot/autopilot_state", 75, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/autopilot/backcourse_status", 76, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/autopilot/airspeed_dial_kts", 77, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/gauges/actuators/barometer_setting_in_hg_pilot", 78, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit/gyros/psi_ind_vac_pilot_degm", 79, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/actuators/nav1_obs_deg_mag_pilot", 80, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/radios/actuators/nav2_obs_deg_mag_pilot", 81, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/autopilot/altitude_dial_ft", 82, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit/autopilot/vertical_velocity", 83, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/gauges/indicators/altitude_ft_pilot", 84, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            // View, pause and gear-retract entries are registered the same way as the cockpit
            // values around them.
            DataRefCollection.Add("sim/graphics/view/view_is_external", 85, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/controls/gear_handle_animation", 86, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/annunciators/autopilot_trim_up", 87, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/cockpit2/annunciators/autopilot_trim_down", 88, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/time/paused", 89, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/aircraft/gear/acf_gear_retract", 90, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/flightmodel/engine/ENGN_gen_amp[0]", 91, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("sim/flightmodel/engine/ENGN_gen_amp[1]", 92, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            // The simulator's own version path is registered like any other value. CheckVersion
            // reads its number from VFData and not from this collection.
            DataRefCollection.Add("sim/version/xplane_internal_version", 93, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            // The remaining laminar/c90 switch positions come in left/right and 1/2 pairs. Each
            // side is a separate entry with the next number.
            DataRefCollection.Add("laminar/c90/electrical/switch/inverter_pos", 94, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("laminar/c90/powerplant/switch/ign_start_pos_L", 95, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("laminar/c90/powerplant/switch/ign_start_pos_R", 96, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("laminar/c90/electrical/switch/autoignition_pos_L", 97, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("laminar/c90/electrical/switch/autoignition_pos_R", 98, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("laminar/c90/electrical/switch/gen1_switch_pos", 99, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("laminar/c90/electrical/switch/gen2_switch_pos", 100, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("laminar/c90/iceRain/switch/windshield_antiice_pos_L", 101, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);
            DataRefCollection.Add("laminar/c90/iceRain/switch/windshield_antiice_pos_R", 102, 0.0f, 1.0f, DataRef.types.typeFloat, DataRef.types.typeInteger, 0);

            // This call comes after the last Add, so the complete list is already in
            // DataRefCollection when the subscription step runs. Any new entry has to be added
            // above this line.
            XplaneSubscribe();
            }

        /// <summary>
        /// Closes the socket before base.Dispose, so the base cleanup runs only after udpXplane has
        /// been released and set to null.
        /// </summary>
        public override void Dispose()
            {
                // CloseConnection swallows its own exceptions, so base.Dispose is still reached
                // even if closing the socket fails.
                CloseConnection();
                base.Dispose();
            }
        /// <summary>
        /// Closes and then disposes udpXplane, and always ends with the field set to null. If
        /// udpXplane is already null, Close throws NullReferenceException, the catch below swallows
        /// it, and the field is set to null again. A direct call followed by Dispose therefore
        /// leaves the same state as a single call.
        /// </summary>
        public override void CloseConnection()
            {
            try
                {
                // If Close throws, the Dispose call on the next line is skipped, because control
                // jumps straight to the catch block.
                udpXplane.Close();
                udpXplane.Dispose();
                }
            catch (Exception)
                {
                //there are error thrown from this
                }

            // This assignment sits outside the try, so the reference is cleared whether or not
            // Close or Dispose threw. After this returns, the field never points at a closed or
            // half-closed object.
            udpXplane = null;
            }

        /// <summary>
        /// Keeps the first two characters of the version float's text and stores them as an integer
        /// in the static xplaneVersion field. For example, 12040 becomes "12040", then "12", then
        /// 12. A value whose text is shorter than two characters, such as 0 before any version has
        /// arrived, is parsed whole. A value such as 9.5 gives "9.", which Int32.Parse rejects with
        /// FormatException. Nothing here catches it.
        /// </summary>
        public static void CheckVersion()
            {
            // Reads from the shared VFData store and not from udpXplane or DataRefCollection,
            // which is what lets this method be static.
            float xplanever = VFData.GetFloat(VFData.VFVar.XP_VERSION);
            // Convert.ToString formats with the current culture. A whole-number float prints with
            // no decimal part, so the first two characters are its leading digits.
            string vers = Convert.ToString(xplanever);
            // At most two characters are kept whatever the length of the number. A six-digit value
            // such as 100000 would therefore give 10, and a negative value such as -5 gives "-5".
            string two = vers.Length < 2 ? vers : vers.Substring(0, 2);
            // Int32.Parse also uses the current culture. The parsed value replaces xplaneVersion
            // for all instances, and if Parse throws, the field keeps its previous value.
            xplaneVersion = Int32.Parse(two);
            } //CheckVersion
        }
    }
