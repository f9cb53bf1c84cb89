/*
 * Declares the one-method contract that the file and registry error handlers implement.
 */
namespace Errors
{
    public interface IErrorHandler
    {
        /// <summary>
        /// Both shown implementations catch every exception, so callers never see a failure.
        /// </summary>
        void HandleError(string error);
    }
}
