/*
 * Immutable record of one update step, holding a module name, the total file count and this step's
 * index, all set once in the constructor.
 */
namespace SELDETO.Droid.Common.DFU
{
    public class UpdateInfo
    {
        public string ModuleName { get; }
        public int TotalFiles { get; }
        public int UpdateIndex { get; }

        public UpdateInfo(int totalFiles, int updateIndex, string moduleName)
        {
            UpdateIndex = updateIndex;
            TotalFiles = totalFiles;
            ModuleName = moduleName;
        }
    }
}
