using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using MELRONIX.DataPlatforms.Functions.Services.Virtuals;

namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing
{
    internal sealed class MathFunctionsTokenTransformer : IMathFunctionsTokenTransformer
    {
        private const string PowerOfTokenFormatString = "pow({0},{1})";
        private const string PowerOf = "^";
        private const string OperatorsPattern = @"\^";
        private const string TrigPattern = @"(?<!\$[a-zA-Z0-9:_]*)(?:(\bacos\b|\basin\b|\batan2\b|\batan\b|\bcos\b|\bcosh\b|\bsinh\b|\bsin\b|\btanh\b|\btan\b|\babs\b|\bdiv\b|\bexp\b|\bfloor\b|\bln\b|\blog\b|\bfmod\b|\bmax\b|\bmin\b|\bmod\b|\bpow\b|\bsqrt\b|\bNoLog\b|\bBitOfWord\b|\bnot\b|\beps\b)(?=\(| )|(\bpi\b))";
        private const string TrigReplacementPattern = "SfdlProcessors.$&";

        private readonly IFindTokens tokenFinder;

        public MathFunctionsTokenTransformer(ITokenFinder tokenFinder)
        {
            this.tokenFinder = tokenFinder;
        }

        // Power of notation works in SFDL when the ^ is placed directly in between the two tokens.
        // If the imported configuration from 7 has been saved with the white spaces surround the ^ token, these need to be
        // removed so we can find the containing tokens.

        // Also (tok_a + tok_b) ^ tok_c leads to the opening parenthesis being first in the left token
        // and (tok_d - tok_e) ^ (tok_d - tok_e) ^ tok_d leads to the first part getting multiple right parentheses 
        // as it finds it second in from the right
        public string Process(string token)
        {
            var processed = ProcessPowerOf(token);
            return ProcessSfdlProcessors(processed);
        }

        /// <summary>
        /// Returns the start index of the last (reverse) or first numeric literal in text, or -1 if
        /// there is none. The lookbehind stops digits inside identifiers such as $abc1 from
        /// counting.
        /// </summary>
        private static int FindNearestNumberPosition(bool reverse, string text)
        {
            MatchCollection matches = Regex.Matches(text, @"(?<!\w)([-0-9]+(?:\.[0-9]*)?)");
            if (matches.Count == 0)
            {
                return -1;
            }

            int index = reverse ? matches.Count - 1 : 0;
            return matches[index].Index;
        }

        // Role of this is to find any nearest left and right parenthesis groups of text and return their positions
        // and content but doesn't include those parenthesis, making it ideal for say searching for a constant
        // that is wrapped (-1)

        // It assumes the left parenthesis being the opener (left hand side) after finding the index of the brackets content
        // it then will cut the text off at the right most parenthesis
        private static KeyValuePair<int, string>? FindNearestParenthesisGroup(bool reverse, string text)
        {
            char[] chars = text.ToCharArray();
            if (chars.Length > 1)
            {
                // If reverse the start point is end of the string and will work it's way left until the opening parenthesis
                int i = reverse ? chars.Length - 2 : 1;

                // seek the non white space first if present
                while (i > 0 && i < chars.Length && char.IsWhiteSpace(chars[i]))
                {
                    i += reverse ? -1 : 1;
                }

                // Confirm that a left parenthesis is in any index positions 0..1 before continuing the search.
                if (i > 0 && i < chars.Length)
                {
                    char c = chars[i];
                    char opener = reverse ? ')' : '(';

                    if (c == opener)
                    {
                        // Counts open brackets still unmatched; the group ends when it drops to
                        // zero, so nested brackets stay inside the captured text.
                        int parenthesisHealth = 1;
                        int originalIndex = i;

                        // start the increment from the next character as it's known at this point that the parenthesis
                        // is at position 0 and therefore needs to therefore be excluded from the outcome.
                        i += reverse ? -1 : 1;

                        while (i >= 0 && i < chars.Length && parenthesisHealth > 0)
                        {
                            c = chars[i];
                            switch (c)
                            {
                                case '(':
                                    parenthesisHealth += reverse ? -1 : 1;
                                    break;
                                case ')':
                                    parenthesisHealth += reverse ? 1 : -1;
                                    break;
                            }

                            if (parenthesisHealth == 0)
                            {
                                // The reverse result keeps the opening bracket and drops only the
                                // trailing ^, e.g. "(a+b)^" gives "(a+b)". The forward result
                                // takes i characters from index 1, so it includes the closing
                                // bracket.
                                return reverse ? new KeyValuePair<int, string>(i, text.Substring(i, chars.Length - i - 1)) : new KeyValuePair<int, string>(originalIndex, text.Substring(1, i));
                            }

                            i += reverse ? -1 : 1;
                        }
                    }
                }
            }

            return default(KeyValuePair<int, string>?);
        }

        private static int FindNearestTokenPosition(bool reverse, string text)
        {
            MatchCollection matches = Regex.Matches(text, @"\$([a-zA-Z0-9:_]*)(?=[ ;\r\n^=|%!?*{}&~+-/()\[\]>><<])");
            if (matches.Count > 0)
            {
                int index = reverse ? matches.Count - 1 : 0;
                return matches[index].Index;
            }

            return -1;
        }

        private static string ProcessSfdlProcessors(string tokenString)
        {
            return Regex.Replace(tokenString, TrigPattern, TrigReplacementPattern);
        }

        /// <summary>
        /// Rewrites each a^b as pow(a,b). All keys are collected first and replaced afterwards, so
        /// a chain such as a^b^c is matched against the original text, not the partly rewritten
        /// one.
        /// </summary>
        private string ProcessPowerOf(string tokenString)
        {
            MatchCollection matches = Regex.Matches(tokenString, OperatorsPattern);
            var replacements = new Dictionary<string, string>();
            NumberFinder numberFinder = new NumberFinder();

            foreach (
                Match match in matches.Cast<Match>().OrderBy(x => x.Index)
            )
            {
                if (match.Value != PowerOf)
                {
                    continue;
                }

                // Substring(match.Index - 1, 2) throws when ^ is the first character, and
                // Substring(match.Index, 2) throws when it is the last; the factory wraps any such
                // exception.
                var whiteSpaceBefore = tokenString.Substring(match.Index - 1, 2) ==
                                       $" {PowerOf}";

                var whiteSpaceAfter = tokenString.Substring(match.Index, 2) ==
                                      $"{PowerOf} ";

                // "before" ends with the ^ and "after" starts with it, which is why the finders
                // skip the edge character.
                string before = tokenString.Substring(0, (match.Index + 1));
                string after = tokenString.Substring(match.Index);

                int leftNumberPosition = FindNearestNumberPosition(reverse: true, before);
                int leftTokenPosition = FindNearestTokenPosition(reverse: true, before);
                var leftParenthesisGroup = FindNearestParenthesisGroup(reverse: true, before);
                var leftParenthesisGroupIndex = leftParenthesisGroup.HasValue ? leftParenthesisGroup.GetValueOrDefault().Key : -1;
                var leftParenthesisGroupLength = leftParenthesisGroup.HasValue ? leftParenthesisGroup.GetValueOrDefault().Value.Length : 0;

                // The bracket group wins only if it ends after the nearest number or token start;
                // otherwise the closer of number and token is used. When both positions are -1,
                // the token finder runs and returns empty.
                string left = leftParenthesisGroup.HasValue && leftParenthesisGroupIndex + leftParenthesisGroupLength > Math.Max(leftNumberPosition, leftTokenPosition)
                    ? leftParenthesisGroup.Value.Value
                    :  (leftNumberPosition > leftTokenPosition
                        ? numberFinder.Find(reverse: true, before)
                        : tokenFinder.Find(reverse: true, before));

                int rightNumberPosition = FindNearestNumberPosition(reverse: false, after);
                int rightTokenPosition = FindNearestTokenPosition(reverse: false, after);
                var rightParenthesisGroup = FindNearestParenthesisGroup(reverse: false, after);
                var rightParenthesisGroupIndex = rightParenthesisGroup.HasValue ? rightParenthesisGroup.GetValueOrDefault().Key : -1;

                // On the right the group must start before any number or token. A missing position
                // (-1) counts as int.MaxValue so it never wins the Min.
                var right = 
                    rightParenthesisGroup.HasValue && rightParenthesisGroupIndex > -1 && rightParenthesisGroupIndex < Math.Min(rightNumberPosition > -1 ? rightNumberPosition : int.MaxValue, rightTokenPosition > -1 ? rightTokenPosition : int.MaxValue)
                        ? rightParenthesisGroup.Value.Value
                        : (rightNumberPosition < 0
                            ? tokenFinder.Find(reverse: false, after)
                            : (rightTokenPosition < 0
                                ? numberFinder.Find(reverse: false, after)
                                : (rightNumberPosition < rightTokenPosition
                                    ? numberFinder.Find(reverse: false, after)
                                    : tokenFinder.Find(reverse: false, after))));

                // Skips the operator when an operand cannot be found, leaving that ^ unchanged.
                if (string.IsNullOrEmpty(left) || string.IsNullOrEmpty(right))
                {
                    continue;
                }

                // The key rebuilds the exact source spelling, including a single optional space
                // either side of ^, so the later Replace finds it. For example "$a ^ 2" gives the
                // key "$a ^ 2" and the value "pow($a,2)".
                string key = left;
                if (whiteSpaceBefore && !leftParenthesisGroup.HasValue)
                {
                    key += " " + PowerOf;
                }
                else
                {
                    key += PowerOf;
                }

                if (whiteSpaceAfter && !rightParenthesisGroup.HasValue)
                {
                    key += " ";
                }

                key += right;

                // Repeated identical expressions share one key; Replace then rewrites every
                // occurrence.
                if (!replacements.ContainsKey(key))
                {
                    replacements.Add(key, string.Format(PowerOfTokenFormatString, left, right));
                }
            }

            foreach (KeyValuePair<string, string> replacementKeyValue in replacements.OrderByDescending(x => x.Key.Length))
            {
                if (tokenString.Contains(replacementKeyValue.Key))
                {
                    tokenString = tokenString.Replace(replacementKeyValue.Key, replacementKeyValue.Value);
                }
            }

            return tokenString;
        }
    }
}
