/*
 * Implements PCLStorage's IFolder as one fixed folder under Android external storage, named after
 * the given package. The constructor computes the path once. CreateFolderAsync only makes sure
 * that directory exists, on a task-factory thread, and returns the same instance. Every other
 * IFolder member throws NotImplementedException, so callers can use only Name, Path and
 * CreateFolderAsync.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using PCLStorage;

namespace SELDETO.Droid.Multimanikin.Helpers
{
    public class Folder : IFolder
    {
        public string Name { get; }

        public string Path { get; }

        public Folder(string packageName)
        {
            var externalStorageState = Android.OS.Environment.ExternalStorageDirectory.Path;
            // For example, an external storage path of /sdcard and packageName pkg give Path
            // /sdcard/pkg. Name is the same constant for every instance.
            Path = System.IO.Path.Combine(externalStorageState, packageName);
            Name = "Application Root";
        }

        /// <summary>
        /// desiredName and option are ignored, and no subfolder is made; only Path itself is
        /// created, and an existing directory is left untouched. A token already cancelled before
        /// the task starts makes the await throw instead.
        /// </summary>
        public async Task<IFolder> CreateFolderAsync(string desiredName, 
                                                     CreationCollisionOption option, 
                                                     CancellationToken cancellationToken = new CancellationToken())
        {
            await Task.Factory.StartNew(() =>
            {
                if (!Directory.Exists(Path))
                {
                    Directory.CreateDirectory(Path);
                }
            }, cancellationToken);

            // The returned folder is this instance, so its Path is the root path and not a child
            // named desiredName.
            return this;
        }

        public Task<IFile> CreateFileAsync(string desiredName, 
                                           CreationCollisionOption option, 
                                           CancellationToken cancellationToken = new CancellationToken())
        {
            throw new NotImplementedException();
        }

        public Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = new CancellationToken())
        {
            throw new NotImplementedException();
        }

        public Task<System.Collections.Generic.IList<IFile>> GetFilesAsync(CancellationToken cancellationToken = default (CancellationToken))
        {
            throw new NotImplementedException();
        }

        public Task<IFolder> GetFolderAsync(string name, CancellationToken cancellationToken = new CancellationToken())
        {
            throw new NotImplementedException();
        }

        public Task<System.Collections.Generic.IList<IFolder>> GetFoldersAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            throw new NotImplementedException();
        }

        public Task DeleteAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            throw new NotImplementedException();
        }

        public Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = new CancellationToken())
        {
            throw new NotImplementedException();
        }
    }
}
