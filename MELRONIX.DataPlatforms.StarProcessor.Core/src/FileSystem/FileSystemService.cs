/*
 * Carries out file and folder operations over System.IO. Existence checks and deletes go through
 * the injected file service, while opens and folder calls go straight to File, Directory and
 * FileStream. Each open or create returns a FileStreamAdapter, which the caller must dispose.
 * Watchers come back already enabled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.FileSystem;

[ExcludeFromCodeCoverage]
public class FileSystemService : IFileSystemService
{
    private readonly IFileService fileService;

    public FileSystemService(IFileService fileService)
    {
        this.fileService = fileService;
    }

    public IFileSystemWatcherAdapter CreateFileSystemWatcher(string folderPath, string filter,
        NotifyFilters notifyFilters, bool includeSubDirectories)
    {
        // The initializer sets EnableRaisingEvents last, so watching starts only after path,
        // filter and scope are applied.
        return new FileSystemWatcherAdapter
        {
            Path = folderPath,
            Filter = filter,
            IncludeSubdirectories = includeSubDirectories,
            NotifyFilter = notifyFilters,
            EnableRaisingEvents = true
        };
    }

    /// <summary>
    /// Returns -1 when the file service reports no file, and 0 when a read open with read sharing
    /// succeeds. Otherwise it returns the low 16 bits of the exception's HRESULT, so 0x80070020
    /// becomes 0x20, or 32. It also returns -1 if that conversion itself throws.
    /// </summary>
    public int CanAccessFileInReadOnlyMode(string filePath)
    {
        try
        {
            if (!fileService.Exists(filePath))
            {
                return -1;
            }
            else
            {
                using (var fileStream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    fileStream.Close();
                    return 0;
                }
            }
        }
        catch (Exception ex)
        {
            try
            {
                return Marshal.GetHRForException(ex) & 0xFFFF;
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }

    public IFileStreamAdapter CreateFile(string fileName)
    {
        // FileMode.Create truncates an existing file or makes a new one, and the handle is
        // write-only.
        return new FileStreamAdapter(fileName, FileMode.Create, FileAccess.Write);
    }

    public void CreateFolder(string path)
    {
        Directory.CreateDirectory(path);
    }

    public bool DeleteFile(string filePath)
    {
        try
        {
            // The check goes through FileExists, so a missing file returns false and Delete is
            // never called.
            if (FileExists(filePath))
            {
                fileService.Delete(filePath);
            }
            else
            {
                return false;
            }

            return true;
        }
        catch (Exception ex)
        {
            // A thrown exception gives false unless its message is null or empty.
            return string.IsNullOrEmpty(ex.Message);
        }
    }

    public void DeleteFolder(string path)
    {
        // The delete is recursive, so the folder's files and subfolders go with it.
        Directory.Delete(path, true);
    }

    public bool FileExists(string filePath)
    {
        return fileService.Exists(filePath);
    }

    public bool FolderExists(string path)
    {
        return Directory.Exists(path);
    }

    public IEnumerable<string> GetFilesInFolder(string folder, string searchPattern, SearchOption searchOption)
    {
        if (folder == null)
        {
            throw new ArgumentNullException(nameof(folder));
        }

        // Files are yielded lazily as the caller enumerates.
        return Directory.EnumerateFiles(folder, searchPattern, searchOption);
    }

    public IFileStreamAdapter OpenFile(string fileName, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
    {
        return new FileStreamAdapter(fileName, fileMode, fileAccess, fileShare);
    }

    /// <summary>
    /// By default the file is opened or created for reading with FileShare.None, so no other handle
    /// can share it while it is open.
    /// </summary>
    public IFileStreamAdapter OpenFileOrCreate(string fileName, FileMode fileMode = FileMode.OpenOrCreate,
        FileAccess fileAccess = FileAccess.Read, FileShare fileShare = FileShare.None)
    {
        return new FileStreamAdapter(fileName, fileMode, fileAccess, fileShare);
    }

    public IFileStreamAdapter OpenRead(string fileName)
    {
        return OpenFile(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
    }
}
