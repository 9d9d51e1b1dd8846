using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models
{
    /// <summary>
    /// ParameterGroup identifiers may end in ":appName"; GetName and GetAppName split at the last
    /// colon.
    /// </summary>
    [DebuggerDisplay("{Identifier}, Groups: {SubGroupIdentifiers.Count}, ParameterIdentifiers: {ParameterIdentifiers.Count}")]
    public class ParameterGroup
    {
        private readonly HashSet<string> parameterIdentifiers;

        private readonly IList<ParameterGroup> subGroups;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterGroup"/> class.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <param name="description">The description.</param>
        public ParameterGroup(string identifier, string description)
        {
            Identifier = identifier;
            Description = description;
            SubGroupIdentifiers = new List<string>();
            this.subGroups = new List<ParameterGroup>();
            this.parameterIdentifiers = new HashSet<string>();
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            get;
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string Identifier
        {
            get;
        }

        /// <summary>
        /// Gets the parameter identifiers.
        /// </summary>
        /// <value>
        /// The parameter identifiers.
        /// </value>
        public IReadOnlyCollection<string> ParameterIdentifiers => this.parameterIdentifiers;

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        public ParameterGroup Parent
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the sub-group identifiers.
        /// </summary>
        /// <value>
        /// The sub-group identifiers.
        /// </value>
        /// <remarks>
        /// Need to keep these around until we can resolve.
        /// </remarks>
        public List<string> SubGroupIdentifiers
        {
            get;
        }

        /// <summary>
        /// Gets the sub groups.
        /// </summary>
        /// <value>
        /// The sub groups.
        /// </value>
        public ReadOnlyCollection<ParameterGroup> SubGroups => new ReadOnlyCollection<ParameterGroup>(this.subGroups);

        /// <summary>
        /// For "Eng_Temp:App" this gives "Eng_Temp"; with no colon the whole identifier is
        /// returned.
        /// </summary>
        public string GetName()
        {
            var index = Identifier.LastIndexOf(':');
            if (index == -1)
            {
                return Identifier;
            }

            return Identifier.Substring(0, index);
        }

        /// <summary>
        /// The result keeps the colon, so "Eng_Temp:App" gives ":App"; with no colon it is empty.
        /// </summary>
        public string GetAppName()
        {
            var index = Identifier.LastIndexOf(':');
            if (index == -1)
            {
                return string.Empty;
            }

            return Identifier.Substring(index);
        }

        /// <summary>
        /// Removes the parent's name from the front and then leading underscores, so a parent "Eng"
        /// and a child "Eng_Temp" give "Temp".
        /// </summary>
        public string GetLocalName()
        {
            var name = GetName();
            if (this.Parent == null)
            {
                name = name.TrimStart('_');
                return name;
            }

            var parentName = this.Parent.GetName();
            if (name.IndexOf(parentName, System.StringComparison.Ordinal) == 0)
            {
                name = name.Substring(parentName.Length);
            }

            name = name.TrimStart('_');
            return name;
        }

        public void AddParameterIdentifier(string parameterIdentifier)
        {
            if (this.parameterIdentifiers.Contains(parameterIdentifier))
            {
                return;
            }

            this.parameterIdentifiers.Add(parameterIdentifier);
        }

        /// <summary>
        /// A group whose identifier is already a subgroup is ignored; Parent is only set when the
        /// identifier is also new to SubGroupIdentifiers.
        /// </summary>
        public void AddSubGroup(ParameterGroup group)
        {
            if (this.subGroups.Any(x => x.Identifier == group.Identifier))
            {
                return;
            }

            this.subGroups.Add(group);

            if (!SubGroupIdentifiers.Contains(group.Identifier))
            {
                SubGroupIdentifiers.Add(group.Identifier);
                group.Parent = this;
            }
        }

        /// <summary>
        /// Clone.
        /// </summary>
        /// <returns>
        ///  A clone of this Parameter View and SubGroups.
        /// </returns>
        /// <remarks>
        /// Parent does not point back to the parent until clones is added to Parent
        ///  by a call to <see cref="AddSubGroup" />.
        /// </remarks>
        public ParameterGroup Clone()
        {
            // Deep copy. The clone's own Parent stays null, while the subgroups it copies get the
            // clone as their parent through AddSubGroup.
            var clone = new ParameterGroup(Identifier, Description);

            foreach (var subGroup in SubGroups)
            {
                var cloneSubGroup = subGroup.Clone();
                clone.AddSubGroup(cloneSubGroup);
            }

            foreach (var parameterIdentifier in ParameterIdentifiers)
            {
                clone.parameterIdentifiers.Add(parameterIdentifier);
            }

            return clone;
        }

        /// <summary>
        /// Returns this group and all its descendants, depth first; Union drops any group that
        /// appears twice.
        /// </summary>
        public ReadOnlyCollection<ParameterGroup> GetGroups()
        {
            var groups = new List<ParameterGroup> { this };
            var subGroups = this.subGroups.SelectMany(x => x.GetGroups()).ToList();
            return groups.Union(subGroups).ToList().AsReadOnly();
        }

        /// <summary>
        /// Merges with.
        /// </summary>
        /// <param name="right">The right.</param>
        /// <remarks>
        /// Recursively merges Parameter Identifiers and sub groups.
        /// </remarks>
        public void MergeWith(ParameterGroup right)
        {
            if (right == null)
            {
                return;
            }

            if (ReferenceEquals(this, right))
            {
                return;
            }

            // Loops over a copy of right's subgroups, since a merge can change the lists being
            // walked.
            var rightListCopy = right.subGroups.ToList();
            for (var i = 0; i < rightListCopy.Count; i++)
            {
                var groupToAdd = rightListCopy[i];

                // Search for a matching sub group and merge.
                var groupLeft = this.subGroups.FirstOrDefault(x => x.Identifier.Equals(groupToAdd.Identifier));
                if (groupLeft != null)
                {
                    groupLeft.MergeWith(groupToAdd);
                    continue;
                }

                // Add a clone
                var clonedGroup = groupToAdd.Clone();
                AddSubGroup(clonedGroup);
            }

            var parameterIdentifiersToAdd = right.parameterIdentifiers.Except(this.parameterIdentifiers);
            foreach (var parameterIdentifier in parameterIdentifiersToAdd)
            {
                AddParameterIdentifier(parameterIdentifier);
            }
        }

        /// <summary>
        /// Removing a missing identifier does nothing; a removed group has its Parent cleared so it
        /// is no longer linked to this one.
        /// </summary>
        public void RemoveSubGroup(string identifier)
        {
            var groupToRemove = this.subGroups.FirstOrDefault(x => x.Identifier == identifier);
            if (groupToRemove == null)
            {
                return;
            }

            this.subGroups.Remove(groupToRemove);
            SubGroupIdentifiers.Remove(groupToRemove.Identifier);
            groupToRemove.Parent = null;
        }
    }
}
