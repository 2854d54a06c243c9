/*
 * Parses complete programs with Load.load, compares them with hand-built trees, and checks the
 * text and position of the parser's errors.
 */
using System;
using Microsoft.FSharp.Collections;
using Xunit;
using static LogoRep;

public class ParserTests {
  static FSharpList<T> List<T>(params T[] items) {
    return ListModule.OfArray(items);
  }

  static Expr Int(int value) {
    return Expr.NewInt(value);
  }

  [Fact]
  public void EveryStatementAndOperatorGivesItsTree() {
    var script = Load.load(
      "define sq(a, b) {\n  repeat(a) { forward(b) right(90) }\n}\n" +
      "pen(1 + 2)\ncolor(10 - 5, 2 * 3, 8 / 4)\nif (-1) { left(45) }\nsplit { sq(4, (30)) }\n");
    var expected = Script.NewProg(
      List(
        Stmt.NewPen(Expr.NewPlus(Int(1), Int(2))),
        Stmt.NewColor(Expr.NewMinus(Int(10), Int(5)), Expr.NewMul(Int(2), Int(3)), Expr.NewDiv(Int(8), Int(4))),
        Stmt.NewIf(Expr.NewMinus(Int(0), Int(1)), List(Stmt.NewTurn(Int(45)))),
        Stmt.NewSplit(List(Stmt.NewUserFun(List(Int(4), Int(30)), 0)))),
      new[] { Tuple.Create(2, List(Stmt.NewRepeat(Expr.NewVar(0),
        List(Stmt.NewForward(Expr.NewVar(1)), Stmt.NewTurn(Expr.NewMinus(Int(0), Int(90))))))) });
    Assert.Equal(expected, script);
  }

  [Fact]
  public void PrecedenceAndAssociativity() {
    // Subtraction and division group from the left, * binds tighter than +, and unary minus binds
    // tighter than *.
    var script = Load.load("forward(1-2-3) forward(2+3*4) forward(-2*3) forward(8/4/2)");
    Assert.Equal(List(
      Stmt.NewForward(Expr.NewMinus(Expr.NewMinus(Int(1), Int(2)), Int(3))),
      Stmt.NewForward(Expr.NewPlus(Int(2), Expr.NewMul(Int(3), Int(4)))),
      Stmt.NewForward(Expr.NewMul(Expr.NewMinus(Int(0), Int(2)), Int(3))),
      Stmt.NewForward(Expr.NewDiv(Expr.NewDiv(Int(8), Int(4)), Int(2)))), script.Item1);
  }

  [Fact]
  public void NamesMustBeKnownAndTokensExpected() {
    // A procedure may call itself. Item2 holds the methods, and each entry's Item2 is its body.
    Assert.Equal(List(Stmt.NewUserFun(List(Expr.NewMinus(Expr.NewVar(0), Int(1))), 0)),
      Load.load("define f(a) { f(a - 1) }").Item2[0].Item2);
    // A call before its definition fails at the call's name.
    Assert.Equal("Error at line 1 col 0: Unknown procedure 'f'",
      Assert.Throws<Exception>(() => Load.load("f(1)\ndefine f(a) { forward(a) }")).Message);
    Assert.Equal("Error at line 2 col 10: Unknown name 'b'",
      Assert.Throws<Exception>(() => Load.load("define f(a) {\n  forward(b) }")).Message);
    // Parameters are unknown after their definition ends.
    Assert.Equal("Error at line 2 col 8: Unknown name 'a'",
      Assert.Throws<Exception>(() => Load.load("define f(a) { }\nforward(a)")).Message);
    Assert.Equal("Error at line 2 col 0: Syntax error",
      Assert.Throws<Exception>(() => Load.load("forward((1)\nleft(2)")).Message);
  }
}
