/*
 * Carries the name a buffer metric updater factory receives when creating an updater.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction
{
    public class BufferMetricUpdaterCreationOption
    {
        public BufferMetricUpdaterCreationOption(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
