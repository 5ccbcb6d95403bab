using System;

using Selledor.Baseline.ProjectModel;
using Selledor.Utils.Time;

namespace Selledor.Baseline.ProjectModel {
  /// <summary>
  /// Records a share of units for a resource on an entity, placed at a working-day offset from the
  /// entity's start.
  /// </summary>
  public abstract class ResourceSplitter {
    private ProjectEntity entity;
    private decimal units;
    protected long offset;
    protected TimePoint timePoint;
    public decimal Units {
      get {
        return this.units;
      }
      set {
        this.units = value;
      }
    }
    public TimePoint Time {
      get { 
        // finishDate is computed but not used in the result; evaluating it still calls the
        // subclass's finish date logic.
        System.DateTime finishDate = this.EntityFinishDate;
        TimePoint ret = this.entity.Start.Clone();
        // Rebuilds the time from the entity's current start, so moving the entity moves the split
        // with it; the long offset is narrowed to int here.
        ret.AddWorkingDays((int)this.offset);
        return ret;
      }
    }
    protected ProjectEntity Entity {
      get { return this.entity;}
    }
    internal ResourceSplitter(ProjectEntity entity, TimePoint timePoint, decimal units) {
      System.DateTime entityStartDate = entity.Start.GetRealDate();
      // Offset counts working days between the entity start and the given time using the time
      // point's calendar, e.g. a Monday start and the following Wednesday give the count that
      // calendar returns for those dates.
      offset = timePoint.WorkingCalendar.WorkingDaysCount(entityStartDate, timePoint.GetRealDate());
      this.timePoint = timePoint;
      this.units = units;
      this.entity = entity;
    }
    protected abstract System.DateTime EntityFinishDate {
      get;
    }
  }

  public class SummaryResourceSplitter : ResourceSplitter {
    public SummaryResourceSplitter(Summary summary, TimePoint timePoint, decimal units) : base (summary, timePoint, units) {
    }
    private Summary Summary {
      get { return (Summary)this.Entity;}
    }
    protected override DateTime EntityFinishDate {
      get {
        // Adds one day so the open right end covers the last working day of the summary.
        return this.Summary.EstimateFinishDate().AddDays(1); //Internally, tasks are left closed, right open, so the last day of the task will be the day before the finish!
      }
    }
  }
  public class TaskResourceSplitter : ResourceSplitter {
    public TaskResourceSplitter(Task task, TimePoint timePoint, decimal units) : base (task, timePoint, units) {
    }
    private Task Task {
      get {return (Task)this.Entity;}
    }
    protected override DateTime EntityFinishDate {
      get {
        // Same one-day shift as for summaries, applied to the task's planned finish.
        return Task.PlannedFinish.AddDays(1);//Internally, tasks are left closed, right open, so the last day of the task will be the day before the finish!
      }
    }
  }
}
