/*
 * Lexes whole strings token by token until EOF, and checks that errors raised through Load.load
 * carry a line and a column counted from 0.
 */
using System;
using System.Collections.Generic;
using Microsoft.FSharp.Text.Lexing;
using Xunit;
using token = LogoParser.token;

public class LexerTests {
  static List<token> Tokens(string text) {
    var lexbuf = LexBuffer<char>.FromString(text);
    var tokens = new List<token>();
    do {
      tokens.Add(LogoLexer.token(lexbuf));
    } while (tokens[tokens.Count - 1] != token.EOF);
    return tokens;
  }

  [Fact]
  public void EveryKindOfToken() {
    // Blanks, the tab, \r and \n produce no token, so x1 follows define directly at index 18.
    // Leading zeros are dropped: "042" lexes as 42.
    var tokens = Tokens("{},+-*/()\tleft right forward pen color if repeat split define\r\n x1 042");
    Assert.Equal(new[] { token.LBRACE, token.RBRACE, token.COMMA, token.PLUS, token.MINUS, token.MUL, token.DIV,
      token.LPAREN, token.RPAREN, token.LTURN, token.RTURN, token.FORWARD, token.PEN, token.COLOR, token.IF,
      token.REPEAT, token.SPLIT, token.DEFINE }, tokens.GetRange(0, 18));
    Assert.Equal("x1", Assert.IsType<token.ID>(tokens[18]).Item);
    Assert.Equal(42, Assert.IsType<token.INT>(tokens[19]).Item);
    Assert.Same(token.EOF, tokens[20]);
  }

  [Fact]
  public void KeywordsAreWholeWords() {
    // Keywords are case-sensitive and must be whole words. tokens[5] is the LPAREN between IF and
    // Pen.
    var tokens = Tokens("left lefty le iffy if(Pen)");
    Assert.Same(token.LTURN, tokens[0]);
    Assert.Equal("lefty", Assert.IsType<token.ID>(tokens[1]).Item);
    Assert.Equal("le", Assert.IsType<token.ID>(tokens[2]).Item);
    Assert.Equal("iffy", Assert.IsType<token.ID>(tokens[3]).Item);
    Assert.Same(token.IF, tokens[4]);
    Assert.Equal("Pen", Assert.IsType<token.ID>(tokens[6]).Item);
  }

  [Fact]
  public void LexErrorsGiveLineAndColumn() {
    var error = Assert.Throws<Exception>(() => Load.load("forward(10)\n  @"));
    Assert.Equal("Error at line 2 col 2: Unrecognized input '@'", error.Message);
    error = Assert.Throws<Exception>(() => Load.load("\n\nforward(99999999999)"));
    Assert.StartsWith("Error at line 3 col 8: ", error.Message);
  }
}
