/*
 * Renders a fixed table of sixteen block-type descriptors for XML output. BlockTypeXml.Convert
 * reads indices 0 through 15 of the input array and passes each entry to BlockTypeInfoXml.Convert.
 * That method turns the compression flag into "Yes"/"No", copies the type text and writes the
 * value as four-digit uppercase hex. Each descriptor becomes a BlockNN element carrying three
 * attributes.
 */
using System;
using System.Xml.Serialization;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Cfg
{
    [Serializable]
    public class BlockTypeInfoXml
    {
        /// <summary>
        /// Public fields marked XmlAttribute, so Value, Type and Compressed appear as attributes on
        /// the enclosing BlockNN element.
        /// </summary>
        [XmlAttribute] public string Value;
        [XmlAttribute] public string Type;
        [XmlAttribute] public string Compressed;

        public static BlockTypeInfoXml Convert(BlockTypeInfo blockTypeInfo)
        {
            // A null entry yields null, and XmlSerializer then leaves that BlockNN element out of
            // the output.
            if (blockTypeInfo == null)
                return null;

            BlockTypeInfoXml retVal = new BlockTypeInfoXml();

            retVal.Compressed = blockTypeInfo.Compressed ? "Yes" : "No";

            retVal.Type = blockTypeInfo.Type;

            // Example: Value 10 becomes "0x000A" and Value 4660 becomes "0x1234".
            retVal.Value = "0x" + blockTypeInfo.Value.ToString("X4");

            return retVal;
        }
    }

    [Serializable]
    public class BlockTypeXml
    {
        /// <summary>
        /// The empty default instances only survive when an object is built directly or
        /// deserialized. Convert replaces all sixteen of them.
        /// </summary>
        public BlockTypeInfoXml Block00 = new BlockTypeInfoXml();
        public BlockTypeInfoXml Block01 = new BlockTypeInfoXml();
        public BlockTypeInfoXml Block02 = new BlockTypeInfoXml();
        public BlockTypeInfoXml Block03 = new BlockTypeInfoXml();
        public BlockTypeInfoXml Block04 = new BlockTypeInfoXml();
        public BlockTypeInfoXml Block05 = new BlockTypeInfoXml();
        public BlockTypeInfoXml Block06 = new BlockTypeInfoXml();
        public BlockTypeInfoXml Block07 = new BlockTypeInfoXml();
        public BlockTypeInfoXml Block08 = new BlockTypeInfoXml();
        public BlockTypeInfoXml Block09 = new BlockTypeInfoXml();
        public BlockTypeInfoXml Block10 = new BlockTypeInfoXml();
        public BlockTypeInfoXml Block11 = new BlockTypeInfoXml();
        public BlockTypeInfoXml Block12 = new BlockTypeInfoXml();
        public BlockTypeInfoXml Block13 = new BlockTypeInfoXml();
        public BlockTypeInfoXml Block14 = new BlockTypeInfoXml();
        public BlockTypeInfoXml Block15 = new BlockTypeInfoXml();

        /// <summary>
        /// The array must have at least sixteen entries, or an IndexOutOfRangeException is thrown.
        /// Entries past index 15 are ignored, and a null array throws before any field is set.
        /// </summary>
        public static BlockTypeXml Convert(BlockTypeInfo[] blockTypes)
        {
            var blocks = new BlockTypeXml();

            blocks.Block00 = BlockTypeInfoXml.Convert(blockTypes[0]);
            blocks.Block01 = BlockTypeInfoXml.Convert(blockTypes[1]);
            blocks.Block02 = BlockTypeInfoXml.Convert(blockTypes[2]);
            blocks.Block03 = BlockTypeInfoXml.Convert(blockTypes[3]);
            blocks.Block04 = BlockTypeInfoXml.Convert(blockTypes[4]);
            blocks.Block05 = BlockTypeInfoXml.Convert(blockTypes[5]);
            blocks.Block06 = BlockTypeInfoXml.Convert(blockTypes[6]);
            blocks.Block07 = BlockTypeInfoXml.Convert(blockTypes[7]);
            blocks.Block08 = BlockTypeInfoXml.Convert(blockTypes[8]);
            blocks.Block09 = BlockTypeInfoXml.Convert(blockTypes[9]);
            blocks.Block10 = BlockTypeInfoXml.Convert(blockTypes[10]);
            blocks.Block11 = BlockTypeInfoXml.Convert(blockTypes[11]);
            blocks.Block12 = BlockTypeInfoXml.Convert(blockTypes[12]);
            blocks.Block13 = BlockTypeInfoXml.Convert(blockTypes[13]);
            blocks.Block14 = BlockTypeInfoXml.Convert(blockTypes[14]);
            blocks.Block15 = BlockTypeInfoXml.Convert(blockTypes[15]);

            return blocks;
        }
    }
}
