using System;
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Tracking.Common;
using Selledor.Utils;

namespace Selledor.Baseline.Risk
{
   /// <summary>
   /// This class represent a structure that is useful when it is necessary to do the risk simulation. Only leaf entities with risk
   /// are map with their digests based in taks risks, milestone risks, summary risks and external risks.
   /// </summary>
   public class ProjectDigest
   {
      #region ATTRIBUTES.
      /// <summary>
      /// Per-task lists of the external time and cost risk associations that apply to one task,
      /// including those inherited from enclosing levels.
      /// </summary>
      public class TaskValue
      {
         public ExternalRiskAssociation[] extTimeRiskAssoc;
         public ExternalRiskAssociation[] extCostRiskAssoc;
      }

      /// <summary>
      /// Per-benefit list of the cost-typed external risk associations that apply to one benefit,
      /// inherited ones included.
      /// </summary>
      public class BenefitValue
      {
         public ExternalRiskAssociation[] extGainRiskAssoc;
      }

      public class ProjectRelationshipsValue
      {
         public Guid[] predecessors;
         public Guid[] sucessors;
      }

      /// <summary>
      /// Keys are the tasks reached under the WBS root; completed and partially completed tasks are
      /// present but map to empty arrays.
      /// </summary>
      public IDictionary<Task, TaskValue> taskDigest;
      public IDictionary<Benefit, BenefitValue> benefitDigest;
      /// <summary>
      /// Holds both WBS and BBS summaries; each maps to every task or benefit below it at any
      /// depth, not only direct children.
      /// </summary>
      public IDictionary<Summary, IList<LeafEntity>> summaryDigest;
      /// <summary>
      /// Filled only when WBS root time risks are not pushed down to tasks.
      /// </summary>
      public ISet<ExternalRiskAssociation> WBSLevelTimeRiskDigest;
      public ISet<ExternalRiskAssociation> externalTimeRiskDigest;
      public ISet<ExternalRiskAssociation> externalCostRiskDigest;

      public IDictionary<Guid, Task> guidToTask;
      public IDictionary<Guid, Milestone> guidToMilestone;
      public IDictionary<Guid, Summary> guidToSummary;
      public IDictionary<Guid, ExternalRisk> guidToExternalRisk;
      #endregion


      #region CONSTRUCTOR.
      /// <summary>
      /// Builds the whole digest eagerly. This mutates the project: project-level cost associations
      /// are moved onto the roots, and propagated WBS time risks are added to every task.
      /// </summary>
      public ProjectDigest(Project project, bool propagateGlobalExtRisk, bool propagateWbsExtRisks)
      {
         taskDigest = new Dictionary<Task, TaskValue>();
         WBSLevelTimeRiskDigest = new HashSet<ExternalRiskAssociation>();
         externalTimeRiskDigest = new HashSet<ExternalRiskAssociation>();
         externalCostRiskDigest = new HashSet<ExternalRiskAssociation>();
         benefitDigest = new Dictionary<Benefit, BenefitValue>();
         summaryDigest = new Dictionary<Summary, IList<LeafEntity>>();
         guidToTask = new Dictionary<Guid, Task>();
         guidToMilestone = new Dictionary<Guid, Milestone>();
         guidToSummary = new Dictionary<Guid, Summary>();
         guidToExternalRisk = new Dictionary<Guid, ExternalRisk>();

         //TEMPORAL
         if (project.ExtarlRisks.Count > 0)
         {
            // The list is built first because the loop below removes from project.ExtarlRisks,
            // which cannot be done while enumerating it.
            List<ExternalRiskAssociation> timeAssoc = new List<ExternalRiskAssociation>();
            foreach (ExternalRiskAssociation association in project.ExtarlRisks)
            {
               if (association.RiskType == ExternalRiskType.CostRisk)
               {
                  timeAssoc.Add(association);
               }
            }
            List<ExternalRiskAssociation> extRisks = timeAssoc;
            extRisks.ForEach(assoc =>
            {
               project.ExtarlRisks.Remove(assoc);

               // new Guid() is the all-zero Guid, not a fresh one.
               ExternalRiskAssociation newWBSAssoc = project.CreateExternalRiskAssociationAt(project.WbsSummaryRoot, new Guid(), ExternalRiskType.CostRisk, assoc.Risk, assoc.ExternalRisk.Id);

               ExternalRiskAssociation newBBSAssoc = project.CreateExternalRiskAssociationAt(project.BbsSummaryRoot, new Guid(), ExternalRiskType.CostRisk, new ProjectModel.Risk(assoc.Risk.Worst, assoc.Risk.Probable, assoc.Risk.Best), assoc.ExternalRisk.Id);

               project.CreateExternalRiskCorrelation(newWBSAssoc, newBBSAssoc);
            }
            );
         }

         //Adding external risk presents in the pool to the digest
         foreach (ExternalRisk extRisk in project.ExternalRiskPool)
         {
            // Dictionary.Add throws if the pool holds two risks with the same Id.
            this.guidToExternalRisk.Add(extRisk.Id, extRisk);
         }

         // Collecters start empty so that the concatenation in FillExternalRiskDigest always has
         // an array to extend.
         ExternalRiskAssociation[] extTimeRisksCollecter = new ExternalRiskAssociation[0];
         ExternalRiskAssociation[] extCostRisksCollecter = new ExternalRiskAssociation[0];
         ExternalRiskAssociation[] extGainRiskCollecter = new ExternalRiskAssociation[0];

         //I chose to cover the different mapping that must be used depending of the propagation option in an IF.
         if (project.ExtarlRisks.Count > 0)
         {
            if (propagateGlobalExtRisk)
            {
               FillExternalTimeRiskDigest(project.ExtarlRisks, ref extTimeRisksCollecter);
               FillExternalCostRiskDigest(project.ExtarlRisks, ref extCostRisksCollecter);
               // Gain collecter starts as a separate copy of the cost collecter, so later
               // additions to one do not touch the other.
               extGainRiskCollecter = new ExternalRiskAssociation[extCostRisksCollecter.Length];
               Array.Copy(extCostRisksCollecter, extGainRiskCollecter, extCostRisksCollecter.Length);
            }
         }



         if (project.WbsSummaryRoot.ExtarlRisks.Count > 0)
         {
            // Without propagation, root time risks are recorded once in WBSLevelTimeRiskDigest
            // instead of being copied onto tasks.
            if (!propagateWbsExtRisks)
            {
               foreach (ExternalRiskAssociation association in project.WbsSummaryRoot.ExtarlRisks)
               {
                  if (association.RiskType == ExternalRiskType.TimeRisk)
                  {
                     this.WBSLevelTimeRiskDigest.Add(association);
                  }
               }
            }
            else
            {
               // Each task gets its own clone with a new Id, so the same root risk appears per
               // task and will be picked up by the task walk below.
               foreach (Task task in project.GetTasks())
               {
                  foreach (ExternalRiskAssociation association in project.WbsSummaryRoot.ExtarlRisks)
                  {
                     if (association.RiskType == ExternalRiskType.TimeRisk)
                     {
                        ExternalRiskAssociation clone = new ExternalRiskAssociation();
                        clone.Id = Guid.NewGuid();
                        clone.Muted = association.Muted;
                        clone.Risk = association.Risk;
                        clone.RiskType = association.RiskType;
                        clone.ExternalRisk = association.ExternalRisk;
                        task.ExtarlRisks.Add(clone);
                     }
                  }
               }
               FillExternalCostRiskDigest(project.WbsSummaryRoot.ExtarlRisks, ref extCostRisksCollecter);
            }
         }

         // BBS root cost risks feed the gain collecter only when propagation is on.
         if (project.BbsSummaryRoot.ExtarlRisks.Count > 0)
         {
            if (propagateWbsExtRisks)
            {
               FillExternalCostRiskDigest(project.BbsSummaryRoot.ExtarlRisks, ref extGainRiskCollecter);
            }
         }

         foreach (Milestone milestone in project.Milestones)
         {
            this.guidToMilestone.Add(milestone.Id, milestone);
         }

         // Walks must come after the guidToMilestone fill and the root changes above, since they
         // read the tasks' updated association lists.
         WbsSummaryDigest(project.WbsSummaryRoot, extTimeRisksCollecter, extCostRisksCollecter, propagateWbsExtRisks);
         BbsSummaryDigest(project.BbsSummaryRoot, extGainRiskCollecter, propagateWbsExtRisks);
      }

      /// <summary>
      /// Method to create the external digest, by iterating the project structure in WBS view.
      /// </summary>
      /// <param name="summary">The summary to be checked.</param>
      /// <param name="extTimeRisksCollecter">Collecter of the external time risks defined in superior levels.</param>
      /// <param name="extCostRisksCollecter">Collecter of the external cost risks defined in superior levels.</param>
      /// <param name="propagateInternalExtRisks">Indicates if the external risk should be propagated.</param>
      private void WbsSummaryDigest(Summary summary, ExternalRiskAssociation[] extTimeRisksCollecter, ExternalRiskAssociation[] extCostRisksCollecter, Boolean propagateInternalExtRisks)
      {
         // Add throws if a summary is reached twice, so the tree must not share a summary between
         // parents.
         this.summaryDigest.Add(summary, new List<LeafEntity>());
         this.guidToSummary.Add(summary.Id, summary);
         foreach (ProjectEntity child in summary.Children)
         {
            if (child is Task)
            {
               Task task = (Task)child;
               TaskValue value = new TaskValue();

               summaryDigest[summary].Add(task);
               guidToTask.Add(task.Id, task);

               //Adding external risks
               ExternalRiskAssociation[] localTimeCollecter = new ExternalRiskAssociation[extTimeRisksCollecter.Length];
               Array.Copy(extTimeRisksCollecter, localTimeCollecter, extTimeRisksCollecter.Length);
               ExternalRiskAssociation[] localCostCollecter = new ExternalRiskAssociation[extCostRisksCollecter.Length];
               Array.Copy(extCostRisksCollecter, localCostCollecter, extCostRisksCollecter.Length);
               // Finished and discarded tasks get no external risks at all, not even inherited
               // ones.
               if (task.Tracking.Status != TaskStates.Finished && task.Tracking.Status != TaskStates.Discared)
               {
                  if (task.ExtarlRisks.Count > 0)
                  {
                     FillExternalTimeRiskDigest(task.ExtarlRisks, ref localTimeCollecter);
                     FillExternalCostRiskDigest(task.ExtarlRisks, ref localCostCollecter);
                  }
                  value.extTimeRiskAssoc = localTimeCollecter;
                  value.extCostRiskAssoc = localCostCollecter;
               }
               else
               {
                  value.extTimeRiskAssoc = new ExternalRiskAssociation[0];
                  value.extCostRiskAssoc = new ExternalRiskAssociation[0];
               }
               taskDigest.Add(task, value);
               continue;
            }

            if (child is Summary)
            {
               // Only cost risks of a child summary are inherited; time risks pass down unchanged,
               // so summary-level time associations are ignored below the root.
               ExternalRiskAssociation[] localCostCollecter = new ExternalRiskAssociation[extCostRisksCollecter.Length];
               Array.Copy(extCostRisksCollecter, localCostCollecter, extCostRisksCollecter.Length);
               if (((Summary)child).ExtarlRisks.Count > 0)
               {
                  if (propagateInternalExtRisks)
                  {
                     FillExternalCostRiskDigest(((Summary)child).ExtarlRisks, ref localCostCollecter);
                  }
               }
               this.WbsSummaryDigest((Summary)child, extTimeRisksCollecter, localCostCollecter, propagateInternalExtRisks);

               //Copy the leafentities of the DIRECT child
               Tools.AddAll(summaryDigest[summary], summaryDigest[(Summary)child]);
            }
         }
      }

      /// <summary>
      /// Method to create the external digest, by iterating the project structure in BBS view.
      /// </summary>
      /// <param name="summary">The summary to be checked.</param>
      /// <param name="extGainRisksCollecter">Collecter of the external gain risks defined in superior levels.</param>
      /// <param name="propagateInternalExtRisks">Indicates if the external risk should be propagated.</param>
      private void BbsSummaryDigest(Summary summary, ExternalRiskAssociation[] extGainRisksCollecter, Boolean propagateInternalExtRisks)
      {
         // Gain risks are stored as COST-typed associations; there is no separate gain type.
         this.summaryDigest.Add(summary, new List<LeafEntity>());
         this.guidToSummary.Add(summary.Id, summary);
         foreach (ProjectEntity child in summary.Children)
         {
            if (child is Benefit)
            {
               Benefit benefit = (Benefit)child;
               BenefitValue value = new BenefitValue();

               summaryDigest[summary].Add(benefit);

               //Adding external risks
               ExternalRiskAssociation[] localCostCollecter = new ExternalRiskAssociation[extGainRisksCollecter.Length];
               Array.Copy(extGainRisksCollecter, localCostCollecter, extGainRisksCollecter.Length);
               if (benefit.ExtarlRisks.Count > 0)
               {
                  FillExternalCostRiskDigest(benefit.ExtarlRisks, ref localCostCollecter);
               }
               value.extGainRiskAssoc = localCostCollecter;

               benefitDigest.Add(benefit, value);
               continue;
            }

            if (child is Summary)
            {
               ExternalRiskAssociation[] localCostCollecter = new ExternalRiskAssociation[extGainRisksCollecter.Length];
               Array.Copy(extGainRisksCollecter, localCostCollecter, extGainRisksCollecter.Length);
               if (((Summary)child).ExtarlRisks.Count > 0)
               {
                  if (propagateInternalExtRisks)
                  {
                     FillExternalCostRiskDigest(((Summary)child).ExtarlRisks, ref localCostCollecter);
                  }
               }
               this.BbsSummaryDigest((Summary)child, localCostCollecter, propagateInternalExtRisks);

               //Copy the leafentities of the DIRECT child
               Tools.AddAll(summaryDigest[summary], summaryDigest[(Summary)child]);
            }
         }
      }

      /// <summary>
      /// Method to add external time risk association from a collection to a collecter, and to the global collection
      /// </summary>
      /// <param name="externalRisks">Collection to be added to the collecter.</param>
      /// <param name="collecter">Collecter where the association will be added.</param>
      private void FillExternalTimeRiskDigest(ICollection<ExternalRiskAssociation> externalRisks, ref ExternalRiskAssociation[] collecter)
      {
         this.FillExternalRiskDigest(externalRisks, ref collecter, ExternalRiskType.TimeRisk, this.externalTimeRiskDigest);
      }

      /// <summary>
      /// Method to add external cost risk association from a collection to a collecter, and to the global collection
      /// </summary>
      /// <param name="externalRisks">Collection to be added to the collecter.</param>
      /// <param name="collecter">Collecter where the association will be added.</param>
      private void FillExternalCostRiskDigest(ICollection<ExternalRiskAssociation> externalRisks, ref ExternalRiskAssociation[] collecter)
      {
         this.FillExternalRiskDigest(externalRisks, ref collecter, ExternalRiskType.CostRisk, this.externalCostRiskDigest);
      }

      /// <summary>
      /// Method to add external risk association from a collection to a collecter, and to the global collection
      /// </summary>
      /// <param name="externalRisks">Collection to be added to the collecter.</param>
      /// <param name="collecter">Collecter where the association will be added.</param>
      /// <param name="type">Type of association to be added.</param>
      /// <param name="extRiskDigest">Global collection where the association will be added.</param>
      private void FillExternalRiskDigest(ICollection<ExternalRiskAssociation> externalRisks, ref ExternalRiskAssociation[] collecter, ExternalRiskType type, ISet<ExternalRiskAssociation> extRiskDigest)
      {
         ICollection<ExternalRiskAssociation> subsetRisks = new List<ExternalRiskAssociation>();

         foreach (ExternalRiskAssociation association in externalRisks)
         {
            if (association.RiskType == type)
            {
               subsetRisks.Add(association);
               extRiskDigest.Add(association);
            }
         }

         //Copy sub-collection to collecter.
         if (subsetRisks.Count > 0)
         {
            int index = collecter.Length;
            Array.Resize(ref collecter, index + subsetRisks.Count);
            subsetRisks.CopyTo(collecter, index);
         }
      }
      #endregion
   }
}
