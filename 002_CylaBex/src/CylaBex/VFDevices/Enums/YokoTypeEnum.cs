/*
 * Yoke models told apart by product ID.
 */
namespace CylaBex.VFDevices.Enums
{
    public enum YokoTypeEnum { Unknown, YokoNormal, YokoNeo }
}
