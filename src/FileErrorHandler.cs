using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;

namespace Errors
{
    /// <summary>
    /// One instance exists per log folder path, because the constructor is private and
    /// GetErrorHandler is the only way to get one. The per-instance lock below relies on this.
    /// </summary>
    public class FileErrorHandler : IErrorHandler
    {
        readonly object syncObject = new object();
        private string logFolderPath;
        private static readonly object syncObjectStatic = new object();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filePath">path to the log folder</param>
        private FileErrorHandler(string filePath)
        {
            logFolderPath = filePath;
        }

        /// <summary>
        /// To get an instance of the IErrorHandler object
        /// </summary>
        /// <param name="filePath">path to the log folder</param>
        /// <returns></returns>
        public static IErrorHandler GetErrorHandler(string filePath)
        {
            IErrorHandler errorHandler = null;

            // The first lookup skips the lock once a handler exists.
            if (!errorHandlers.TryGetValue(filePath, out errorHandler))
            {
                //if error handler for one file doesn't exist, create a new one and put it in the dictionary
                lock (syncObjectStatic)
                {
                    // Check again inside the lock so that two threads missing together don't both
                    // call Add, which throws on a duplicate key.
                    if (!errorHandlers.TryGetValue(filePath, out errorHandler))
                    {
                        errorHandler = new FileErrorHandler(filePath);
                        errorHandlers.Add(filePath, errorHandler);
                    }
                }
            }
            return errorHandler;

        }

        /// <summary>
        /// Dictionary of path-FileErrorHandler, to avoid the same log file being written to more than once at a time.
        /// Concurrent, so the lookup outside the lock is safe while another thread adds a path.
        /// </summary>
        static IDictionary<string, IErrorHandler> errorHandlers = new ConcurrentDictionary<string, IErrorHandler>();

        /// <summary>
        /// Method to log the error to a file
        /// </summary>
        /// <param name="error">error message</param>
        public void HandleError(string error)
        {
            // Any I/O failure is swallowed, so logging never throws to the caller.
            try
            {
                // filePath is a folder, not a file. If the folder doesn't exist, the message is
                // dropped.
                if (Directory.Exists(logFolderPath))
                {
                    // Serializes appends from threads sharing this instance, and so this path.
                    lock (syncObject)
                    {
                        // For example, "C:\Logs" writes to "C:\Logs\log.txt", with each message on
                        // its own CRLF-terminated line.
                        File.AppendAllText(logFolderPath + "\\log.txt", error + "\r\n");
                    }
                }
            }
            catch (Exception ex) { }            
        }

    }
}
