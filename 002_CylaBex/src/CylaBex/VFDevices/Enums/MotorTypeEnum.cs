/*
 * Engine kinds a simulator reports for the current aircraft; GameStatus maps each simulator's
 * engine-type value to one of them.
 */
namespace CylaBex.VFDevices.Enums
{
    public enum MotorTypeEnum { None, PistonEngine, TurboPropellerEngine, TurboFanEngine, ElectricEngine, Rocket }
}
