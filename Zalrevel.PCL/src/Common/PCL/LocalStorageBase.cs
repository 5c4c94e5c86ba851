/*
 * Stores items as JSON files named "<Filename>.json" in named folders of the app's local storage,
 * creating a folder on first use. Writes serialize a SaveableItem and overwrite any earlier file,
 * and loads deserialize one file or every file in a folder. Each operation resolves its folder
 * through GetFolderLocalStorage first.
 */
using Newtonsoft.Json;
using PCLStorage;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;

namespace Zalrevel.Common.PCL
{
    public static class LocalStorageBase
    {
        public static async Task LoadLocalFilesIntoCollectionAsync<T>(string folder, ObservableCollection<T> collection)
        {
            try
            {
                var mainFolder = await GetFolderLocalStorage(folder);
                // Every file in the folder is read, whatever its extension, and items are added in
                // enumeration order; if one file fails, the items added before it stay in the
                // collection.
                foreach (var file in await mainFolder.GetFilesAsync())
                {
                    var json = await file.ReadAllTextAsync();
                    collection.Add(JsonConvert.DeserializeObject<T>(json));
                }
            }
            catch (Exception ex)
            {
                // Logged with code LPC6, then rethrown unchanged, so callers still see the
                // original exception.
                Zalrevel.PCL.Common.Helpers.Log.Error("There was a problem loading local files async", ex, "LPC6", null);
                throw;
            }
        }

        public static async Task<T> LoadInternalFileAsync<T>(string filename, string folder)
        {
            var fileContent = string.Empty;

            var mainFolder = await GetFolderLocalStorage(folder);
            // The file is read only when it exists; the name gets the same .json suffix that
            // WriteFileToLocalStorageAsync adds.
            if (await mainFolder.CheckExistsAsync(GetJsonFile(filename)) == ExistenceCheckResult.FileExists)
            {
                fileContent = await (await mainFolder.GetFileAsync(GetJsonFile(filename))).ReadAllTextAsync();
            }

            return JsonConvert.DeserializeObject<T>(fileContent);
        }

        public static async Task<string> LoadInternalFileAsStringAsync(string filename, string folder)
        {
            // Stays null when the file is missing, so callers can tell a missing file from empty
            // content.
            string fileContent = null;

            var mainFolder = await GetFolderLocalStorage(folder);
            if (await mainFolder.CheckExistsAsync(GetJsonFile(filename)) == ExistenceCheckResult.FileExists)
            {
                fileContent = await (await mainFolder.GetFileAsync(GetJsonFile(filename))).ReadAllTextAsync();
            }

            return fileContent;
        }

        public static T GetObjectFromJson<T>(string content) where T : class
        {
            // Deserializes by streaming through a JsonTextReader with default serializer settings.
            using (var sr = new StringReader(content))
            using (var reader = new JsonTextReader(sr))
            {
                var serializer = new JsonSerializer();
                var foundObj = serializer.Deserialize<T>(reader);
                return foundObj;
            }
        }

        static string GetJsonFile(string filename) => string.Format("{0}.json", filename);

        public static async Task WriteFileToLocalStorageAsync<T>(T item, string folder) where T : SaveableItem
        {
            try
            {
                var json = JsonConvert.SerializeObject(item);
                var mainFolder = await GetFolderLocalStorage(folder);
                // ReplaceExisting overwrites an earlier save with the same Filename, so saving
                // twice keeps a single file.
                var file = await mainFolder.CreateFileAsync(string.Format("{0}.json", item.Filename), CreationCollisionOption.ReplaceExisting);
                await file.WriteAllTextAsync(json);
            }
            catch (Exception ex)
            {
                // The ZalrevelException constructor logs the failure with code LPC7.
                throw new ZalrevelException("There was a problem writing file to local storage", ex, "LPC7");
            }
        }

        public static async Task DeleteFileAsync<T>(T item, string folder) where T : SaveableItem
        {
            var mainFolder = await GetFolderLocalStorage(folder);
            var file = await mainFolder.GetFileAsync(string.Format("{0}.json", item.Filename));
            await file.DeleteAsync();
        }

        public static async Task<IFolder> GetFolderLocalStorage(string folder)
        {
            // OpenIfExists returns the existing folder or creates it, so repeated calls reuse the
            // same folder.
            var folderLocalStorage = await FileSystem.Current.LocalStorage.CreateFolderAsync(folder, CreationCollisionOption.OpenIfExists);
            return folderLocalStorage;
        }
    }
}
