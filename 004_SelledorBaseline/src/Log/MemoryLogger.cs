using System;
using System.Collections.Generic;

namespace Selledor.Baseline.Log
{
  public interface ILogEntriesFilter
  {
    bool Accepts(LogEntry entry);
  }

  /// <summary>
  /// Lets through the entries of the levels that are switched on.
  /// </summary>
  public class MultiLevelLogEntriesFilter : ILogEntriesFilter
  {
    public bool ShowDebug { get; set; }
    public bool ShowInfo { get; set; }
    public bool ShowWarning { get; set; }
    public bool ShowError { get; set; }
    public bool ShowFatal { get; set; }

    public bool Accepts(LogEntry entry)
    {
      switch (entry.Level)
      {
        case LogLevel.Debug: return ShowDebug;
        case LogLevel.Info: return ShowInfo;
        case LogLevel.Warning: return ShowWarning;
        case LogLevel.Error: return ShowError;
        default: return ShowFatal;
      }
    }
  }

  /// <summary>
  /// Keeps every entry in memory, in the order logged, and one list for each level.
  /// </summary>
  public class MemoryLogger : LoggerBase
  {
    private readonly object synchro = new object();
    private readonly List<LogEntry> entries = new List<LogEntry>();
    private readonly Dictionary<LogLevel, List<LogEntry>> byLevel = new Dictionary<LogLevel, List<LogEntry>>();

    public MemoryLogger()
    {
      foreach (LogLevel level in Enum.GetValues(typeof(LogLevel)))
      {
        byLevel[level] = new List<LogEntry>();
      }
    }

    protected override void Log(LogEntry entry)
    {
      lock (synchro)
      {
        entries.Add(entry);
        byLevel[entry.Level].Add(entry);
      }
    }

    public IList<LogEntry> DebugLogEntries { get { return Copy(byLevel[LogLevel.Debug]); } }
    public IList<LogEntry> InfoLogEntries { get { return Copy(byLevel[LogLevel.Info]); } }
    public IList<LogEntry> WarningLogEntries { get { return Copy(byLevel[LogLevel.Warning]); } }
    public IList<LogEntry> ErrorLogEntries { get { return Copy(byLevel[LogLevel.Error]); } }
    public IList<LogEntry> FatalLogEntries { get { return Copy(byLevel[LogLevel.Fatal]); } }

    /// <summary>
    /// The entries the filter accepts, in the order logged.
    /// </summary>
    public IList<LogEntry> FilterLogEntries(ILogEntriesFilter filter)
    {
      lock (synchro)
      {
        return entries.FindAll(filter.Accepts);
      }
    }

    private IList<LogEntry> Copy(List<LogEntry> list)
    {
      lock (synchro)
      {
        return list.ToArray();
      }
    }
  }
}
