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
  /// Keeps every entry in memory, in the order logged; the lists of one level are taken from it.
  /// </summary>
  public class MemoryLogger : LoggerBase
  {
    private readonly object synchro = new object();
    private readonly List<LogEntry> entries = new List<LogEntry>();

    protected override void Log(LogEntry entry)
    {
      lock (synchro)
      {
        entries.Add(entry);
      }
    }

    public IList<LogEntry> DebugLogEntries { get { return EntriesOf(LogLevel.Debug); } }
    public IList<LogEntry> InfoLogEntries { get { return EntriesOf(LogLevel.Info); } }
    public IList<LogEntry> WarningLogEntries { get { return EntriesOf(LogLevel.Warning); } }
    public IList<LogEntry> ErrorLogEntries { get { return EntriesOf(LogLevel.Error); } }
    public IList<LogEntry> FatalLogEntries { get { return EntriesOf(LogLevel.Fatal); } }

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

    private IList<LogEntry> EntriesOf(LogLevel level)
    {
      lock (synchro)
      {
        return entries.FindAll(entry => entry.Level == level);
      }
    }
  }
}
