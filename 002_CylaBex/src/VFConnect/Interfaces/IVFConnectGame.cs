/*
 * Marks a simulator connection; VFConnectGame implements it.
 */
namespace VFConnect.Interfaces
{
    public interface IVFConnectGame
    {
    }
}
