/*
 * Defines a logging contract with three methods per level, and a base class that funnels all
 * fifteen into one abstract Log(LogEntry) call. The plain and exception overloads build a LogEntry
 * with the matching level. The Format overloads run String.Format first and then go through the
 * plain overload. A subclass only has to implement Log, and DummyLogger does so by ignoring every
 * entry.
 */
using System;

namespace Selledor.Baseline.Log
{
  /// <summary>
  /// Values follow declaration order, from 0 for Debug to 4 for Fatal, so a larger value means a
  /// more severe level.
  /// </summary>
  public enum LogLevel
  {
    Debug,
    Info,
    Warning,
    Error,
    Fatal
  }

  /// <summary>
  /// Takes messages at five levels, each with an optional exception or as a format.
  /// </summary>
  public interface ILogger
  {
    void Debug(string message);
    void Debug(string message, Exception exception);
    void DebugFormat(string format, params object[] args);
    void Info(string message);
    void Info(string message, Exception exception);
    void InfoFormat(string format, params object[] args);
    void Warn(string message);
    void Warn(string message, Exception exception);
    void WarnFormat(string format, params object[] args);
    void Error(string message);
    void Error(string message, Exception exception);
    void ErrorFormat(string format, params object[] args);
    void Fatal(string message);
    void Fatal(string message, Exception exception);
    void FatalFormat(string format, params object[] args);
  }

  /// <summary>
  /// Writes every message as a log entry of its level; subclasses decide what is kept.
  /// </summary>
  public abstract class LoggerBase : ILogger
  {
    /// <summary>
    /// Every public method calls this synchronously on the caller's thread. A slow or throwing
    /// implementation therefore delays or breaks the code that logged.
    /// </summary>
    protected abstract void Log(LogEntry entry);

    public void Debug(string message) { Log(new LogEntry(LogLevel.Debug, message)); }
    public void Debug(string message, Exception exception) { Log(new LogEntry(LogLevel.Debug, message, exception)); }
    /// <summary>
    /// Formatting happens before Log runs, even if the entry is later dropped. A format string that
    /// does not match args throws FormatException here, in the caller.
    /// </summary>
    public void DebugFormat(string format, params object[] args) { Debug(String.Format(format, args)); }
    public void Info(string message) { Log(new LogEntry(LogLevel.Info, message)); }
    public void Info(string message, Exception exception) { Log(new LogEntry(LogLevel.Info, message, exception)); }
    public void InfoFormat(string format, params object[] args) { Info(String.Format(format, args)); }
    /// <summary>
    /// The Warn methods produce LogLevel.Warning, the only level whose name differs from its
    /// method's name.
    /// </summary>
    public void Warn(string message) { Log(new LogEntry(LogLevel.Warning, message)); }
    public void Warn(string message, Exception exception) { Log(new LogEntry(LogLevel.Warning, message, exception)); }
    public void WarnFormat(string format, params object[] args) { Warn(String.Format(format, args)); }
    public void Error(string message) { Log(new LogEntry(LogLevel.Error, message)); }
    public void Error(string message, Exception exception) { Log(new LogEntry(LogLevel.Error, message, exception)); }
    public void ErrorFormat(string format, params object[] args) { Error(String.Format(format, args)); }
    public void Fatal(string message) { Log(new LogEntry(LogLevel.Fatal, message)); }
    public void Fatal(string message, Exception exception) { Log(new LogEntry(LogLevel.Fatal, message, exception)); }
    public void FatalFormat(string format, params object[] args) { Fatal(String.Format(format, args)); }
  }

  /// <summary>
  /// Drops every message.
  /// </summary>
  public class DummyLogger : LoggerBase
  {
    /// <summary>
    /// The Format methods still call String.Format before reaching this empty body, so they can
    /// still throw.
    /// </summary>
    protected override void Log(LogEntry entry)
    {
    }
  }
}
