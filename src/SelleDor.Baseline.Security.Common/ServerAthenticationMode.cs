/*
 * Names two server authentication modes, BASIC and INTEGRATED.
 */
namespace SelleDor.Baseline.Security.Common
{
    public enum ServerAthenticationMode
    {
        BASIC,
        INTEGRATED
    }
}
