/*
 * A branching option that creates ProbabilisticBranching objects and lets the user edit a node's
 * probabilistic relationship in a dialog. TryCreate turns the candidate associations and current
 * probabilities, shown as percentages, into AssociationInfo objects and shows
 * DialogProbabilisticBranching with a delegate that rewrites the model. The delegate removes the
 * existing branching, builds a new one from the selected associations with percentages turned back
 * into fractions, and, if the model rejects it, rebuilds the old one before rethrowing as
 * FormControllerException. TryCreate returns true only when the dialog ends with OK and the
 * delegate produced a relationship.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Selledor.Baseline.GUI.PathManager
{
    class ProbabilisticBranchingOption : PathManagerBranchingOption
    {
        public ProbabilisticBranchingOption(Image imgSymbol)
            : base(Properties.Resources.probabilisticBranching_BranchingName,
            Properties.Resources.probabilisticBranching_BranchingSymbol,
            imgSymbol)
        { }

        public override Branching CreateEmptyBranching(PathViewNode node)
        {
            // The initializer links the new branching back to this option.
            return new ProbabilisticBranching(node) { BranchingOption = this };
        }

        public override bool TryCreate(Selledor.Baseline.ProjectModel.Project project, Selledor.Baseline.ProjectModel.IAnchorContainer anchorContainer, List<Selledor.Baseline.ProjectModel.Association> associationsForDialog, Selledor.Baseline.ProjectModel.Association associationIgnore, Color itemColor1, Color itemColor2)
        {
            // The controller is captured by the dialog delegate and by RestoreBranching.
            ProjectModel.ProjectController pc = new ProjectModel.ProjectController(project);

            // filter out association between relationship and this
            if (associationsForDialog.Contains(associationIgnore)) associationsForDialog.Remove(associationIgnore);


            // load existing data if possible;
            Dictionary<ProjectModel.Association, double> probabilities = new Dictionary<ProjectModel.Association, double>();
            // Null when the container has no probabilistic relationship yet; the dialog then
            // starts without probabilities.
            Selledor.Baseline.ProjectModel.ProbabilisticRelationship pr = project.ProbabilisticRelationshipFrom(anchorContainer);
            if (pr != null)
            {
                // The model stores fractions and the dialog shows percentages: 0.25 becomes 25.
                foreach (ProjectModel.ProbabilisticAssociation pa in pr.To) if (pa != associationIgnore) probabilities[pa] = pa.Probability * 100;
            }
            ProjectModelInfoConverter converter = new ProjectModelInfoConverter();
            List<AssociationInfo> oldInfos = new List<AssociationInfo>();
            List<double> oldProbs = new List<double>();
            // The old targets and fractions are kept unfiltered, including the ignored
            // association, so RestoreBranching can rebuild exactly what is removed.
            if (pr != null)
                foreach (ProjectModel.ProbabilisticAssociation pa in pr.To) { oldInfos.Add(converter.AssociationInfo(pa)); oldProbs.Add(pa.Probability); }



            System.Collections.Generic.IList<AssociationInfo> associationInfoForDialog = new System.Collections.Generic.List<AssociationInfo>();
            associationsForDialog.ForEach(delegate(ProjectModel.Association association)
            {
                associationInfoForDialog.Add(converter.AssociationInfo(association));
            });


            System.Collections.Generic.Dictionary<AssociationInfo, double> associationInfoProbabilities = new System.Collections.Generic.Dictionary<AssociationInfo, double>();
            foreach (System.Collections.Generic.KeyValuePair<ProjectModel.Association,double> p in probabilities)
                associationInfoProbabilities.Add(converter.AssociationInfo(p.Key), p.Value);


            // process
            Selledor.Baseline.GUI.Common.DelegateFormController<DialogProbabilisticBranching, ProjectModel.ProbabilisticRelationship> fc = new Common.DelegateFormController<DialogProbabilisticBranching, Selledor.Baseline.ProjectModel.ProbabilisticRelationship>(
              delegate(DialogProbabilisticBranching form)
              {
                  // The old branching is removed before the new one is built; if the model rejects
                  // the new one, the old one is rebuilt.
                  pc.RemoveBranching(anchorContainer);
                  List<double> probs = new List<double>();
                  List<Selledor.Baseline.ProjectModel.SimpleRelationship> rs = new List<Selledor.Baseline.ProjectModel.SimpleRelationship>();
                  for (int i = 0; i < form.SelectedAssociations.Count; ++i)
                  {
                      // Percentages go back to fractions: 40 becomes 0.4.
                      probs.Add(form.Probabilities[form.SelectedAssociations[i]] / 100);
                      Selledor.Baseline.ProjectModel.Association association = project.AssociationFor(
                          converter.RelationshipAnchor(form.SelectedAssociations[i].From),
                          converter.RelationshipAnchor(form.SelectedAssociations[i].To)
                          );
                      // Each selected association's relationship must be a SimpleRelationship, or
                      // the cast throws InvalidCastException.
                      Selledor.Baseline.ProjectModel.SimpleRelationship r = (Selledor.Baseline.ProjectModel.SimpleRelationship)(association.Relationship);
                      rs.Add(r);
                  }
                  try
                  {
                      Selledor.Baseline.ProjectModel.ProbabilisticRelationship returnValue = pc.AddProbabilisticBranching(rs, probs);
                      return returnValue;
                  }
                  catch (Baseline.ProjectModel.ContainerCannotBeModifiedException ex)
                  {
                      // The old branching is rebuilt before the error reaches the controller,
                      // wrapped with an empty message.
                      RestoreBranching(project, pc, converter, oldInfos, oldProbs);
                      throw new GUI.Common.FormControllerException(ex, string.Empty);
                  }
                  catch (System.ArgumentException ex)
                  {
                      RestoreBranching(project, pc, converter, oldInfos, oldProbs);
                      throw new GUI.Common.FormControllerException(ex, string.Empty);
                  }

              }
            );
            DialogProbabilisticBranching form1 = new Baseline.GUI.PathManager.DialogProbabilisticBranching();
            // Any result other than OK, such as a cancel, reports no change.
            if (form1.DoDialogProbabilisticBranching(fc, converter.AnchorContainerInfo(anchorContainer), associationInfoForDialog, associationInfoProbabilities, itemColor1, itemColor2) != System.Windows.Forms.DialogResult.OK)
            {
                return false;
            }
            // The controller's return value stays null unless the delegate returned a
            // relationship.
            return !(fc.ReturnValue == null);
        }

        private static void RestoreBranching(ProjectModel.Project project, ProjectModel.ProjectController pc, ProjectModelInfoConverter converter, List<AssociationInfo> oldInfos, List<double> oldProbs)
        {
            // With no previous relationship there is nothing to rebuild.
            if (oldInfos.Count == 0) return;
            List<ProjectModel.SimpleRelationship> rs = SimpleRelationshipsFor(project, converter, oldInfos);
            // A failed rebuild leaves the links simple, so that the error the user is shown is the
            // one of the change.
            try { pc.AddProbabilisticBranching(rs, oldProbs); }
            catch (Baseline.ProjectModel.ContainerCannotBeModifiedException) { }
            catch (System.ArgumentException) { }
        }

        public override System.Collections.Generic.IList<Baseline.ProjectModel.Association> AssociationsFrom(Baseline.ProjectModel.Project project, Baseline.ProjectModel.RelationshipAnchor anchor)
        {
            // The project itself selects the probabilistic associations leaving the anchor.
            return project.ProbabilisticAssociationsFrom(anchor);
        }

        public override System.Collections.Generic.IList<Baseline.ProjectModel.Association> AssociationsTo(Baseline.ProjectModel.Project project, Baseline.ProjectModel.RelationshipAnchor anchor)
        {
            // Same as AssociationsFrom, for associations arriving at the anchor.
            return project.ProbabilisticAssociationsTo(anchor);
        }
    }
}
