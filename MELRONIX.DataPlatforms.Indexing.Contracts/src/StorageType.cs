/*
 * Names the two storage backends: LiteDb and MongoDb.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts;

public enum StorageType
{
    LiteDb,
    MongoDb
}
