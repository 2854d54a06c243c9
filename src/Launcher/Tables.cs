/*
 * Builds the lexer's transition and accepting-rule tables once, in the static constructor, and
 * wraps them in a UnicodeTables. States are added on demand and numbered in that order; state 0 is
 * the start and accepts nothing. Blanks, identifiers and integers loop on themselves, while each
 * punctuation mark gets its own state. Keywords are carved out of the identifier state as a trie,
 * and any start column still empty at the end goes to a catch-all state.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.FSharp.Text.Lexing;

namespace Launcher
{
    /// <summary>
    /// The lexer's automaton, for the rules that LogoLexer._fslex_token numbers: 0 blanks, 1
    /// newline, 2-10 the punctuation below, 11-19 the keywords below, 20 identifier, 21 integer,
    /// 22 end of input, 23 any other character. Keywords are a trie over the identifier state, so
    /// a longer word (lefty) stays an identifier.
    /// </summary>
    internal static class Tables
    {
        internal static readonly ushort[][] trans;
        internal static readonly ushort[] actions;
        internal static readonly UnicodeTables tables;

        static Tables()
        {
            var rows = new List<ushort[]>();
            var accept = new List<ushort>();
            // Appends a row of EndColumn + 1 cells, all NoMove, records the rule that row accepts
            // (NoMove for none) and returns the new state's number.
            System.Func<int, ushort> add = rule =>
            {
                rows.Add(Enumerable.Repeat(UnicodeTables.NoMove, UnicodeTables.EndColumn + 1).ToArray());
                accept.Add((ushort)rule);
                return (ushort)(rows.Count - 1);
            };
            // start holds the same array as rows[0], so writes to start change state 0 itself.
            var start = rows[add(UnicodeTables.NoMove)];
            var blank = add(0);
            foreach (var c in " \t\r")
            {
                start[c] = blank;
                rows[blank][c] = blank;
            }
            start['\n'] = add(1);
            var punctuation = "{},+-*/()";
            for (var i = 0; i < punctuation.Length; i++)
            {
                start[punctuation[i]] = add(2 + i);
            }
            var letters = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
            var digits = "0123456789";
            var identifier = add(20);
            var integer = add(21);
            foreach (var c in letters)
            {
                start[c] = identifier;
            }
            foreach (var c in letters + digits)
            {
                rows[identifier][c] = identifier;
            }
            foreach (var c in digits)
            {
                start[c] = integer;
                rows[integer][c] = integer;
            }
            start[UnicodeTables.EndColumn] = add(22);
            var keywords = new[] { "left", "right", "forward", "pen", "color", "if", "repeat", "split", "define" };
            for (var k = 0; k < keywords.Length; k++)
            {
                var state = start;
                var last = 0;
                foreach (var c in keywords[k])
                {
                    // A cell that still points at the shared identifier state gets a fresh copy of
                    // that state. Changing the copy for one keyword then leaves other identifiers
                    // alone. A cell an earlier keyword already copied is reused: right copies 'r',
                    // and repeat walks through it.
                    if (state[c] == identifier)
                    {
                        state[c] = add(20);
                        rows[state[c]] = (ushort[])rows[identifier].Clone();
                    }
                    last = state[c];
                    state = rows[last];
                }
                // Only the node after the keyword's last letter accepts it (left's 't' gives 11,
                // define's 'e' gives 19). Nodes before it keep rule 20, so "le" is an identifier,
                // and "lefty" follows the copied row back into the identifier state.
                accept[last] = (ushort)(11 + k);
            }
            var other = add(23);
            // This loop runs after every other rule, so it fills only unused columns, OtherColumn
            // included, which gives state 0 a move on every column. The other state has no moves,
            // so it matches exactly one character.
            for (var c = 0; c < UnicodeTables.EndColumn; c++)
            {
                if (start[c] == UnicodeTables.NoMove)
                {
                    start[c] = other;
                }
            }
            trans = rows.ToArray();
            actions = accept.ToArray();
            tables = new UnicodeTables(trans, actions);
        }
    }
}
