/*
 * File states with explicit values: Deleted is -1, Processed is 0 and Exist is 1.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.FileIndexing;

public enum FileStatus
{
    Deleted = -1,
    Processed = 0,
    Exist = 1
}
