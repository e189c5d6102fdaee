/*
 * Gives one entry point to refresh or persist the whole aircraft panel. updateAll calls the static
 * update of each instrument class and saveAll calls their static save, each in a fixed order on
 * the caller's thread. Because the instruments are static, this class keeps no state of its own,
 * and every instance acts on the same shared instrument data.
 */
using SolvoRio.Models.SingularAircraftInstruments;

namespace SolvoRio.Models
{
    public class SingularAircraft
    {
        /// <summary>
        /// Nothing to set up, since all work goes through static instrument members.
        /// </summary>
        public SingularAircraft()
        {

        }

        

        /// <summary>
        /// The calls run one after another with no exception handling. If one update throws, the
        /// instruments listed after it are not refreshed on that pass. When an instrument is added,
        /// it needs a line here and a matching one in saveAll so that refresh and save cover the
        /// same set.
        /// </summary>
        public void updateAll()
        {
            SolvoRio.Models.SingularAircraftInstruments.Airspeed.update();
            SolvoRio.Models.SingularAircraftInstruments.Altimeter.update();
            SolvoRio.Models.SingularAircraftInstruments.Ammeters.update();
            SolvoRio.Models.SingularAircraftInstruments.Attitude.update();
            SolvoRio.Models.SingularAircraftInstruments.Batteries.update();
            SolvoRio.Models.SingularAircraftInstruments.BrakePress.update();
            SolvoRio.Models.SingularAircraftInstruments.ConnectionLink.update();
            SolvoRio.Models.SingularAircraftInstruments.Coolant.update();
            SolvoRio.Models.SingularAircraftInstruments.EngIntakeTemp.update();
            SolvoRio.Models.SingularAircraftInstruments.Flaps.update();
            SolvoRio.Models.SingularAircraftInstruments.FuelFlow.update();
            SolvoRio.Models.SingularAircraftInstruments.FuelLevel.update();
            SolvoRio.Models.SingularAircraftInstruments.HydFilter.update();
            SolvoRio.Models.SingularAircraftInstruments.HydLevel.update();
            SolvoRio.Models.SingularAircraftInstruments.HydPump1.update();
            SolvoRio.Models.SingularAircraftInstruments.HydPump2.update();
            SolvoRio.Models.SingularAircraftInstruments.HydLevel.update();
            SolvoRio.Models.SingularAircraftInstruments.HydraulicPressure.update();
            SolvoRio.Models.SingularAircraftInstruments.HydraulicTemperature.update();
            SolvoRio.Models.SingularAircraftInstruments.IndicatorCautions.update();
            SolvoRio.Models.SingularAircraftInstruments.IndicatorInfo.update();
            SolvoRio.Models.SingularAircraftInstruments.IndicatorWarnings.update();
            SolvoRio.Models.SingularAircraftInstruments.LambdaValue.update();
            SolvoRio.Models.SingularAircraftInstruments.LandingGear.update();
            SolvoRio.Models.SingularAircraftInstruments.OilPress.update();
            SolvoRio.Models.SingularAircraftInstruments.Radiostack.update();
            SolvoRio.Models.SingularAircraftInstruments.RPM.update();
            SolvoRio.Models.SingularAircraftInstruments.Surface.update();
            SolvoRio.Models.SingularAircraftInstruments.SwitchTrimSurface.update();
            SolvoRio.Models.SingularAircraftInstruments.Throttle.update();
            SolvoRio.Models.SingularAircraftInstruments.Trim.update();
            SolvoRio.Models.SingularAircraftInstruments.TurboPress.update();
            SolvoRio.Models.SingularAircraftInstruments.TurnCoordinator.update();
            SolvoRio.Models.SingularAircraftInstruments.HSI.update();
            SolvoRio.Models.SingularAircraftInstruments.VerticalSpeed.update();
            SolvoRio.Models.SingularAircraftInstruments.MasterCaution.update();
            SolvoRio.Models.SingularAircraftInstruments.OAT.update();
            SolvoRio.Models.SingularAircraftInstruments.AngleAttack.update();
            SolvoRio.Models.SingularAircraftInstruments.AntiFireSystem.update();
            SolvoRio.Models.SingularAircraftInstruments.Propeller.update();
        }

        /// <summary>
        /// Follows the same order as updateAll. An exception from one save stops the saves listed
        /// after it, so those instruments keep whatever they last stored.
        /// </summary>
        public void saveAll()
        {
            SolvoRio.Models.SingularAircraftInstruments.Airspeed.save();
            SolvoRio.Models.SingularAircraftInstruments.Altimeter.save();
            SolvoRio.Models.SingularAircraftInstruments.Ammeters.save();
            SolvoRio.Models.SingularAircraftInstruments.Attitude.save();
            SolvoRio.Models.SingularAircraftInstruments.Batteries.save();
            SolvoRio.Models.SingularAircraftInstruments.BrakePress.save();
            SolvoRio.Models.SingularAircraftInstruments.ConnectionLink.save();
            SolvoRio.Models.SingularAircraftInstruments.Coolant.save();
            SolvoRio.Models.SingularAircraftInstruments.EngIntakeTemp.save();
            SolvoRio.Models.SingularAircraftInstruments.Flaps.save();
            SolvoRio.Models.SingularAircraftInstruments.FuelFlow.save();
            SolvoRio.Models.SingularAircraftInstruments.FuelLevel.save();
            SolvoRio.Models.SingularAircraftInstruments.HydFilter.save();
            SolvoRio.Models.SingularAircraftInstruments.HydLevel.save();
            SolvoRio.Models.SingularAircraftInstruments.HydPump1.save();
            SolvoRio.Models.SingularAircraftInstruments.HydPump2.save();
            SolvoRio.Models.SingularAircraftInstruments.HydraulicPressure.save();
            SolvoRio.Models.SingularAircraftInstruments.HydraulicTemperature.save();
            SolvoRio.Models.SingularAircraftInstruments.IndicatorCautions.save();
            SolvoRio.Models.SingularAircraftInstruments.IndicatorInfo.save();
            SolvoRio.Models.SingularAircraftInstruments.IndicatorWarnings.save();
            SolvoRio.Models.SingularAircraftInstruments.LambdaValue.save();
            SolvoRio.Models.SingularAircraftInstruments.LandingGear.save();
            SolvoRio.Models.SingularAircraftInstruments.OilPress.save();
            SolvoRio.Models.SingularAircraftInstruments.Radiostack.save();
            SolvoRio.Models.SingularAircraftInstruments.RPM.save();
            SolvoRio.Models.SingularAircraftInstruments.Surface.save();
            SolvoRio.Models.SingularAircraftInstruments.SwitchTrimSurface.save();
            SolvoRio.Models.SingularAircraftInstruments.Throttle.save();
            SolvoRio.Models.SingularAircraftInstruments.Trim.save();
            SolvoRio.Models.SingularAircraftInstruments.TurboPress.save();
            SolvoRio.Models.SingularAircraftInstruments.TurnCoordinator.save();
            SolvoRio.Models.SingularAircraftInstruments.HSI.save();
            SolvoRio.Models.SingularAircraftInstruments.VerticalSpeed.save();
            SolvoRio.Models.SingularAircraftInstruments.MasterCaution.save();
            SolvoRio.Models.SingularAircraftInstruments.OAT.save();
            SolvoRio.Models.SingularAircraftInstruments.AngleAttack.save();
            SolvoRio.Models.SingularAircraftInstruments.AntiFireSystem.save();
            SolvoRio.Models.SingularAircraftInstruments.Propeller.save();
        }
    }
}
