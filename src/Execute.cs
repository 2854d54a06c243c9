using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

public static partial class Execute {

  /// <summary>
  /// Structural equality for state: every field must match, with pen color, statement list and
  /// argument stack compared through the supplied comparer. A null or non-state object is never
  /// equal.
  /// </summary>
  internal static bool StateEquals(state @this, object obj, IEqualityComparer comp, Unit unitVar) {
    var other = obj as state;
    return other != null &&
      (@this.XCoordinate == other.XCoordinate) &&
      (@this.YCoordinate == other.YCoordinate) &&
      (@this.Heading == other.Heading) &&
      (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Color>(comp, @this.PenColor, other.PenColor)) &&
      (@this.LineWidth == other.LineWidth) &&
      (@this.Statements.Equals((object)other.Statements, comp)) &&
      (@this.ArgumentStack.Equals((object)other.ArgumentStack, comp));
  }

  /// <summary>
  /// One turtle in the simulation: position, heading in degrees, pen color and width, the
  /// statements still to run, and a stack of argument frames for procedure calls.
  /// </summary>
  public sealed class state : IEquatable<state>, IStructuralEquatable {
    public double XCoordinate;
    public double YCoordinate;
    public int Heading;
    public Color PenColor;
    public int LineWidth;
    public FSharpList<LogoRep.stmt> Statements;
    public FSharpList<int[]> ArgumentStack;

    /// <summary>
    /// Short-named accessors over the public fields; both names read and write the same storage.
    /// </summary>
    public double x { get { return XCoordinate; } set { XCoordinate = value; } }
    public double y { get { return YCoordinate; } set { YCoordinate = value; } }
    public int r { get { return Heading; } set { Heading = value; } }
    public Color rgb { get { return PenColor; } set { PenColor = value; } }
    public int w { get { return LineWidth; } set { LineWidth = value; } }
    public FSharpList<LogoRep.stmt> prog { get { return Statements; } set { Statements = value; } }
    public FSharpList<int[]> args { get { return ArgumentStack; } set { ArgumentStack = value; } }

    public state(double x, double y, int r, Color rgb, int w, FSharpList<LogoRep.stmt> prog, FSharpList<int[]> args) {
      this.XCoordinate = x; this.YCoordinate = y; this.Heading = r;
      this.PenColor = rgb; this.LineWidth = w; this.Statements = prog; this.ArgumentStack = args;
    }

    /// <summary>
    /// Folds fields in reverse declaration order using hash = -1640531527 + (field + (hash &lt;&lt;
    /// 6) + (hash &gt;&gt; 2)). Arithmetic wraps on overflow, which is expected. Any field added to
    /// StateEquals must also be added here so equal states keep equal hashes.
    /// </summary>
    public int GetHashCode(IEqualityComparer comp) {
      int hash = 0;
      hash = -1640531527 + (ArgumentStack.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
      hash = -1640531527 + (Statements.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
      hash = -1640531527 + (LineWidth + ((hash << 6) + (hash >> 2)));
      hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Color>(comp, PenColor) + ((hash << 6) + (hash >> 2)));
      hash = -1640531527 + (Heading + ((hash << 6) + (hash >> 2)));
      hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, YCoordinate) + ((hash << 6) + (hash >> 2)));
      hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, XCoordinate) + ((hash << 6) + (hash >> 2)));
      return hash;
    }

    /// <summary>
    /// Uses the F# generic equality comparer so the result agrees with Equals(object,
    /// IEqualityComparer) under default comparison.
    /// </summary>
    public sealed override int GetHashCode() {
      return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }

    public bool Equals(object obj, IEqualityComparer comp) {
      return StateEquals(this, obj, comp, null);
    }

    public bool Equals(state obj) {
      return obj != null && StateFieldsEqual(this, obj, null);
    }

    public sealed override bool Equals(object obj) {
      var other = obj as state;
      return other != null && Equals(other);
    }
  }

  public partial class Simulation {

    internal FSharpList<LogoRep.stmt> prog;
    internal Tuple<int, FSharpList<LogoRep.stmt>>[] methods;
    internal Graphics graphics;
    internal Pen pen;
    internal int instructions;

    public Simulation(FSharpList<LogoRep.stmt> prog, Tuple<int, FSharpList<LogoRep.stmt>>[] methods, Graphics graphics) {
      this.prog = prog;
      this.methods = methods;
      this.graphics = graphics;
      this.pen = new Pen(Color.Black);
      this.instructions = 0;
    }

    /// <summary>
    /// Runs the turtle list until at most one state remains or the step budget is spent. A steps
    /// value of 0 means no limit, so a program that never finishes will loop forever.
    /// </summary>
    public void start(int steps) {

      // Initial state
      var states =
        FSharpList<state>.Cons(
          new state(0.0, 0.0, 90, Color.Black, 0, prog,
            FSharpList<int[]>.Cons(null, FSharpList<int[]>.Empty)), FSharpList<state>.Empty);

      // The loop stops while one state is left, because TailOrNull is null for a single-element
      // list as well as for an empty one.
      for (var count = 0;
            states.TailOrNull != null && 
            (steps == 0 || count < steps);
            count++) {
        // Each pass replaces the whole list of turtles with the list returned by step, starting
        // from an empty accumulator.
        states = step(FSharpList<state>.Empty, states);
      }
    }

    /// <summary>
    /// Integer arithmetic over expressions. A Var indexes the current argument frame, so an index
    /// outside that array throws. Div truncates toward zero and throws when the divisor is 0. Any
    /// case not matched above is treated as an Int literal.
    /// </summary>
    internal int eval(int[] vars, LogoRep.expr exp) {
      if (exp is LogoRep.expr.Var) { var e = (LogoRep.expr.Var)exp;    return vars[e.item]; }
      if (exp is LogoRep.expr.Plus) { var e = (LogoRep.expr.Plus)exp;   var exp1 = e.item1; var exp2 = e.item2;    return eval(vars, exp1) + eval(vars, exp2); }
      if (exp is LogoRep.expr.Minus) { var e = (LogoRep.expr.Minus)exp;  var exp1 = e.item1; var exp2 = e.item2;    return eval(vars, exp1) - eval(vars, exp2); }
      if (exp is LogoRep.expr.Mul) { var e = (LogoRep.expr.Mul)exp;    var exp1 = e.item1; var exp2 = e.item2;    return eval(vars, exp1) * eval(vars, exp2); }
      if (exp is LogoRep.expr.Div) { var e = (LogoRep.expr.Div)exp;    var exp1 = e.item1; var exp2 = e.item2;    return eval(vars, exp1) / eval(vars, exp2); }
      return ((LogoRep.expr.Int)exp).item;
    }
  }

  /// <summary>
  /// Renders the program onto a 700x700 white bitmap and writes it to stream as PNG. The stream
  /// stays open and is owned by the caller.
  /// </summary>
  public static void draw(LogoRep.prog _arg1, int steps, Stream stream) {
    var prog = _arg1.item1;
    var methods = _arg1.item2;

    using (var bitmap = new Bitmap(700, 700, PixelFormat.Format24bppRgb))
    using (var graphics = Graphics.FromImage(bitmap))
    using (var pen = new Pen(Color.Black)) {    
      // Clearing has to come before the simulation, or the drawing would sit on uninitialised
      // pixels.
      graphics.Clear(Color.White);
      var simulation = new Simulation(prog, methods, graphics);
      simulation.start(steps);
      bitmap.Save(stream, ImageFormat.Png);
    }
  }

  /// <summary>
  /// Closure that evaluates an expression against the top argument frame of CurrentState.
  /// </summary>
  internal class ExprEvaluator : FSharpFunc<LogoRep.expr, int> {
    public Simulation Owner;
    public state CurrentState;

    public override int Invoke(LogoRep.expr e) {
      return this.Owner.eval(CurrentState.ArgumentStack.Head, e);
    }
  }

  /// <summary>
  /// Used as the continuation of a printf format, so building a formatted message raises it as an
  /// Exception.
  /// </summary>
  internal class ThrowError : FSharpFunc<string, Unit> {
    internal ThrowError() {
    }

    public override Unit Invoke(string message) {
      throw new Exception(message);
    }
  }

  internal class UnitIntWrapper : FSharpFunc<int, Unit> {
    public FSharpFunc<int, Unit> Wrapped;

    internal UnitIntWrapper(FSharpFunc<int, Unit> wrapped) {
      this.Wrapped = wrapped;
    }

    public override Unit Invoke(int value) {
      return Wrapped.Invoke(value);
    }
  }

  /// <summary>
  /// Adapts a two-argument curried function and wraps the partial result so it can be applied in
  /// the same curried way.
  /// </summary>
  internal class CurriedIntWrapper : FSharpFunc<int, FSharpFunc<int, Unit>> {
    public FSharpFunc<int, FSharpFunc<int, Unit>> Wrapped;

    internal CurriedIntWrapper(FSharpFunc<int, FSharpFunc<int, Unit>> wrapped) {
      this.Wrapped = wrapped;
    }

    public override FSharpFunc<int, Unit> Invoke(int value) {
      var next = Wrapped.Invoke(value);
      return new UnitIntWrapper(next);
    }
  }
} 
