/*
 * Two path view mouse modes, with Select as 0 and Link as 1.
 */
namespace Selledor.Baseline.GUI.PathManager
{
    public enum PathViewMouseModeEnum
    {
        Select = 0,
        Link = 1
    }
}
