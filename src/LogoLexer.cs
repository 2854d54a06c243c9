/*
 * Turns characters into LogoParser tokens by running the automaton in the lexer tables and mapping
 * each accepted action number to a token. The trans, actions and _fslex_tables properties return
 * their tables from Launcher.Tables. Load calls _fslex_token from state 0 once per token. Actions
 * 0 and 1 consume input without producing a token and scan again.
 */
using System;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Reflection;

// Opens functions related to F# lexing and parsing 
using Microsoft.FSharp.Text.Lexing;
using Microsoft.FSharp.Text.Parsing;

public static class LogoLexer
{
    /// <summary>
    /// Returns the text of the current match.
    /// </summary>
    public static string lexeme(LexBuffer<char> lexbuf)
    {
        return LexBuffer<char>.LexemeString(lexbuf);
    }

    public static ushort[][] trans
    {
        get
        {
            return Launcher.Tables.trans;
        }
    }

    public static ushort[] actions
    {
        get
        {
            return Launcher.Tables.actions;
        }
    }

    public static UnicodeTables _fslex_tables
    {
        get
        {
            return Launcher.Tables.tables;
        }
    }

    public static T _fslex_dummy<T>()
    {
        while(true) { }
    }

    public static LogoParser.token token(LexBuffer<char> lexbuf)
    {
        return _fslex_token(0, lexbuf);
    }

    /// <summary>
    /// Interpret runs the automaton from _fslex_state and returns the matched rule's action index;
    /// the switch maps that index to a token or loops to scan further input.
    /// </summary>
    public static LogoParser.token _fslex_token(int _fslex_state, LexBuffer<char> lexbuf)
    {
        while(true)
        {
            switch(_fslex_tables.Interpret(_fslex_state, lexbuf))
            {
                case 0:
                {
                    // Action 0 discards the match and scans again from state 0.
                    _fslex_state = 0;
                    continue;
                }
                case 1:
                {
                    // Action 1 also moves the end position to the next line, so the positions of
                    // later tokens, which load uses in its error messages, report the following
                    // line.
                    lexbuf.EndPos = lexbuf.EndPos.NextLine;
                    _fslex_state = 0;
                    continue;
                }
                case 2:
                    return LogoParser.token.LBRACE;
                case 3:
                    return LogoParser.token.RBRACE;
                case 4:
                    return LogoParser.token.COMMA;
                case 5:
                    return LogoParser.token.PLUS;
                case 6:
                    return LogoParser.token.MINUS;
                case 7:
                    return LogoParser.token.MUL;
                case 8:
                    return LogoParser.token.DIV;
                case 9:
                    return LogoParser.token.LPAREN;
                case 10:
                    return LogoParser.token.RPAREN;
                case 11:
                    return LogoParser.token.LTURN;
                case 12:
                    return LogoParser.token.RTURN;
                case 13:
                    return LogoParser.token.FORWARD;
                case 14:
                    return LogoParser.token.PEN;
                case 15:
                    return LogoParser.token.COLOR;
                case 16:
                    return LogoParser.token.IF;
                case 17:
                    return LogoParser.token.REPEAT;
                case 18:
                    return LogoParser.token.SPLIT;
                case 19:
                    return LogoParser.token.DEFINE;
                case 20:
                    // An identifier token carries the exact matched text.
                    return LogoParser.token.NewID(LexBuffer<char>.LexemeString(lexbuf));
                case 21:
                    // int.Parse throws OverflowException for a literal beyond int range, and load
                    // reports that with a position.
                    return LogoParser.token.NewINT(int.Parse(LexBuffer<char>.LexemeString(lexbuf)));
                case 22:
                    return LogoParser.token.EOF;
                case 23:
                    // Unrecognized input is formatted into a message that ThrowLexError throws;
                    // load then prefixes the line and column.
                    return PrintfModule.PrintFormatToStringThen<LogoParser.token, FSharpFunc<string, LogoParser.token>>(new ThrowLexError(), new PrintfFormat<FSharpFunc<string, LogoParser.token>, Unit, string, LogoParser.token, string>("Unrecognized input '%s'")).Invoke(LexBuffer<char>.LexemeString(lexbuf));
                default:
                {
                    // An action index outside 0 to 23 throws.
                    throw new Exception("token");
                }
            }
        }
    }

    /// <summary>
    /// Printf continuation that throws the formatted lexer message as an Exception.
    /// </summary>
    internal class ThrowLexError : FSharpFunc<string, LogoParser.token>
    {
        internal ThrowLexError()
        {
        }

        public override LogoParser.token Invoke(string message)
        {
            throw new Exception(message);
        }
    }
}
