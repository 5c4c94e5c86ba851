/*
 * Presents a folder named after the package, directly under the external storage root, as a
 * PCLStorage IFolder. The constructor only computes Path. The directory exists on disk only after
 * CreateFolderAsync has run; that method creates it on a background task and hands back the same
 * instance.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using PCLStorage;

namespace SELDETO.Droid.Helpers
{
    public class Folder : IFolder
    {
        public string Name { get; private set; }
        public string Path { get; private set; }

        public Folder(string packageName)
        {
            // ExternalStorageDirectory is the primary shared storage root; with root
            // "/storage/emulated/0" and package name "com.example.app", Path becomes
            // "/storage/emulated/0/com.example.app".
            var basePath = Environment.ExternalStorageDirectory.Path;
            Path = System.IO.Path.Combine(basePath, packageName);
            Name = "Application Root";
        }

        public System.Threading.Tasks.Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option,
            CancellationToken cancellationToken = new CancellationToken())
        {
            throw new System.NotImplementedException();
        }

        public System.Threading.Tasks.Task<IFile> GetFileAsync(string name,
            CancellationToken cancellationToken = new CancellationToken())
        {
            throw new System.NotImplementedException();
        }

        public System.Threading.Tasks.Task<IList<IFile>> GetFilesAsync(
            CancellationToken cancellationToken = new CancellationToken())
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Creates the directory at Path itself rather than a child: desiredName and option are not
        /// read, so calling it again when the folder exists does nothing and still returns this
        /// object.
        /// </summary>
        public async Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option,
            CancellationToken cancellationToken = new CancellationToken())
        {
            // The token goes to StartNew, so a token that is already cancelled before the task
            // starts makes the await throw an OperationCanceledException, and nothing is created.
            await Task.Factory.StartNew(() =>
            {
                if (!System.IO.Directory.Exists(Path))
                    System.IO.Directory.CreateDirectory(Path);
            }, cancellationToken);
            return this;
        }

        public System.Threading.Tasks.Task<IFolder> GetFolderAsync(string name,
            CancellationToken cancellationToken = new CancellationToken())
        {
            throw new System.NotImplementedException();
        }

        public System.Threading.Tasks.Task<IList<IFolder>> GetFoldersAsync(
            CancellationToken cancellationToken = new CancellationToken())
        {
            throw new System.NotImplementedException();
        }

        public System.Threading.Tasks.Task<ExistenceCheckResult> CheckExistsAsync(string name,
            CancellationToken cancellationToken = new CancellationToken())
        {
            throw new System.NotImplementedException();
        }

        public System.Threading.Tasks.Task DeleteAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            throw new System.NotImplementedException();
        }
    }
}
