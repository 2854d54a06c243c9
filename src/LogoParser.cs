/*
 * Defines the token kinds and a recursive-descent parser that turns them into a LogoRep.Script.
 * tables() wraps Parse in a Tables<token>, whose Interpret hands Parse a function that runs the
 * lexer once per call. Each Parse call builds a new Parser, which reads its first token on
 * construction and then pulls one token at a time. As it goes, the Parser maps procedure names to
 * their index in methods and parameter names to Var indices. Every error is thrown as an
 * Exception.
 */
using System;
using System.Collections.Generic;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Text.Parsing;

public static class LogoParser {

  /// <summary>
  /// The tokens that LogoLexer returns. Kinds without a value are single instances, compared by
  /// reference; ID and INT carry the identifier and the number.
  /// </summary>
  public class token {
    /// <summary>
    /// The parser tests kinds with == and !=, so a value-less token matches a kind only if it is
    /// one of the instances below.
    /// </summary>
    internal token() {
    }

    public static readonly token LBRACE = new token();
    public static readonly token RBRACE = new token();
    public static readonly token COMMA = new token();
    public static readonly token PLUS = new token();
    public static readonly token MINUS = new token();
    public static readonly token MUL = new token();
    public static readonly token DIV = new token();
    public static readonly token LPAREN = new token();
    public static readonly token RPAREN = new token();
    public static readonly token LTURN = new token();
    public static readonly token RTURN = new token();
    public static readonly token FORWARD = new token();
    public static readonly token PEN = new token();
    public static readonly token COLOR = new token();
    public static readonly token IF = new token();
    public static readonly token REPEAT = new token();
    public static readonly token SPLIT = new token();
    public static readonly token DEFINE = new token();
    public static readonly token EOF = new token();

    public static token NewID(string item) {
      return new ID(item);
    }

    public static token NewINT(int item) {
      return new INT(item);
    }

    public class ID : token {
      public readonly string Item;

      internal ID(string item) {
        this.Item = item;
      }
    }

    public class INT : token {
      public readonly int Item;

      internal INT(int item) {
        this.Item = item;
      }
    }
  }

  /// <summary>
  /// Tables.Interpret ignores its start state and calls Parse with a function that lexes the next
  /// token from the buffer.
  /// </summary>
  public static Tables<token> tables() {
    return new Tables<token>(new Parse());
  }

  /// <summary>
  /// The parse function: a new Parser for every text, so the names seen belong to one parse.
  /// </summary>
  internal class Parse : FSharpFunc<FSharpFunc<Unit, token>, object> {
    /// <summary>
    /// The tree comes back as object, as the FSharpFunc signature demands.
    /// </summary>
    public override object Invoke(FSharpFunc<Unit, token> next) {
      return new Parser(next).program();
    }
  }

  /// <summary>
  /// Recursive descent with one token of lookahead. An error is thrown while the token that
  /// caused it is the last one read, so Load reports that token's line and column.
  /// </summary>
  internal class Parser {
    /// <summary>
    /// Each Invoke returns the next token; null is passed because F# represents the unit value as
    /// null.
    /// </summary>
    private readonly FSharpFunc<Unit, token> next;
    private token lookahead;
    /// <summary>
    /// Maps a name to its index in methods. A later definition under the same name overwrites the
    /// index, and the earlier body stays in methods.
    /// </summary>
    private readonly Dictionary<string, int> procedures = new Dictionary<string, int>();
    /// <summary>
    /// Pairs of parameter count and body, in definition order; UserFun statements refer to them by
    /// position.
    /// </summary>
    private readonly List<Tuple<int, FSharpList<LogoRep.Stmt>>> methods = new List<Tuple<int, FSharpList<LogoRep.Stmt>>>();
    /// <summary>
    /// Parameter names of the definition being parsed. The list is empty outside a definition, so
    /// any name in main code fails in factor.
    /// </summary>
    private List<string> parameters = new List<string>();

    internal Parser(FSharpFunc<Unit, token> next) {
      this.next = next;
      // Reading the first token here means lookahead is valid before program() runs, and a lexing
      // error on the first token is thrown from the constructor.
      this.lookahead = next.Invoke(null);
    }

    private void advance() {
      lookahead = next.Invoke(null);
    }

    /// <summary>
    /// Compares by reference, so only value-less kinds may be passed; ID and INT are matched with
    /// as.
    /// </summary>
    private void expect(token kind) {
      if (lookahead != kind) {
        throw new Exception("Syntax error");
      }
      advance();
    }

    private string identifier() {
      var id = lookahead as token.ID;
      if (id == null) {
        throw new Exception("Syntax error");
      }
      advance();
      return id.Item;
    }

    /// <summary>
    /// Empty input gives an empty main list and no methods. Definitions may appear between main
    /// statements, but they cannot nest: statement() rejects DEFINE.
    /// </summary>
    internal LogoRep.Script program() {
      var main = new List<LogoRep.Stmt>();
      while (lookahead != token.EOF) {
        if (lookahead == token.DEFINE) {
          definition();
        }
        else {
          main.Add(statement());
        }
      }
      return LogoRep.Script.NewProg(ListModule.OfSeq(main), methods.ToArray());
    }

    /// <summary>
    /// define NAME(P1, P2, ...) { statements }. The name is known from here on, so the body may
    /// call itself.
    /// </summary>
    private void definition() {
      advance();
      // The index is set before the parameters and body are read, so the body can call itself. A
      // call to a later definition still fails.
      procedures[identifier()] = methods.Count;
      expect(token.LPAREN);
      // An empty pair of parentheses gives a procedure with zero parameters. With a repeated name,
      // as in f(a, a), the count is 2, but IndexOf resolves a to 0.
      if (lookahead != token.RPAREN) {
        parameters.Add(identifier());
        while (lookahead == token.COMMA) {
          advance();
          parameters.Add(identifier());
        }
      }
      expect(token.RPAREN);
      var body = block();
      methods.Add(Tuple.Create(parameters.Count, body));
      // The list is replaced rather than cleared, so the next definition starts with no names.
      parameters = new List<string>();
    }

    private FSharpList<LogoRep.Stmt> block() {
      expect(token.LBRACE);
      var statements = new List<LogoRep.Stmt>();
      // A block left open reaches EOF here, and statement() throws a syntax error.
      while (lookahead != token.RBRACE) {
        statements.Add(statement());
      }
      advance();
      return ListModule.OfSeq(statements);
    }

    private LogoRep.Stmt statement() {
      var kind = lookahead;
      var id = kind as token.ID;
      if (id != null) {
        int index;
        // The error is thrown before advance, so the reported position is the procedure name's.
        // The number of arguments is not checked against the parameter count here.
        if (!procedures.TryGetValue(id.Item, out index)) {
          throw new Exception(string.Format("Unknown procedure '{0}'", id.Item));
        }
        advance();
        expect(token.LPAREN);
        var arguments = new List<LogoRep.Expr>();
        if (lookahead != token.RPAREN) {
          arguments.Add(expression());
          while (lookahead == token.COMMA) {
            advance();
            arguments.Add(expression());
          }
        }
        expect(token.RPAREN);
        return LogoRep.Stmt.NewUserFun(ListModule.OfSeq(arguments), index);
      }
      // Any other token, such as a stray }, a nested define or EOF, is a syntax error.
      if (kind != token.FORWARD && kind != token.LTURN && kind != token.RTURN && kind != token.PEN &&
          kind != token.COLOR && kind != token.IF && kind != token.REPEAT && kind != token.SPLIT) {
        throw new Exception("Syntax error");
      }
      advance();
      if (kind == token.FORWARD) return LogoRep.Stmt.NewForward(argument());
      if (kind == token.LTURN) return LogoRep.Stmt.NewTurn(argument());
      // right(x) becomes Turn(0 - x): right(90) parses to Turn(Minus(Int 0, Int 90)).
      if (kind == token.RTURN) return LogoRep.Stmt.NewTurn(LogoRep.Expr.NewMinus(LogoRep.Expr.NewInt(0), argument()));
      if (kind == token.PEN) return LogoRep.Stmt.NewPen(argument());
      if (kind == token.IF) return LogoRep.Stmt.NewIf(argument(), block());
      if (kind == token.REPEAT) return LogoRep.Stmt.NewRepeat(argument(), block());
      if (kind == token.SPLIT) return LogoRep.Stmt.NewSplit(block());
      // Only COLOR is left: three expressions separated by commas.
      expect(token.LPAREN);
      var red = expression();
      expect(token.COMMA);
      var green = expression();
      expect(token.COMMA);
      var blue = expression();
      expect(token.RPAREN);
      return LogoRep.Stmt.NewColor(red, green, blue);
    }

    /// <summary>
    /// Also used by factor for parenthesised subexpressions, so (30) parses to just Int 30.
    /// </summary>
    private LogoRep.Expr argument() {
      expect(token.LPAREN);
      var e = expression();
      expect(token.RPAREN);
      return e;
    }

    /// <summary>
    /// + and - bind looser than * and /, all left to right; unary minus binds tightest.
    /// </summary>
    private LogoRep.Expr expression() {
      var e = term();
      // The loop builds left to right: 1-2-3 gives Minus(Minus(1,2),3).
      while (lookahead == token.PLUS || lookahead == token.MINUS) {
        var plus = lookahead == token.PLUS;
        advance();
        var right = term();
        e = plus ? LogoRep.Expr.NewPlus(e, right) : LogoRep.Expr.NewMinus(e, right);
      }
      return e;
    }

    private LogoRep.Expr term() {
      var e = factor();
      while (lookahead == token.MUL || lookahead == token.DIV) {
        var mul = lookahead == token.MUL;
        advance();
        var right = factor();
        e = mul ? LogoRep.Expr.NewMul(e, right) : LogoRep.Expr.NewDiv(e, right);
      }
      return e;
    }

    private LogoRep.Expr factor() {
      var kind = lookahead;
      var number = kind as token.INT;
      var id = kind as token.ID;
      if (number != null) {
        advance();
        return LogoRep.Expr.NewInt(number.Item);
      }
      if (id != null) {
        // A name becomes its position in the current parameter list. In define sq(a, b), a becomes
        // Var(0) and b becomes Var(1).
        var index = parameters.IndexOf(id.Item);
        if (index < 0) {
          throw new Exception(string.Format("Unknown name '{0}'", id.Item));
        }
        advance();
        return LogoRep.Expr.NewVar(index);
      }
      if (kind == token.MINUS) {
        advance();
        // Unary minus takes only one factor: -2*3 gives Mul(Minus(0,2),3), and --1 is allowed.
        return LogoRep.Expr.NewMinus(LogoRep.Expr.NewInt(0), factor());
      }
      // Anything else must open a parenthesis, or argument's expect throws a syntax error.
      return argument();
    }
  }
}
