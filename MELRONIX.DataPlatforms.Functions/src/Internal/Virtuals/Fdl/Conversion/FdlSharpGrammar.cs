using Irony.Parsing;

namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.Conversion;

/// <summary>
/// The SFDL grammar: one expression of numbers, $-parameters (~$a inverts one), function calls,
/// unary - and binary operators with C-like precedence (^ is the power and binds tightest). The
/// non-terminal names are the ones <see cref="ParseTreeNodeExtensions"/> switches on.
/// </summary>
internal sealed class FdlSharpGrammar : Grammar
{
    /// <summary>
    /// Case-sensitive, so function names that differ only by case are different identifiers.
    /// </summary>
    public FdlSharpGrammar()
        : base(caseSensitive: true)
    {
        var number = new NumberLiteral("Number");
        // A "0x" prefix reads the number as hex, so "0x10" is 16.
        number.AddPrefix("0x", NumberOptions.Hex);
        // The third argument is the prefix Irony uses to pick this terminal. The character set
        // matches ParameterTransformer's patterns.
        var parameter = new RegexBasedTerminal("parameter", @"\$[A-Za-z0-9_:]+", "$");
        // "~$a" stays one token, the form the bitwise post-processing looks for.
        var invertedParameter = new RegexBasedTerminal("inverted_parameter", @"~\$[A-Za-z0-9_:]+", "~");
        var identifier = new IdentifierTerminal("identifier");

        var program = new NonTerminal("program");
        var statement = new NonTerminal("statement");
        var embeddedStatement = new NonTerminal("embedded_statement");
        var expression = new NonTerminal("expression");
        var term = new NonTerminal("term");
        var parenthesisExpression = new NonTerminal("parenthesis_expression");
        var unaryExpression = new NonTerminal("unary_expression");
        var binOpExpression = new NonTerminal("bin_op_expression");
        var binOperator = new NonTerminal("bin_op");
        var functionCall = new NonTerminal("function_call");
        var argumentList = new NonTerminal("argument_list");
        var argument = new NonTerminal("argument");

        program.Rule = statement;
        statement.Rule = expression | embeddedStatement;
        embeddedStatement.Rule = "{" + statement + "}";
        expression.Rule = term | unaryExpression | binOpExpression;
        term.Rule = number | parameter | invertedParameter | identifier | parenthesisExpression | functionCall;
        parenthesisExpression.Rule = "(" + expression + ")";
        // Unary minus takes a term, not an expression, so "-$a * 2" is (-$a) * 2.
        unaryExpression.Rule = ToTerm("-") + term;
        binOpExpression.Rule = expression + binOperator + expression;
        binOperator.Rule = ToTerm("+") | "-" | "*" | "/" | "%" | "^" | "&" | "|" | "<<" | ">>" | "&&" | "||"
                           | "==" | "!=" | "<>" | "<" | ">" | "<=" | ">=";
        functionCall.Rule = identifier + "(" + argumentList + ")" | identifier + "(" + ")";
        argumentList.Rule = argument | argumentList + "," + argument;
        argument.Rule = expression;

        this.Root = program;
        // Higher numbers bind tighter, so "$a + 2 * 3" groups 2 * 3 first. The right-associative
        // "^" reads "2 ^ 3 ^ 2" as 2 ^ (3 ^ 2).
        this.RegisterOperators(1, "||");
        this.RegisterOperators(2, "&&");
        this.RegisterOperators(3, "|");
        this.RegisterOperators(4, "&");
        this.RegisterOperators(5, "==", "!=", "<>");
        this.RegisterOperators(6, "<", ">", "<=", ">=");
        this.RegisterOperators(7, "<<", ">>");
        this.RegisterOperators(8, "+", "-");
        this.RegisterOperators(9, "*", "/", "%");
        this.RegisterOperators(10, Associativity.Right, "^");
        // Transient nodes are replaced by their child. A bin_op_expression therefore holds the
        // left operand, the operator token and the right operand directly, which
        // ParseTreeNodeExtensions reads as ChildNodes[0], [1] and [2].
        this.MarkTransient(term, binOperator);

        foreach (var nonTerminal in new[] { program, statement, embeddedStatement, expression, parenthesisExpression, unaryExpression, binOpExpression, functionCall, argumentList, argument })
        {
            nonTerminal.Reduced += ParseTreeNodeParents.OnReduced;
        }
    }
}
