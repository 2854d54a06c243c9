/*
 * Parses script text into a LogoRep.Script by running LogoParser's tables over tokens that
 * LogoLexer produces. Any exception during lexing or parsing is replaced by a new one whose
 * message starts with the line and column where the current token begins. The nested wrapper
 * classes adapt the curried printf function that builds that message.
 */
using System;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Text.Lexing; 

public static class Load { 

  // Throw an error with the location where it occurred: 
  // 
  // Error at line %d col %d: <message> 
  //
  public static LogoRep.Script load(string text) {
    var lexbuf = LexBuffer<char>.FromString(text);
    try {
      // The parser starts at index 0 and pulls each token through TokenReader.
      return (LogoRep.Script)LogoParser.tables().Interpret(new TokenReader(), lexbuf, 0);
    }
    catch (Exception e) {
      // The column is the character offset minus the offset of the line's start, so pos_cnum 27
      // with pos_bol 20 gives column 7.
      var pos = lexbuf.StartPos;
      var format = PrintfModule.PrintFormatToStringThen<LogoRep.Script, FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, LogoRep.Script>>>>(
        new ThrowLoadError(),
        new PrintfFormat<
            FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, LogoRep.Script>>>, 
            Unit, string, LogoRep.Script, 
            Tuple<int, int, string>>("Error at line %d col %d: %s"));
      // ThrowLoadError throws the formatted message, so this return never completes normally; only
      // the original exception's message is kept.
      return FSharpFunc<int, int>.InvokeFast<string, LogoRep.Script>(
        new CurriedIntStringWrapper(format), pos.pos_lnum, pos.pos_cnum - pos.pos_bol, e.Message);
    }
  }

  /// <summary>
  /// Feeds the parser by running the lexer from state 0 for each token.
  /// </summary>
  internal class TokenReader : FSharpFunc<LexBuffer<char>, LogoParser.token> {
    internal TokenReader() {
    }

    public override LogoParser.token Invoke(LexBuffer<char> lexbuf) {
      return LogoLexer._fslex_token(0, lexbuf);
    }
  }

  internal class ThrowLoadError : FSharpFunc<string, LogoRep.Script> {
    internal ThrowLoadError() {
    }

    public override LogoRep.Script Invoke(string message) {
      throw new Exception(message);
    }
  }

  internal class StringFuncWrapper : FSharpFunc<string, LogoRep.Script> {
    public FSharpFunc<string, LogoRep.Script> Wrapped;

    internal StringFuncWrapper(FSharpFunc<string, LogoRep.Script> wrapped) {
      this.Wrapped = wrapped;
    }

    public override LogoRep.Script Invoke(string value) {
      return Wrapped.Invoke(value);
    }
  }

  internal class IntStringFuncWrapper : FSharpFunc<int, FSharpFunc<string, LogoRep.Script>> {
    public FSharpFunc<int, FSharpFunc<string, LogoRep.Script>> Wrapped;

    internal IntStringFuncWrapper(FSharpFunc<int, FSharpFunc<string, LogoRep.Script>> wrapped) {
      this.Wrapped = wrapped;
    }

    public override FSharpFunc<string, LogoRep.Script> Invoke(int value) {
      var next = Wrapped.Invoke(value);
      return new StringFuncWrapper(next);
    }
  }

  /// <summary>
  /// Three nested adapters pass the line, the column and the message one at a time to the curried
  /// printf function.
  /// </summary>
  internal class CurriedIntStringWrapper : FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, LogoRep.Script>>> {
    public FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, LogoRep.Script>>> Wrapped;

    internal CurriedIntStringWrapper(FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, LogoRep.Script>>> wrapped) {
      this.Wrapped = wrapped;
    }

    public override FSharpFunc<int, FSharpFunc<string, LogoRep.Script>> Invoke(int value) {
      var next = Wrapped.Invoke(value);
      return new IntStringFuncWrapper(next);
    }
  }
}  
