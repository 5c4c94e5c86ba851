// Stand-in for the PCLStorage package (not served): the app's local storage as real folders and files
// under the app's data folder (env SELDETO_DATA, default a folder in the temp dir). Only the members the code calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PCLStorage
{
    public enum CreationCollisionOption { GenerateUniqueName, ReplaceExisting, FailIfExists, OpenIfExists }

    public enum ExistenceCheckResult { NotFound, FileExists, FolderExists }

    public interface IFile
    {
        string Name { get; }
        string Path { get; }
        Task DeleteAsync(CancellationToken cancellationToken = new CancellationToken());
    }

    public interface IFolder
    {
        string Name { get; }
        string Path { get; }
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = new CancellationToken());
        Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = new CancellationToken());
        Task<IList<IFile>> GetFilesAsync(CancellationToken cancellationToken = new CancellationToken());
        Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = new CancellationToken());
        Task<IFolder> GetFolderAsync(string name, CancellationToken cancellationToken = new CancellationToken());
        Task<IList<IFolder>> GetFoldersAsync(CancellationToken cancellationToken = new CancellationToken());
        Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = new CancellationToken());
        Task DeleteAsync(CancellationToken cancellationToken = new CancellationToken());
    }

    public interface IFileSystem
    {
        IFolder LocalStorage { get; }
    }

    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new LocalFileSystem();

        class LocalFileSystem : IFileSystem
        {
            public IFolder LocalStorage
            {
                get
                {
                    var path = Environment.GetEnvironmentVariable("SELDETO_DATA");
                    if (string.IsNullOrEmpty(path))
                        path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "seldeto-data");
                    Directory.CreateDirectory(path);
                    return new FileSystemFolder(path);
                }
            }
        }
    }

    public class FileSystemFile : IFile
    {
        public FileSystemFile(string path) { Path = path; }
        public string Name => System.IO.Path.GetFileName(Path);
        public string Path { get; }

        public Task DeleteAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            if (!File.Exists(Path))
                throw new FileNotFoundException("File does not exist: " + Path);
            File.Delete(Path);
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// None of these folder methods reads its cancellationToken, so a cancelled token does not stop
    /// a call; PCLStorage's own folder methods throw OperationCanceledException when cancellation
    /// was already requested.
    /// </summary>
    public class FileSystemFolder : IFolder
    {
        public FileSystemFolder(string path) { Path = path; }
        public string Name => System.IO.Path.GetFileName(Path);
        public string Path { get; }

        string Resolve(string desiredName, CreationCollisionOption option, Func<string, bool> exists)
        {
            var path = System.IO.Path.Combine(Path, desiredName);
            if (!exists(path))
                return path;
            switch (option)
            {
                case CreationCollisionOption.FailIfExists:
                    throw new IOException("Already exists: " + path);
                case CreationCollisionOption.GenerateUniqueName:
                    for (var i = 2; ; i++)
                    {
                        var unique = System.IO.Path.Combine(Path, System.IO.Path.GetFileNameWithoutExtension(desiredName) + " (" + i + ")" + System.IO.Path.GetExtension(desiredName));
                        if (!exists(unique))
                            return unique;
                    }
                default:
                    return path;
            }
        }

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = new CancellationToken())
        {
            var path = Resolve(desiredName, option, File.Exists);
            if (option != CreationCollisionOption.OpenIfExists || !File.Exists(path))
                File.WriteAllBytes(path, new byte[0]);
            return Task.FromResult<IFile>(new FileSystemFile(path));
        }

        public Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = new CancellationToken())
        {
            var path = System.IO.Path.Combine(Path, name);
            if (!File.Exists(path))
                throw new FileNotFoundException("File does not exist: " + path);
            return Task.FromResult<IFile>(new FileSystemFile(path));
        }

        public Task<IList<IFile>> GetFilesAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            return Task.FromResult<IList<IFile>>(Directory.GetFiles(Path).OrderBy(f => f).Select(f => (IFile)new FileSystemFile(f)).ToList());
        }

        public Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = new CancellationToken())
        {
            var path = Resolve(desiredName, option, Directory.Exists);
            if (option == CreationCollisionOption.ReplaceExisting && Directory.Exists(path))
                Directory.Delete(path, true);
            Directory.CreateDirectory(path);
            return Task.FromResult<IFolder>(new FileSystemFolder(path));
        }

        public Task<IFolder> GetFolderAsync(string name, CancellationToken cancellationToken = new CancellationToken())
        {
            var path = System.IO.Path.Combine(Path, name);
            if (!Directory.Exists(path))
                throw new DirectoryNotFoundException("Folder does not exist: " + path);
            return Task.FromResult<IFolder>(new FileSystemFolder(path));
        }

        public Task<IList<IFolder>> GetFoldersAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            return Task.FromResult<IList<IFolder>>(Directory.GetDirectories(Path).OrderBy(f => f).Select(f => (IFolder)new FileSystemFolder(f)).ToList());
        }

        public Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = new CancellationToken())
        {
            var path = System.IO.Path.Combine(Path, name);
            return Task.FromResult(File.Exists(path) ? ExistenceCheckResult.FileExists
                : Directory.Exists(path) ? ExistenceCheckResult.FolderExists : ExistenceCheckResult.NotFound);
        }

        /// <summary>
        /// Deletes the folder and everything under it with no check, even when this is the
        /// LocalStorage root; PCLStorage's own folder refuses to delete the root storage folder and
        /// throws an IOException.
        /// </summary>
        public Task DeleteAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            Directory.Delete(Path, true);
            return Task.CompletedTask;
        }
    }

    public static class FileExtensions
    {
        public static Task<string> ReadAllTextAsync(this IFile file)
        {
            return File.ReadAllTextAsync(file.Path);
        }

        public static Task WriteAllTextAsync(this IFile file, string contents)
        {
            return File.WriteAllTextAsync(file.Path, contents);
        }
    }
}
