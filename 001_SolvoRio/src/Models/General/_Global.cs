/*
 * Shared static settings used across the program: the selected cockpit model (Cessna172 until
 * changed), an integer connection state, and flags plus a name for load-screen and topmost-window
 * changes.
 */
namespace SolvoRio.Models.General
{
    public class Cockpit
    {
        public enum CockpitType { Cessna172, Cessna182, MooneyBravo, Baron58, Generic, Generic2, Generic400, Generic600, EagletP92, Grob115 };
        public static CockpitType ct = CockpitType.Cessna172;

        public static int estatConnexio = 0;
        public static bool loadScreen = false;
        public static string loadScreenName = "";
        public static bool topMostChange = false;
        public static bool topMostValue = false;
    }
}
