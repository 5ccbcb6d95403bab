using System;
using System.Threading;
using Selledor.Utils.Events;

namespace Selledor.Utils
{
        public class CommandThreadExecuter<T> : IDisposable
        {
                /// <summary>
                /// Initializes an instance of CommandThreadExecuter type
                /// </summary>
                /// <param name="threadName">
                /// Tells the name of the dedicated thread, where commands are to be exected
                /// </param>
                public CommandThreadExecuter(string threadName)
                {
                        callSyncObject = new object();
                        this.threadName = threadName;
                }

                /// <summary>
                /// Starts the thread where commands will be executed.
                /// </summary>
                public void Start()
                {
                        // The lock makes Start atomic with respect to dispatch checks. If
                        // initialization throws, started stays false and dispatching keeps
                        // failing.
                        lock (callSyncObject)
                        {
                                InitializeExecutionThread();
                                started = true;
                        }
                }

                /// <summary>
                /// Dispatches a command to be executed, without blocking
                /// </summary>
                /// <param name="nextCommandToExecute">
                /// The commant to be executed
                /// </param>
                public void DispatchCmd(T nextCommandToExecute)
                {
                        // Preconditions are checked under the lock so they see a consistent state
                        // with Start and OnCommandExecuted. The command is handed over after the
                        // lock is released.
                        lock (callSyncObject)
                        {
                                if (!started)
                                {
                                        throw new ArgumentException("Thread wasn't started");
                                }
                                if (onNonBlockingCall)
                                {
                                        throw new ArgumentException("A previous call wan't finished");
                                }
                                onNonBlockingCall = true;
                        }
                        commandToExecute = nextCommandToExecute;
                        // The command field is written before the signal, so the worker reads this
                        // command when it wakes.
                        cmdAvailableEvent.Set();
                }

                /// <summary>
                /// Dispatches a command to be executed, waiting till execution is over
                /// </summary>
                /// <param name="nextCommandToExecute">
                /// The command to be execued
                /// </param>
                public void BlockingDispatchCmd(T nextCommandToExecute)
                {
                        // Same preconditions as DispatchCmd. This call then waits for the result
                        // instead of returning immediately.
                        lock (callSyncObject)
                        {
                                if (!started)
                                {
                                        throw new ArgumentException("Thread wasn't started");
                                }
                                if (onNonBlockingCall)
                                {
                                        throw new ArgumentException("A previous call wan't finished");
                                }
                        }
                        notifyingProgress = false;
                        cmdFinisedEvent.Reset();
                        commandToExecute = nextCommandToExecute;
                        cmdAvailableEvent.Set();

                        // cmdFinisedEvent carries two kinds of signal: a progress notification
                        // from NotifyProgress, or the end of the command. notifyingProgress tells
                        // them apart. The loop keeps waiting until a signal arrives with the flag
                        // still false.
                        bool progressSignal;
                        do
                        {
                                cmdFinisedEvent.WaitOne();
                                progressSignal = notifyingProgress;
                                if (progressSignal)
                                {
                                        // Reset before the worker is released. A stale true would
                                        // make the end-of-command signal look like another
                                        // progress notification.
                                        notifyingProgress = false;
                                        // The progress handlers run here on the dispatching
                                        // thread, not on the worker. A GUI caller can therefore
                                        // touch its controls directly.
                                        OnProgressNotificationAvailable(new ItemEventArgs<object>(notifyingProgressInfo));
                                        // Releases the worker, which is blocked in NotifyProgress
                                        // until this point.
                                        progressNotificationEndedEvent.Set();
                                }
                        }
                        while (progressSignal);

                        // Rethrown only after the wait, so the caller sees the command's failure
                        // as if it had run the command itself.
                        if (cmdExecutionException != null)
                        {
                                //Propagate exception
                                throw cmdExecutionException;
                        }
                }

                // To be used by subclasses, in order to notify something while an 
                // command is executing. i.e: if dispatching commands through 
                // BlockingDispatchCmd, subclass won't be able to dispatch new commands,
                // so, if for example it provides this services to a GUI class, is can not
                // be informed that the command is executing and no new commands can be
                // dispatched at the moment. Then it can use this mehod with a variable of its 
                // own type, wich will result in an EventHanlde beeing raised there.
                // Please take into consideration that using this mehod will block the current
                // command execution function until that event handle returns.

                internal void NotifyProgress(object progressInfo)
                {
                        // Order matters: the info and the flag must be written before
                        // cmdFinisedEvent is set, because the waiting caller reads both as soon as
                        // it wakes.
                        notifyingProgressInfo = progressInfo;
                        notifyingProgress = true;
                        cmdFinisedEvent.Set();
                        // The worker stays blocked here until the progress handlers return on the
                        // dispatching thread.
                        progressNotificationEndedEvent.WaitOne();
                }

                /// <summary>
                /// Starts a fresh worker thread after a command exception ended the previous one.
                /// The existing wait handles are reused.
                /// </summary>
                public void ResumeAfterException()
                {
                        // Clears signals left behind by the failed run. For example, a dispatch
                        // set before the thread died would otherwise start the new thread on a
                        // stale command.
                        lock (callSyncObject)
                        {
                                onNonBlockingCall = false;
                        }
                        cmdAvailableEvent.Reset();
                        cmdFinisedEvent.Reset();
                        threadInitializedEvent.Reset();
                        progressNotificationEndedEvent.Reset();
                        cmdExecutionThread = new Thread(CmdExecutionThreadMethod);
                        cmdExecutionThread.Name = threadName;
                        // STA apartment, so that COM and Windows Forms objects created during
                        // OnInitialize or in command handlers run on a single-threaded apartment.
                        cmdExecutionThread.SetApartmentState(ApartmentState.STA);
                        // A background thread does not keep the process alive at exit.
                        cmdExecutionThread.IsBackground = true;
                        cmdExecutionThread.Start();
                        // Blocks until the new thread has run OnInitialize, so an initialization
                        // failure surfaces here as an exception.
                        threadInitializedEvent.WaitOne();
                        if (threadInitializationException != null)
                        {
                                //Propagate exception.
                                throw threadInitializationException;
                        }
                }

                /// <summary>
                /// Creates the four handles as AutoReset and unsignaled, so each Set wakes exactly
                /// one wait. It then starts the worker and waits for its initialization.
                /// </summary>
                private void InitializeExecutionThread()
                {
                        cmdAvailableEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
                        cmdFinisedEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
                        threadInitializedEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
                        progressNotificationEndedEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
                        cmdExecutionThread = new Thread(CmdExecutionThreadMethod);
                        cmdExecutionThread.Name = threadName;
                        cmdExecutionThread.SetApartmentState(ApartmentState.STA);
                        cmdExecutionThread.IsBackground = true;
                        cmdExecutionThread.Start();
                        // threadInitializationException is read only after this wait returns, when
                        // the worker has already written it.
                        threadInitializedEvent.WaitOne();
                        if (threadInitializationException != null)
                        {
                                //Propagate exception.
                                throw threadInitializationException;
                        }
                }

                /// <summary>
                /// Body of the worker thread. It runs OnInitialize, reports the outcome through
                /// threadInitializedEvent, then executes one command per cmdAvailableEvent signal
                /// until a command throws.
                /// </summary>
                private void CmdExecutionThreadMethod()
                {
                        bool terminateLoop = false;

                        threadInitializationException = null;
                        try
                        {
                                //Do customized thread-context initializations.
                                OnInitialize(EventArgs.Empty);
                        }
                        catch (Exception ex)
                        {
                                threadInitializationException = ex;
                        }

                        // This must be set even when initialization failed, otherwise the starting
                        // thread would wait on threadInitializedEvent forever. The exception field
                        // is written before the signal so the starter reads the final value.
                        threadInitializedEvent.Set();

                        // A failed initialization ends the thread without entering the loop, so no
                        // command is ever picked up by this thread.
                        if (threadInitializationException != null)
                        {
                                //Exit execution method if thread context initialization failed.
                                return;
                        }

                        //Command execution loop
                        do
                        {
                                // AutoReset: each Set from a dispatch releases exactly one loop
                                // iteration and is consumed by this wait.
                                cmdAvailableEvent.WaitOne();
                                T executedCommand = commandToExecute;

                                try
                                {
                                        // Cleared before each command so a blocking caller never
                                        // rethrows an exception left over from an earlier command.
                                        cmdExecutionException = null;

                                        //Call overloaded or delegate executing member 
                                        //(it should raise CommandExecuted event.
                                        OnCommandAvailableToBeExecuted(new CommandAvailableToBeExecutedEventArgs<T>(this, commandToExecute));
                                }
                                catch (Exception ex)
                                {
                                        // The exception is stored for BlockingDispatchCmd to
                                        // rethrow on the caller's thread. The loop then stops, and
                                        // only ResumeAfterException starts a new worker.
                                        cmdExecutionException = ex;
                                        //If there is an exception, just exit the thread
                                        //GUI code will manage the situation trying to resume
                                        //the thread. Only after that, will recore the execution loop.
                                        terminateLoop = true;
                                }

                                //Signal "Exception and/or CommandExecuted event raised."
                                cmdFinisedEvent.Set();

                                // cmdFinisedEvent is already set, so a blocking caller may have
                                // returned before CommandExecuted is raised. On failure
                                // CommandExecuted is not raised at all.
                                if (terminateLoop == false)
                                {
                                        //Flag the command manager as ready to execute the
                                        //next command (if any).
                                        OnCommandExecuted(new ItemEventArgs<T>(executedCommand));
                                }
                        }
                        while (terminateLoop == false);
                }

                // *** Public events and member functions that raises them. ***

                //CommandAvailableToBeExecuted event and OnCommandAvailableToBeExecuted
                //member function are an "overrideable public event and event raising member"

                /// <summary>
                /// Saves the multicast delegate that points to all the delegates
                /// included in event handling for CommandExecuter's CommandExecximangThreadMethod function.
                /// </summary>
                EventHandler<CommandAvailableToBeExecutedEventArgs<T>> commandAvailableToBeExecuted;

                /// <summary>
                /// Raised on the CommandExecuter's thread, just after the 
                /// CommandExecutionMethod function called the CommandExecutingMethod virtual function.
                /// </summary>
                public event EventHandler<CommandAvailableToBeExecutedEventArgs<T>> CommandAvailableToBeExecuted
                {
                        // Lock-free subscription. Combine is applied to a snapshot, and the
                        // CompareExchange retries if another thread replaced the field in between,
                        // so no concurrent add or remove is lost.
                        add
                        {
                                EventHandler<CommandAvailableToBeExecutedEventArgs<T>> originalValue = commandAvailableToBeExecuted;
                                EventHandler<CommandAvailableToBeExecutedEventArgs<T>> oldOriginalValue;
                                do
                                {
                                        oldOriginalValue = originalValue;
                                        EventHandler<CommandAvailableToBeExecutedEventArgs<T>> newValue =
                                            (EventHandler<CommandAvailableToBeExecutedEventArgs<T>>)Delegate.Combine(oldOriginalValue, value);
                                        originalValue = Interlocked.CompareExchange(ref commandAvailableToBeExecuted, newValue, oldOriginalValue);
                                } while (originalValue != oldOriginalValue);
                        }
                        // Same compare-and-retry pattern as add, using Remove. Removing a handler
                        // that is not subscribed leaves the list unchanged.
                        remove
                        {
                                EventHandler<CommandAvailableToBeExecutedEventArgs<T>> originalValue = commandAvailableToBeExecuted;
                                EventHandler<CommandAvailableToBeExecutedEventArgs<T>> oldOriginalValue;
                                do
                                {
                                        oldOriginalValue = originalValue;
                                        EventHandler<CommandAvailableToBeExecutedEventArgs<T>> newValue =
                                            (EventHandler<CommandAvailableToBeExecutedEventArgs<T>>)Delegate.Remove(oldOriginalValue, value);
                                        originalValue = Interlocked.CompareExchange(ref commandAvailableToBeExecuted, newValue, oldOriginalValue);
                                } while (originalValue != oldOriginalValue);
                        }
                }
                /// <summary>
                /// Can be called inside overriden OnCommandAvailableToBeExecuted method in the base 
                /// class, in order to execute the delegates assigned to the CommandAvailableToBeExecuted event
                /// </summary>
                /// <param name="args"></param>
                protected void OnCommandAvailableToBeExecuted(CommandAvailableToBeExecutedEventArgs<T> args)
                {
                        // Raised on the worker thread. A handler exception propagates to the
                        // execution loop and ends the worker.
                        if (commandAvailableToBeExecuted != null)
                        {
                                commandAvailableToBeExecuted(this, args);
                        }
                }

                /// <summary>
                /// Saves the multicast delegate that points to all the delegates
                /// included in event handling for CommandExecuter's CommandExecutionMethod function.
                /// </summary>
                EventHandler<ItemEventArgs<T>> commandExecuted;

                /// <summary>
                /// Raised on the CommandExecuter's thread, just after the 
                /// CommandExecutionMethod function called the CommandExecutingMethod virtual function.
                /// </summary>
                public event EventHandler<ItemEventArgs<T>> CommandExecuted
                {
                        add
                        {
                                EventHandler<ItemEventArgs<T>> originalValue = commandExecuted;
                                EventHandler<ItemEventArgs<T>> oldOriginalValue;
                                do
                                {
                                        oldOriginalValue = originalValue;
                                        EventHandler<ItemEventArgs<T>> newValue =
                                            (EventHandler<ItemEventArgs<T>>)Delegate.Combine(oldOriginalValue, value);
                                        originalValue = Interlocked.CompareExchange(ref commandExecuted, newValue, oldOriginalValue);
                                } while (originalValue != oldOriginalValue);
                        }
                        remove
                        {
                                EventHandler<ItemEventArgs<T>> originalValue = commandExecuted;
                                EventHandler<ItemEventArgs<T>> oldOriginalValue;
                                do
                                {
                                        oldOriginalValue = originalValue;
                                        EventHandler<ItemEventArgs<T>> newValue =
                                            (EventHandler<ItemEventArgs<T>>)Delegate.Remove(oldOriginalValue, value);
                                        originalValue = Interlocked.CompareExchange(ref commandExecuted, newValue, oldOriginalValue);
                                } while (originalValue != oldOriginalValue);
                        }
                }
                /// <summary>
                /// Can be called inside overriden OnCommandAvailableToBeExecuted method in the base 
                /// class, in order to execute the delegates assigned to the CommandAvailableToBeExecuted event
                /// </summary>
                protected void OnCommandExecuted(ItemEventArgs<T> args)
                {
                        // Updated under the same lock that the dispatch methods use to read this
                        // flag.
                        lock (callSyncObject)
                        {
                                onNonBlockingCall = false;
                        }
                        // Runs on the worker thread after cmdFinisedEvent was set, so handlers may
                        // overlap with the caller's own code.
                        if (commandExecuted != null)
                        {
                                commandExecuted(this, args);
                        }
                }

                /// <summary>
                /// Saves the multicast delegate that points to all the delegates
                /// included in event handling for CommandExecuter's CommandExecutionMethod function.
                /// </summary>
                EventHandler<ItemEventArgs<object>> progressNotificationAvailable;

                /// <summary>
                /// Raised on the CommandExecuter's thread, just after the 
                /// CommandExecuting virtual function.
                /// </summary>
                public event EventHandler<ItemEventArgs<object>> ProgressNotificationAvailable
                {
                        add
                        {
                                EventHandler<ItemEventArgs<object>> originalValue = progressNotificationAvailable;
                                EventHandler<ItemEventArgs<object>> oldOriginalValue;
                                do
                                {
                                        oldOriginalValue = originalValue;
                                        EventHandler<ItemEventArgs<object>> newValue =
                                            (EventHandler<ItemEventArgs<object>>)Delegate.Combine(oldOriginalValue, value);
                                        originalValue = Interlocked.CompareExchange(ref progressNotificationAvailable, newValue, oldOriginalValue);
                                } while (originalValue != oldOriginalValue);
                        }
                        remove
                        {
                                EventHandler<ItemEventArgs<object>> originalValue = progressNotificationAvailable;
                                EventHandler<ItemEventArgs<object>> oldOriginalValue;
                                do
                                {
                                        oldOriginalValue = originalValue;
                                        EventHandler<ItemEventArgs<object>> newValue =
                                            (EventHandler<ItemEventArgs<object>>)Delegate.Remove(oldOriginalValue, value);
                                        originalValue = Interlocked.CompareExchange(ref progressNotificationAvailable, newValue, oldOriginalValue);
                                } while (originalValue != oldOriginalValue);
                        }
                }
                /// <summary>
                /// Can be called inside overriden OnCommandAvailableToBeExecuted method in the base 
                /// class, in order to execute the delegates assigned to the CommandAvailableToBeExecuted event
                /// </summary>
                protected void OnProgressNotificationAvailable(ItemEventArgs<object> args)
                {
                        if (progressNotificationAvailable != null)
                        {
                                progressNotificationAvailable(this, args);
                        }
                }

                /// <summary>
                /// Saves the multicast delegate that points to all the delegates
                /// included in event handling for CommandExecuter's Initialize function.
                /// </summary>
                EventHandler<EventArgs> initialize;
                /// <summary>
                /// Raised on the CommandExecuter's thread, just after the 
                /// Initialize virtual member is called.
                /// </summary>
                public event EventHandler<EventArgs> Initialize
                {
                        add
                        {
                                EventHandler<EventArgs> originalValue = initialize;
                                EventHandler<EventArgs> oldOriginalValue;
                                do
                                {
                                        oldOriginalValue = originalValue;
                                        EventHandler<EventArgs> newValue = (EventHandler<EventArgs>)Delegate.Combine(oldOriginalValue, value);
                                        originalValue = Interlocked.CompareExchange(ref initialize, newValue, oldOriginalValue);
                                } while (originalValue != oldOriginalValue);
                        }
                        remove
                        {
                                EventHandler<EventArgs> originalValue = initialize;
                                EventHandler<EventArgs> oldOriginalValue;
                                do
                                {
                                        oldOriginalValue = originalValue;
                                        EventHandler<EventArgs> newValue = (EventHandler<EventArgs>)Delegate.Remove(oldOriginalValue, value);
                                        originalValue = Interlocked.CompareExchange(ref initialize, newValue, oldOriginalValue);
                                } while (originalValue != oldOriginalValue);
                        }
                }

                /// <summary>
                /// Can be called inside overriden OnInitialize method in the base
                /// class, in order to execute the delegates assigned to the Initialize event
                /// </summary>
                protected void OnInitialize(EventArgs args)
                {
                        // Runs on the worker thread before any command. Its exception is captured
                        // as threadInitializationException.
                        if (initialize != null)
                        {
                                initialize(this, args);
                        }
                }

                #region IDisposable Members

                public void Dispose()
                {
                        Dispose(true);
                        GC.SuppressFinalize(this);
                }

                #endregion

                /// <summary>
                /// Only the explicit Dispose path touches the thread. The finalizer passes false
                /// and leaves it alone.
                /// </summary>
                protected virtual void Dispose(bool disposing)
                {
                        if (disposing)
                        {
                                if (cmdExecutionThread != null)
                                {
                                        // Thread.Abort raises ThreadAbortException inside the
                                        // worker, including while it is waiting for a command.
                                        cmdExecutionThread.Abort();
                                }
                        }
                }

                ~CommandThreadExecuter()
                {
                        Dispose(false);
                }

                #region Private members

                /// <summary>
                /// Single-slot hand-off. One command is held at a time, written by the dispatcher
                /// and read by the worker after cmdAvailableEvent.
                /// </summary>
                private T commandToExecute;
                private object callSyncObject;
                /// <summary>
                /// Checked by both dispatch methods and cleared in OnCommandExecuted.
                /// </summary>
                private bool onNonBlockingCall;
                private bool started;
                private string threadName;
                private EventWaitHandle cmdAvailableEvent;
                private EventWaitHandle cmdFinisedEvent;
                private EventWaitHandle threadInitializedEvent;
                private EventWaitHandle progressNotificationEndedEvent;
                private Exception threadInitializationException;
                private Exception cmdExecutionException;
                private Thread cmdExecutionThread;
                /// <summary>
                /// Set by the worker in NotifyProgress and read by the blocking caller after
                /// cmdFinisedEvent wakes it.
                /// </summary>
                private bool notifyingProgress;
                private object notifyingProgressInfo;

                #endregion
        }
}
