/*
 * Holds the details of one validation failure: which section it concerns, what kind of failure it
 * was, and a free-text description, all fixed at construction.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models
{
    public class ValidationFailure(ElcbSectionIdentiferType sectionType, ValidationFailureType failureType, string description)
    {
        public ElcbSectionIdentiferType SectionType { get; } = sectionType;
        public ValidationFailureType FailureType { get; } = failureType;
        public string Description { get; } = description;
    }
}
