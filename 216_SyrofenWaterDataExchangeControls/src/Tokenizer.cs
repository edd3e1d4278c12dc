/*
 * Splits one line into string tokens with a regular expression chosen by file format, and stops at
 * the first semicolon comment. In the default format, a token is either a double-quoted string,
 * returned without its quotes and with backslash escapes left as written, or a run of characters
 * that are neither whitespace nor semicolons. Tab-delimited lines split on tabs instead. GetTokens
 * clears and refills one list held by the instance, so concurrent calls on one instance would
 * interfere.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Syrofen.Water.DataExchange.Controls
{
    public class Tokenizer
    {
        // The double quoted strings in a controls file can contain escaped quotes.
        
        private const string SEMICOLON = @";";

        public Tokenizer()
            : this(FileFormat.Default)
        { }

        public Tokenizer(FileFormat format)
        {
            string tokenExpression;
            if (format == FileFormat.TabDelimited)
            {
                // Example: "IF\tNODE N1\t; note" gives "IF" and "NODE N1". The first alternative
                // then matches "\t; note" as a comment, and it has no token group.
                tokenExpression = @"(?:[\s]*;.*)|(?<token>[^\t\r\;]+)";
            }
            else
            { 
                // The quoted alternative comes first, so a semicolon inside quotes stays in the
                // token. Example: IF "a \"b\"" ; x gives IF and a \"b\".
                tokenExpression = String.Format(@"({0}(?<token>([^\\{0}]|\\.)*?){0})|(?:;.*)|(?<token>[^\s;]+)", '"');
            }
            m_tokenizerRegex = new Regex(tokenExpression, RegexOptions.Compiled | RegexOptions.ExplicitCapture);            
        }
        
        public string[] GetTokens( string line )
        {
            MatchCollection matches = TokenizerRegex.Matches(line);
            TokenList.Clear();

            foreach (Match m in matches)
            {
                // The whole match is tested, because comment matches carry no token group. An
                // empty quoted string still yields an empty token.
                if (m.Value.TrimStart().StartsWith(SEMICOLON))
                    break;

                TokenList.Add(m.Groups["token"].Value); 
            }

            // ToArray copies the list, so a returned array survives the next call.
            return TokenList.ToArray();
        }

        private List<string> TokenList
        {
            get { return m_tokenList; }
        }
        private List<string> m_tokenList = new List<string>(17);
       
        private Regex TokenizerRegex
        {
            get { return m_tokenizerRegex; }
        }
        private readonly Regex m_tokenizerRegex;

    }
}
