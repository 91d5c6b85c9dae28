using System;
using System.IO;
using Xunit;

// The program keeps its files in the current folder, which the tests change.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GalvoRa.Tests
{
    /// <summary>
    /// Runs each test in a new, empty current folder.
    /// </summary>
    public abstract class InTempFolder : IDisposable
    {
        readonly string previous = Directory.GetCurrentDirectory();
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        protected InTempFolder()
        {
            Directory.CreateDirectory(Folder);
            Directory.SetCurrentDirectory(Folder);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(previous);
            Directory.Delete(Folder, true);
        }
    }
}
