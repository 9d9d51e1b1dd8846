using System.Runtime.CompilerServices;
using Irony.Parsing;

namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.Conversion;

/// <summary>
/// Irony's parse tree nodes hold no parent, so each node's parent is recorded when the parser
/// reduces it into a non-terminal (see <see cref="FdlSharpGrammar"/>).
/// </summary>
internal static class ParseTreeNodeParents
{
    private static readonly ConditionalWeakTable<ParseTreeNode, ParseTreeNode> Parents = new();

    extension(ParseTreeNode node)
    {
        /// <summary> The node this one was reduced into; null for the root. </summary>
        public ParseTreeNode? ParentNode => Parents.TryGetValue(node, out var parent) ? parent : null;
    }

    internal static void OnReduced(object? sender, ReducedEventArgs e)
    {
        foreach (var child in e.ResultNode.ChildNodes)
        {
            Parents.AddOrUpdate(child, e.ResultNode);
        }
    }
}
