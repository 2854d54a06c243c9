/*
 * Checks the generated equality, hashing and ordering of LogoRep's Expr and Stmt and of
 * Execute.state.
 */
using System.Drawing;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Xunit;
using static LogoRep;

public class LogoRepTests {
  static Expr Sample(int right) {
    // Nests every binary operator plus Int and Var, and puts the varying number deep on the right,
    // so a difference there has to be found by recursion.
    return Expr.NewPlus(Expr.NewMul(Expr.NewInt(2), Expr.NewVar(0)), Expr.NewDiv(Expr.NewInt(right), Expr.NewMinus(Expr.NewInt(1), Expr.NewVar(1))));
  }

  [Fact]
  public void ExprEqualityAndHashAreStructural() {
    Assert.True(Sample(7).Equals(Sample(7)));
    Assert.True(Sample(7).Equals((object)Sample(7), LanguagePrimitives.GenericEqualityComparer));
    Assert.Equal(Sample(7).GetHashCode(), Sample(7).GetHashCode());
    Assert.False(Sample(7).Equals(Sample(8)));
    Assert.False(Sample(7).Equals((object)Sample(8), LanguagePrimitives.GenericEqualityComparer));
    Assert.False(Expr.NewInt(5).Equals(Expr.NewVar(5)));
    Assert.Equal(Stmt.NewForward(Sample(7)), Stmt.NewForward(Sample(7)));
    Assert.NotEqual(Stmt.NewForward(Sample(7)), Stmt.NewForward(Sample(8)));
  }

  [Fact]
  public void ExprOrdersByTagThenItemsLeftToRight() {
    var comparer = LanguagePrimitives.GenericComparer;
    // Ordering goes by case before contents: an Int sorts below any Div, and a Var sorts above any
    // Int.
    Assert.True(Expr.NewInt(100).CompareTo((object)Expr.NewDiv(Expr.NewInt(0), Expr.NewInt(0)), comparer) < 0);
    Assert.True(Expr.NewVar(0).CompareTo((object)Expr.NewInt(9), comparer) > 0);
    var small = Expr.NewPlus(Expr.NewInt(1), Expr.NewInt(9));
    var large = Expr.NewPlus(Expr.NewInt(2), Expr.NewInt(0));
    // The first items decide, Int 1 below Int 2, whatever the second items hold. On the next line
    // the first items tie, and the second items decide.
    Assert.True(small.CompareTo((object)large, comparer) < 0);
    Assert.True(Expr.NewMinus(Expr.NewInt(1), Expr.NewInt(2)).CompareTo((object)Expr.NewMinus(Expr.NewInt(1), Expr.NewInt(1)), comparer) > 0);
    Assert.Equal(0, Sample(7).CompareTo((object)Sample(7), comparer));
    Assert.True(Stmt.NewForward(small).CompareTo((object)Stmt.NewForward(large), comparer) < 0);
  }

  static Execute.state State(int width, int frameValue) {
    // Each call builds new lists and a new int array. Equality across two calls therefore means
    // the array is compared by contents, and State(2, 6) differs only there.
    return new Execute.state(1.5, -2.0, 90, Color.Red, width,
      ListModule.OfArray(new[] { Stmt.NewForward(Expr.NewInt(10)) }),
      ListModule.OfArray(new[] { new[] { frameValue } }));
  }

  [Fact]
  public void StatesCompareAndHashByTheirFields() {
    Assert.True(State(2, 5).Equals(State(2, 5)));
    Assert.True(State(2, 5).Equals((object)State(2, 5)));
    Assert.Equal(State(2, 5).GetHashCode(), State(2, 5).GetHashCode());
    Assert.False(State(2, 5).Equals(State(3, 5)));
    Assert.False(State(2, 5).Equals(State(2, 6)));
  }
}
