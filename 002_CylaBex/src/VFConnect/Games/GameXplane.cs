/*
 * Prepares, once per instance, the fixed-size UDP packets this class uses to set simulator values
 * and trigger simulator commands. Each dataref or command name is stored as ASCII bytes and paired
 * with its own byte array. The constructor stamps every array with one of two five-byte headers
 * and copies the name in. Value packets get the name at offset 9, leaving offsets 5 to 8 free.
 * Command packets get it at offset 5. The constructor also opens the UDP client when none exists,
 * creates a disabled 32 ms magneto timer, and hands the audio panel, PFD, PFD2 and MFD command
 * tables to their assignation helpers before calling connect() last.
 */
using System;
using System.Net.Sockets;
using System.Text;
using Microsoft.Win32;
using System.Windows.Forms;
using Avalonia.Threading;
using Newtonsoft.Json;
using Avalonia.Platform;
using CylaBex.VFConnect.Models;

namespace VFConnect.Games
{
    public partial class GameXplane : VFConnect.Models.VFConnectGame
    {
        /// <summary>
        /// The constructor gives this packet only the value header. No name is copied in, so after
        /// construction everything from offset 5 to the end of its 509 bytes is still zero.
        /// </summary>
        byte[] xPlanePacket = new byte[509];
        /// <summary>
        /// A four-byte scratch buffer. It is the same width as the gap that every value packet
        /// leaves between its header and its name (offsets 5 to 8), and the same width as a 32-bit
        /// float.
        /// </summary>
        byte[] xPlaneFloatByte = new byte[4];
        /// <summary>
        /// Two more four-byte buffers, paired by name with the beta and jet reverse drefs. Because
        /// they are separate arrays, filling one never overwrites the bytes held in xPlaneFloatByte
        /// or in the other.
        /// </summary>
        byte[] xPlaneFloatByteBeta = new byte[4];
        byte[] xPlaneFloatByteJet = new byte[4];
        /// <summary>
        /// Both start at 0 and, as instance fields, keep whatever value they are given between
        /// calls on the same object.
        /// </summary>
        float auxJet = 0;
        float auxBeta = 0;
        /// <summary>
        /// Names are encoded to ASCII once, at field initialisation, so the constructor only copies
        /// bytes. GetBytes adds no terminating zero. The zero after each name comes from the packet
        /// array, which starts all zero. This name is 47 bytes, so in throttle1Packet it fills
        /// offsets 9 to 55 and offset 56 stays zero.
        /// </summary>
        byte[] throttle1Dref = Encoding.ASCII.GetBytes("sim/cockpit2/engine/actuators/throttle_ratio[0]");
        byte[] throttle2Dref = Encoding.ASCII.GetBytes("sim/cockpit2/engine/actuators/throttle_ratio[1]");
        byte[] throttle1BetaDref = Encoding.ASCII.GetBytes("sim/cockpit2/engine/actuators/throttle_beta_rev_ratio[0]");
        byte[] throttle2BetaDref = Encoding.ASCII.GetBytes("sim/cockpit2/engine/actuators/throttle_beta_rev_ratio[1]");
        byte[] throttle1JetDref = Encoding.ASCII.GetBytes("sim/cockpit2/engine/actuators/throttle_jet_rev_ratio[0]");
        byte[] throttle2JetDref = Encoding.ASCII.GetBytes("sim/cockpit2/engine/actuators/throttle_jet_rev_ratio[1]");
        byte[] propeller1Dref = Encoding.ASCII.GetBytes("sim/cockpit2/engine/actuators/prop_rotation_speed_rad_sec[0]");
        byte[] propeller2Dref = Encoding.ASCII.GetBytes("sim/cockpit2/engine/actuators/prop_rotation_speed_rad_sec[1]");
        byte[] mixture1Dref = Encoding.ASCII.GetBytes("sim/cockpit2/engine/actuators/mixture_ratio[0]");
        byte[] mixture2Dref = Encoding.ASCII.GetBytes("sim/cockpit2/engine/actuators/mixture_ratio[1]");
        /// <summary>
        /// This is the only value name in this group outside the sim/ root. It is 28 bytes and is
        /// placed at offset 9 like the others, ending at offset 36.
        /// </summary>
        byte[] emergencyPowerDref = Encoding.ASCII.GetBytes("Carenado/Engine/emergencyPwr");
        /// <summary>
        /// This is a command name, not a dataref name, so the constructor copies it at offset 5
        /// behind the second header instead of at offset 9. At 32 bytes it fills offsets 5 to 36 of
        /// goaroundPacket.
        /// </summary>
        byte[] goaroundCommand = Encoding.ASCII.GetBytes("sim/autopilot/take_off_go_around");
        /// <summary>
        /// Every control owns a separate 509-byte array, so writing into one packet never disturbs
        /// another. With a name starting at offset 9, 500 bytes remain: room for a name of up to
        /// 499 bytes plus its zero before Array.Copy would throw.
        /// </summary>
        byte[] throttle1Packet = new byte[509];
        byte[] throttle2Packet = new byte[509];
        byte[] throttle1BetaPacket = new byte[509];
        byte[] throttle2BetaPacket = new byte[509];
        byte[] throttle1JetPacket = new byte[509];
        byte[] throttle2JetPacket = new byte[509];
        byte[] propeller1Packet = new byte[509];
        byte[] propeller2Packet = new byte[509];
        byte[] mixture1Packet = new byte[509];
        byte[] mixture2Packet = new byte[509];
        byte[] emergencyPowerPacket = new byte[509];
        /// <summary>
        /// This is the only 506-byte packet. Its command name starts at offset 5, which leaves 501
        /// bytes, so the 32-byte go-around name and its trailing zero fit easily.
        /// </summary>
        byte[] goaroundPacket = new byte[506];

        /// <summary>
        /// Rudder, nose-wheel steering and toe-brake names. Two of them sit under
        /// sim/operation/override/ and the rest are control values, so both kinds of packet are
        /// prepared for the same hardware.
        /// </summary>
        byte[] rudderDref = Encoding.ASCII.GetBytes("sim/joystick/yoke_heading_ratio");
        byte[] steerDref = Encoding.ASCII.GetBytes("sim/flightmodel/parts/tire_steer_cmd[0]");
        byte[] steerOverrideDref = Encoding.ASCII.GetBytes("sim/operation/override/override_wheel_steer");
        byte[] leftBrakeDref = Encoding.ASCII.GetBytes("sim/cockpit2/controls/left_brake_ratio");
        byte[] rightBrakeDref = Encoding.ASCII.GetBytes("sim/cockpit2/controls/right_brake_ratio");
        byte[] brakeOverrideDref = Encoding.ASCII.GetBytes("sim/operation/override/override_toe_brakes");
        /// <summary>
        /// Six value packets, one per name above. Each gets the value header and its name at offset
        /// 9 in the constructor.
        /// </summary>
        byte[] rudderPacket = new byte[509];
        byte[] steerPacket = new byte[509];
        byte[] steerOverridePacket = new byte[509];
        byte[] brakeOverridePacket = new byte[509];
        byte[] leftBrakePacket = new byte[509];
        byte[] rightBrakePacket = new byte[509];

        /// <summary>
        /// The first three names here are value drefs. Every name after them is a command, and its
        /// packet is built with the command header and the name at offset 5.
        /// </summary>
        byte[] YokoViewIsExternalDref = Encoding.ASCII.GetBytes("sim/graphics/view/view_is_external");
        byte[] yokePitchDref = Encoding.ASCII.GetBytes("sim/cockpit2/controls/yoke_pitch_ratio");
        byte[] yokeRollDref = Encoding.ASCII.GetBytes("sim/cockpit2/controls/yoke_roll_ratio");
        /// <summary>
        /// Trim buttons use command names here. The trim values themselves have their own value
        /// drefs further down (elevTrimDref, rudderTrimDref, aileronTrimDref), so both routes are
        /// prepared.
        /// </summary>
        byte[] pitchTrimDownCommand = Encoding.ASCII.GetBytes("sim/flight_controls/pitch_trim_down_elec");
        byte[] pitchTrimUpCommand = Encoding.ASCII.GetBytes("sim/flight_controls/pitch_trim_up_elec");
        byte[] rudderTrimLeftCommand = Encoding.ASCII.GetBytes("sim/flight_controls/rudder_trim_left");
        byte[] rudderTrimRightCommand = Encoding.ASCII.GetBytes("sim/flight_controls/rudder_trim_right");
        /// <summary>
        /// Twelve view-rotation commands: four directions at three speeds (slow, plain, fast). Each
        /// gets its own prebuilt packet, so choosing one at run time builds nothing new.
        /// </summary>
        byte[] POVUpSlowCommand = Encoding.ASCII.GetBytes("sim/general/rot_up_slow");
        byte[] POVDownSlowCommand = Encoding.ASCII.GetBytes("sim/general/rot_down_slow");
        byte[] POVLeftSlowCommand = Encoding.ASCII.GetBytes("sim/general/rot_left_slow");
        byte[] POVRightSlowCommand = Encoding.ASCII.GetBytes("sim/general/rot_right_slow");
        byte[] POVUpCommand = Encoding.ASCII.GetBytes("sim/general/rot_up");
        byte[] POVDownCommand = Encoding.ASCII.GetBytes("sim/general/rot_down");
        byte[] POVLeftCommand = Encoding.ASCII.GetBytes("sim/general/rot_left");
        byte[] POVRightCommand = Encoding.ASCII.GetBytes("sim/general/rot_right");
        byte[] POVUpFastCommand = Encoding.ASCII.GetBytes("sim/general/rot_up_fast");
        byte[] POVDownFastCommand = Encoding.ASCII.GetBytes("sim/general/rot_down_fast");
        byte[] POVLeftFastCommand = Encoding.ASCII.GetBytes("sim/general/rot_left_fast");
        byte[] POVRightFastCommand = Encoding.ASCII.GetBytes("sim/general/rot_right_fast");
        byte[] APDisengageCommand = Encoding.ASCII.GetBytes("sim/autopilot/servos_off_any");
        byte[] CameraViewChaseCommand = Encoding.ASCII.GetBytes("sim/view/chase");
        byte[] CameraView3dCockpitCommand = Encoding.ASCII.GetBytes("sim/view/3d_cockpit");
        byte[] yokoPTTCommand = Encoding.ASCII.GetBytes("sim/operation/contact_atc");
        byte[] PauseGameCommand = Encoding.ASCII.GetBytes("sim/operation/pause_toggle");
        /// <summary>
        /// Two separate control-wheel-steer command names are kept, and each is built into its own
        /// packet in the constructor.
        /// </summary>
        byte[] CwsAutopilotCommand1 = Encoding.ASCII.GetBytes("sim/autopilot/control_wheel_steer");
        byte[] CwsAutopilotCommand2 = Encoding.ASCII.GetBytes("sim/autopilot/control_wheel_steering");
        byte[] TakeScreenshotCommand = Encoding.ASCII.GetBytes("sim/operation/screenshot");
        byte[] NextViewCommand = Encoding.ASCII.GetBytes("");
        byte[] ReloadFlightCommand = Encoding.ASCII.GetBytes("sim/operation/reset_flight");
        byte[] ExitXplaneCommand = Encoding.ASCII.GetBytes("sim/operation/quit");
        /// <summary>
        /// Packet arrays for the yoke group. The first three receive the value header; everything
        /// from pitchTrimDownPacket on receives the command header.
        /// </summary>
        byte[] YokoViewIsExternalPacket = new byte[509];
        byte[] yokePitchPacket = new byte[509];
        byte[] yokeRollPacket = new byte[509];
        byte[] pitchTrimDownPacket = new byte[509];
        byte[] pitchTrimUpPacket = new byte[509];
        byte[] rudderTrimLeftPacket = new byte[509];
        byte[] rudderTrimRightPacket = new byte[509];
        byte[] POVUpSlowPacket = new byte[509];
        byte[] POVDownSlowPacket = new byte[509];
        byte[] POVLeftSlowPacket = new byte[509];
        byte[] POVRightSlowPacket = new byte[509];
        byte[] POVUpPacket = new byte[509];
        byte[] POVDownPacket = new byte[509];
        byte[] POVLeftPacket = new byte[509];
        byte[] POVRightPacket = new byte[509];
        byte[] POVUpFastPacket = new byte[509];
        byte[] POVDownFastPacket = new byte[509];
        byte[] POVLeftFastPacket = new byte[509];
        byte[] POVRightFastPacket = new byte[509];
        byte[] APDisengagePacket = new byte[509];
        byte[] CameraViewChasePacket = new byte[509];
        byte[] CameraView3dCockpitPacket = new byte[509];
        byte[] yokoPTTPacket = new byte[509];
        byte[] PauseGamePacket = new byte[509];
        byte[] CwsAutopilotPacket1 = new byte[509];
        byte[] CwsAutopilotPacket2 = new byte[509];
        byte[] TakeScreenshotPacket = new byte[509];
        byte[] NextViewPacket = new byte[509];
        byte[] ReloadFlightPacket = new byte[509];
        byte[] ExitXplanePacket = new byte[509];

        /// <summary>
        /// Electrical, engine-start, light, ice, fuel, gear, flap, trim and inverter names. Several
        /// switches appear twice: once as a dataref and once as up/down command names under a
        /// different root. That lets a switch be driven either way.
        /// </summary>
        byte[] avionicsDref = Encoding.ASCII.GetBytes("sim/cockpit/electrical/avionics_on");
        byte[] avionics2Dref = Encoding.ASCII.GetBytes("sim/cockpit2/electrical/cross_tie");
        /// <summary>
        /// Left uses index [0] and right uses index [1] of the same generator_on array. The same
        /// left-0, right-1 pairing holds for the ignition, igniter, auto-ignite, fuel pump, cowl
        /// flap, prop heat and engine anti-ice names.
        /// </summary>
        byte[] leftAlternatorDref = Encoding.ASCII.GetBytes("sim/cockpit2/electrical/generator_on[0]");
        byte[] batteryDref = Encoding.ASCII.GetBytes("sim/cockpit2/electrical/battery_on[0]");
        byte[] efisPowerDref = Encoding.ASCII.GetBytes("laminar/c90/avionics/switch_pos/EFIS_power[0]");
        byte[] rightAlternatorDref = Encoding.ASCII.GetBytes("sim/cockpit2/electrical/generator_on[1]");
        /// <summary>
        /// Each switch has a separate up and a separate down command, four names in all for the two
        /// generators. Each name is 43 bytes and lands at offsets 5 to 47 of its packet.
        /// </summary>
        byte[] leftAlternatorLaminarUpCommand = Encoding.ASCII.GetBytes("laminar/c90/electrical/switch/generator1_up");
        byte[] leftAlternatorLaminarDnCommand = Encoding.ASCII.GetBytes("laminar/c90/electrical/switch/generator1_dn");
        byte[] rightAlternatorLaminarUpCommand = Encoding.ASCII.GetBytes("laminar/c90/electrical/switch/generator2_up");
        byte[] rightAlternatorLaminarDnCommand = Encoding.ASCII.GetBytes("laminar/c90/electrical/switch/generator2_dn");
        /// <summary>
        /// ignition_on and igniter_on are different datarefs, both indexed [0]/[1]. They end up in
        /// two separate packet pairs, the magneto pair and the turboprop pair.
        /// </summary>
        byte[] magnetoEngineLeftDref = Encoding.ASCII.GetBytes("sim/cockpit2/engine/actuators/ignition_on[0]");
        byte[] magnetoEngineRightDref = Encoding.ASCII.GetBytes("sim/cockpit2/engine/actuators/ignition_on[1]");
        byte[] turboPropEngineLeftDref = Encoding.ASCII.GetBytes("sim/cockpit2/engine/actuators/igniter_on[0]");
        byte[] turboPropEngineRightDref = Encoding.ASCII.GetBytes("sim/cockpit2/engine/actuators/igniter_on[1]");
        byte[] turboPropEngineLeftUpCommand = Encoding.ASCII.GetBytes("laminar/c90/powerplant/switch/ign_start_up_L");
        byte[] turboPropEngineLeftDnCommand = Encoding.ASCII.GetBytes("laminar/c90/powerplant/switch/ign_start_dn_L");
        byte[] turboPropEngineRightUpCommand = Encoding.ASCII.GetBytes("laminar/c90/powerplant/switch/ign_start_up_R");
        byte[] turboPropEngineRightDnCommand = Encoding.ASCII.GetBytes("laminar/c90/powerplant/switch/ign_start_dn_R");
        /// <summary>
        /// Auto-ignition follows the same dual pattern as the generators: an indexed dataref per
        /// engine plus an up/down command pair per engine.
        /// </summary>
        byte[] turboPropLeftEngineAutoIgnitionDref = Encoding.ASCII.GetBytes("sim/cockpit2/engine/actuators/auto_ignite_on[0]");
        byte[] turboPropRightEngineAutoIgnitionDref = Encoding.ASCII.GetBytes("sim/cockpit2/engine/actuators/auto_ignite_on[1]");
        byte[] turboPropLeftEngineAutoIgnitionUpCommand = Encoding.ASCII.GetBytes("laminar/c90/electrical/switch/auto_ignition_L_up");
        byte[] turboPropLeftEngineAutoIgnitionDnCommand = Encoding.ASCII.GetBytes("laminar/c90/electrical/switch/auto_ignition_L_dn");
        byte[] turboPropRightEngineAutoIgnitionUpCommand = Encoding.ASCII.GetBytes("laminar/c90/electrical/switch/auto_ignition_R_up");
        byte[] turboPropRightEngineAutoIgnitionDnCommand = Encoding.ASCII.GetBytes("laminar/c90/electrical/switch/auto_ignition_R_dn");
        /// <summary>
        /// Starter and magneto-off commands are numbered 1 and 2 for left and right. Unlike the
        /// up/down switch commands above, they use the sim/ root.
        /// </summary>
        byte[] leftEngineIgnitionCommand = Encoding.ASCII.GetBytes("sim/starters/engage_starter_1");
        byte[] leftEngineIgnitionOffCommand = Encoding.ASCII.GetBytes("sim/magnetos/magnetos_off_1");
        byte[] rightEngineIgnitionCommand = Encoding.ASCII.GetBytes("sim/starters/engage_starter_2");
        byte[] rightEngineIgnitionOffCommand = Encoding.ASCII.GetBytes("sim/magnetos/magnetos_off_2");
        byte[] primeLeftDref = Encoding.ASCII.GetBytes("sim/cockpit2/engine/actuators/fuel_pump_on[0]");
        byte[] primeRightDref = Encoding.ASCII.GetBytes("sim/cockpit2/engine/actuators/fuel_pump_on[1]");
        byte[] parkingBrakeDref = Encoding.ASCII.GetBytes("sim/cockpit2/controls/parking_brake_ratio");
        /// <summary>
        /// Light names mix two dataref families. Most are single sim/cockpit/electrical/ values,
        /// while landingLightsRDref and recognLightsDref are indexed sim/cockpit2/switches/ array
        /// entries. So the left and right landing lights go to differently shaped names.
        /// </summary>
        byte[] beaconLightsDref = Encoding.ASCII.GetBytes("sim/cockpit/electrical/beacon_lights_on");
        byte[] landingLightsLDref = Encoding.ASCII.GetBytes("sim/cockpit/electrical/landing_lights_on");
        byte[] landingLightsRDref = Encoding.ASCII.GetBytes("sim/cockpit2/switches/landing_lights_switch[1]");
        byte[] recognLightsDref = Encoding.ASCII.GetBytes("sim/cockpit2/switches/generic_lights_switch[2]");
        byte[] taxiLightsDref = Encoding.ASCII.GetBytes("sim/cockpit/electrical/taxi_light_on");
        byte[] navLightsDref = Encoding.ASCII.GetBytes("sim/cockpit/electrical/nav_lights_on");
        byte[] strobeLightsDref = Encoding.ASCII.GetBytes("sim/cockpit/electrical/strobe_lights_on");
        /// <summary>
        /// Pitot heat uses separate pilot and copilot names. Prop heat and engine air anti-ice use
        /// per-engine indices [0] and [1].
        /// </summary>
        byte[] pitotHeatLeftDref = Encoding.ASCII.GetBytes("sim/cockpit2/ice/ice_pitot_heat_on_pilot");
        byte[] pitotHeatRightDref = Encoding.ASCII.GetBytes("sim/cockpit2/ice/ice_pitot_heat_on_copilot");
        byte[] propDeiceLeftDref = Encoding.ASCII.GetBytes("sim/cockpit2/ice/ice_prop_heat_on_per_engine[0]");
        byte[] propDeiceRightDref = Encoding.ASCII.GetBytes("sim/cockpit2/ice/ice_prop_heat_on_per_engine[1]");
        byte[] antiIceEngineAirLDref = Encoding.ASCII.GetBytes("sim/cockpit2/ice/anti_ice_engine_air[0]");
        byte[] antiIceEngineAirRDref = Encoding.ASCII.GetBytes("sim/cockpit2/ice/anti_ice_engine_air[1]");
        byte[] propSyncDref = Encoding.ASCII.GetBytes("sim/cockpit2/switches/prop_sync_on");
        byte[] fuelPumpLeftDref = Encoding.ASCII.GetBytes("sim/cockpit2/engine/actuators/fuel_pump_on[0]");
        byte[] fuelPumpRightDref = Encoding.ASCII.GetBytes("sim/cockpit2/engine/actuators/fuel_pump_on[1]");
        byte[] landingGearDref = Encoding.ASCII.GetBytes("sim/cockpit2/controls/gear_handle_down");
        byte[] flapsDref = Encoding.ASCII.GetBytes("sim/cockpit2/controls/flap_ratio");
        byte[] cowlFlapsLeftDref = Encoding.ASCII.GetBytes("sim/cockpit2/engine/actuators/cowl_flap_ratio[0]");
        byte[] cowlFlapsRightDref = Encoding.ASCII.GetBytes("sim/cockpit2/engine/actuators/cowl_flap_ratio[1]");
        byte[] autofeatherDref = Encoding.ASCII.GetBytes("sim/cockpit2/switches/prop_feather_mode");
        /// <summary>
        /// EFIS power has one plain command and an up/down command pair, in addition to
        /// efisPowerDref, which is index [0] of its array.
        /// </summary>
        byte[] EFISPowerCommand = Encoding.ASCII.GetBytes("laminar/c90/avionics/switch/EFIS_power");
        byte[] EFISPowerUpCommand = Encoding.ASCII.GetBytes("laminar/c90/avionics/switch/EFIS_power_up");
        byte[] EFISPowerDnCommand = Encoding.ASCII.GetBytes("laminar/c90/avionics/switch/EFIS_power_dn");
        /// <summary>
        /// Eleven brightness names. The first is a single sim/cockpit/electrical value; the other
        /// ten are indices [0] to [9] of one sim/cockpit2 array. So panelLightDref2 holds index 0
        /// and panelLightDref11 holds index 9.
        /// </summary>
        byte[] panelLightDref1 = Encoding.ASCII.GetBytes("sim/cockpit/electrical/instrument_brightness");
        byte[] panelLightDref2 = Encoding.ASCII.GetBytes("sim/cockpit2/switches/instrument_brightness_ratio[0]");
        byte[] panelLightDref3 = Encoding.ASCII.GetBytes("sim/cockpit2/switches/instrument_brightness_ratio[1]");
        byte[] panelLightDref4 = Encoding.ASCII.GetBytes("sim/cockpit2/switches/instrument_brightness_ratio[2]");
        byte[] panelLightDref5 = Encoding.ASCII.GetBytes("sim/cockpit2/switches/instrument_brightness_ratio[3]");
        byte[] panelLightDref6 = Encoding.ASCII.GetBytes("sim/cockpit2/switches/instrument_brightness_ratio[4]");
        byte[] panelLightDref7 = Encoding.ASCII.GetBytes("sim/cockpit2/switches/instrument_brightness_ratio[5]");
        byte[] panelLightDref8 = Encoding.ASCII.GetBytes("sim/cockpit2/switches/instrument_brightness_ratio[6]");
        byte[] panelLightDref9 = Encoding.ASCII.GetBytes("sim/cockpit2/switches/instrument_brightness_ratio[7]");
        byte[] panelLightDref10 = Encoding.ASCII.GetBytes("sim/cockpit2/switches/instrument_brightness_ratio[8]");
        byte[] panelLightDref11 = Encoding.ASCII.GetBytes("sim/cockpit2/switches/instrument_brightness_ratio[9]");
        /// <summary>
        /// Left and right tank selectors plus transfer-from and transfer-to. Each becomes a value
        /// packet with the name at offset 9.
        /// </summary>
        byte[] fuelTankSelectorLeftDref = Encoding.ASCII.GetBytes("sim/cockpit2/fuel/fuel_tank_selector_left");
        byte[] fuelTankSelectorRightDref = Encoding.ASCII.GetBytes("sim/cockpit2/fuel/fuel_tank_selector_right");
        byte[] fuelTankTransferFromDref = Encoding.ASCII.GetBytes("sim/cockpit2/fuel/fuel_tank_transfer_from");
        byte[] fuelTankTransferToDref = Encoding.ASCII.GetBytes("sim/cockpit2/fuel/fuel_tank_transfer_to");
        /// <summary>
        /// Value drefs for the three trims. They sit alongside the trim step commands in the yoke
        /// group.
        /// </summary>
        byte[] elevTrimDref = Encoding.ASCII.GetBytes("sim/cockpit2/controls/elevator_trim");
        byte[] rudderTrimDref = Encoding.ASCII.GetBytes("sim/cockpit2/controls/rudder_trim");
        byte[] aileronTrimDref = Encoding.ASCII.GetBytes("sim/cockpit2/controls/aileron_trim");
        /// <summary>
        /// Two inverter datarefs ([0] and [1]) but only one up command and one down command. Both
        /// inverters therefore share the single selector pair.
        /// </summary>
        byte[] inverter1Dref = Encoding.ASCII.GetBytes("sim/cockpit2/electrical/inverter_on[0]");
        byte[] inverter2Dref = Encoding.ASCII.GetBytes("sim/cockpit2/electrical/inverter_on[1]");
        byte[] inverterUpCommand = Encoding.ASCII.GetBytes("laminar/c90/electrical/switch/inverter_selector_up");
        byte[] inverterDnCommand = Encoding.ASCII.GetBytes("laminar/c90/electrical/switch/inverter_selector_dn");
        /// <summary>
        /// Packet arrays for the electrical group. Their declaration order differs from the name
        /// order above. Only the constructor's pairing of each packet with its name decides what a
        /// packet carries.
        /// </summary>
        byte[] avionicsPacket = new byte[509];
        byte[] avionics2Packet = new byte[509];
        byte[] leftAlternatorPacket = new byte[509];
        byte[] batteryPacket = new byte[509];
        byte[] efisPowerPacket = new byte[509];
        byte[] efisPowerUpPacket = new byte[509];
        byte[] efisPowerDnPacket = new byte[509];
        byte[] rightAlternatorPacket = new byte[509];
        byte[] leftAlternatorLaminarDnPacket = new byte[509];
        byte[] leftAlternatorLaminarUpPacket = new byte[509];
        byte[] rightAlternatorLaminarDnPacket = new byte[509];
        byte[] rightAlternatorLaminarUpPacket = new byte[509];
        byte[] magnetoEngineLeftPacket = new byte[509];
        byte[] magnetoEngineRightPacket = new byte[509];
        byte[] turboPropEngineLeftPacket = new byte[509];
        byte[] turboPropEngineRightPacket = new byte[509];
        byte[] turboPropEngineLeftUpPacket = new byte[509];
        byte[] turboPropEngineRightUpPacket = new byte[509];
        byte[] turboPropEngineLeftDnPacket = new byte[509];
        byte[] turboPropEngineRightDnPacket = new byte[509];
        byte[] turboPropLeftEngineAutoIgnitionPacket = new byte[509];
        byte[] turboPropLeftEngineAutoIgnitionUpLaminarPacket = new byte[509];
        byte[] turboPropLeftEngineAutoIgnitionDnLaminarPacket = new byte[509];
        byte[] turboPropRightEngineAutoIgnitionPacket = new byte[509];
        byte[] turboPropRightEngineAutoIgnitionUpPacket = new byte[509];
        byte[] turboPropRightEngineAutoIgnitionDnPacket = new byte[509];
        byte[] leftEngineIgnitionPacket = new byte[509];
        byte[] leftEngineIgnitionOffPacket = new byte[509];
        byte[] rightEngineIgnitionOffPacket = new byte[509];
        byte[] rightEngineIgnitionPacket = new byte[509];
        byte[] primeLeftPacket = new byte[509];
        byte[] primeRightPacket = new byte[509];
        byte[] parkingBrakePacket = new byte[509];
        byte[] beaconLightsPacket = new byte[509];
        byte[] landingLightsLPacket = new byte[509];
        byte[] landingLightsRPacket = new byte[509];
        byte[] recognLightsPacket = new byte[509];
        byte[] taxiLightsPacket = new byte[509];
        byte[] navLightsPacket = new byte[509];
        byte[] strobeLightsPacket = new byte[509];
        byte[] pitotHeatLeftPacket = new byte[509];
        byte[] pitotHeatRightPacket = new byte[509];
        byte[] propDeiceLeftPacket = new byte[509];
        byte[] propDeiceRightPacket = new byte[509];
        byte[] antiIceEngineAirLPacket = new byte[509];
        byte[] antiIceEngineAirRPacket = new byte[509];
        byte[] propSyncPacket = new byte[509];
        byte[] fuelPumpLeftPacket = new byte[509];
        byte[] fuelPumpRightPacket = new byte[509];
        byte[] landingGearPacket = new byte[509];
        byte[] flapsPacket = new byte[509];
        byte[] cowlFlapsLeftPacket = new byte[509];
        byte[] cowlFlapsRightPacket = new byte[509];
        byte[] autofeatherPacket = new byte[509];
        byte[] EFISPowerPacket = new byte[509];
        byte[] panelLightPacket1 = new byte[509];
        byte[] panelLightPacket2 = new byte[509];
        byte[] panelLightPacket3 = new byte[509];
        byte[] panelLightPacket4 = new byte[509];
        byte[] panelLightPacket5 = new byte[509];
        byte[] panelLightPacket6 = new byte[509];
        byte[] panelLightPacket7 = new byte[509];
        byte[] panelLightPacket8 = new byte[509];
        byte[] panelLightPacket9 = new byte[509];
        byte[] panelLightPacket10 = new byte[509];
        byte[] panelLightPacket11 = new byte[509];
        byte[] fuelTankSelectorLeftPacket = new byte[509];
        byte[] fuelTankSelectorRightPacket = new byte[509];
        byte[] fuelTankTransferFromPacket = new byte[509];
        byte[] fuelTankTransferToPacket = new byte[509];
        byte[] elevTrimPacket = new byte[509];
        byte[] rudderTrimPacket = new byte[509];
        byte[] aileronTrimPacket = new byte[509];
        byte[] inverter1Packet = new byte[509];
        byte[] inverterUpPacket = new byte[509];
        byte[] inverterDnPacket = new byte[509];
        byte[] inverter2Packet = new byte[509];

        /// <summary>
        /// Autopilot, radio and instrument names. Frequencies, heading, altitude, speed, barometer,
        /// gyro and course are value drefs; mode buttons and audio monitor switches are commands.
        /// </summary>
        byte[] autopilotMasterCommand = Encoding.ASCII.GetBytes("sim/autopilot/servos_toggle");
        byte[] flightDirectorCommand = Encoding.ASCII.GetBytes("sim/autopilot/fdir_toggle");
        /// <summary>
        /// COM names use the _hz_833 datarefs, while the NAV and ADF names use plain _hz ones. Each
        /// radio has an active name and a standby name, so the COM, NAV and ADF radios get ten
        /// value packets in all.
        /// </summary>
        byte[] com1FreqDref = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/com1_frequency_hz_833");
        byte[] com1StbyFreqDref = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/com1_standby_frequency_hz_833");
        byte[] com2FreqDref = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/com2_frequency_hz_833");
        byte[] com2StbyFreqDref = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/com2_standby_frequency_hz_833");
        byte[] nav1FreqDref = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/nav1_frequency_hz");
        byte[] nav1StbyFreqDref = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/nav1_standby_frequency_hz");
        byte[] nav2FreqDref = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/nav2_frequency_hz");
        byte[] nav2StbyFreqDref = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/nav2_standby_frequency_hz");
        byte[] apHdgDref = Encoding.ASCII.GetBytes("sim/cockpit2/autopilot/heading_dial_deg_mag_pilot");
        /// <summary>
        /// Audio-panel monitor commands, one per receiver: two COM, two NAV, DME, marker and ADF.
        /// Each is built into a command packet.
        /// </summary>
        byte[] com1ReceiverCommand = Encoding.ASCII.GetBytes("sim/audio_panel/monitor_audio_com1");
        byte[] com2ReceiverCommand = Encoding.ASCII.GetBytes("sim/audio_panel/monitor_audio_com2");
        byte[] nav1ReceiverCommand = Encoding.ASCII.GetBytes("sim/audio_panel/monitor_audio_nav1");
        byte[] nav2ReceiverCommand = Encoding.ASCII.GetBytes("sim/audio_panel/monitor_audio_nav2");
        byte[] dmeReceiverCommand = Encoding.ASCII.GetBytes("sim/audio_panel/monitor_audio_dme");
        byte[] mkrReceiverCommand = Encoding.ASCII.GetBytes("sim/audio_panel/monitor_audio_mkr");
        byte[] adfReceiverCommand = Encoding.ASCII.GetBytes("sim/audio_panel/monitor_audio_adf1");
        byte[] adfFreqDref = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/adf1_frequency_hz");
        byte[] adfStbyFreqDref = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/adf1_standby_frequency_hz");
        /// <summary>
        /// The transponder code and the transponder mode are two separate value drefs. Each name is
        /// 46 bytes.
        /// </summary>
        byte[] xpdrCodeDref = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/transponder_code");
        byte[] xpdrStatusDref = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/transponder_mode");
        byte[] yawDamperCommand = Encoding.ASCII.GetBytes("sim/systems/yaw_damper_toggle");
        byte[] autothrottleCommand = Encoding.ASCII.GetBytes("sim/autopilot/autothrottle_toggle");
        byte[] lvlChgCommand = Encoding.ASCII.GetBytes("sim/autopilot/level_change");
        byte[] apHdgBtnCommand = Encoding.ASCII.GetBytes("sim/autopilot/heading");
        /// <summary>
        /// Vertical speed has separate up and down step commands, besides the vertical speed mode
        /// command apVSCommand.
        /// </summary>
        byte[] apVSUpCommand = Encoding.ASCII.GetBytes("sim/autopilot/vertical_speed_up");
        byte[] apVSDnCommand = Encoding.ASCII.GetBytes("sim/autopilot/vertical_speed_down");
        byte[] apAltitudeDref = Encoding.ASCII.GetBytes("sim/cockpit2/autopilot/altitude_dial_ft");
        byte[] apIASDref = Encoding.ASCII.GetBytes("sim/cockpit2/autopilot/airspeed_dial_kts");
        byte[] baroSettingDref = Encoding.ASCII.GetBytes("sim/cockpit2/gauges/actuators/barometer_setting_in_hg_pilot");
        byte[] gyroSettingDref = Encoding.ASCII.GetBytes("sim/cockpit/gyros/psi_ind_vac_pilot_degm");
        byte[] crs1Dref = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/nav1_obs_deg_mag_pilot");
        byte[] crs2Dref = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/nav2_obs_deg_mag_pilot");
        byte[] apNavCommand = Encoding.ASCII.GetBytes("sim/autopilot/NAV");
        byte[] apVnavCommand = Encoding.ASCII.GetBytes("sim/autopilot/vnav");
        byte[] apAprCommand = Encoding.ASCII.GetBytes("sim/autopilot/approach");
        byte[] apRevCommand = Encoding.ASCII.GetBytes("sim/autopilot/back_course");
        byte[] apAltCommand = Encoding.ASCII.GetBytes("sim/autopilot/altitude_hold");
        byte[] apVSCommand = Encoding.ASCII.GetBytes("sim/autopilot/vertical_speed");
        /// <summary>
        /// Packet arrays for the autopilot and radio group. Each is paired with exactly one name
        /// above in the constructor.
        /// </summary>
        byte[] autopilotMasterPacket = new byte[509];
        byte[] flightDirectorPacket = new byte[509];
        byte[] com1FreqPacket = new byte[509];
        byte[] com1StbyFreqPacket = new byte[509];
        byte[] com2FreqPacket = new byte[509];
        byte[] com2StbyFreqPacket = new byte[509];
        byte[] nav1FreqPacket = new byte[509];
        byte[] nav1StbyFreqPacket = new byte[509];
        byte[] nav2FreqPacket = new byte[509];
        byte[] nav2StbyFreqPacket = new byte[509];
        byte[] apHdgPacket = new byte[509];
        byte[] com1ReceiverPacket = new byte[509];
        byte[] com2ReceiverPacket = new byte[509];
        byte[] nav1ReceiverPacket = new byte[509];
        byte[] nav2ReceiverPacket = new byte[509];
        byte[] dmeReceiverPacket = new byte[509];
        byte[] mkrReceiverPacket = new byte[509];
        byte[] adfReceiverPacket = new byte[509];
        byte[] adfFreqPacket = new byte[509];
        byte[] adfStbyFreqPacket = new byte[509];
        byte[] xpdrCodePacket = new byte[509];
        byte[] xpdrStatusPacket = new byte[509];
        byte[] yawDamperPacket = new byte[509];
        byte[] autothrottlePacket = new byte[509];
        byte[] lvlChgPacket = new byte[509];
        byte[] apHdgBtnPacket = new byte[509];
        byte[] apVSUpPacket = new byte[509];
        byte[] apVSDnPacket = new byte[509];
        byte[] apAltitudePacket = new byte[509];
        byte[] apIASPacket = new byte[509];
        byte[] baroSettingPacket = new byte[509];
        byte[] gyroSettingPacket = new byte[509];
        byte[] crs1Packet = new byte[509];
        byte[] crs2Packet = new byte[509];
        byte[] apNavPacket = new byte[509];
        byte[] apVnavPacket = new byte[509];
        byte[] apAprPacket = new byte[509];
        byte[] apRevPacket = new byte[509];
        byte[] apAltPacket = new byte[509];
        byte[] apVSPacket = new byte[509];

        /// <summary>
        /// Avionics on and off as two separate commands, in addition to the avionics_on dataref in
        /// the electrical group.
        /// </summary>
        byte[] avionicsOffCommand = Encoding.ASCII.GetBytes("sim/systems/avionics_off");
        byte[] avionicsOnCommand = Encoding.ASCII.GetBytes("sim/systems/avionics_on");
        byte[] avionicsOffPacket = new byte[509];
        byte[] avionicsOnPacket = new byte[509];

        /// <summary>
        /// Last-known positions, held as floats and starting at 0. As instance fields they persist
        /// between calls on this object.
        /// </summary>
        private float lastLeftAlternator = 0;
        private float lastRightAlternator = 0;
        private float lastLeftEngStartProp = 0;
        private float lastRightEngStartProp = 0;
        /// <summary>
        /// The two inverter positions start at 1, unlike the four fields above, which start at 0.
        /// </summary>
        private float lastInverter1Pos = 1;
        private float lastInverter2Pos = 1;

        /// <summary>
        /// Fuel pump on and off commands, numbered 1 for left and 2 for right. They complement the
        /// fuel_pump_on datarefs used by the fuel pump and prime packets.
        /// </summary>
        byte[] fuelPumpLOffCommand = Encoding.ASCII.GetBytes("sim/fuel/fuel_pump_1_off");
        byte[] fuelPumpLOnCommand = Encoding.ASCII.GetBytes("sim/fuel/fuel_pump_1_on");
        byte[] fuelPumpLOffPacket = new byte[509];
        byte[] fuelPumpLOnPacket = new byte[509];
        byte[] fuelPumpROffCommand = Encoding.ASCII.GetBytes("sim/fuel/fuel_pump_2_off");
        byte[] fuelPumpROnCommand = Encoding.ASCII.GetBytes("sim/fuel/fuel_pump_2_on");
        byte[] fuelPumpROffPacket = new byte[509];
        byte[] fuelPumpROnPacket = new byte[509];

        /// <summary>
        /// All three flags start true, and as instance fields they keep their state between input
        /// callbacks.
        /// </summary>
        private bool ReleasePov = true;
        private bool ReleaseYokoPttContactAtcButton = true;
        private bool ReleasedYokoNeoOptionsListButton = true;

        /// <summary>
        /// Public counters and a status byte, all starting at zero.
        /// </summary>
        public int fps = 0;
        public byte audioXplaneByte = 0x00;
        public int xPlaneTimeoutCounter = 0; 
        /// <summary>
        /// An array of length 1. Its single element is null until it is assigned, because creating
        /// an array of a reference type creates no DataRef objects.
        /// </summary>
        public SolvoRio.Models.Xplane.DataRef[] colDataRefs = new SolvoRio.Models.Xplane.DataRef[1];
        /// <summary>
        /// Runs its setup once, in a fixed order: socket, timer, packet headers and names, panel
        /// assignations, then connect(). Apart from the socket and the final calls, the work here
        /// only fills arrays that belong to this instance.
        /// </summary>
        public GameXplane()
        {
            // Creates the client only when none has been assigned yet. Binding the same port a
            // second time would make the UdpClient constructor throw.
            if(udpXplane == null)
            {
                // Binds local UDP port 49005. If another socket already holds that port, the
                // constructor throws a SocketException and nothing below runs.
                udpXplane = new UdpClient(49005);
                // One-byte input and output buffers for the control call. The input byte is zero
                // because new arrays start zeroed.
                byte[] inValue = new byte[1];
                byte[] outValue = new byte[1];
                // On Windows only (elsewhere the code is unknown and IOControl throws), passes a raw
                // control code to the bound socket through Socket.IOControl. The unchecked cast is
                // required because 0x9800000C is larger than int.MaxValue, and a constant
                // conversion like that will not compile in a checked context.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT) udpXplane.Client.IOControl(unchecked((int)0x9800000C), inValue, outValue);
            }

            // Ticks every 32 ms, about 31 times a second, at DispatcherPriority.Send, and calls
            // TimerMagnetos_callback on the dispatcher.
            _timerMagnetos = new DispatcherTimer(TimeSpan.FromMilliseconds(32), DispatcherPriority.Send, TimerMagnetos_callback);
            // Switched off straight after creation, so the callback does not run until something
            // sets IsEnabled back to true.
            _timerMagnetos.IsEnabled = false;

            //Header - first 4 bytes must be ‘DREF’ followed by the string 0x00
            xPlanePacket[0] = 68;
            // Only the header is written into xPlanePacket; no name is copied into it here.
            xPlanePacket[1] = 82;
            xPlanePacket[2] = 69;
            xPlanePacket[3] = 70;
            xPlanePacket[4] = 0;

            // Every value packet is stamped the same way: four header bytes, a zero at offset 4,
            // and then the name copied at offset 9. Byte 4 and all bytes after the name are
            // already zero from allocation.
            throttle1Packet[0] = 68;
            throttle1Packet[1] = 82;
            throttle1Packet[2] = 69;
            throttle1Packet[3] = 70;
            throttle1Packet[4] = 0;
            // Copies the 47-byte name to offsets 9 to 55. Offsets 5 to 8 stay zero between header
            // and name, and offset 56 stays zero to end the name.
            Array.Copy(throttle1Dref, 0, throttle1Packet, 9, throttle1Dref.Length);
            throttle2Packet[0] = 68;
            throttle2Packet[1] = 82;
            throttle2Packet[2] = 69;
            throttle2Packet[3] = 70;
            throttle2Packet[4] = 0;
            Array.Copy(throttle2Dref, 0, throttle2Packet, 9, throttle2Dref.Length);
            // The beta reverse names are 56 bytes, so each fills offsets 9 to 64 and leaves offset
            // 65 as the terminating zero.
            throttle1BetaPacket[0] = 68;
            throttle1BetaPacket[1] = 82;
            throttle1BetaPacket[2] = 69;
            throttle1BetaPacket[3] = 70;
            throttle1BetaPacket[4] = 0;
            Array.Copy(throttle1BetaDref, 0, throttle1BetaPacket, 9, throttle1BetaDref.Length);
            throttle2BetaPacket[0] = 68;
            throttle2BetaPacket[1] = 82;
            throttle2BetaPacket[2] = 69;
            throttle2BetaPacket[3] = 70;
            throttle2BetaPacket[4] = 0;
            Array.Copy(throttle2BetaDref, 0, throttle2BetaPacket, 9, throttle2BetaDref.Length);
            // The jet reverse names are 55 bytes, one shorter than the beta names, and end at
            // offset 63.
            throttle1JetPacket[0] = 68;
            throttle1JetPacket[1] = 82;
            throttle1JetPacket[2] = 69;
            throttle1JetPacket[3] = 70;
            throttle1JetPacket[4] = 0;
            Array.Copy(throttle1JetDref, 0, throttle1JetPacket, 9, throttle1JetDref.Length);
            throttle2JetPacket[0] = 68;
            throttle2JetPacket[1] = 82;
            throttle2JetPacket[2] = 69;
            throttle2JetPacket[3] = 70;
            throttle2JetPacket[4] = 0;
            Array.Copy(throttle2JetDref, 0, throttle2JetPacket, 9, throttle2JetDref.Length);
            // At 60 bytes, the propeller names are among the longest value names here. They end at
            // offset 68, still far inside the 499-byte limit.
            propeller1Packet[0] = 68;
            propeller1Packet[1] = 82;
            propeller1Packet[2] = 69;
            propeller1Packet[3] = 70;
            propeller1Packet[4] = 0;
            Array.Copy(propeller1Dref, 0, propeller1Packet, 9, propeller1Dref.Length);
            propeller2Packet[0] = 68;
            propeller2Packet[1] = 82;
            propeller2Packet[2] = 69;
            propeller2Packet[3] = 70;
            propeller2Packet[4] = 0;
            Array.Copy(propeller2Dref, 0, propeller2Packet, 9, propeller2Dref.Length);
            // The mixture names are 46 bytes each and fill offsets 9 to 54.
            mixture1Packet[0] = 68;
            mixture1Packet[1] = 82;
            mixture1Packet[2] = 69;
            mixture1Packet[3] = 70;
            mixture1Packet[4] = 0;
            Array.Copy(mixture1Dref, 0, mixture1Packet, 9, mixture1Dref.Length);
            mixture2Packet[0] = 68;
            mixture2Packet[1] = 82;
            mixture2Packet[2] = 69;
            mixture2Packet[3] = 70;
            mixture2Packet[4] = 0;
            Array.Copy(mixture2Dref, 0, mixture2Packet, 9, mixture2Dref.Length);
            // The 28-byte emergency power name fills offsets 9 to 36 and is handled exactly like
            // the sim/ names.
            emergencyPowerPacket[0] = 68;
            emergencyPowerPacket[1] = 82;
            emergencyPowerPacket[2] = 69;
            emergencyPowerPacket[3] = 70;
            emergencyPowerPacket[4] = 0;
            Array.Copy(emergencyPowerDref, 0, emergencyPowerPacket, 9, emergencyPowerDref.Length);
            // Command packets use the second header: bytes 67, 77, 78 and 68 followed by a zero.
            // The name goes straight after it at offset 5, with no four-byte gap.
            goaroundPacket[0] = 67;
            goaroundPacket[1] = 77;
            goaroundPacket[2] = 78;
            goaroundPacket[3] = 68;
            goaroundPacket[4] = 0;
            // Copies the 32-byte name to offsets 5 to 36; offset 37 stays zero and ends the name.
            // The 506-byte array would accept a name of up to 501 bytes before Array.Copy threw.
            Array.Copy(goaroundCommand, 0, goaroundPacket, 5, goaroundCommand.Length);

            // The 31-byte rudder name fills offsets 9 to 39.
            rudderPacket[0] = 68;
            rudderPacket[1] = 82;
            rudderPacket[2] = 69;
            rudderPacket[3] = 70;
            rudderPacket[4] = 0;
            Array.Copy(rudderDref, 0, rudderPacket, 9, rudderDref.Length);
            // The 39-byte steering name fills offsets 9 to 47.
            steerPacket[0] = 68;
            steerPacket[1] = 82;
            steerPacket[2] = 69;
            steerPacket[3] = 70;
            steerPacket[4] = 0;
            Array.Copy(steerDref, 0, steerPacket, 9, steerDref.Length);
            // The 43-byte steering override name fills offsets 9 to 51. It has its own packet
            // separate from the steering value packet.
            steerOverridePacket[0] = 68;
            steerOverridePacket[1] = 82;
            steerOverridePacket[2] = 69;
            steerOverridePacket[3] = 70;
            steerOverridePacket[4] = 0;
            Array.Copy(steerOverrideDref, 0, steerOverridePacket, 9, steerOverrideDref.Length);
            // The 42-byte toe-brake override name fills offsets 9 to 50.
            brakeOverridePacket[0] = 68;
            brakeOverridePacket[1] = 82;
            brakeOverridePacket[2] = 69;
            brakeOverridePacket[3] = 70;
            brakeOverridePacket[4] = 0;
            Array.Copy(brakeOverrideDref, 0, brakeOverridePacket, 9, brakeOverrideDref.Length);
            // The left brake name is 38 bytes and the right is 39, so they end at offsets 46 and
            // 47 in their separate packets.
            leftBrakePacket[0] = 68;
            leftBrakePacket[1] = 82;
            leftBrakePacket[2] = 69;
            leftBrakePacket[3] = 70;
            leftBrakePacket[4] = 0;
            Array.Copy(leftBrakeDref, 0, leftBrakePacket, 9, leftBrakeDref.Length);
            rightBrakePacket[0] = 68;
            rightBrakePacket[1] = 82;
            rightBrakePacket[2] = 69;
            rightBrakePacket[3] = 70;
            rightBrakePacket[4] = 0;
            Array.Copy(rightBrakeDref, 0, rightBrakePacket, 9, rightBrakeDref.Length);

            // The 34-byte external-view name fills offsets 9 to 42. Like any other value packet,
            // it leaves the four value bytes at 5 to 8.
            YokoViewIsExternalPacket[0] = 68;
            YokoViewIsExternalPacket[1] = 82;
            YokoViewIsExternalPacket[2] = 69;
            YokoViewIsExternalPacket[3] = 70;
            YokoViewIsExternalPacket[4] = 0;
            Array.Copy(YokoViewIsExternalDref, 0, YokoViewIsExternalPacket, 9, YokoViewIsExternalDref.Length);

            // Pitch is 38 bytes and roll is 37 bytes. Each goes into its own value packet.
            yokePitchPacket[0] = 68;
            yokePitchPacket[1] = 82;
            yokePitchPacket[2] = 69;
            yokePitchPacket[3] = 70;
            yokePitchPacket[4] = 0;
            Array.Copy(yokePitchDref, 0, yokePitchPacket, 9, yokePitchDref.Length);
            yokeRollPacket[0] = 68;
            yokeRollPacket[1] = 82;
            yokeRollPacket[2] = 69;
            yokeRollPacket[3] = 70;
            yokeRollPacket[4] = 0;
            Array.Copy(yokeRollDref, 0, yokeRollPacket, 9, yokeRollDref.Length);
            // The pitch trim commands are 40 bytes (down) and 38 bytes (up). At offset 5 they end
            // at offsets 44 and 42.
            pitchTrimDownPacket[0] = 67;
            pitchTrimDownPacket[1] = 77;
            pitchTrimDownPacket[2] = 78;
            pitchTrimDownPacket[3] = 68;
            pitchTrimDownPacket[4] = 0;
            Array.Copy(pitchTrimDownCommand, 0, pitchTrimDownPacket, 5, pitchTrimDownCommand.Length);
            pitchTrimUpPacket[0] = 67;
            pitchTrimUpPacket[1] = 77;
            pitchTrimUpPacket[2] = 78;
            pitchTrimUpPacket[3] = 68;
            pitchTrimUpPacket[4] = 0;
            Array.Copy(pitchTrimUpCommand, 0, pitchTrimUpPacket, 5, pitchTrimUpCommand.Length);
            // The rudder trim commands are 36 bytes (left) and 37 bytes (right), ending at offsets
            // 40 and 41.
            rudderTrimLeftPacket[0] = 67;
            rudderTrimLeftPacket[1] = 77;
            rudderTrimLeftPacket[2] = 78;
            rudderTrimLeftPacket[3] = 68;
            rudderTrimLeftPacket[4] = 0;
            Array.Copy(rudderTrimLeftCommand, 0, rudderTrimLeftPacket, 5, rudderTrimLeftCommand.Length);
            rudderTrimRightPacket[0] = 67;
            rudderTrimRightPacket[1] = 77;
            rudderTrimRightPacket[2] = 78;
            rudderTrimRightPacket[3] = 68;
            rudderTrimRightPacket[4] = 0;
            Array.Copy(rudderTrimRightCommand, 0, rudderTrimRightPacket, 5, rudderTrimRightCommand.Length);
            // The slow rotation names run from 23 bytes (up) to 26 bytes (right). They end between
            // offsets 27 and 30.
            POVUpSlowPacket[0] = 67;
            POVUpSlowPacket[1] = 77;
            POVUpSlowPacket[2] = 78;
            POVUpSlowPacket[3] = 68;
            POVUpSlowPacket[4] = 0;
            Array.Copy(POVUpSlowCommand, 0, POVUpSlowPacket, 5, POVUpSlowCommand.Length);
            POVDownSlowPacket[0] = 67;
            POVDownSlowPacket[1] = 77;
            POVDownSlowPacket[2] = 78;
            POVDownSlowPacket[3] = 68;
            POVDownSlowPacket[4] = 0;
            Array.Copy(POVDownSlowCommand, 0, POVDownSlowPacket, 5, POVDownSlowCommand.Length);
            POVLeftSlowPacket[0] = 67;
            POVLeftSlowPacket[1] = 77;
            POVLeftSlowPacket[2] = 78;
            POVLeftSlowPacket[3] = 68;
            POVLeftSlowPacket[4] = 0;
            Array.Copy(POVLeftSlowCommand, 0, POVLeftSlowPacket, 5, POVLeftSlowCommand.Length);
            POVRightSlowPacket[0] = 67;
            POVRightSlowPacket[1] = 77;
            POVRightSlowPacket[2] = 78;
            POVRightSlowPacket[3] = 68;
            POVRightSlowPacket[4] = 0;
            Array.Copy(POVRightSlowCommand, 0, POVRightSlowPacket, 5, POVRightSlowCommand.Length);
            // The plain rotation names are the shortest of the three speeds: 18 bytes for up, 20
            // for down and left, and 21 for right.
            POVUpPacket[0] = 67;
            POVUpPacket[1] = 77;
            POVUpPacket[2] = 78;
            POVUpPacket[3] = 68;
            POVUpPacket[4] = 0;
            Array.Copy(POVUpCommand, 0, POVUpPacket, 5, POVUpCommand.Length);
            POVDownPacket[0] = 67;
            POVDownPacket[1] = 77;
            POVDownPacket[2] = 78;
            POVDownPacket[3] = 68;
            POVDownPacket[4] = 0;
            Array.Copy(POVDownCommand, 0, POVDownPacket, 5, POVDownCommand.Length);
            POVLeftPacket[0] = 67;
            POVLeftPacket[1] = 77;
            POVLeftPacket[2] = 78;
            POVLeftPacket[3] = 68;
            POVLeftPacket[4] = 0;
            Array.Copy(POVLeftCommand, 0, POVLeftPacket, 5, POVLeftCommand.Length);
            POVRightPacket[0] = 67;
            POVRightPacket[1] = 77;
            POVRightPacket[2] = 78;
            POVRightPacket[3] = 68;
            POVRightPacket[4] = 0;
            Array.Copy(POVRightCommand, 0, POVRightPacket, 5, POVRightCommand.Length);
            // The fast rotation names mirror the slow set in length, with 23 bytes for up. Each
            // still sits at offset 5 behind the command header.
            POVUpFastPacket[0] = 67;
            POVUpFastPacket[1] = 77;
            POVUpFastPacket[2] = 78;
            POVUpFastPacket[3] = 68;
            POVUpFastPacket[4] = 0;
            Array.Copy(POVUpFastCommand, 0, POVUpFastPacket, 5, POVUpFastCommand.Length);
            POVDownFastPacket[0] = 67;
            POVDownFastPacket[1] = 77;
            POVDownFastPacket[2] = 78;
            POVDownFastPacket[3] = 68;
            POVDownFastPacket[4] = 0;
            Array.Copy(POVDownFastCommand, 0, POVDownFastPacket, 5, POVDownFastCommand.Length);
            POVLeftFastPacket[0] = 67;
            POVLeftFastPacket[1] = 77;
            POVLeftFastPacket[2] = 78;
            POVLeftFastPacket[3] = 68;
            POVLeftFastPacket[4] = 0;
            Array.Copy(POVLeftFastCommand, 0, POVLeftFastPacket, 5, POVLeftFastCommand.Length);
            POVRightFastPacket[0] = 67;
            POVRightFastPacket[1] = 77;
            POVRightFastPacket[2] = 78;
            POVRightFastPacket[3] = 68;
            POVRightFastPacket[4] = 0;
            Array.Copy(POVRightFastCommand, 0, POVRightFastPacket, 5, POVRightFastCommand.Length);

            // The chase view command is 14 bytes and fills offsets 5 to 18. The cockpit view
            // command is 19 bytes and ends at offset 23.
            CameraViewChasePacket[0] = 67;
            CameraViewChasePacket[1] = 77;
            CameraViewChasePacket[2] = 78;
            CameraViewChasePacket[3] = 68;
            CameraViewChasePacket[4] = 0;
            Array.Copy(CameraViewChaseCommand, 0, CameraViewChasePacket, 5, CameraViewChaseCommand.Length);
            CameraView3dCockpitPacket[0] = 67;
            CameraView3dCockpitPacket[1] = 77;
            CameraView3dCockpitPacket[2] = 78;
            CameraView3dCockpitPacket[3] = 68;
            CameraView3dCockpitPacket[4] = 0;
            Array.Copy(CameraView3dCockpitCommand, 0, CameraView3dCockpitPacket, 5, CameraView3dCockpitCommand.Length);

            // The 25-byte ATC contact command fills offsets 5 to 29.
            yokoPTTPacket[0] = 67;
            yokoPTTPacket[1] = 77;
            yokoPTTPacket[2] = 78;
            yokoPTTPacket[3] = 68;
            yokoPTTPacket[4] = 0;
            Array.Copy(yokoPTTCommand, 0, yokoPTTPacket, 5, yokoPTTCommand.Length);
            // The 28-byte autopilot servo-off command fills offsets 5 to 32.
            APDisengagePacket[0] = 67;
            APDisengagePacket[1] = 77;
            APDisengagePacket[2] = 78;
            APDisengagePacket[3] = 68;
            APDisengagePacket[4] = 0;
            Array.Copy(APDisengageCommand, 0, APDisengagePacket, 5, APDisengageCommand.Length);
            // The 26-byte pause command fills offsets 5 to 30.
            PauseGamePacket[0] = 67;
            PauseGamePacket[1] = 77;
            PauseGamePacket[2] = 78;
            PauseGamePacket[3] = 68;
            PauseGamePacket[4] = 0;
            Array.Copy(PauseGameCommand, 0, PauseGamePacket, 5, PauseGameCommand.Length);
            // The two control-wheel-steer names are 33 and 36 bytes long. Each gets its own
            // packet, so either one can be sent on its own.
            CwsAutopilotPacket1[0] = 67;
            CwsAutopilotPacket1[1] = 77;
            CwsAutopilotPacket1[2] = 78;
            CwsAutopilotPacket1[3] = 68;
            CwsAutopilotPacket1[4] = 0;
            Array.Copy(CwsAutopilotCommand1, 0, CwsAutopilotPacket1, 5, CwsAutopilotCommand1.Length);
            CwsAutopilotPacket2[0] = 67;
            CwsAutopilotPacket2[1] = 77;
            CwsAutopilotPacket2[2] = 78;
            CwsAutopilotPacket2[3] = 68;
            CwsAutopilotPacket2[4] = 0;
            Array.Copy(CwsAutopilotCommand2, 0, CwsAutopilotPacket2, 5, CwsAutopilotCommand2.Length);
            // The 24-byte screenshot command fills offsets 5 to 28.
            TakeScreenshotPacket[0] = 67;
            TakeScreenshotPacket[1] = 77;
            TakeScreenshotPacket[2] = 78;
            TakeScreenshotPacket[3] = 68;
            TakeScreenshotPacket[4] = 0;
            Array.Copy(TakeScreenshotCommand, 0, TakeScreenshotPacket, 5, TakeScreenshotCommand.Length);

            // The reset command is 26 bytes and the quit command is 18 bytes. Each sits at offset
            // 5 in its own 509-byte packet.
            ReloadFlightPacket[0] = 67;
            ReloadFlightPacket[1] = 77;
            ReloadFlightPacket[2] = 78;
            ReloadFlightPacket[3] = 68;
            ReloadFlightPacket[4] = 0;
            Array.Copy(ReloadFlightCommand, 0, ReloadFlightPacket, 5, ReloadFlightCommand.Length);
            ExitXplanePacket[0] = 67;
            ExitXplanePacket[1] = 77;
            ExitXplanePacket[2] = 78;
            ExitXplanePacket[3] = 68;
            ExitXplanePacket[4] = 0;
            Array.Copy(ExitXplaneCommand, 0, ExitXplanePacket, 5, ExitXplaneCommand.Length);

            // The 34-byte avionics dataref fills offsets 9 to 42. The 33-byte cross-tie name that
            // follows ends at offset 41.
            avionicsPacket[0] = 68;
            avionicsPacket[1] = 82;
            avionicsPacket[2] = 69;
            avionicsPacket[3] = 70;
            avionicsPacket[4] = 0;
            Array.Copy(avionicsDref, 0, avionicsPacket, 9, avionicsDref.Length);
            avionics2Packet[0] = 68;
            avionics2Packet[1] = 82;
            avionics2Packet[2] = 69;
            avionics2Packet[3] = 70;
            avionics2Packet[4] = 0;
            Array.Copy(avionics2Dref, 0, avionics2Packet, 9, avionics2Dref.Length);
            // The 39-byte generator [0] name fills offsets 9 to 47. Its right-hand twin below uses
            // index [1] and the same length.
            leftAlternatorPacket[0] = 68;
            leftAlternatorPacket[1] = 82;
            leftAlternatorPacket[2] = 69;
            leftAlternatorPacket[3] = 70;
            leftAlternatorPacket[4] = 0;
            Array.Copy(leftAlternatorDref, 0, leftAlternatorPacket, 9, leftAlternatorDref.Length);
            // The 37-byte battery name fills offsets 9 to 45.
            batteryPacket[0] = 68;
            batteryPacket[1] = 82;
            batteryPacket[2] = 69;
            batteryPacket[3] = 70;
            batteryPacket[4] = 0;
            Array.Copy(batteryDref, 0, batteryPacket, 9, batteryDref.Length);
            // The 45-byte EFIS power dataref is a value name outside the sim/ root and still goes
            // at offset 9.
            efisPowerPacket[0] = 68;
            efisPowerPacket[1] = 82;
            efisPowerPacket[2] = 69;
            efisPowerPacket[3] = 70;
            efisPowerPacket[4] = 0;
            Array.Copy(efisPowerDref, 0, efisPowerPacket, 9, efisPowerDref.Length);
            // The EFIS up and down commands are 41 bytes each. As commands, they sit at offsets 5
            // to 45.
            efisPowerUpPacket[0] = 67;
            efisPowerUpPacket[1] = 77;
            efisPowerUpPacket[2] = 78;
            efisPowerUpPacket[3] = 68;
            efisPowerUpPacket[4] = 0;
            Array.Copy(EFISPowerUpCommand, 0, efisPowerUpPacket, 5, EFISPowerUpCommand.Length);
            efisPowerDnPacket[0] = 67;
            efisPowerDnPacket[1] = 77;
            efisPowerDnPacket[2] = 78;
            efisPowerDnPacket[3] = 68;
            efisPowerDnPacket[4] = 0;
            Array.Copy(EFISPowerDnCommand, 0, efisPowerDnPacket, 5, EFISPowerDnCommand.Length);
            // The right generator name is the [1] twin of the left one: also 39 bytes, ending at
            // offset 47.
            rightAlternatorPacket[0] = 68;
            rightAlternatorPacket[1] = 82;
            rightAlternatorPacket[2] = 69;
            rightAlternatorPacket[3] = 70;
            rightAlternatorPacket[4] = 0;
            Array.Copy(rightAlternatorDref, 0, rightAlternatorPacket, 9, rightAlternatorDref.Length);
            // Four generator switch commands of 43 bytes each. Each fills offsets 5 to 47 of its
            // own packet.
            leftAlternatorLaminarUpPacket[0] = 67;
            leftAlternatorLaminarUpPacket[1] = 77;
            leftAlternatorLaminarUpPacket[2] = 78;
            leftAlternatorLaminarUpPacket[3] = 68;
            leftAlternatorLaminarUpPacket[4] = 0;
            Array.Copy(leftAlternatorLaminarUpCommand, 0, leftAlternatorLaminarUpPacket, 5, leftAlternatorLaminarUpCommand.Length);
            leftAlternatorLaminarDnPacket[0] = 67;
            leftAlternatorLaminarDnPacket[1] = 77;
            leftAlternatorLaminarDnPacket[2] = 78;
            leftAlternatorLaminarDnPacket[3] = 68;
            leftAlternatorLaminarDnPacket[4] = 0;
            Array.Copy(leftAlternatorLaminarDnCommand, 0, leftAlternatorLaminarDnPacket, 5, leftAlternatorLaminarDnCommand.Length);
            rightAlternatorLaminarUpPacket[0] = 67;
            rightAlternatorLaminarUpPacket[1] = 77;
            rightAlternatorLaminarUpPacket[2] = 78;
            rightAlternatorLaminarUpPacket[3] = 68;
            rightAlternatorLaminarUpPacket[4] = 0;
            Array.Copy(rightAlternatorLaminarUpCommand, 0, rightAlternatorLaminarUpPacket, 5, rightAlternatorLaminarUpCommand.Length);
            rightAlternatorLaminarDnPacket[0] = 67;
            rightAlternatorLaminarDnPacket[1] = 77;
            rightAlternatorLaminarDnPacket[2] = 78;
            rightAlternatorLaminarDnPacket[3] = 68;
            rightAlternatorLaminarDnPacket[4] = 0;
            Array.Copy(rightAlternatorLaminarDnCommand, 0, rightAlternatorLaminarDnPacket, 5, rightAlternatorLaminarDnCommand.Length);
            // The magneto names are 44 bytes. They are value packets indexed [0] for left and [1]
            // for right.
            magnetoEngineLeftPacket[0] = 68;
            magnetoEngineLeftPacket[1] = 82;
            magnetoEngineLeftPacket[2] = 69;
            magnetoEngineLeftPacket[3] = 70;
            magnetoEngineLeftPacket[4] = 0;
            Array.Copy(magnetoEngineLeftDref, 0, magnetoEngineLeftPacket, 9, magnetoEngineLeftDref.Length);
            magnetoEngineRightPacket[0] = 68;
            magnetoEngineRightPacket[1] = 82;
            magnetoEngineRightPacket[2] = 69;
            magnetoEngineRightPacket[3] = 70;
            magnetoEngineRightPacket[4] = 0;
            Array.Copy(magnetoEngineRightDref, 0, magnetoEngineRightPacket, 9, magnetoEngineRightDref.Length);
            // The igniter names are 43 bytes, one shorter than the magneto names, and end at
            // offset 51.
            turboPropEngineLeftPacket[0] = 68;
            turboPropEngineLeftPacket[1] = 82;
            turboPropEngineLeftPacket[2] = 69;
            turboPropEngineLeftPacket[3] = 70;
            turboPropEngineLeftPacket[4] = 0;
            Array.Copy(turboPropEngineLeftDref, 0, turboPropEngineLeftPacket, 9, turboPropEngineLeftDref.Length);
            turboPropEngineRightPacket[0] = 68;
            turboPropEngineRightPacket[1] = 82;
            turboPropEngineRightPacket[2] = 69;
            turboPropEngineRightPacket[3] = 70;
            turboPropEngineRightPacket[4] = 0;
            Array.Copy(turboPropEngineRightDref, 0, turboPropEngineRightPacket, 9, turboPropEngineRightDref.Length);
            // The right pair is built before the left pair. The order has no effect because each
            // packet is a separate array. Each start switch command is 44 bytes and ends at offset
            // 48.
            turboPropEngineRightUpPacket[0] = 67;
            turboPropEngineRightUpPacket[1] = 77;
            turboPropEngineRightUpPacket[2] = 78;
            turboPropEngineRightUpPacket[3] = 68;
            turboPropEngineRightUpPacket[4] = 0;
            Array.Copy(turboPropEngineRightUpCommand, 0, turboPropEngineRightUpPacket, 5, turboPropEngineRightUpCommand.Length);
            turboPropEngineRightDnPacket[0] = 67;
            turboPropEngineRightDnPacket[1] = 77;
            turboPropEngineRightDnPacket[2] = 78;
            turboPropEngineRightDnPacket[3] = 68;
            turboPropEngineRightDnPacket[4] = 0;
            Array.Copy(turboPropEngineRightDnCommand, 0, turboPropEngineRightDnPacket, 5, turboPropEngineRightDnCommand.Length);
            turboPropEngineLeftDnPacket[0] = 67;
            turboPropEngineLeftDnPacket[1] = 77;
            turboPropEngineLeftDnPacket[2] = 78;
            turboPropEngineLeftDnPacket[3] = 68;
            turboPropEngineLeftDnPacket[4] = 0;
            Array.Copy(turboPropEngineLeftDnCommand, 0, turboPropEngineLeftDnPacket, 5, turboPropEngineLeftDnCommand.Length);
            turboPropEngineLeftUpPacket[0] = 67;
            turboPropEngineLeftUpPacket[1] = 77;
            turboPropEngineLeftUpPacket[2] = 78;
            turboPropEngineLeftUpPacket[3] = 68;
            turboPropEngineLeftUpPacket[4] = 0;
            Array.Copy(turboPropEngineLeftUpCommand, 0, turboPropEngineLeftUpPacket, 5, turboPropEngineLeftUpCommand.Length);
            // The auto-ignition value names (47 bytes) and command names (48 bytes) are built
            // interleaved. The dataref packets use offset 9 and the command packets use offset 5.
            turboPropLeftEngineAutoIgnitionPacket[0] = 68;
            turboPropLeftEngineAutoIgnitionPacket[1] = 82;
            turboPropLeftEngineAutoIgnitionPacket[2] = 69;
            turboPropLeftEngineAutoIgnitionPacket[3] = 70;
            turboPropLeftEngineAutoIgnitionPacket[4] = 0;
            Array.Copy(turboPropLeftEngineAutoIgnitionDref, 0, turboPropLeftEngineAutoIgnitionPacket, 9, turboPropLeftEngineAutoIgnitionDref.Length);
            turboPropLeftEngineAutoIgnitionUpLaminarPacket[0] = 67;
            turboPropLeftEngineAutoIgnitionUpLaminarPacket[1] = 77;
            turboPropLeftEngineAutoIgnitionUpLaminarPacket[2] = 78;
            turboPropLeftEngineAutoIgnitionUpLaminarPacket[3] = 68;
            turboPropLeftEngineAutoIgnitionUpLaminarPacket[4] = 0;
            Array.Copy(turboPropLeftEngineAutoIgnitionUpCommand, 0, turboPropLeftEngineAutoIgnitionUpLaminarPacket, 5, turboPropLeftEngineAutoIgnitionUpCommand.Length);
            turboPropRightEngineAutoIgnitionPacket[0] = 68;
            turboPropRightEngineAutoIgnitionPacket[1] = 82;
            turboPropRightEngineAutoIgnitionPacket[2] = 69;
            turboPropRightEngineAutoIgnitionPacket[3] = 70;
            turboPropRightEngineAutoIgnitionPacket[4] = 0;
            Array.Copy(turboPropRightEngineAutoIgnitionDref, 0, turboPropRightEngineAutoIgnitionPacket, 9, turboPropRightEngineAutoIgnitionDref.Length);
            turboPropLeftEngineAutoIgnitionDnLaminarPacket[0] = 67;
            turboPropLeftEngineAutoIgnitionDnLaminarPacket[1] = 77;
            turboPropLeftEngineAutoIgnitionDnLaminarPacket[2] = 78;
            turboPropLeftEngineAutoIgnitionDnLaminarPacket[3] = 68;
            turboPropLeftEngineAutoIgnitionDnLaminarPacket[4] = 0;
            Array.Copy(turboPropLeftEngineAutoIgnitionDnCommand, 0, turboPropLeftEngineAutoIgnitionDnLaminarPacket, 5, turboPropLeftEngineAutoIgnitionDnCommand.Length);
            turboPropRightEngineAutoIgnitionDnPacket[0] = 67;
            turboPropRightEngineAutoIgnitionDnPacket[1] = 77;
            turboPropRightEngineAutoIgnitionDnPacket[2] = 78;
            turboPropRightEngineAutoIgnitionDnPacket[3] = 68;
            turboPropRightEngineAutoIgnitionDnPacket[4] = 0;
            Array.Copy(turboPropRightEngineAutoIgnitionDnCommand, 0, turboPropRightEngineAutoIgnitionDnPacket, 5, turboPropRightEngineAutoIgnitionDnCommand.Length);
            turboPropRightEngineAutoIgnitionUpPacket[0] = 67;
            turboPropRightEngineAutoIgnitionUpPacket[1] = 77;
            turboPropRightEngineAutoIgnitionUpPacket[2] = 78;
            turboPropRightEngineAutoIgnitionUpPacket[3] = 68;
            turboPropRightEngineAutoIgnitionUpPacket[4] = 0;
            Array.Copy(turboPropRightEngineAutoIgnitionUpCommand, 0, turboPropRightEngineAutoIgnitionUpPacket, 5, turboPropRightEngineAutoIgnitionUpCommand.Length);
            // The starter commands are 29 bytes and fill offsets 5 to 33 of their packets.
            leftEngineIgnitionPacket[0] = 67;
            leftEngineIgnitionPacket[1] = 77;
            leftEngineIgnitionPacket[2] = 78;
            leftEngineIgnitionPacket[3] = 68;
            leftEngineIgnitionPacket[4] = 0;
            Array.Copy(leftEngineIgnitionCommand, 0, leftEngineIgnitionPacket, 5, leftEngineIgnitionCommand.Length);
            rightEngineIgnitionPacket[0] = 67;
            rightEngineIgnitionPacket[1] = 77;
            rightEngineIgnitionPacket[2] = 78;
            rightEngineIgnitionPacket[3] = 68;
            rightEngineIgnitionPacket[4] = 0;
            Array.Copy(rightEngineIgnitionCommand, 0, rightEngineIgnitionPacket, 5, rightEngineIgnitionCommand.Length);
            // The magneto-off commands are 27 bytes each. The right packet is built before the
            // left, which does not matter because each is a separate array.
            rightEngineIgnitionOffPacket[0] = 67;
            rightEngineIgnitionOffPacket[1] = 77;
            rightEngineIgnitionOffPacket[2] = 78;
            rightEngineIgnitionOffPacket[3] = 68;
            rightEngineIgnitionOffPacket[4] = 0;
            Array.Copy(rightEngineIgnitionOffCommand, 0, rightEngineIgnitionOffPacket, 5, rightEngineIgnitionOffCommand.Length);
            leftEngineIgnitionOffPacket[0] = 67;
            leftEngineIgnitionOffPacket[1] = 77;
            leftEngineIgnitionOffPacket[2] = 78;
            leftEngineIgnitionOffPacket[3] = 68;
            leftEngineIgnitionOffPacket[4] = 0;
            Array.Copy(leftEngineIgnitionOffCommand, 0, leftEngineIgnitionOffPacket, 5, leftEngineIgnitionOffCommand.Length);
            // The prime names are 45 bytes and fill offsets 9 to 53.
            primeLeftPacket[0] = 68;
            primeLeftPacket[1] = 82;
            primeLeftPacket[2] = 69;
            primeLeftPacket[3] = 70;
            primeLeftPacket[4] = 0;
            Array.Copy(primeLeftDref, 0, primeLeftPacket, 9, primeLeftDref.Length);
            primeRightPacket[0] = 68;
            primeRightPacket[1] = 82;
            primeRightPacket[2] = 69;
            primeRightPacket[3] = 70;
            primeRightPacket[4] = 0;
            Array.Copy(primeRightDref, 0, primeRightPacket, 9, primeRightDref.Length);
            // The 41-byte parking brake name fills offsets 9 to 49.
            parkingBrakePacket[0] = 68;
            parkingBrakePacket[1] = 82;
            parkingBrakePacket[2] = 69;
            parkingBrakePacket[3] = 70;
            parkingBrakePacket[4] = 0;
            Array.Copy(parkingBrakeDref, 0, parkingBrakePacket, 9, parkingBrakeDref.Length);
            // The 39-byte beacon name fills offsets 9 to 47.
            beaconLightsPacket[0] = 68;
            beaconLightsPacket[1] = 82;
            beaconLightsPacket[2] = 69;
            beaconLightsPacket[3] = 70;
            beaconLightsPacket[4] = 0;
            Array.Copy(beaconLightsDref, 0, beaconLightsPacket, 9, beaconLightsDref.Length);
            // The left landing light name is a 40-byte single value, while the right is a 46-byte
            // array entry [1]. So the two packets carry differently shaped names.
            landingLightsLPacket[0] = 68;
            landingLightsLPacket[1] = 82;
            landingLightsLPacket[2] = 69;
            landingLightsLPacket[3] = 70;
            landingLightsLPacket[4] = 0;
            Array.Copy(landingLightsLDref, 0, landingLightsLPacket, 9, landingLightsLDref.Length);
            landingLightsRPacket[0] = 68;
            landingLightsRPacket[1] = 82;
            landingLightsRPacket[2] = 69;
            landingLightsRPacket[3] = 70;
            landingLightsRPacket[4] = 0;
            Array.Copy(landingLightsRDref, 0, landingLightsRPacket, 9, landingLightsRDref.Length);
            // The recognition light uses entry [2] of the generic lights array. It is 46 bytes and
            // fills offsets 9 to 54.
            recognLightsPacket[0] = 68;
            recognLightsPacket[1] = 82;
            recognLightsPacket[2] = 69;
            recognLightsPacket[3] = 70;
            recognLightsPacket[4] = 0;
            Array.Copy(recognLightsDref, 0, recognLightsPacket, 9, recognLightsDref.Length);
            // The 36-byte taxi light name fills offsets 9 to 44.
            taxiLightsPacket[0] = 68;
            taxiLightsPacket[1] = 82;
            taxiLightsPacket[2] = 69;
            taxiLightsPacket[3] = 70;
            taxiLightsPacket[4] = 0;
            Array.Copy(taxiLightsDref, 0, taxiLightsPacket, 9, taxiLightsDref.Length);
            // The 36-byte nav light name is the same length as the taxi name and also ends at
            // offset 44.
            navLightsPacket[0] = 68;
            navLightsPacket[1] = 82;
            navLightsPacket[2] = 69;
            navLightsPacket[3] = 70;
            navLightsPacket[4] = 0;
            Array.Copy(navLightsDref, 0, navLightsPacket, 9, navLightsDref.Length);
            // The 39-byte strobe name fills offsets 9 to 47.
            strobeLightsPacket[0] = 68;
            strobeLightsPacket[1] = 82;
            strobeLightsPacket[2] = 69;
            strobeLightsPacket[3] = 70;
            strobeLightsPacket[4] = 0;
            Array.Copy(strobeLightsDref, 0, strobeLightsPacket, 9, strobeLightsDref.Length);
            // The pilot pitot heat name is 40 bytes and the copilot name is 42 bytes, ending at
            // offsets 48 and 50.
            pitotHeatLeftPacket[0] = 68;
            pitotHeatLeftPacket[1] = 82;
            pitotHeatLeftPacket[2] = 69;
            pitotHeatLeftPacket[3] = 70;
            pitotHeatLeftPacket[4] = 0;
            Array.Copy(pitotHeatLeftDref, 0, pitotHeatLeftPacket, 9, pitotHeatLeftDref.Length);
            pitotHeatRightPacket[0] = 68;
            pitotHeatRightPacket[1] = 82;
            pitotHeatRightPacket[2] = 69;
            pitotHeatRightPacket[3] = 70;
            pitotHeatRightPacket[4] = 0;
            Array.Copy(pitotHeatRightDref, 0, pitotHeatRightPacket, 9, pitotHeatRightDref.Length);
            // The per-engine prop heat names are 47 bytes each, indexed [0] and [1].
            propDeiceLeftPacket[0] = 68;
            propDeiceLeftPacket[1] = 82;
            propDeiceLeftPacket[2] = 69;
            propDeiceLeftPacket[3] = 70;
            propDeiceLeftPacket[4] = 0;
            Array.Copy(propDeiceLeftDref, 0, propDeiceLeftPacket, 9, propDeiceLeftDref.Length);
            propDeiceRightPacket[0] = 68;
            propDeiceRightPacket[1] = 82;
            propDeiceRightPacket[2] = 69;
            propDeiceRightPacket[3] = 70;
            propDeiceRightPacket[4] = 0;
            Array.Copy(propDeiceRightDref, 0, propDeiceRightPacket, 9, propDeiceRightDref.Length);
            // The engine air anti-ice names are 39 bytes each, indexed [0] and [1].
            antiIceEngineAirLPacket[0] = 68;
            antiIceEngineAirLPacket[1] = 82;
            antiIceEngineAirLPacket[2] = 69;
            antiIceEngineAirLPacket[3] = 70;
            antiIceEngineAirLPacket[4] = 0;
            Array.Copy(antiIceEngineAirLDref, 0, antiIceEngineAirLPacket, 9, antiIceEngineAirLDref.Length);
            antiIceEngineAirRPacket[0] = 68;
            antiIceEngineAirRPacket[1] = 82;
            antiIceEngineAirRPacket[2] = 69;
            antiIceEngineAirRPacket[3] = 70;
            antiIceEngineAirRPacket[4] = 0;
            Array.Copy(antiIceEngineAirRDref, 0, antiIceEngineAirRPacket, 9, antiIceEngineAirRDref.Length);
            // The 34-byte prop sync name fills offsets 9 to 42.
            propSyncPacket[0] = 68;
            propSyncPacket[1] = 82;
            propSyncPacket[2] = 69;
            propSyncPacket[3] = 70;
            propSyncPacket[4] = 0;
            Array.Copy(propSyncDref, 0, propSyncPacket, 9, propSyncDref.Length);
            // The fuel pump names are 45 bytes and are indexed [0] for left and [1] for right.
            fuelPumpLeftPacket[0] = 68;
            fuelPumpLeftPacket[1] = 82;
            fuelPumpLeftPacket[2] = 69;
            fuelPumpLeftPacket[3] = 70;
            fuelPumpLeftPacket[4] = 0;
            Array.Copy(fuelPumpLeftDref, 0, fuelPumpLeftPacket, 9, fuelPumpLeftDref.Length);
            fuelPumpRightPacket[0] = 68;
            fuelPumpRightPacket[1] = 82;
            fuelPumpRightPacket[2] = 69;
            fuelPumpRightPacket[3] = 70;
            fuelPumpRightPacket[4] = 0;
            Array.Copy(fuelPumpRightDref, 0, fuelPumpRightPacket, 9, fuelPumpRightDref.Length);
            // The 38-byte gear handle name fills offsets 9 to 46.
            landingGearPacket[0] = 68;
            landingGearPacket[1] = 82;
            landingGearPacket[2] = 69;
            landingGearPacket[3] = 70;
            landingGearPacket[4] = 0;
            Array.Copy(landingGearDref, 0, landingGearPacket, 9, landingGearDref.Length);
            // The 32-byte flap name fills offsets 9 to 40.
            flapsPacket[0] = 68;
            flapsPacket[1] = 82;
            flapsPacket[2] = 69;
            flapsPacket[3] = 70;
            flapsPacket[4] = 0;
            Array.Copy(flapsDref, 0, flapsPacket, 9, flapsDref.Length);
            // The cowl flap names are 48 bytes each, indexed [0] and [1].
            cowlFlapsLeftPacket[0] = 68;
            cowlFlapsLeftPacket[1] = 82;
            cowlFlapsLeftPacket[2] = 69;
            cowlFlapsLeftPacket[3] = 70;
            cowlFlapsLeftPacket[4] = 0;
            Array.Copy(cowlFlapsLeftDref, 0, cowlFlapsLeftPacket, 9, cowlFlapsLeftDref.Length);
            cowlFlapsRightPacket[0] = 68;
            cowlFlapsRightPacket[1] = 82;
            cowlFlapsRightPacket[2] = 69;
            cowlFlapsRightPacket[3] = 70;
            cowlFlapsRightPacket[4] = 0;
            Array.Copy(cowlFlapsRightDref, 0, cowlFlapsRightPacket, 9, cowlFlapsRightDref.Length);
            // The 39-byte feather mode name fills offsets 9 to 47.
            autofeatherPacket[0] = 68;
            autofeatherPacket[1] = 82;
            autofeatherPacket[2] = 69;
            autofeatherPacket[3] = 70;
            autofeatherPacket[4] = 0;
            Array.Copy(autofeatherDref, 0, autofeatherPacket, 9, autofeatherDref.Length);

            // The plain EFIS power command is 38 bytes, three shorter than its up/down variants,
            // and ends at offset 42.
            EFISPowerPacket[0] = 67;
            EFISPowerPacket[1] = 77;
            EFISPowerPacket[2] = 78;
            EFISPowerPacket[3] = 68;
            EFISPowerPacket[4] = 0;
            Array.Copy(EFISPowerCommand, 0, EFISPowerPacket, 5, EFISPowerCommand.Length);
            // The first brightness name is a 44-byte single value and fills offsets 9 to 52.
            panelLightPacket1[0] = 68;
            panelLightPacket1[1] = 82;
            panelLightPacket1[2] = 69;
            panelLightPacket1[3] = 70;
            panelLightPacket1[4] = 0;
            Array.Copy(panelLightDref1, 0, panelLightPacket1, 9, panelLightDref1.Length);
            // The ten array-entry brightness names all have single-digit indices, so each is
            // exactly 52 bytes and ends at offset 60.
            panelLightPacket2[0] = 68;
            panelLightPacket2[1] = 82;
            panelLightPacket2[2] = 69;
            panelLightPacket2[3] = 70;
            panelLightPacket2[4] = 0;
            Array.Copy(panelLightDref2, 0, panelLightPacket2, 9, panelLightDref2.Length);
            panelLightPacket3[0] = 68;
            panelLightPacket3[1] = 82;
            panelLightPacket3[2] = 69;
            panelLightPacket3[3] = 70;
            panelLightPacket3[4] = 0;
            Array.Copy(panelLightDref3, 0, panelLightPacket3, 9, panelLightDref3.Length);
            panelLightPacket4[0] = 68;
            panelLightPacket4[1] = 82;
            panelLightPacket4[2] = 69;
            panelLightPacket4[3] = 70;
            panelLightPacket4[4] = 0;
            Array.Copy(panelLightDref4, 0, panelLightPacket4, 9, panelLightDref4.Length);
            panelLightPacket5[0] = 68;
            panelLightPacket5[1] = 82;
            panelLightPacket5[2] = 69;
            panelLightPacket5[3] = 70;
            panelLightPacket5[4] = 0;
            Array.Copy(panelLightDref5, 0, panelLightPacket5, 9, panelLightDref5.Length);
            panelLightPacket6[0] = 68;
            panelLightPacket6[1] = 82;
            panelLightPacket6[2] = 69;
            panelLightPacket6[3] = 70;
            panelLightPacket6[4] = 0;
            Array.Copy(panelLightDref6, 0, panelLightPacket6, 9, panelLightDref6.Length);
            panelLightPacket7[0] = 68;
            panelLightPacket7[1] = 82;
            panelLightPacket7[2] = 69;
            panelLightPacket7[3] = 70;
            panelLightPacket7[4] = 0;
            Array.Copy(panelLightDref7, 0, panelLightPacket7, 9, panelLightDref7.Length);
            panelLightPacket8[0] = 68;
            panelLightPacket8[1] = 82;
            panelLightPacket8[2] = 69;
            panelLightPacket8[3] = 70;
            panelLightPacket8[4] = 0;
            Array.Copy(panelLightDref8, 0, panelLightPacket8, 9, panelLightDref8.Length);
            panelLightPacket9[0] = 68;
            panelLightPacket9[1] = 82;
            panelLightPacket9[2] = 69;
            panelLightPacket9[3] = 70;
            panelLightPacket9[4] = 0;
            Array.Copy(panelLightDref9, 0, panelLightPacket9, 9, panelLightDref9.Length);
            panelLightPacket10[0] = 68;
            panelLightPacket10[1] = 82;
            panelLightPacket10[2] = 69;
            panelLightPacket10[3] = 70;
            panelLightPacket10[4] = 0;
            Array.Copy(panelLightDref10, 0, panelLightPacket10, 9, panelLightDref10.Length);
            panelLightPacket11[0] = 68;
            panelLightPacket11[1] = 82;
            panelLightPacket11[2] = 69;
            panelLightPacket11[3] = 70;
            panelLightPacket11[4] = 0;
            Array.Copy(panelLightDref11, 0, panelLightPacket11, 9, panelLightDref11.Length);
            // The selector names are 41 bytes (left) and 42 bytes (right).
            fuelTankSelectorLeftPacket[0] = 68;
            fuelTankSelectorLeftPacket[1] = 82;
            fuelTankSelectorLeftPacket[2] = 69;
            fuelTankSelectorLeftPacket[3] = 70;
            fuelTankSelectorLeftPacket[4] = 0;
            Array.Copy(fuelTankSelectorLeftDref, 0, fuelTankSelectorLeftPacket, 9, fuelTankSelectorLeftDref.Length);
            fuelTankSelectorRightPacket[0] = 68;
            fuelTankSelectorRightPacket[1] = 82;
            fuelTankSelectorRightPacket[2] = 69;
            fuelTankSelectorRightPacket[3] = 70;
            fuelTankSelectorRightPacket[4] = 0;
            Array.Copy(fuelTankSelectorRightDref, 0, fuelTankSelectorRightPacket, 9, fuelTankSelectorRightDref.Length);
            // The transfer-from name is 41 bytes and the transfer-to name is 39 bytes.
            fuelTankTransferFromPacket[0] = 68;
            fuelTankTransferFromPacket[1] = 82;
            fuelTankTransferFromPacket[2] = 69;
            fuelTankTransferFromPacket[3] = 70;
            fuelTankTransferFromPacket[4] = 0;
            Array.Copy(fuelTankTransferFromDref, 0, fuelTankTransferFromPacket, 9, fuelTankTransferFromDref.Length);
            fuelTankTransferToPacket[0] = 68;
            fuelTankTransferToPacket[1] = 82;
            fuelTankTransferToPacket[2] = 69;
            fuelTankTransferToPacket[3] = 70;
            fuelTankTransferToPacket[4] = 0;
            Array.Copy(fuelTankTransferToDref, 0, fuelTankTransferToPacket, 9, fuelTankTransferToDref.Length);
            // The trim names are 35 bytes (elevator), 33 bytes (rudder) and 34 bytes (aileron).
            elevTrimPacket[0] = 68;
            elevTrimPacket[1] = 82;
            elevTrimPacket[2] = 69;
            elevTrimPacket[3] = 70;
            elevTrimPacket[4] = 0;
            Array.Copy(elevTrimDref, 0, elevTrimPacket, 9, elevTrimDref.Length);
            rudderTrimPacket[0] = 68;
            rudderTrimPacket[1] = 82;
            rudderTrimPacket[2] = 69;
            rudderTrimPacket[3] = 70;
            rudderTrimPacket[4] = 0;
            Array.Copy(rudderTrimDref, 0, rudderTrimPacket, 9, rudderTrimDref.Length);
            aileronTrimPacket[0] = 68;
            aileronTrimPacket[1] = 82;
            aileronTrimPacket[2] = 69;
            aileronTrimPacket[3] = 70;
            aileronTrimPacket[4] = 0;
            Array.Copy(aileronTrimDref, 0, aileronTrimPacket, 9, aileronTrimDref.Length);

            // The inverter names are 38 bytes each, indexed [0] and [1].
            inverter1Packet[0] = 68;
            inverter1Packet[1] = 82;
            inverter1Packet[2] = 69;
            inverter1Packet[3] = 70;
            inverter1Packet[4] = 0;
            Array.Copy(inverter1Dref, 0, inverter1Packet, 9, inverter1Dref.Length);
            inverter2Packet[0] = 68;
            inverter2Packet[1] = 82;
            inverter2Packet[2] = 69;
            inverter2Packet[3] = 70;
            inverter2Packet[4] = 0;
            Array.Copy(inverter2Dref, 0, inverter2Packet, 9, inverter2Dref.Length);
            // The shared inverter selector commands are 50 bytes each and fill offsets 5 to 54.
            inverterUpPacket[0] = 67;
            inverterUpPacket[1] = 77;
            inverterUpPacket[2] = 78;
            inverterUpPacket[3] = 68;
            inverterUpPacket[4] = 0;
            Array.Copy(inverterUpCommand, 0, inverterUpPacket, 5, inverterUpCommand.Length);
            inverterDnPacket[0] = 67;
            inverterDnPacket[1] = 77;
            inverterDnPacket[2] = 78;
            inverterDnPacket[3] = 68;
            inverterDnPacket[4] = 0;
            Array.Copy(inverterDnCommand, 0, inverterDnPacket, 5, inverterDnCommand.Length);

            // The 27-byte autopilot servo toggle fills offsets 5 to 31.
            autopilotMasterPacket[0] = 67;
            autopilotMasterPacket[1] = 77;
            autopilotMasterPacket[2] = 78;
            autopilotMasterPacket[3] = 68;
            autopilotMasterPacket[4] = 0;
            Array.Copy(autopilotMasterCommand, 0, autopilotMasterPacket, 5, autopilotMasterCommand.Length);
            // The 25-byte flight director toggle fills offsets 5 to 29.
            flightDirectorPacket[0] = 67;
            flightDirectorPacket[1] = 77;
            flightDirectorPacket[2] = 78;
            flightDirectorPacket[3] = 68;
            flightDirectorPacket[4] = 0;
            Array.Copy(flightDirectorCommand, 0, flightDirectorPacket, 5, flightDirectorCommand.Length);
            // The active COM names are 51 bytes and the standby names are 59 bytes. A standby name
            // ends at offset 67, close to the longest of any name here.
            com1FreqPacket[0] = 68;
            com1FreqPacket[1] = 82;
            com1FreqPacket[2] = 69;
            com1FreqPacket[3] = 70;
            com1FreqPacket[4] = 0;
            Array.Copy(com1FreqDref, 0, com1FreqPacket, 9, com1FreqDref.Length);
            com1StbyFreqPacket[0] = 68;
            com1StbyFreqPacket[1] = 82;
            com1StbyFreqPacket[2] = 69;
            com1StbyFreqPacket[3] = 70;
            com1StbyFreqPacket[4] = 0;
            Array.Copy(com1StbyFreqDref, 0, com1StbyFreqPacket, 9, com1StbyFreqDref.Length);
            com2FreqPacket[0] = 68;
            com2FreqPacket[1] = 82;
            com2FreqPacket[2] = 69;
            com2FreqPacket[3] = 70;
            com2FreqPacket[4] = 0;
            Array.Copy(com2FreqDref, 0, com2FreqPacket, 9, com2FreqDref.Length);
            com2StbyFreqPacket[0] = 68;
            com2StbyFreqPacket[1] = 82;
            com2StbyFreqPacket[2] = 69;
            com2StbyFreqPacket[3] = 70;
            com2StbyFreqPacket[4] = 0;
            Array.Copy(com2StbyFreqDref, 0, com2StbyFreqPacket, 9, com2StbyFreqDref.Length);
            // The active NAV names are 47 bytes and the standby names are 55 bytes.
            nav1FreqPacket[0] = 68;
            nav1FreqPacket[1] = 82;
            nav1FreqPacket[2] = 69;
            nav1FreqPacket[3] = 70;
            nav1FreqPacket[4] = 0;
            Array.Copy(nav1FreqDref, 0, nav1FreqPacket, 9, nav1FreqDref.Length);
            nav1StbyFreqPacket[0] = 68;
            nav1StbyFreqPacket[1] = 82;
            nav1StbyFreqPacket[2] = 69;
            nav1StbyFreqPacket[3] = 70;
            nav1StbyFreqPacket[4] = 0;
            Array.Copy(nav1StbyFreqDref, 0, nav1StbyFreqPacket, 9, nav1StbyFreqDref.Length);
            nav2FreqPacket[0] = 68;
            nav2FreqPacket[1] = 82;
            nav2FreqPacket[2] = 69;
            nav2FreqPacket[3] = 70;
            nav2FreqPacket[4] = 0;
            Array.Copy(nav2FreqDref, 0, nav2FreqPacket, 9, nav2FreqDref.Length);
            nav2StbyFreqPacket[0] = 68;
            nav2StbyFreqPacket[1] = 82;
            nav2StbyFreqPacket[2] = 69;
            nav2StbyFreqPacket[3] = 70;
            nav2StbyFreqPacket[4] = 0;
            Array.Copy(nav2StbyFreqDref, 0, nav2StbyFreqPacket, 9, nav2StbyFreqDref.Length);
            // The 49-byte heading dial name fills offsets 9 to 57.
            apHdgPacket[0] = 68;
            apHdgPacket[1] = 82;
            apHdgPacket[2] = 69;
            apHdgPacket[3] = 70;
            apHdgPacket[4] = 0;
            Array.Copy(apHdgDref, 0, apHdgPacket, 9, apHdgDref.Length);
            // The audio monitor commands are 33 or 34 bytes. DME and marker are the 33-byte ones
            // because their suffix has three letters rather than four.
            com1ReceiverPacket[0] = 67;
            com1ReceiverPacket[1] = 77;
            com1ReceiverPacket[2] = 78;
            com1ReceiverPacket[3] = 68;
            com1ReceiverPacket[4] = 0;
            Array.Copy(com1ReceiverCommand, 0, com1ReceiverPacket, 5, com1ReceiverCommand.Length);
            com2ReceiverPacket[0] = 67;
            com2ReceiverPacket[1] = 77;
            com2ReceiverPacket[2] = 78;
            com2ReceiverPacket[3] = 68;
            com2ReceiverPacket[4] = 0;
            Array.Copy(com2ReceiverCommand, 0, com2ReceiverPacket, 5, com2ReceiverCommand.Length);
            nav1ReceiverPacket[0] = 67;
            nav1ReceiverPacket[1] = 77;
            nav1ReceiverPacket[2] = 78;
            nav1ReceiverPacket[3] = 68;
            nav1ReceiverPacket[4] = 0;
            Array.Copy(nav1ReceiverCommand, 0, nav1ReceiverPacket, 5, nav1ReceiverCommand.Length);
            nav2ReceiverPacket[0] = 67;
            nav2ReceiverPacket[1] = 77;
            nav2ReceiverPacket[2] = 78;
            nav2ReceiverPacket[3] = 68;
            nav2ReceiverPacket[4] = 0;
            Array.Copy(nav2ReceiverCommand, 0, nav2ReceiverPacket, 5, nav2ReceiverCommand.Length);
            dmeReceiverPacket[0] = 67;
            dmeReceiverPacket[1] = 77;
            dmeReceiverPacket[2] = 78;
            dmeReceiverPacket[3] = 68;
            dmeReceiverPacket[4] = 0;
            Array.Copy(dmeReceiverCommand, 0, dmeReceiverPacket, 5, dmeReceiverCommand.Length);
            mkrReceiverPacket[0] = 67;
            mkrReceiverPacket[1] = 77;
            mkrReceiverPacket[2] = 78;
            mkrReceiverPacket[3] = 68;
            mkrReceiverPacket[4] = 0;
            Array.Copy(mkrReceiverCommand, 0, mkrReceiverPacket, 5, mkrReceiverCommand.Length);
            adfReceiverPacket[0] = 67;
            adfReceiverPacket[1] = 77;
            adfReceiverPacket[2] = 78;
            adfReceiverPacket[3] = 68;
            adfReceiverPacket[4] = 0;
            Array.Copy(adfReceiverCommand, 0, adfReceiverPacket, 5, adfReceiverCommand.Length);
            // The ADF active name is 47 bytes. The ADF standby name is 55 bytes, the same lengths
            // as the NAV pair.
            adfFreqPacket[0] = 68;
            adfFreqPacket[1] = 82;
            adfFreqPacket[2] = 69;
            adfFreqPacket[3] = 70;
            adfFreqPacket[4] = 0;
            Array.Copy(adfFreqDref, 0, adfFreqPacket, 9, adfFreqDref.Length);
            adfStbyFreqPacket[0] = 68;
            adfStbyFreqPacket[1] = 82;
            adfStbyFreqPacket[2] = 69;
            adfStbyFreqPacket[3] = 70;
            adfStbyFreqPacket[4] = 0;
            Array.Copy(adfStbyFreqDref, 0, adfStbyFreqPacket, 9, adfStbyFreqDref.Length);
            adfFreqPacket[0] = 68;
            adfFreqPacket[1] = 82;
            adfFreqPacket[2] = 69;
            adfFreqPacket[3] = 70;
            adfFreqPacket[4] = 0;
            Array.Copy(adfFreqDref, 0, adfFreqPacket, 9, adfFreqDref.Length);
            adfStbyFreqPacket[0] = 68;
            adfStbyFreqPacket[1] = 82;
            adfStbyFreqPacket[2] = 69;
            adfStbyFreqPacket[3] = 70;
            adfStbyFreqPacket[4] = 0;
            Array.Copy(adfStbyFreqDref, 0, adfStbyFreqPacket, 9, adfStbyFreqDref.Length);
            // The 46-byte transponder code name fills offsets 9 to 54.
            xpdrCodePacket[0] = 68;
            xpdrCodePacket[1] = 82;
            xpdrCodePacket[2] = 69;
            xpdrCodePacket[3] = 70;
            xpdrCodePacket[4] = 0;
            Array.Copy(xpdrCodeDref, 0, xpdrCodePacket, 9, xpdrCodeDref.Length);
            // The transponder mode name matches the code name in length and also ends at offset
            // 54.
            xpdrStatusPacket[0] = 68;
            xpdrStatusPacket[1] = 82;
            xpdrStatusPacket[2] = 69;
            xpdrStatusPacket[3] = 70;
            xpdrStatusPacket[4] = 0;
            Array.Copy(xpdrStatusDref, 0, xpdrStatusPacket, 9, xpdrStatusDref.Length);

            // The 29-byte yaw damper toggle fills offsets 5 to 33.
            yawDamperPacket[0] = 67;
            yawDamperPacket[1] = 77;
            yawDamperPacket[2] = 78;
            yawDamperPacket[3] = 68;
            yawDamperPacket[4] = 0;
            Array.Copy(yawDamperCommand, 0, yawDamperPacket, 5, yawDamperCommand.Length);
            // The 33-byte autothrottle toggle fills offsets 5 to 37.
            autothrottlePacket[0] = 67;
            autothrottlePacket[1] = 77;
            autothrottlePacket[2] = 78;
            autothrottlePacket[3] = 68;
            autothrottlePacket[4] = 0;
            Array.Copy(autothrottleCommand, 0, autothrottlePacket, 5, autothrottleCommand.Length);
            // The 26-byte level change command fills offsets 5 to 30.
            lvlChgPacket[0] = 67;
            lvlChgPacket[1] = 77;
            lvlChgPacket[2] = 78;
            lvlChgPacket[3] = 68;
            lvlChgPacket[4] = 0;
            Array.Copy(lvlChgCommand, 0, lvlChgPacket, 5, lvlChgCommand.Length);
            // The 21-byte heading mode command fills offsets 5 to 25. It is separate from the
            // heading dial value packet.
            apHdgBtnPacket[0] = 67;
            apHdgBtnPacket[1] = 77;
            apHdgBtnPacket[2] = 78;
            apHdgBtnPacket[3] = 68;
            apHdgBtnPacket[4] = 0;
            Array.Copy(apHdgBtnCommand, 0, apHdgBtnPacket, 5, apHdgBtnCommand.Length);
            // The vertical speed up command is 31 bytes and the down command is 33 bytes.
            apVSUpPacket[0] = 67;
            apVSUpPacket[1] = 77;
            apVSUpPacket[2] = 78;
            apVSUpPacket[3] = 68;
            apVSUpPacket[4] = 0;
            Array.Copy(apVSUpCommand, 0, apVSUpPacket, 5, apVSUpCommand.Length);
            apVSDnPacket[0] = 67;
            apVSDnPacket[1] = 77;
            apVSDnPacket[2] = 78;
            apVSDnPacket[3] = 68;
            apVSDnPacket[4] = 0;
            Array.Copy(apVSDnCommand, 0, apVSDnPacket, 5, apVSDnCommand.Length);
            // The 39-byte altitude dial name fills offsets 9 to 47.
            apAltitudePacket[0] = 68;
            apAltitudePacket[1] = 82;
            apAltitudePacket[2] = 69;
            apAltitudePacket[3] = 70;
            apAltitudePacket[4] = 0;
            Array.Copy(apAltitudeDref, 0, apAltitudePacket, 9, apAltitudeDref.Length);
            // The 40-byte airspeed dial name fills offsets 9 to 48.
            apIASPacket[0] = 68;
            apIASPacket[1] = 82;
            apIASPacket[2] = 69;
            apIASPacket[3] = 70;
            apIASPacket[4] = 0;
            Array.Copy(apIASDref, 0, apIASPacket, 9, apIASDref.Length);
            // The 59-byte barometer name fills offsets 9 to 67.
            baroSettingPacket[0] = 68;
            baroSettingPacket[1] = 82;
            baroSettingPacket[2] = 69;
            baroSettingPacket[3] = 70;
            baroSettingPacket[4] = 0;
            Array.Copy(baroSettingDref, 0, baroSettingPacket, 9, baroSettingDref.Length);
            // The 40-byte gyro heading name fills offsets 9 to 48.
            gyroSettingPacket[0] = 68;
            gyroSettingPacket[1] = 82;
            gyroSettingPacket[2] = 69;
            gyroSettingPacket[3] = 70;
            gyroSettingPacket[4] = 0;
            Array.Copy(gyroSettingDref, 0, gyroSettingPacket, 9, gyroSettingDref.Length);
            // The course names are 52 bytes each, one for NAV1 and one for NAV2.
            crs1Packet[0] = 68;
            crs1Packet[1] = 82;
            crs1Packet[2] = 69;
            crs1Packet[3] = 70;
            crs1Packet[4] = 0;
            Array.Copy(crs1Dref, 0, crs1Packet, 9, crs1Dref.Length);
            crs2Packet[0] = 68;
            crs2Packet[1] = 82;
            crs2Packet[2] = 69;
            crs2Packet[3] = 70;
            crs2Packet[4] = 0;
            Array.Copy(crs2Dref, 0, crs2Packet, 9, crs2Dref.Length);
            // The autopilot mode commands range from 17 bytes (NAV) to 28 bytes (vertical speed).
            // Each sits at offset 5 in its own packet.
            apNavPacket[0] = 67;
            apNavPacket[1] = 77;
            apNavPacket[2] = 78;
            apNavPacket[3] = 68;
            apNavPacket[4] = 0;
            Array.Copy(apNavCommand, 0, apNavPacket, 5, apNavCommand.Length);
            apVnavPacket[0] = 67;
            apVnavPacket[1] = 77;
            apVnavPacket[2] = 78;
            apVnavPacket[3] = 68;
            apVnavPacket[4] = 0;
            Array.Copy(apVnavCommand, 0, apVnavPacket, 5, apVnavCommand.Length);
            apAprPacket[0] = 67;
            apAprPacket[1] = 77;
            apAprPacket[2] = 78;
            apAprPacket[3] = 68;
            apAprPacket[4] = 0;
            Array.Copy(apAprCommand, 0, apAprPacket, 5, apAprCommand.Length);
            apRevPacket[0] = 67;
            apRevPacket[1] = 77;
            apRevPacket[2] = 78;
            apRevPacket[3] = 68;
            apRevPacket[4] = 0;
            Array.Copy(apRevCommand, 0, apRevPacket, 5, apRevCommand.Length);
            apAltPacket[0] = 67;
            apAltPacket[1] = 77;
            apAltPacket[2] = 78;
            apAltPacket[3] = 68;
            apAltPacket[4] = 0;
            Array.Copy(apAltCommand, 0, apAltPacket, 5, apAltCommand.Length);
            apVSPacket[0] = 67;
            apVSPacket[1] = 77;
            apVSPacket[2] = 78;
            apVSPacket[3] = 68;
            apVSPacket[4] = 0;
            Array.Copy(apVSCommand, 0, apVSPacket, 5, apVSCommand.Length);

            // The avionics off command is 24 bytes and the on command is 23 bytes.
            avionicsOffPacket[0] = 67;
            avionicsOffPacket[1] = 77;
            avionicsOffPacket[2] = 78;
            avionicsOffPacket[3] = 68;
            avionicsOffPacket[4] = 0;
            Array.Copy(avionicsOffCommand, 0, avionicsOffPacket, 5, avionicsOffCommand.Length);
            avionicsOnPacket[0] = 67;
            avionicsOnPacket[1] = 77;
            avionicsOnPacket[2] = 78;
            avionicsOnPacket[3] = 68;
            avionicsOnPacket[4] = 0;
            Array.Copy(avionicsOnCommand, 0, avionicsOnPacket, 5, avionicsOnCommand.Length);

            // The fuel pump off commands are 24 bytes and the on commands are 23 bytes, for both
            // pump 1 and pump 2.
            fuelPumpLOffPacket[0] = 67;
            fuelPumpLOffPacket[1] = 77;
            fuelPumpLOffPacket[2] = 78;
            fuelPumpLOffPacket[3] = 68;
            fuelPumpLOffPacket[4] = 0;
            Array.Copy(fuelPumpLOffCommand, 0, fuelPumpLOffPacket, 5, fuelPumpLOffCommand.Length);
            fuelPumpLOnPacket[0] = 67;
            fuelPumpLOnPacket[1] = 77;
            fuelPumpLOnPacket[2] = 78;
            fuelPumpLOnPacket[3] = 68;
            fuelPumpLOnPacket[4] = 0;
            Array.Copy(fuelPumpLOnCommand, 0, fuelPumpLOnPacket, 5, fuelPumpLOnCommand.Length);
            fuelPumpROffPacket[0] = 67;
            fuelPumpROffPacket[1] = 77;
            fuelPumpROffPacket[2] = 78;
            fuelPumpROffPacket[3] = 68;
            fuelPumpROffPacket[4] = 0;
            Array.Copy(fuelPumpROffCommand, 0, fuelPumpROffPacket, 5, fuelPumpROffCommand.Length);
            fuelPumpROnPacket[0] = 67;
            fuelPumpROnPacket[1] = 77;
            fuelPumpROnPacket[2] = 78;
            fuelPumpROnPacket[3] = 68;
            fuelPumpROnPacket[4] = 0;
            Array.Copy(fuelPumpROnCommand, 0, fuelPumpROnPacket, 5, fuelPumpROnCommand.Length);

            // The four panel command tables are passed to their assignation helpers only after
            // every packet has been filled.
            CylaBex.VFConnect.Models.AudioPanelAssignations.doXplaneAssignations(valCommandsAudioPanel);
            PFDAssignations.doXplaneAssignations(valCommandsPFD);
            PFD2Assignations.doXplaneAssignations(valCommandsPFD2);
            MFDAssignations.doXplaneAssignations(valCommandsMFD);
            
            // Called last, after the socket, the timer and every packet array are in place, so
            // nothing it starts can find a packet without its header and name.
            connect();

        }
    }
}
