/*
 * Checks the first body section by reading its UInt32 schema directly, with no class header. It
 * returns true for schema 1 and throws NotSupportedException otherwise, so it never returns false.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

internal class SubDocumentSerialiser : ISubDocumentSerialiser
{
    #region Implementation of ISubDocumentSerialiser

    public bool Validate(StarBinaryReader reader)
    {
        var schema = reader.ReadUInt32();

        if (schema != SubDocumentSchema1)
        {
            throw new NotSupportedException($"Schema {schema} is not supported for SubDocument");
        }

        return true;
    }

    #endregion

    #region Constants

    private const ushort SubDocumentSchema1 = 1;

    #endregion
}
