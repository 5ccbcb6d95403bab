using System;

namespace Selledor.Baseline.Server.Common
{
    /// <summary>
    /// One stored version of a project, as listed by IProjectService; no caller reads a member yet.
    /// </summary>
    [Serializable]
    public class ProjectVersionInfo
    {
    }
}
