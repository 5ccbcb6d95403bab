/*
 * Holds one log record: the level, message and optional exception stay settable, while the
 * creation time and an order number are fixed when the entry is built.
 */
using System;


namespace Selledor.Baseline.Log
{

  public class LogEntry {

    private LogLevel level;
    private string message;
    private Exception exception;
    private DateTime time;
    private long relativeOrder;

    public LogLevel Level {
      get {
        return level;
      }
      set {
        level = value;
      }
    }

    public string Message {
      get {
        return message;
      }
      set {
        message = value;
      }
    }

    public Exception Exception {
      get {
        return exception;
      }
      set {
        exception = value;
      }
    }

    public DateTime Time {
      get {
        return time;
      }
    }
    
    /// <summary>
    /// This number orders entries that share the same timestamp.
    /// </summary>
    public long RelativeOrder {
      get {
        return relativeOrder;
      }
    }

    public LogEntry(LogLevel level, string message) : this(level, message, null) {
      ;
    } //LogEntry

    public LogEntry(LogLevel level, string message, Exception exception) {
      this.level = level;
      this.message = message;
      this.exception = exception;
      this.time = DateTime.Now;
      // The lock makes reading and bumping the shared counter atomic, so entries built on
      // different threads get distinct numbers 0, 1, 2 in the order they take the lock.
      lock(synchro) {
        this.relativeOrder = counter++;
      }
    } //LogEntry
    
    private static long counter = 0;
    private static Object synchro = new Object();


  } //clas LogEntry


} //nmsp Log
