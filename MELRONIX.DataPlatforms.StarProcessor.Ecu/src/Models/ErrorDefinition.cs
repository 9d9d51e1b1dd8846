namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models
{
    /// <summary>
    /// The current and logged error identifier are resolved in the parameters
    /// to create an implicit reference between this definitions and those values.
    /// </summary>
    public class ErrorDefinition
    {
        #region Constructors and Destructors

        public ErrorDefinition(
            string errorDefinitionName,
            string group,
            string currentErrorIdentifier,
            string loggedErrorIdentifier,
            string text,
            byte bit)
        {
            Group = group;
            CurrentErrorIdentifier = currentErrorIdentifier;
            LoggedErrorIdentifier = loggedErrorIdentifier;
            ErrorDefinitionName = errorDefinitionName;
            Text = text;
            Bit = bit;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The bit in the errors word is defined here
        /// </summary>
        public byte Bit
        {
            get;
        }

        public string CurrentErrorIdentifier
        {
            get;
        }

        public string ErrorDefinitionName
        {
            get;
        }

        public string Group
        {
            get;
        }

        public string LoggedErrorIdentifier
        {
            get;
        }

        public string Text
        {
            get;
        }

        #endregion
    }
}
