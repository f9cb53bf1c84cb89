using System;
using System.Linq;
using Microsoft.Win32;

namespace Errors
{
    public class RegErrorHandler : IErrorHandler
    {
        private string regPath;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="registryPath">registry path string</param>
        public RegErrorHandler(string registryPath)
        {
            regPath = registryPath;
        }

        /// <summary>
        /// Logs the error to a registry value under the registry path
        /// </summary>
        /// <param name="error">error message</param>
        public void HandleError(string error)
        {
            // Failures, such as lacking write access to LocalMachine, are swallowed, so callers
            // never see an exception.
            try
            {
                var key = Registry.LocalMachine.OpenSubKey("Software", true);

                // On a 64-bit OS the Wow6432Node branch is used instead of Software.
                if (Environment.Is64BitOperatingSystem)
                {
                    key?.Close();
                    key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node", true);
                }

                //get registry key names into an array
                var keyNames = regPath.Split(new[] { "\\" }, StringSplitOptions.None);

                // Each segment is created if missing, then opened writable, so key ends at the
                // last segment.
                foreach (string subKey in keyNames)
                {

                    //if the key doesn't exist
                    key.CreateSubKey(subKey).Close();

                    //go deeper in the registry tree
                    var parentKey = key;
                    key = key.OpenSubKey(subKey, true);
                    parentKey.Close();
                }
                // The value name repeats the last segment. For example, "App\Errors" writes value
                // "Errors" under ...\App\Errors. Each call overwrites the previous message.
                key.SetValue(keyNames.Last(), error);
                key.Close();
            }
            catch (Exception ex)
            { }
        }

       
    }
}
