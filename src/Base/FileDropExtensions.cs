using System.IO;
using System.Linq;
using System.Windows;
using GongSolutions.Wpf.DragDrop;
using PraxisApp.Data;

namespace PraxisApp.Base;

/// <summary>
/// Provides extension methods for handling file drop operations.
/// </summary>
public static class FileDropExtensions
{
    /// <summary>
    /// Reads the file content from the drop data if a file is present.
    /// Reads only the first file in the drop data.
    /// </summary>
    /// <param name="dropInfo">The drop information containing the file data.</param>
    /// <returns>
    /// A tuple containing the file name and its content as a byte array.
    /// Returns a tuple with both values as null if no file is present in the drop data.
    /// </returns>
    public static (string? fileName, byte[]? fileContent) ReadFile(this IDropInfo dropInfo)
    {
        if (dropInfo.Data is DataObject dataObj && dataObj.GetDataPresent(DataFormats.FileDrop))
        {
            var files = dataObj.GetData(DataFormats.FileDrop) as string[] ?? [];
            // An empty list or a folder gives the null pair below.
            if (files.Length > 0 && File.Exists(files[0]))
            {
                // The whole file is loaded into memory at once.
                var fileContent = File.ReadAllBytes(files[0]);
                return (files[0], fileContent);
            }
        }
        
        // Also logged when the drag carried something other than files.
        Utils.AppLogger.LogError("Dropped file could not be read");
        return (null, null);
    }
}
