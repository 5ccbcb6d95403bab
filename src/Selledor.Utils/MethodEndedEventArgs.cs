/*
 * Event data that reports how a method finished: its return value, the exception it threw, or
 * both, depending on which constructor is used.
 */
using System;

namespace Selledor.Utils
{
    public class MethodEndedEventArgs : EventArgs
    {
        public object returnValue;
        public Exception e;

        public MethodEndedEventArgs(object returnValue)
        {
            this.returnValue = returnValue;
        }

        public MethodEndedEventArgs(Exception e)
        {
            this.e = e;
        }

        public MethodEndedEventArgs(object returnValue, Exception e)
        {
            this.returnValue = returnValue;
            this.e = e;
        }

        /// <summary>
        /// Reads the public field e. The constructor that takes only a return value leaves it null,
        /// so null here means no exception was recorded.
        /// </summary>
        public Exception Exception
        {
            get
            {
                return e;
            }
        }

        public object ReturnValue
        {
            get
            {
                return returnValue;
            }
        }
    }
}
