/*
 * Presents Android's shared public external-storage directory of a given type as a PCLStorage
 * IFolder that exposes its Name and Path. The directory is looked up once in the constructor, and
 * neither property changes afterwards.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using PCLStorage;

namespace SELDETO.Droid.Helpers
{
    public class ExternalStorageFolder : IFolder
    {
        public string Name { get; private set; }
        public string Path { get; private set; }

        public ExternalStorageFolder(string directory)
        {
            // GetExternalStoragePublicDirectory maps a standard directory type, such as
            // Environment.DirectoryPictures, to its shared folder on external storage; that folder
            // may not exist yet, and this constructor does not create it.
            var file = Environment.GetExternalStoragePublicDirectory(directory);
            Path = file.Path;
            // Name is the same fixed label for every directory type, so only Path tells which
            // directory this instance stands for.
            Name = "Application Root";
        }

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = new CancellationToken())
        {
            throw new System.NotImplementedException();
        }

        public Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = new CancellationToken())
        {
            throw new System.NotImplementedException();
        }

        public Task<IList<IFile>> GetFilesAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            throw new System.NotImplementedException();
        }

        public Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = new CancellationToken())
        {
            throw new System.NotImplementedException();
        }

        public Task<IFolder> GetFolderAsync(string name, CancellationToken cancellationToken = new CancellationToken())
        {
            throw new System.NotImplementedException();
        }

        public Task<IList<IFolder>> GetFoldersAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            throw new System.NotImplementedException();
        }

        public Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = new CancellationToken())
        {
            throw new System.NotImplementedException();
        }

        public Task DeleteAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            throw new System.NotImplementedException();
        }
    }
}
