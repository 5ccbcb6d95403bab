/*
 * Four grant kinds with implicit values 0 to 3.
 */
namespace SelleDor.Baseline.Security.Common
{
    public enum Grant
    {
        Read,
        Edit,
        Alter,
        Analize,
    }
}
