// Stand-in for the F# lexer/parser runtime (the FsLexYacc runtime), which no registry here
// serves. Written from the callers in src/: only the members they use.
//
// Lexer tables: trans[state] is one row of 130 columns, one for each ASCII character (0-127),
// column 128 for any other character and column 129 for end of input; the cell holds the next
// state, or NoMove. actions[state] is the number of the rule accepted in that state, or NoMove.
// Parser tables: the grammar is the caller's own function; Tables only feeds it tokens.
using System;
using Microsoft.FSharp.Core;

namespace Microsoft.FSharp.Text.Lexing {

  /// <summary>
  /// A place in the input: line (from 1), offset of the line's start, and offset.
  /// </summary>
  public sealed class Position {
    public readonly int pos_lnum;
    public readonly int pos_bol;
    public readonly int pos_cnum;

    public Position(int pos_lnum, int pos_bol, int pos_cnum) {
      this.pos_lnum = pos_lnum; this.pos_bol = pos_bol; this.pos_cnum = pos_cnum;
    }

    /// <summary>
    /// The same place, counted as the start of the next line.
    /// </summary>
    public Position NextLine {
      get { return new Position(pos_lnum + 1, pos_cnum, pos_cnum); }
    }
  }

  public class LexBuffer<T> {
    internal T[] Buffer;
    public Position StartPos;
    public Position EndPos;

    public static LexBuffer<char> FromString(string text) {
      var start = new Position(1, 0, 0);
      return new LexBuffer<char> { Buffer = text.ToCharArray(), StartPos = start, EndPos = start };
    }

    public static string LexemeString(LexBuffer<char> lexbuf) {
      return new string(lexbuf.Buffer, lexbuf.StartPos.pos_cnum, lexbuf.EndPos.pos_cnum - lexbuf.StartPos.pos_cnum);
    }
  }

  public class UnicodeTables {
    public const ushort NoMove = ushort.MaxValue;
    public const int OtherColumn = 128;
    public const int EndColumn = 129;

    private readonly ushort[][] trans;
    private readonly ushort[] actions;

    public UnicodeTables(ushort[][] trans, ushort[] actions) {
      this.trans = trans;
      this.actions = actions;
    }

    /// <summary>
    /// Runs the automaton from state over the input from EndPos on, takes the longest match, and
    /// returns the number of its rule, with StartPos and EndPos around the lexeme.
    /// </summary>
    public int Interpret(int state, LexBuffer<char> lexbuf) {
      var buffer = lexbuf.Buffer;
      int start = lexbuf.EndPos.pos_cnum;
      int rule = actions[state], end = start;
      for (int i = start; ; i++) {
        int column = i == buffer.Length ? EndColumn : buffer[i] < OtherColumn ? buffer[i] : OtherColumn;
        int next = trans[state][column];
        if (next == NoMove) {
          break;
        }

        state = next;
        if (actions[state] != NoMove) {
          rule = actions[state];
          end = column == EndColumn ? i : i + 1;
        }

        if (column == EndColumn) {
          break;
        }
      }

      if (rule == NoMove) {
        throw new Exception("Unrecognized input");
      }

      var pos = lexbuf.EndPos;
      lexbuf.StartPos = new Position(pos.pos_lnum, pos.pos_bol, start);
      lexbuf.EndPos = new Position(pos.pos_lnum, pos.pos_bol, end);
      return rule;
    }
  }
}

namespace Microsoft.FSharp.Text.Parsing {
  using Microsoft.FSharp.Text.Lexing;

  /// <summary>
  /// Holds the parse function: it reads its tokens through the function it is given and returns
  /// the tree it builds.
  /// </summary>
  public class Tables<tok> {
    private readonly FSharpFunc<FSharpFunc<Unit, tok>, object> parse;

    public Tables(FSharpFunc<FSharpFunc<Unit, tok>, object> parse) {
      this.parse = parse;
    }

    /// <summary>
    /// The parse function has a single start symbol, so startState is always 0.
    /// </summary>
    public object Interpret(FSharpFunc<LexBuffer<char>, tok> lexer, LexBuffer<char> lexbuf, int startState) {
      return parse.Invoke(FSharpFunc<Unit, tok>.FromConverter(_ => lexer.Invoke(lexbuf)));
    }
  }
}
