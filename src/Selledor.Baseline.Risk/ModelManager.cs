/*
 * Creates a Model holding the project and a ProjectDigest built with the chosen external-risk
 * propagation flags.
 */
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.Risk
{
    public abstract class ModelManager
    {
        public static Model CreateProjectModel(Project project, bool propagateWbsExtRisk)
        {
            // This overload always passes false for global external-risk propagation.
            return CreateProjectModel(project, false, propagateWbsExtRisk);
        }

        public static Model CreateProjectModel(Project project, bool propagateGlobalExtRisk, bool propagatWbsExtRisk)
        {
            Model projectModel = new Model()
            {
                project = project,
                projectDigest = new ProjectDigest(project, propagateGlobalExtRisk, propagatWbsExtRisk)
            };


            return projectModel;
        }
    }
}
