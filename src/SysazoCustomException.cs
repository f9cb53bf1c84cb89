using System;

namespace Errors
{
    /// <summary>
    /// Adds no state, only the standard constructors and an inner-exception helper.
    /// </summary>
    public class SysazoCustomException : Exception
    {
        public SysazoCustomException()
        { }

        public SysazoCustomException(string message)
            : base(message)
        { }

        public SysazoCustomException(string message, Exception inner)
            : base(message, inner)
        { }

        /// <summary>
        /// To get the exception at the deepest level in a stack
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        public static Exception GetInnermostException(Exception ex)
        {
            //start at top of the stack
            var iex = ex;

            //go down the stack until iex.InnerException is null
            while (iex.InnerException != null)
                iex = iex.InnerException;

            // Returns ex itself when it has no inner exception. ex must not be null.
            return iex;
        }
    }
}
