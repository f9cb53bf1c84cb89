/*
 * xUnit tests that pin down the error handlers and the exception helper. The file handler appends
 * CRLF lines to log.txt, reuses one instance per folder and swallows failures. The registry
 * handler stores the latest message. GetInnermostException returns the deepest exception of a
 * chain, or the exception itself when it has no inner one.
 */
using System;
using System.IO;
using Errors;
using Microsoft.Win32;
using Xunit;

namespace Errors.Tests
{
    public class FileErrorHandlerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own fresh folder, created in
        /// the constructor and deleted recursively in Dispose.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "ErrorsTest" + Guid.NewGuid().ToString("N"));

        public FileErrorHandlerTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void AppendsEachErrorAsCrlfLineToLogFile()
        {
            var handler = FileErrorHandler.GetErrorHandler(folder);
            handler.HandleError("first");
            handler.HandleError("second");

            Assert.Equal("first\r\nsecond\r\n", File.ReadAllText(Path.Combine(folder, "log.txt")));
        }

        [Fact]
        public void SharesOneHandlerPerFolder()
        {
            Assert.Same(FileErrorHandler.GetErrorHandler(folder), FileErrorHandler.GetErrorHandler(folder));
            // The cache is keyed by the exact folder string, so an appended suffix yields a
            // separate handler.
            Assert.NotSame(FileErrorHandler.GetErrorHandler(folder), FileErrorHandler.GetErrorHandler(folder + "other"));
        }

        [Fact]
        public void MissingFolderDropsTheError()
        {
            var missing = Path.Combine(folder, "missing");
            FileErrorHandler.GetErrorHandler(missing).HandleError("lost");

            // The parent stays empty, so the handler creates neither the missing folder nor a log
            // file.
            Assert.Empty(Directory.GetFileSystemEntries(folder));
        }

        [Fact]
        public void FailingWriteIsSwallowed()
        {
            // A directory named log.txt makes the write fail; the test passes only if HandleError
            // throws nothing and creates no file.
            Directory.CreateDirectory(Path.Combine(folder, "log.txt"));

            FileErrorHandler.GetErrorHandler(folder).HandleError("lost");

            Assert.Empty(Directory.GetFiles(folder));
        }
    }

    public class RegErrorHandlerTests
    {
        [Fact]
        public void LastErrorIsSetAsValueNamedAfterLastSegment()
        {
            var root = "ErrorsTest" + Guid.NewGuid().ToString("N");
            // On 64-bit the handler's key is expected under Wow6432Node, so the test reads and
            // cleans up there.
            var software = Environment.Is64BitOperatingSystem ? @"SOFTWARE\Wow6432Node" : "Software";
            // 64-bit Windows always holds Wow6432Node; Mono's registry lacks it.
            Registry.LocalMachine.CreateSubKey(software).Close();
            try
            {
                var handler = new RegErrorHandler(root + @"\Errors");
                handler.HandleError("first");
                // The second call overwrites the first, and the value takes its name from the
                // path's last segment, here Errors.
                handler.HandleError("second");

                using (var key = Registry.LocalMachine.OpenSubKey(software + @"\" + root + @"\Errors"))
                    Assert.Equal("second", key.GetValue("Errors"));
            }
            finally
            {
                // Passing false keeps cleanup quiet if the root key was never created.
                Registry.LocalMachine.OpenSubKey(software, true).DeleteSubKeyTree(root, false);
            }
        }

        [Fact]
        public void FailingCallIsSwallowed()
        {
            new RegErrorHandler(null).HandleError("lost");
        }
    }

    public class SysazoCustomExceptionTests
    {
        [Fact]
        public void InnermostOfChainIsDeepest()
        {
            var deepest = new InvalidOperationException("cause");
            var chain = new SysazoCustomException("outer", new SysazoCustomException("middle", deepest));

            Assert.Same(deepest, SysazoCustomException.GetInnermostException(chain));
        }

        [Fact]
        public void ExceptionWithoutInnerIsItsOwnInnermost()
        {
            var ex = new SysazoCustomException("alone");

            Assert.Same(ex, SysazoCustomException.GetInnermostException(ex));
        }
    }
}
