/*
 * Saves settings and session results through LocalStorageBase under the names "Settings" and
 * "Results", and creates or deletes SSX files for a result. SaveResult sets the result's Date and
 * Filename before writing it, and DeleteSsx looks up the file to delete by that Filename.
 */
using System;
using System.Collections.Generic;
using PCLStorage;
using SELDETO.PCL.Models;
using System.Threading.Tasks;

using Zalrevel.Common.PCL;
using Zalrevel.PCL.Common.Helpers;
using Newtonsoft.Json;

namespace SELDETO.PCL.Helpers
{
    public static class LocalStorage
    {
        /// <summary>
        /// Passes the file creation to the zip helper, rooted at the path of mainFolder.
        /// </summary>
        public static async Task ExportScoreToSsx(IFolder mainFolder, string folder,SaveableSessionEvent item, IZipHelper zipHelper, List<Ssx> ssxFiles)
        {
            await zipHelper.CreateSsxFile(mainFolder.Path, item, ssxFiles);
        }

		public static async Task SaveSettings(ApplicationSettings applicationSettings)
		{
			await LocalStorageBase.WriteFileToLocalStorageAsync(applicationSettings, "Settings");
		}

        public static async Task SaveResult(SaveableSessionEvent score)
        {
            try
            {
                score.Date = DateTime.Now;
                var random = new Random();
                // For example, a save at 14:05:09 with a random draw of 42 ends in "-14-05-09-42".
                // Random.Next(1000) yields 0 to 999, which makes name clashes between saves in the
                // same second less likely.
                score.Filename = "score - " + score.Date.ToString("yyyy-MM-dd-HH-mm-ss-" + random.Next(1000));

                await LocalStorageBase.WriteFileToLocalStorageAsync(score, "Results");
            }
            catch (Exception ex)
            {
                // The failure is logged and then rethrown, so the caller still sees the exception.
                Log.Error("There was a problem saving result", ex, "QP7");
                throw;
            }
        }

        public static async Task DeleteResult(SaveableSessionEvent score)
        {
            await LocalStorageBase.DeleteFileAsync(score, "Results");
        }

        public static async Task ExportScoreToSsx(SaveableSessionEvent score, IFolder folder, IZipHelper ziphelper, ILiquidXmlHelper liquidXmlHelper)
        {
            // The SSX content is generated from the score first and then written by the overload
            // above.
            await ExportScoreToSsx(folder, "Results", score, ziphelper, liquidXmlHelper.GenerateSsx(score));
        }

        public static async Task DeleteSsx(SaveableSessionEvent score, IFolder folder)
        {
            IFolder mainFolder = await LocalStorageBase.GetFolderLocalStorage(folder.Name);
            // A file that does not exist is skipped instead of being treated as an error.
            if (await mainFolder.CheckExistsAsync(score.Filename) == ExistenceCheckResult.FileExists)
            {
                IFile file = await mainFolder.GetFileAsync(score.Filename);
                await file.DeleteAsync();
            }
        }
    }
}
