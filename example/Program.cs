/*
 * Sends each message argument, after wrapping it in an exception and unwrapping its innermost
 * message, to a file handler and a registry handler, then echoes it to the console.
 */
using System;
using Errors;
using Microsoft.Win32;

namespace Example
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: Example <log folder> <registry path> <message>...");
                // Exit code 2 marks bad usage; 0 marks success.
                return 2;
            }

            // 64-bit Windows always holds this key; Mono's registry lacks it.
            if (Environment.Is64BitOperatingSystem)
                Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Wow6432Node").Close();

            IErrorHandler[] handlers = { FileErrorHandler.GetErrorHandler(args[0]), new RegErrorHandler(args[1]) };
            for (int i = 2; i < args.Length; i++)
            {
                Exception wrapped;
                try { throw new InvalidOperationException(args[i]); }
                catch (Exception ex) { wrapped = new SysazoCustomException("wrapped", ex); }

                // The innermost exception of the wrap is the one just thrown, so error equals
                // args[i], e.g. "disk full" comes back as "disk full".
                string error = SysazoCustomException.GetInnermostException(wrapped).Message;
                foreach (IErrorHandler handler in handlers)
                    handler.HandleError(error);
                Console.WriteLine(error);
            }
            return 0;
        }
    }
}
