/*
 * Interprets a parsed turtle-drawing script onto a 700 by 700 bitmap and saves the result as PNG.
 * draw builds a Simulation from the script's main statements and its procedure table. start then
 * calls step repeatedly, and each step gives every live turtle state one move. move consumes a
 * turtle's statements until a Forward draws a line or no statements remain. Each state carries its
 * own remaining statements and a stack of argument frames, so Split can fork a turtle that runs
 * independently from the same position. Expressions are evaluated against the top frame of the
 * current turtle through ExprEvaluator.
 */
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
  /// Structural equality through IStructuralEquatable: PenColor, Statements and ArgumentStack are
  /// compared with the supplied comparer and the numeric fields directly, and an obj that is null
  /// or not a state gives false.
  /// </summary>
  internal static bool StateEquals(state @this, object obj, IEqualityComparer comp) {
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
  /// The fields that StateEquals compares, each under default equality.
  /// </summary>
  internal static bool StateFieldsEqual(state @this, state other) {
    // other must not be null; Equals(state) checks this before calling.
    return
      (@this.XCoordinate == other.XCoordinate) &&
      (@this.YCoordinate == other.YCoordinate) &&
      (@this.Heading == other.Heading) &&
      (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Color>(@this.PenColor, other.PenColor)) &&
      (@this.LineWidth == other.LineWidth) &&
      (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<LogoRep.Stmt>>(@this.Statements, other.Statements)) &&
      (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<int[]>>(@this.ArgumentStack, other.ArgumentStack));
  }

  /// <summary>
  /// A turtle's full mutable state; move updates the fields in place, so the same instance carries
  /// over from one step to the next. Heading is in whole degrees, counterclockwise from the
  /// positive x-axis, and a LineWidth of 0 means moves draw nothing.
  /// </summary>
  public sealed class state : IEquatable<state>, IStructuralEquatable {
    public double XCoordinate;
    public double YCoordinate;
    public int Heading;
    public Color PenColor;
    public int LineWidth;
    /// <summary>
    /// Statements still to run; procedure calls and loops are expanded by prepending statements to
    /// this list.
    /// </summary>
    public FSharpList<LogoRep.Stmt> Statements;
    /// <summary>
    /// Stack of argument frames, innermost first; each call pushes one array and its end marker
    /// pops it, and a split child starts with the parent's stack.
    /// </summary>
    public FSharpList<int[]> ArgumentStack;

    /// <summary>
    /// These short-named properties read and write the same fields as the long names.
    /// </summary>
    public double x { get { return XCoordinate; } set { XCoordinate = value; } }
    public double y { get { return YCoordinate; } set { YCoordinate = value; } }
    public int r { get { return Heading; } set { Heading = value; } }
    public Color rgb { get { return PenColor; } set { PenColor = value; } }
    public int w { get { return LineWidth; } set { LineWidth = value; } }
    public FSharpList<LogoRep.Stmt> prog { get { return Statements; } set { Statements = value; } }
    public FSharpList<int[]> args { get { return ArgumentStack; } set { ArgumentStack = value; } }

    public state(double x, double y, int r, Color rgb, int w, FSharpList<LogoRep.Stmt> prog, FSharpList<int[]> args) {
      this.XCoordinate = x; this.YCoordinate = y; this.Heading = r;
      this.PenColor = rgb; this.LineWidth = w; this.Statements = prog; this.ArgumentStack = args;
    }

    /// <summary>
    /// Folds the field hashes in from ArgumentStack to XCoordinate, adding each one to the running
    /// value shifted left by 6 and right by 2. In C#'s default unchecked context, overflow wraps.
    /// The result follows the mutable fields, so it changes as the turtle moves.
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

    public sealed override int GetHashCode() {
      return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }

    public bool Equals(object obj, IEqualityComparer comp) {
      return StateEquals(this, obj, comp);
    }

    public bool Equals(state obj) {
      return obj != null && StateFieldsEqual(this, obj);
    }

    public sealed override bool Equals(object obj) {
      var other = obj as state;
      return other != null && Equals(other);
    }
  }

  public partial class Simulation {

    internal FSharpList<LogoRep.Stmt> prog;
    /// <summary>
    /// Procedure table indexed by the number in a UserFun call; Item1 is the parameter count
    /// checked at each call and Item2 is the body.
    /// </summary>
    internal Tuple<int, FSharpList<LogoRep.Stmt>>[] methods;
    internal Graphics graphics;
    /// <summary>
    /// One shared pen that is recoloured and resized before each line; draw disposes it after start
    /// returns.
    /// </summary>
    internal Pen pen;
    internal int instructions;

    public Simulation(FSharpList<LogoRep.Stmt> prog, Tuple<int, FSharpList<LogoRep.Stmt>>[] methods, Graphics graphics) {
      this.prog = prog;
      this.methods = methods;
      this.graphics = graphics;
      this.pen = new Pen(Color.Black);
      this.instructions = 0;
    }

    /// <summary>
    /// Runs the turtle list until no state remains or the step budget is spent. A steps
    /// value of 0 means no limit, so a program that never finishes will loop forever.
    /// </summary>
    public void start(int steps) {

      // Initial state
      var states =
        FSharpList<state>.Cons(
          new state(0.0, 0.0, 90, Color.Black, 0, prog,
            FSharpList<int[]>.Cons(null, FSharpList<int[]>.Empty)), FSharpList<state>.Empty);

      // The loop stops when no state is left: TailOrNull is null only for the empty list.
      for (var count = 0;
            states.TailOrNull != null && 
            (steps == 0 || count < steps);
            count++) {
        // Turtles start at the origin, which maps to the bitmap centre, with heading 90 (up),
        // black ink, width 0 so that nothing is drawn until a Pen statement, and one null
        // top-level frame. Each pass replaces the list with the surviving turtles and any turtles
        // their splits created.
        states = step(FSharpList<state>.Empty, states);
      }
    }

    /// <summary>
    /// Evaluates integer expressions recursively, looking each Var up by index in vars, the current
    /// call's argument array. Division truncates toward zero, so 7/2 gives 3 and -7/2 gives -3. A
    /// zero divisor throws DivideByZeroException. Any case not matched above is cast as an Int
    /// literal.
    /// </summary>
    internal int eval(int[] vars, LogoRep.Expr exp) {
      if (exp is LogoRep.Expr.Var) { var e = (LogoRep.Expr.Var)exp;    return vars[e.item]; }
      if (exp is LogoRep.Expr.Plus) { var e = (LogoRep.Expr.Plus)exp;   var exp1 = e.item1; var exp2 = e.item2;    return eval(vars, exp1) + eval(vars, exp2); }
      if (exp is LogoRep.Expr.Minus) { var e = (LogoRep.Expr.Minus)exp;  var exp1 = e.item1; var exp2 = e.item2;    return eval(vars, exp1) - eval(vars, exp2); }
      if (exp is LogoRep.Expr.Mul) { var e = (LogoRep.Expr.Mul)exp;    var exp1 = e.item1; var exp2 = e.item2;    return eval(vars, exp1) * eval(vars, exp2); }
      if (exp is LogoRep.Expr.Div) { var e = (LogoRep.Expr.Div)exp;    var exp1 = e.item1; var exp2 = e.item2;    return eval(vars, exp1) / eval(vars, exp2); }
      return ((LogoRep.Expr.Int)exp).item;
    }

    /// <summary>
    /// One move of every turtle in states. The turtles that moved, and those that their splits
    /// started, are returned in order for the next move; a turtle with nothing left drops out.
    /// </summary>
    internal FSharpList<state> step(FSharpList<state> acc, FSharpList<state> states) {
      // move returns acc with any split children consed on and then this turtle if it survives, so
      // acc grows in reverse order.
      foreach (var turtle in states) {
        acc = move(acc, turtle);
      }
      // Reversing restores the order in which turtles were added: for states [A, B] where A splits
      // off C, the result is [C, A, B].
      return ListModule.Reverse(acc);
    }

    /// <summary>
    /// Runs one turtle's statements until it has made one Forward or has none left. The end of a
    /// procedure's body is marked by UserFun([], -1), which pops its argument frame.
    /// </summary>
    internal FSharpList<state> move(FSharpList<state> acc, state turtle) {
      // One evaluator serves the whole move; it reads turtle.ArgumentStack on every call, so it
      // sees the frames pushed and popped below.
      var evaluator = new ExprEvaluator { Owner = this, CurrentState = turtle };
      while (!turtle.Statements.IsEmpty) {
        var stmt = turtle.Statements.Head;
        // The statement is removed before it runs, so any expansion is prepended to the statements
        // that follow it.
        turtle.Statements = turtle.Statements.Tail;
        if (stmt is LogoRep.Stmt.Forward) {
          var distance = evaluator.Invoke(((LogoRep.Stmt.Forward)stmt).item);
          // For heading 90 and distance 10, cos is about 0 and sin is 1, so y rises by 10 and x
          // barely changes.
          var radians = turtle.Heading * Math.PI / 180.0;
          var x = turtle.XCoordinate + distance * Math.Cos(radians);
          var y = turtle.YCoordinate + distance * Math.Sin(radians);
          if (turtle.LineWidth > 0) {
            pen.Color = turtle.PenColor;
            pen.Width = turtle.LineWidth;
            // Turtle coordinates put the origin at pixel (350, 350) with y pointing up, so the
            // screen row is 350 minus y; a turtle at (0, 10) draws at row 340.
            graphics.DrawLine(pen, (float)(350 + turtle.XCoordinate), (float)(350 - turtle.YCoordinate), (float)(350 + x), (float)(350 - y));
          }
          turtle.XCoordinate = x;
          turtle.YCoordinate = y;
          // A Forward ends this turtle's move even if statements remain; the statements before it
          // in the same move run without using a step.
          return FSharpList<state>.Cons(turtle, acc);
        }
        // Heading is not reduced modulo 360; cos and sin treat any multiple of 360 as the same
        // direction.
        if (stmt is LogoRep.Stmt.Turn) { turtle.Heading += evaluator.Invoke(((LogoRep.Stmt.Turn)stmt).item); }
        else if (stmt is LogoRep.Stmt.Pen) { turtle.LineWidth = evaluator.Invoke(((LogoRep.Stmt.Pen)stmt).item); }
        else if (stmt is LogoRep.Stmt.Color) {
          var color = (LogoRep.Stmt.Color)stmt;
          // Color.FromArgb throws ArgumentException when any component is outside 0 to 255.
          turtle.PenColor = Color.FromArgb(evaluator.Invoke(color.item1), evaluator.Invoke(color.item2), evaluator.Invoke(color.item3));
        }
        else if (stmt is LogoRep.Stmt.If) {
          var _if = (LogoRep.Stmt.If)stmt;
          // A condition above zero splices the body in front of the remaining statements; zero or
          // a negative value skips it, and there is no else branch.
          if (evaluator.Invoke(_if.item1) > 0) turtle.Statements = ListModule.Append(_if.item2, turtle.Statements);
        }
        else if (stmt is LogoRep.Stmt.Repeat) {
          var repeat = (LogoRep.Stmt.Repeat)stmt;
          // The count is evaluated once, in the current frame, and is then frozen as an Int
          // literal.
          var count = evaluator.Invoke(repeat.item1);
          if (count > 0) {
            // Unrolls one iteration: Repeat 3 becomes the body followed by Repeat 2 of the same
            // body, down to Repeat 0, which adds nothing. A negative count behaves like zero.
            turtle.Statements = ListModule.Append(repeat.item2,
              FSharpList<LogoRep.Stmt>.Cons(LogoRep.Stmt.NewRepeat(LogoRep.Expr.NewInt(count - 1), repeat.item2), turtle.Statements));
          }
        }
        else if (stmt is LogoRep.Stmt.Split) {
          // The child runs at once from the parent's position with only the split's statements,
          // and it enters acc before the parent; it does not go on to the parent's remaining
          // statements.
          acc = move(acc, new state(turtle.XCoordinate, turtle.YCoordinate, turtle.Heading, turtle.PenColor,
            turtle.LineWidth, ((LogoRep.Stmt.Split)stmt).item, turtle.ArgumentStack));
        }
        else {
          // Any statement not matched above is treated as a procedure call.
          var call = (LogoRep.Stmt.UserFun)stmt;
          // A negative index is the end-of-body marker pushed below; it pops the frame and the
          // loop continues without using a step.
          if (call.item2 < 0) {
            turtle.ArgumentStack = turtle.ArgumentStack.Tail;
            continue;
          }
          // Arguments are evaluated in the caller's frame, before the new frame is pushed.
          var values = ListModule.ToArray(ListModule.Map(evaluator, call.item1));
          var method = methods[call.item2];
          if (values.Length != method.Item1) {
            // The message is formatted and handed to ThrowError, which throws it as an Exception,
            // so a call with the wrong arity never goes past this check.
            var format = PrintfModule.PrintFormatToStringThen<Unit, FSharpFunc<int, FSharpFunc<int, Unit>>>(
              new ThrowError(),
              new PrintfFormat<FSharpFunc<int, FSharpFunc<int, Unit>>, Unit, string, Unit, Tuple<int, int>>(
                "Wrong number of arguments: the procedure takes %d, the call gives %d"));
            FSharpFunc<int, int>.InvokeFast<Unit>(new CurriedIntWrapper(format), method.Item1, values.Length);
          }
          // The frame is pushed and the body is prepended with the marker after it, so leaving the
          // body pops exactly this frame even when the body calls other procedures.
          turtle.ArgumentStack = FSharpList<int[]>.Cons(values, turtle.ArgumentStack);
          turtle.Statements = ListModule.Append(method.Item2,
            FSharpList<LogoRep.Stmt>.Cons(LogoRep.Stmt.NewUserFun(FSharpList<LogoRep.Expr>.Empty, -1), turtle.Statements));
        }
      }
      // Reached when the statements run out before a Forward; the turtle is not added, so it drops
      // out of the simulation.
      return acc;
    }
  }

  /// <summary>
  /// Renders onto a white 24-bit RGB bitmap and writes it to stream as PNG; a steps value of 0 sets
  /// no step limit.
  /// </summary>
  public static void draw(LogoRep.Script script, int steps, Stream stream) {
    var prog = script.item1;
    var methods = script.item2;

    using (var bitmap = new Bitmap(700, 700, PixelFormat.Format24bppRgb))
    using (var graphics = Graphics.FromImage(bitmap)) {
      graphics.Clear(Color.White);
      var simulation = new Simulation(prog, methods, graphics);
      // The pen is disposed once start returns or throws; the graphics and bitmap are disposed
      // after the image is saved.
      using (simulation.pen) simulation.start(steps);
      bitmap.Save(stream, ImageFormat.Png);
    }
  }

  /// <summary>
  /// Renders the program as draw does and writes the PNG to the file at path.
  /// </summary>
  public static void draw_to_file(LogoRep.Script prog, int steps, string path) {
    // The image is fully encoded in memory first, so a failure while drawing writes no file.
    using (var stream = new MemoryStream()) {
      draw(prog, steps, stream);
      File.WriteAllBytes(path, stream.ToArray());
    }
  }

  /// <summary>
  /// Adapts eval to an F# function so that ListModule.Map can apply it; CurrentState is read on
  /// each Invoke.
  /// </summary>
  internal class ExprEvaluator : FSharpFunc<LogoRep.Expr, int> {
    public Simulation Owner;
    public state CurrentState;

    public override int Invoke(LogoRep.Expr e) {
      return this.Owner.eval(CurrentState.ArgumentStack.Head, e);
    }
  }

  /// <summary>
  /// Continuation for the printf formatting in move; it turns the finished message into a thrown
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
  /// Adapter that lets InvokeFast call the curried two-int printf function, forwarding one int at a
  /// time to the wrapped function.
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
