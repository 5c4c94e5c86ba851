/*
 * Saves a session result through the app's local storage into a fresh temporary data folder. It
 * then loads the Results folder back, checks the fields, deletes the result, and checks that
 * saving fails when Results is a file rather than a folder.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using SELDETO.PCL.Helpers;
using SELDETO.PCL.Models;
using Xunit;
using Zalrevel.Common.PCL;
using Zalrevel.PCL.Bluetooth.BLE;

namespace SELDETO.Tests.Core
{
    public class LocalStorageTests
    {
        [Fact]
        public async Task SavedResultIsLoadedFromTheResultsFolderAndCanBeDeleted()
        {
            var dataFolder = Path.Combine(Path.GetTempPath(), "seldeto-tests-" + Guid.NewGuid());
            Environment.SetEnvironmentVariable("SELDETO_DATA", dataFolder);
            var score = new SaveableSessionEvent
            {
                Type = SessionType.ThirtyTwo,
                DeviceType = BleConstants.DeviceType.LittleJunior,
                ManikinName = "LJ 0001",
                ScoreDetail = new Statistics { TotalScore = 85 }
            };

            await LocalStorage.SaveResult(score);
            var results = new ObservableCollection<SaveableSessionEvent>();
            await LocalStorageBase.LoadLocalFilesIntoCollectionAsync("Results", results);

            var loaded = Assert.Single(results);
            Assert.StartsWith("score - ", loaded.Filename);
            // The result is stored under Results with a .json ending, which Filename leaves off.
            Assert.True(File.Exists(Path.Combine(dataFolder, "Results", loaded.Filename + ".json")));
            Assert.Equal(SessionType.ThirtyTwo, loaded.Type);
            // These are checked against the LittleJunior device type and the ManikinName set in
            // the saved score.
            Assert.True(loaded.IsJuniorManikin);
            Assert.Equal("LJ 0001", loaded.RescuerOrManikinName);
            Assert.Equal(85, loaded.ScoreDetail.TotalScore);

            await LocalStorage.DeleteResult(loaded);
            Assert.Empty(Directory.GetFiles(Path.Combine(dataFolder, "Results")));
            // A result that can't be written is not reported as saved.
            Directory.Delete(Path.Combine(dataFolder, "Results"));
            // A plain file named Results now stands where the folder was, so writing a result into
            // Results fails, and SaveResult must throw rather than return as if it had saved.
            File.WriteAllText(Path.Combine(dataFolder, "Results"), "");
            await Assert.ThrowsAnyAsync<Exception>(() => LocalStorage.SaveResult(score));
            Directory.Delete(dataFolder, true);
        }
    }
}
