/*
 * Branching options for the path manager: the abstract base adds a create-through-dialog contract
 * and queries for associations into and out of an anchor. For the conditional option, TryCreate
 * collects the container's current conditional associations and their upper-limit dates and
 * converts them to info objects for DialogConditionalBranching. It also hands a form controller a
 * delegate that applies the user's choice. The delegate records the current branching, removes it
 * and builds a new one from the selection. If building fails, it rebuilds the recorded branching
 * before wrapping and rethrowing the error.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using SelleDor.Components.WinForms.HierarchicalComponent;

using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.GUI.Common;
using Selledor.Utils;
using Selledor.Utils.Time;
using Selledor.Baseline.Portfolio;

using Canvas = SelleDor.Components.WinForms.HierarchicalComponent.Canvas;

namespace Selledor.Baseline.GUI.PathManager
{
   public abstract class PathManagerBranchingOption : BranchingOption
   {
      ///////////////////////////////////////////////////
      // Class Constructors:   
      public PathManagerBranchingOption(
         string strName, 
         string strSymbol, 
         System.Drawing.Image imgSymbol)
         : base(strName, strSymbol, imgSymbol)
      {
      }

      ///////////////////////////////////////////////////
      // Class Public Methods:
      
      public abstract bool TryCreate(
         Project project, 
         IAnchorContainer anchorContainer, 
         List<Association> associationsForDialog, 
         Selledor.Baseline.ProjectModel.Association associationIgnore, 
         System.Drawing.Color itemColor1, 
         System.Drawing.Color itemColor2);

      public abstract IList< Selledor.Baseline.ProjectModel.Association> AssociationsTo(
         Project project, RelationshipAnchor anchor);

      public abstract IList< Selledor.Baseline.ProjectModel.Association> AssociationsFrom(
         Project project, RelationshipAnchor anchor);   

      #region Extra Project Associations

      /// <summary>
      /// By default there are no extra relationships. Each call returns a fresh empty list, so a
      /// caller can add to it without affecting other callers.
      /// </summary>
      public virtual
         IList<AnchorToAnchorRelationship> ExtraProjectAssociationsTo(
            PortfolioSchema portfolioSchema, 
            RelationshipAnchor anchor)
      {
         return new List<AnchorToAnchorRelationship>();
      }

      public virtual
         IList<AnchorToAnchorRelationship> ExtraProjectAssociationsFrom(
            PortfolioSchema portfolioSchema, 
            RelationshipAnchor anchor)
      {
         return new List<AnchorToAnchorRelationship>();
      }

      #endregion Extra Project Associations

      /// <summary>
      /// The simple relationships between the ends of the given associations, as the removal of
      /// their branching left them.
      /// </summary>
      protected static List<SimpleRelationship> SimpleRelationshipsFor(
         Project project,
         ProjectModelInfoConverter converter,
         IList<AssociationInfo> infos)
      {
         // The result follows the order of infos. A looked-up association whose relationship is
         // not a SimpleRelationship makes the cast throw InvalidCastException.
         List<SimpleRelationship> relationships = new List<SimpleRelationship>();
         foreach (AssociationInfo info in infos)
            relationships.Add((SimpleRelationship)project.AssociationFor(
               converter.RelationshipAnchor(info.From), converter.RelationshipAnchor(info.To)).Relationship);
         return relationships;
      }
   }
 
   internal class ConditionalBranchingOption : PathManagerBranchingOption
   {
      ///////////////////////////////////////////////////
      // Class Constructors:   
      public ConditionalBranchingOption(System.Drawing.Image imgSymbol) 
         : base(
            Properties.Resources.conditionalBranching_BranchingName,
            Properties.Resources.conditionalBranching_BranchingSymbol,
            imgSymbol)
      {
      }

      ///////////////////////////////////////////////////
      // Class Public Methods:
      public override Branching CreateEmptyBranching(PathViewNode node)
      {         
         return new ConditionalBranching(node) {BranchingOption = this};
      }

      public override bool TryCreate(
         Project project, 
         IAnchorContainer anchorContainer, 
         List<Association> associationsForDialog,
         Association associationIgnore, 
         System.Drawing.Color itemColor1, 
         System.Drawing.Color itemColor2)
      {
         ProjectController controller = new ProjectController(project);
         // This mutates the caller's list, and List.Remove takes out only the first occurrence.
         if (associationsForDialog.Contains(associationIgnore))
         {
            associationsForDialog.Remove(associationIgnore);
         }
                 
         List<Association> existingAssociations = new List<Association>();
         List<DateTime> dateTimes = new List<DateTime>();

         //If this is not the first time to assign dependencies, then configure existing associations.
         ConditionalRelationship existingDependencies = project.ConditionalRelationshipFrom(anchorContainer);
         // Null means the container has no conditional branching yet, so both lists stay empty.
         if (null != existingDependencies)
         {
            // N targets carry N-1 dates, one per boundary, because the last target has no upper
            // limit. An ignored target is skipped along with its date. If the ignored target is
            // the last one, the date of the target before it is dropped, because that target
            // becomes last. For targets A, B and C with C ignored, the dates collect as [A], then
            // [A, B], then become [A].
            for (int i = 0; i < existingDependencies.To.Count; i++)
            {
               ConditionalAssociation association = (ConditionalAssociation)(existingDependencies.To[i]);
               if (association != associationIgnore)
               {
                  existingAssociations.Add(association);
                  if (i < existingDependencies.To.Count - 1)
                     dateTimes.Add(association.LimitSuperior.GetRealDate());
               }
               else if (i == existingDependencies.To.Count - 1)
               {
                  // Removing last
                  dateTimes.RemoveAt(dateTimes.Count - 1);
               }
            }
         }

         // The same converter serves the dialog data, the apply delegate and the restore, so infos
         // and anchors are converted the same way in each.
         ProjectModelInfoConverter converter = new ProjectModelInfoConverter();

         IList<AssociationInfo> associationInfoForDialog = new List<AssociationInfo>();
         associationsForDialog.ForEach(
            delegate(Association association)
            {
               associationInfoForDialog.Add(converter.AssociationInfo(association));
            }
         );

         IList<AssociationInfo> existingAssociationsInfo = new List<AssociationInfo>();
         existingAssociations.ForEach(
            delegate(Association association)
            {
               existingAssociationsInfo.Add(converter.AssociationInfo(association));
            }
         );

         DelegateFormController<DialogConditionalBranching, ConditionalRelationship> formController =
             new DelegateFormController<DialogConditionalBranching, ConditionalRelationship>(
                 delegate(DialogConditionalBranching form)
                 {
                    // The branching is read again at apply time, not taken from
                    // existingDependencies, so the recorded state matches what RemoveBranching is
                    // about to discard.
                    ConditionalRelationship previous = project.ConditionalRelationshipFrom(anchorContainer);
                    List<AssociationInfo> previousInfos = new List<AssociationInfo>();
                    List<TimePoint> previousDates = new List<TimePoint>();
                    if (null != previous)
                    {
                       for (int i = 0; i < previous.To.Count; i++)
                       {
                          ConditionalAssociation previousAssociation = (ConditionalAssociation)(previous.To[i]);
                          previousInfos.Add(converter.AssociationInfo(previousAssociation));
                          // Same N-1 rule as above. The dates are converted to TimePoints against
                          // the project start so they can be passed back to
                          // AddConditionalBranching.
                          if (i < previous.To.Count - 1)
                             previousDates.Add(project.Start.NewTimePoint(previousAssociation.LimitSuperior.GetRealDate()));
                       }
                    }
                    // The removal comes first because it turns the branching's links back into
                    // simple relationships. AssociationFor then finds those relationships for the
                    // selected pairs.
                    controller.RemoveBranching(anchorContainer);
                    List<TimePoint> dates = new List<TimePoint>();
                    List<SimpleRelationship> relationships = new List<SimpleRelationship>();
                    // Every selected pair gives one simple relationship. SelectedDates[i] is read
                    // for every pair but the last, so two selections take a single date.
                    for (int i = 0; i < form.SelectedAssociations.Count; i++)
                    {
                       Association association = 
                          project.AssociationFor(
                              converter.RelationshipAnchor(
                                 form.SelectedAssociations[i].From), 
                              converter.RelationshipAnchor(
                                 form.SelectedAssociations[i].To));
                       SimpleRelationship relationship = 
                                   (SimpleRelationship)association.Relationship;
                       relationships.Add(relationship);
                       if (i < form.SelectedAssociations.Count - 1)
                       {
                          TimePoint tpDate = project.Start.NewTimePoint(form.SelectedDates[i]);
                          dates.Add(tpDate);
                       }
                    }

                    try
                    {
                       return controller.AddConditionalBranching(
                          relationships, dates);       
                    }
                    catch (ContainerCannotBeModifiedException ccbme)
                    {
                       // Restoring before the rethrow leaves the earlier branching in place when
                       // the new one is rejected.
                       RestoreBranching(project, controller, converter, previousInfos, previousDates);
                       throw new FormControllerException(ccbme, string.Empty);
                    }
                    catch (System.ArgumentException ae)
                    {
                       RestoreBranching(project, controller, converter, previousInfos, previousDates);
                       throw new FormControllerException(ae, string.Empty);
                    }
                 }
             );

         // The dialog receives the candidates, the current selection and the current dates, and
         // applies the change through formController.
         DialogConditionalBranching dialog = new DialogConditionalBranching();
         DialogResult result = dialog.DoDialogConditionalBranching(
             formController, 
             converter.AnchorContainerInfo(anchorContainer), 
             associationInfoForDialog,
             existingAssociationsInfo,
             dateTimes,
             itemColor1,
             itemColor2);
         
         // Any result other than OK gives false. After OK, a null value from the delegate also
         // gives false.
         if (DialogResult.OK != result) 
            return false;

         return (null != formController.ReturnValue);
      }

      /// <summary>
      /// Rebuilds the branching removed before a rejected change. The removal turned its links
      /// back into simple relationships, which are looked up again here. A failed rebuild leaves
      /// them simple, so that the error the user is shown is the one of the change.
      /// </summary>
      private static void RestoreBranching(
         Project project,
         ProjectController controller,
         ProjectModelInfoConverter converter,
         List<AssociationInfo> infos,
         List<TimePoint> dates)
      {
         // When there was no branching before, there is nothing to rebuild.
         if (infos.Count == 0)
            return;
         List<SimpleRelationship> relationships = SimpleRelationshipsFor(project, converter, infos);
         try
         {
            controller.AddConditionalBranching(relationships, dates);
         }
         catch (ContainerCannotBeModifiedException)
         {
         }
         catch (System.ArgumentException)
         {
         }
      }

      /// <summary>
      /// Both queries pass straight to the project's conditional lookups for the anchor.
      /// </summary>
      public override IList<Association> AssociationsFrom(
         Project project, 
         RelationshipAnchor anchor)
      {
         return project.ConditionalAssociationsFrom(anchor);
      }

      public override IList<Association> AssociationsTo(
         Project project, 
         RelationshipAnchor anchor)
      {
         return project.ConditionalAssociationsTo(anchor);
      }

   } // Class: ConditionalBranchingOption
}
