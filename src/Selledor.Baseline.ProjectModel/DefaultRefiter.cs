/*
 * Recomputes schedule dates. RefitWbs walks the project's anchor containers level by level and
 * sets each start to the latest of its candidate dates. Candidates come from incoming
 * associations, cross-project incoming relationships and tracking state. It then rewrites each
 * association's lag according to the lag setting. RefitBbs shifts every benefit forward by the
 * working days between the WBS root start and the latest project-level incoming date, when that
 * date is later. Restrictions live in dicRestrictions, which RefitWbs recreates on each run and
 * which CheckForRestrictions fills before a container's restrictions are read.
 */
using System;
using System.Collections.Generic;
using Selledor.Utils.Time;
using Selledor.Baseline.Tracking.Common;

namespace Selledor.Baseline.ProjectModel
{
    public class DefaultRefiter : IRefiter
    {        

        /// <summary>
        /// A restriction contributes candidate start dates before the start is chosen, and is then
        /// applied to the chosen start through AnchorContainerConforms.
        /// </summary>
        interface IRefiterRestriction
        {
            IList<TimePoint> Restrictions(IAnchorContainer anchorContainer);

            bool AnchorContainerConforms(IAnchorContainer anchorContainer);
        }

        class MinStartDateRefiterRestriction : IRefiterRestriction
        {
            DateTime dateTime;

            public MinStartDateRefiterRestriction(DateTime dateTime)
            {
                this.dateTime = dateTime;
            }

            #region IRefiterRestriction Members

            /// <summary>
            /// Returns one candidate: the restriction date placed on a clone of the container's
            /// start. Taking the maximum over candidates therefore never goes below this date.
            /// </summary>
            public IList<TimePoint> Restrictions(IAnchorContainer anchorContainer)
            {
                return new List<TimePoint> { TimePointForDate(anchorContainer, dateTime) };
            }

            /// <summary>
            /// Only reports whether the start is on or after the minimum date; the container is
            /// left unchanged.
            /// </summary>
            public bool AnchorContainerConforms(IAnchorContainer anchorContainer)
            {
                TimePoint newTimePoint = TimePointForDate(anchorContainer, dateTime);
                return anchorContainer.AnchorContainerStartDate.CompareTo(newTimePoint) >= 0;
            }
            #endregion

        }

        class ExactDateRestriction : IRefiterRestriction
        {
            DateTime dateTime;

            public ExactDateRestriction(DateTime dateTime)
            {
                this.dateTime = dateTime;
            }

            #region IRefiterRestriction Members

            public IList<TimePoint> Restrictions(IAnchorContainer anchorContainer)
            {
                return new List<TimePoint> { TimePointForDate(anchorContainer, dateTime) };
            }

            /// <summary>
            /// A start later than the exact date fails and is pulled back to the exact date; an
            /// earlier start is pulled forward to the exact date.
            /// </summary>
            public bool AnchorContainerConforms(IAnchorContainer anchorContainer)
            {
                if (TimePointForDate(anchorContainer, dateTime).CompareTo(anchorContainer.AnchorContainerStartDate) < 0)
                {
                    anchorContainer.AnchorContainerStartDate = TimePointForDate(anchorContainer, dateTime);
                    return false;
                }
                                
                    anchorContainer.AnchorContainerStartDate = TimePointForDate(anchorContainer, dateTime);                                
                return true;
            }
            #endregion

        }

        /// <summary>
        /// Selects how LagForAssociation turns the measured distance and slack into a new lag.
        /// </summary>
        public enum LagSettingsEnum { AllLag, MaintainLag, AddLagToFit, Custom };

        public delegate long LagForAssociationHandler(long iCurrentLag, long iDistance, long iMinSlackR);

        /// <summary>
        /// Keyed by ContainerId. It is null until RefitWbs runs, so CheckForRestrictions cannot be
        /// used before then.
        /// </summary>
        private Dictionary<Guid, IList<IRefiterRestriction>> dicRestrictions;

        private bool bMinimize = true;                      
        private bool bMinimizeLevelZeroEntities = false;
        private LagSettingsEnum lagSettings = LagSettingsEnum.MaintainLag;
        private LagForAssociationHandler customLagHandler;
        public bool Minimize
        {
            get { return bMinimize; }
            set { bMinimize = value; }
        }

        public bool MinimizeLevelZeroEntities
        {
            get { return bMinimizeLevelZeroEntities; }
            set { bMinimizeLevelZeroEntities = value; }
        }

        public LagSettingsEnum LagSettings
        {
            get { return lagSettings; }
            set 
            {
                // The custom handler is cleared here, so Custom mode needs SetCustomLagSettings,
                // which sets the handler and the mode together.
                customLagHandler = null;
                lagSettings = value;
            }
        }

        /// <summary>
        /// Sets the lag settings to LagSettingsEnum.Custom and registers a LagForAssociationHandler as the delegate to be used on the refit process to calculate the lag for each association.
        /// It signature allows callist overrides to pass current association lag, distance (calendar.WorkingDaysCount(assoc.from.date,assoc.anchor.date)) and min slack (between tasks)    
        /// The result must be returned in working days    
        /// </summary>
        public void SetCustomLagSettings(LagForAssociationHandler customLagHandler)
        {
            this.customLagHandler = customLagHandler;            
            this.lagSettings = LagSettingsEnum.Custom;
        }

        /// <summary>
        /// Examples with current lag 2, distance 7 and slack 3: AllLag gives 7, MaintainLag gives
        /// 2, AddLagToFit gives 5, and Custom returns whatever the handler computes from (2, 7, 3).
        /// </summary>
        protected long LagForAssociation(long iCurrentLag, long iDistance, long iMinSlackR)
        {
            long lag;

            switch (this.LagSettings)
            {
                case LagSettingsEnum.AllLag:
                    lag = iDistance;
                    break;
                case LagSettingsEnum.MaintainLag:
                    lag = iCurrentLag;
                    break;
                case LagSettingsEnum.AddLagToFit:
                    lag = iCurrentLag + iMinSlackR;
                    break;
                case LagSettingsEnum.Custom:
                    lag = this.customLagHandler(iCurrentLag, iDistance, iMinSlackR);
                    break;
                default:
                    lag = iDistance;
                    break;
            }
            return lag;    

        }

        #region IRefiter Members

        public void RefitWbs(ProjectSchema projectSchema)
        {
            Project project = projectSchema.Project;
            // Restrictions are rebuilt on each refit, so results from an earlier run are not
            // reused.
            dicRestrictions = new Dictionary<Guid, IList<IRefiterRestriction>>();

            ProjectController controller = new ProjectController(project);
            // Levels are visited in list order, and each container's candidates read the current
            // timestamps of its associations' sources.
            List<List<IAnchorContainer>> lstLevels = controller.ProjectAsLevels;

            if (lstLevels.Count <= 0)
            {
                // With no levels, the project start and finish are not updated either.
                return;
            }

            List<TimePoint> lstCandidateDates;            

            foreach (IAnchorContainer anchorContainer in lstLevels[0])
            {
                this.CheckForRestrictions(projectSchema, anchorContainer);
                lstCandidateDates = new List<TimePoint>();
                foreach (IRefiterRestriction restriction in this.dicRestrictions[anchorContainer.ContainerId])
                {
                    lstCandidateDates.AddRange(restriction.Restrictions(anchorContainer));
                }

                // With MinimizeLevelZeroEntities off, the current start stays among the
                // candidates, so a level-0 start can only stay put or move later. With it on, the
                // start is first reset to the fixed start or the WBS root start, so it can move
                // earlier.
                if (this.Minimize && (!anchorContainer.IsAnchorContainerFixedStart || this.MinimizeLevelZeroEntities))
                {
                    if (this.MinimizeLevelZeroEntities)
                    {
                        if (anchorContainer.IsAnchorContainerFixedStart == false)
                        {
                            anchorContainer.AnchorContainerStartDate = project.WbsSummaryRoot.Start.Clone();                            
                        }
                        else
                        {
                            anchorContainer.AnchorContainerStartDate = anchorContainer.AnchorContainerFixedStartDate.Clone();
                        }
                    }                    
                }

                lstCandidateDates.Add(anchorContainer.AnchorContainerStartDate);
                // The list always holds the container's own start, so Max never sees an empty list
                // here.
                anchorContainer.AnchorContainerStartDate = Max(lstCandidateDates);               
            }

            for (int i = 1; i < lstLevels.Count; i++)
            {
                foreach (IAnchorContainer anchorContainer in lstLevels[i])
                {
                    this.CheckForRestrictions(projectSchema, anchorContainer);
                    lstCandidateDates = new List<TimePoint>();
                    IList<Association> lstAssoc = project.AssociationsTo(anchorContainer);
                    foreach (Association assoc in lstAssoc)
                    {
                        RelationshipAnchor from = assoc.From;
                        int iLag = assoc.Lag;
                        int iDistance = (int)assoc.Anchor.Container.AnchorPositionInWorkingDays(assoc.Anchor);
                        // The source timestamp is shifted by the lag minus the anchor's
                        // working-day offset inside its container. For example, lag 3 with an
                        // anchor 2 working days in shifts the source by 1 working day.
                        int iRealCalendarDays = iLag - iDistance;
                        TimePoint tpRealStart = assoc.From.GetTimeStamp().Clone();

                        if (assoc.From.Container is Task)
                        {
                            Task task = (Task)assoc.From.Container;
                            if (task.Muted)
                            {
                                // For a muted task, the first step marker replaces the
                                // association's source timestamp.
                                tpRealStart = task.StepMarkers[0].GetTimeStamp().Clone();
                            }
                        }

                        try
                        {
                            tpRealStart.AddWorkingDays(iRealCalendarDays);
                        }
                        catch (TimePointOutOfProjectRangeException)
                        {
                            // If the shift leaves the project range, the candidate falls back to
                            // the project start.
                            tpRealStart = project.Start.Clone();
                        }

                        TimePoint tpCandidate = assoc.Anchor.Container.AnchorContainerStartDate.Clone();
                        // The clone keeps the container's TimePoint settings and takes only the
                        // computed date.
                        tpCandidate.SetDate(tpRealStart.GetRealDate());
                                                
                        lstCandidateDates.Add(tpCandidate);                                                                        
                    }

                    foreach (IRefiterRestriction restriction in this.dicRestrictions[anchorContainer.ContainerId])
                    {
                        lstCandidateDates.AddRange(restriction.Restrictions(anchorContainer));
                    }

                    if (this.Minimize)
                    {

                        // When minimizing, the start comes only from candidates, plus the fixed
                        // start if there is one, so it can move earlier. Otherwise it never moves
                        // before its current start.
                        if (anchorContainer.IsAnchorContainerFixedStart)
                        {
                            anchorContainer.AnchorContainerStartDate = Max(Max(lstCandidateDates), anchorContainer.AnchorContainerFixedStartDate);
                        }
                        else
                        {
                            anchorContainer.AnchorContainerStartDate = Max(lstCandidateDates);
                        }                        
                    }
                    else
                    {
                        anchorContainer.AnchorContainerStartDate = Max(Max(lstCandidateDates), anchorContainer.AnchorContainerStartDate);                        
                    }

                    foreach (IRefiterRestriction restriction in this.dicRestrictions[anchorContainer.ContainerId])
                    {
                        // An ExactDateRestriction here snaps the start onto its date even after
                        // the maximum was taken. A minimum-date restriction only checks the start.
                        restriction.AnchorContainerConforms(anchorContainer);
                    }

                    foreach (Association to in lstAssoc)
                    {
                        // The working days from the association's source to its anchor are passed
                        // to LagForAssociation as the distance.
                        long lCurrentWorkingDaysLag = project.Calendar.WorkingDaysCount(to.From.GetTimeStamp().GetRealDate(), to.Anchor.GetTimeStamp().GetRealDate());
                        // The gap between the latest candidate and the chosen start is passed as
                        // the slack; it is 0 when the start equals the latest candidate.
                        long lExpectedWorkingDaysLag = project.Calendar.WorkingDaysCount(Max(lstCandidateDates).GetRealDate(), anchorContainer.AnchorContainerStartDate.GetRealDate());
                        // Without minimizing and with MaintainLag, a container that ends up later
                        // than its candidates gets a fixed start at that date, so a later
                        // minimizing refit keeps it there.
                        if (!this.Minimize && (this.LagSettings == LagSettingsEnum.MaintainLag && lExpectedWorkingDaysLag > 0) && !anchorContainer.IsAnchorContainerFixedStart)
                        {
                            anchorContainer.IsAnchorContainerFixedStart = true;
                            anchorContainer.AnchorContainerFixedStartDate = anchorContainer.AnchorContainerStartDate;
                        }

                        controller.ChangeAssociationLag(to, this.LagForAssociation(to.Lag, lCurrentWorkingDaysLag, lExpectedWorkingDaysLag));
                    }
                }
            }

            // The project bounds are recomputed once, after every container has moved.
            project.UpdateProjectStart();
            project.UpdateProjectFinish();
        }

        #endregion

        #region IRefiter Members


        /// <summary>
        /// Picks the latest-dated project-level incoming relationship; on equal dates the first one
        /// found is kept.
        /// </summary>
        public void RefitBbs(ProjectSchema projectSchema)
        {
            IncomingRelationship incomingRelationship = null;
            foreach (IncomingRelationship incoming in projectSchema.IncomingRelationships)
            {
                if (incoming.AtProjectLevel)
                {
                    if (incomingRelationship == null)
                    {
                        incomingRelationship = incoming;
                    }
                    else
                    {
                        if (incoming.Date > incomingRelationship.Date)
                        {
                            incomingRelationship = incoming;
                        }
                    }
                }
            }

            if (incomingRelationship == null)
            {
                return;
            }

            int delta = 0;
            // The shift is nonzero only when the WBS root starts before that date. For example, a
            // gap of 4 working days moves every benefit start 4 working days later.
            if (projectSchema.Project.WbsSummaryRoot.Start.GetRealDate() < incomingRelationship.Date)
            {
                delta = projectSchema.Project.Calendar.WorkingDaysCount(projectSchema.Project.WbsSummaryRoot.Start.GetRealDate(), incomingRelationship.Date);
            }
           
            if (delta > 0)
            {
                // Every summary is accepted, so the navigator reaches every benefit in the BBS.
                AcceptSummary acceptSummary = new AcceptSummary(s => { return true; });
                ProcessBenefit processBenefit = new ProcessBenefit(delegate(Benefit b) { b.Start.AddWorkingDays(delta); });
                new ProjectBbsNavigator(projectSchema.Project, acceptSummary, processBenefit).Navigate();
            }

            projectSchema.Project.UpdateProjectStart();
            projectSchema.Project.UpdateProjectFinish();
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// An empty list throws ArgumentException. On ties the earlier element is kept, because
        /// only a strictly greater point replaces the current maximum.
        /// </summary>
        internal static TimePoint Max(IList<TimePoint> timePoints)
        {
            if (timePoints.Count <= 0)
            {
                throw new ArgumentException("Empty list");
            }

            TimePoint tpMax = timePoints[0];
            foreach (TimePoint tp in timePoints)
            {
                tpMax = tpMax.CompareTo(tp) >= 0 ? tpMax : tp;
            }
            return tpMax;
        }

        internal static TimePoint Max(TimePoint t1, TimePoint t2)
        {
            // On equal points t1 is returned.
            if (t1.CompareTo(t2) < 0)
            {
                return t2;
            }

            return t1;
        }

        internal static TimePoint TimePointForDate(IAnchorContainer anchorContainer, DateTime dateTime)
        {
            // The container's start is cloned, so setting the date does not move the container.
            TimePoint timePoint = anchorContainer.AnchorContainerStartDate.Clone();
            timePoint.SetDate(dateTime);
            return timePoint;
        }

        /// <summary>
        /// Adds the current container's restrictions to its list in dicRestrictions, and may also
        /// move the project start. RefitWbs calls it before reading that list.
        /// </summary>
        private void CheckForRestrictions(ProjectSchema projectSchema, IAnchorContainer anchorContainer)
        {
            IList<IRefiterRestriction> refiterRestrictions;
            if (this.dicRestrictions.ContainsKey(anchorContainer.ContainerId))
            {
                refiterRestrictions = this.dicRestrictions[anchorContainer.ContainerId];
            }
            else
            {
                refiterRestrictions = new List<IRefiterRestriction>();
                this.dicRestrictions[anchorContainer.ContainerId] = refiterRestrictions;
            }

            // Started or finished work gets an exact restriction at its current start date, so the
            // refit cannot move it.
            if (anchorContainer.Tracking != null && (anchorContainer.Tracking.Status == TaskStates.InProgress ||
                anchorContainer.Tracking.Status == TaskStates.UnattendedInPogress ||
                anchorContainer.Tracking.Status == TaskStates.Finished))
            {
                refiterRestrictions.Add(new ExactDateRestriction(anchorContainer.AnchorContainerStartDate.GetRealDate()));
            }


            foreach (IncomingRelationship incomingRelationship in projectSchema.IncomingRelationships)
            {                
                DateTime dtProjStart = projectSchema.Project.Start.GetRealDate();
                // A node-level relationship that targets this container sets a minimum start. That
                // start is the relationship date plus its lag, minus the target anchor's
                // working-day offset, and never earlier than the project start.
                if (!incomingRelationship.AtProjectLevel && incomingRelationship.TargetAnchor.Container.ContainerId == anchorContainer.ContainerId)
                {
                    DateTime dt;
                    try
                    {
                        dt = projectSchema.Project.Calendar.AbsoluteDate(incomingRelationship.Date, (int)(incomingRelationship.Lag - incomingRelationship.TargetAnchor.Container.AnchorPositionInWorkingDays(incomingRelationship.TargetAnchor)));
                    }
                    catch (TimePointOutOfProjectRangeException)
                    {
                        dt = dtProjStart;
                    }

                    dt = dt < dtProjStart ? dtProjStart : dt;

                    refiterRestrictions.Add(new MinStartDateRefiterRestriction(dt));
                                      
                }
            }

            List<DateTime> lstDates = new List<DateTime>();         
            // Project-level relationships give the relationship date plus lag, clamped to the WBS
            // root start. Out-of-range results also fall back to that start.
            foreach (IncomingRelationship incomingRelationship in projectSchema.IncomingRelationships)
            {
                if (!incomingRelationship.AtProjectLevel)
                {
                    continue;
                }

                DateTime dt;
                DateTime dtProjStart = projectSchema.Project.WbsSummaryRoot.Start.GetRealDate();
                try
                {
                    dt = projectSchema.Project.Calendar.AbsoluteDate(incomingRelationship.Date, incomingRelationship.Lag);                    
                    if (dt < dtProjStart)
                    {
                        dt = dtProjStart;
                    }                    
                }
                catch (TimePointOutOfProjectRangeException)
                {
                    dt = dtProjStart;
                }

                lstDates.Add(dt);
            }

            if (lstDates.Count > 0)
            {
                lstDates.Sort();
                DateTime dateTime = lstDates[lstDates.Count - 1];
                int lengthUpToNow = 0;
                // Keeps the WBS root's whole-day lead over the BBS root. Example: latest date at
                // day 20 and the WBS root 5 days after the BBS root give an adjusted start at day
                // 15. A negative lead counts as 0.
                TimeSpan diff = projectSchema.Project.WbsSummaryRoot.Start.GetRealDate() - projectSchema.Project.BbsSummaryRoot.Start.GetRealDate();

                if (diff.TotalDays >= 0)
                {
                    lengthUpToNow = (int)Math.Floor((projectSchema.Project.WbsSummaryRoot.Start.GetRealDate() - projectSchema.Project.BbsSummaryRoot.Start.GetRealDate()).TotalDays);
                }

                DateTime adjustedStartDate = dateTime.AddDays(-lengthUpToNow);

                ProjectController controller = new ProjectController(projectSchema.Project);
                // This runs on each call that finds project-level relationships, not once per
                // refit.
                controller.ModifyStartDate(adjustedStartDate);                                
            }         
        }

        #endregion
    }
}
