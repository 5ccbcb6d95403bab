/*
 * Enumerates the kinds of node that make up the risk network graph.
 */
namespace Selledor.Baseline.Risk
{
    public enum NodeType
    {
        STEP_MARKER,
        MILESTONE,
        START,
        FINISH,
        MEB,
        VIRTUAL,
        RESTRICTION,
        SUMMARY_REPRESENTATION
    }
}
