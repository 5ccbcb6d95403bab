using System;

namespace Utilities
{
    public static class FileUtils
    {
        /// <summary>
        /// Writes the exception to the log under the given source name.
        /// </summary>
        public static void LogError(Exception exception, string source)
        {
            log4net.LogManager.GetLogger(source).Error(exception.Message, exception);
        }
    }
}
