/*
 * Represents programs as trees built from three union types: Expr, Stmt and Script. Expr has
 * integer leaves and four binary nodes. Stmt has eight statement cases, some holding Expr values
 * and some holding nested Stmt lists. Script holds one top-level Stmt list and an array of int and
 * Stmt-list pairs. Each case is a nested subclass whose constructor stamps a fixed integer tag;
 * code outside the assembly builds nodes only through the New* factories, and Tag and the Is*
 * properties read the tag back. Ordering, equality and hashing are structural: they switch on the
 * tag, order different cases by tag difference, and recurse through the children, so comparing two
 * Scripts walks their Stmt lists down into Expr nodes. The nested proxy classes and __DebugDisplay
 * only shape how nodes look in a debugger.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

[CompilationMapping(SourceConstructFlags.Module)]
public static partial class LogoRep {
  [Serializable]
  [StructLayout(LayoutKind.Auto, CharSet=CharSet.Auto)]
  [DebuggerDisplay("{__DebugDisplay(),nq}")]
  [CompilationMapping(SourceConstructFlags.SumType)]
  public abstract partial class Expr : IEquatable<Expr>, IStructuralEquatable, IComparable<Expr>, IComparable, IStructuralComparable {
    /// <summary>
    /// Case number set once by each subclass constructor: 0 Int, 1 Var, 2 Plus, 3 Minus, 4 Mul, 5
    /// Div. Every comparison, equality and hash switch reads it, and ordering between cases is the
    /// difference of tags, so renumbering a case changes how mixed trees sort and hash.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly int _tag;

    /// <summary>
    /// Internal, so only case classes in this assembly pick the tag; other code has to go through
    /// the New* factories, which pair each case class with its own tag.
    /// </summary>
    [DebuggerNonUserCode]
    internal Expr(int _tag) {
      // Readonly and never reassigned, so a node keeps its case for life.
      this._tag = _tag;
    }

    /// <summary>
    /// Factory for the Div case, tag 5. Both children are stored as given, with no null check, and
    /// the fields are readonly, so the node never changes after this returns.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
    public static Expr NewDiv(Expr item1, Expr item2) {
      return new Expr.Div(item1, item2);
    }

    /// <summary>
    /// Pure tag test. DebuggerBrowsable Never hides it and the other Is* properties from debugger
    /// variable windows, where the proxy view is shown instead.
    /// </summary>
    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsDiv {
      [DebuggerNonUserCode]
      get {
        return this.Tag == 5;
      }
    }

    /// <summary>
    /// Factory for Mul, tag 4; the children keep their order, and every comparison looks at item1
    /// before item2.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
    public static Expr NewMul(Expr item1, Expr item2) {
      return new Expr.Mul(item1, item2);
    }

    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsMul {
      [DebuggerNonUserCode]
      get {
        return this.Tag == 4;
      }
    }

    /// <summary>
    /// Factory for Minus, tag 3; same two-child shape as Plus, told apart from it only by the tag.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
    public static Expr NewMinus(Expr item1, Expr item2) {
      return new Expr.Minus(item1, item2);
    }

    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsMinus {
      [DebuggerNonUserCode]
      get {
        return this.Tag == 3;
      }
    }

    /// <summary>
    /// Factory for Plus, tag 2, the lowest-tagged binary case, so a Plus sorts before any Minus,
    /// Mul or Div.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
    public static Expr NewPlus(Expr item1, Expr item2) {
      return new Expr.Plus(item1, item2);
    }

    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsPlus {
      [DebuggerNonUserCode]
      get {
        return this.Tag == 2;
      }
    }

    /// <summary>
    /// Var carries a bare int. Nothing here checks its range, and it is compared and hashed like an
    /// Int's value, only under tag 1.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
    public static Expr NewVar(int item) {
      return new Expr.Var(item);
    }

    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsVar {
      [DebuggerNonUserCode]
      get {
        return this.Tag == 1;
      }
    }

    /// <summary>
    /// Int is tag 0, so it sorts before every other case. Its value is both the payload and, in
    /// GetHashCode, a term added straight into the hash.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
    public static Expr NewInt(int item) {
      return new Expr.Int(item);
    }

    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsInt {
      [DebuggerNonUserCode]
      get {
        return this.Tag == 0;
      }
    }

    /// <summary>
    /// Public view of _tag. The switches below read Tag while the tag comparisons read the field;
    /// both give the same number.
    /// </summary>
    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Tag {
      [DebuggerNonUserCode]
      get {
        return this._tag;
      }
    }

    /// <summary>
    /// Backs the DebuggerDisplay attribute on the type. It formats the whole node through F#'s
    /// printf with the %+0.8A structured-value format, so the debugger shows the tree as text, and
    /// it builds a new format object on each call.
    /// </summary>
    [SpecialName]
    [DebuggerNonUserCode]
    internal object __DebugDisplay() {
      return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Expr, string>>(new PrintfFormat<FSharpFunc<Expr, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
    }

    /// <summary>
    /// A non-null node sorts after null. Nodes of different cases return the raw tag difference,
    /// and same-case nodes are delegated to CompareSameTag. Callers must test only the sign,
    /// because magnitudes vary: Int against Div gives 0 - 5 = -5, not -1.
    /// </summary>
    public int CompareTo(Expr obj) {
      if (this != null) {
        if (obj != null) {
          int tag = this._tag;
          int num = obj._tag;
          if (tag == num) {
            // Tags match here, which is exactly the precondition CompareSameTag relies on for its
            // cast of obj.
            return LogoRep.CompareSameTag(this, obj);
          }

          // Order between cases is by tag. Var (1) against Plus (2) gives -1, and Div (5) against
          // Int (0) gives 5.
          return tag - num;
        }

        // The argument is null, so this node is the greater one.
        return 1;
      }

      if (obj != null) {
        return -1;
      }

      return 0;
    }

    /// <summary>
    /// Non-generic IComparable entry point. The cast throws InvalidCastException for a non-Expr
    /// argument, and a null argument becomes a null Expr and yields 1.
    /// </summary>
    public int CompareTo(object obj) {
      return this.CompareTo((Expr) obj);
    }

    /// <summary>
    /// Same ordering as CompareTo(Expr), but the caller's comparer is handed down to the children.
    /// </summary>
    public int CompareTo(object obj, IComparer comp) {
      // The cast runs before any test, so a non-Expr argument throws instead of giving a result.
      Expr obj1 = (Expr) obj;
      if (this != null) {
        if ((Expr) obj != null) {
          int tag = this._tag;
          int num = obj1._tag;
          if (tag == num) {
            // Dispatch on this node's tag; obj1 has the same tag at this point, so each cast of
            // obj1 below matches its case.
            switch (this.Tag) {
              // Tag 0 and any value the switch does not list both land here; the case constructors
              // shown only ever pass 0 through 5.
              case 0:
              default: {
                int num1 = ((Expr.Int) this).item;
                int num2 = ((Expr.Int) obj1).item;
                // Compared with < and > rather than subtraction, so the result is always -1, 0 or
                // 1 and extreme values cannot overflow; int.MinValue against 1 gives -1.
                if (num1 < num2) {
                  return -1;
                }

                return num1 > num2 ? 1 : 0;
              }
              case 1: {
                int num1 = ((Expr.Var) this).item;
                int num2 = ((Expr.Var) obj1).item;
                if (num1 < num2) {
                  return -1;
                }

                return num1 > num2 ? 1 : 0;
              }
              // Binary cases order by the left children and look at the right ones only on a tie.
              // Plus(Int 1, Int 9) sorts before Plus(Int 2, Int 0), because Int 1 against Int 2
              // already gives -1.
              case 2: {
                Expr.Plus plus = (Expr.Plus) this;
                Expr.Plus plus1 = (Expr.Plus) obj1;
                // Recursing with comp passes the caller's comparer into every nested node; the
                // recursion depth equals the tree depth.
                int num1 = plus.item1.CompareTo((object) plus1.item1, comp);
                if (num1 != 0) {
                  return num1;
                }

                return plus.item2.CompareTo((object) plus1.item2, comp);
              }
              case 3: {
                Expr.Minus minus = (Expr.Minus) this;
                Expr.Minus minus1 = (Expr.Minus) obj1;
                int num1 = minus.item1.CompareTo((object) minus1.item1, comp);
                if (num1 != 0) {
                  return num1;
                }

                return minus.item2.CompareTo((object) minus1.item2, comp);
              }
              case 4: {
                Expr.Mul mul = (Expr.Mul) this;
                Expr.Mul mul1 = (Expr.Mul) obj1;
                int num1 = mul.item1.CompareTo((object) mul1.item1, comp);
                if (num1 != 0) {
                  return num1;
                }

                return mul.item2.CompareTo((object) mul1.item2, comp);
              }
              case 5: {
                Expr.Div div = (Expr.Div) this;
                Expr.Div div1 = (Expr.Div) obj1;
                int num1 = div.item1.CompareTo((object) div1.item1, comp);
                if (num1 != 0) {
                  return num1;
                }

                return div.item2.CompareTo((object) div1.item2, comp);
              }
            }
          }

          // Different cases give the raw tag difference, as in CompareTo(Expr).
          return tag - num;
        }

        // The argument is null, so this node is the greater one.
        return 1;
      }

      // Reached only when this is null: null sorts before any node and equals only null.
      if ((Expr) obj != null) {
        return -1;
      }

      return 0;
    }

    /// <summary>
    /// Structural equality with the caller's comparer passed to every child. Different cases are
    /// never equal.
    /// </summary>
    public bool Equals(object obj, IEqualityComparer comp) {
      // The as-cast turns both null and non-Expr arguments into null, so either case returns false
      // below.
      if (this != null) {
        Expr expr = obj as Expr;
        if (expr != null) {
          int tag = this._tag;
          int num = expr._tag;
          if (tag == num) {
            switch (this.Tag) {
              case 0:
              default:
                // Int and Var payloads are compared with ==, and comp is not consulted for these
                // int values.
                return ((Expr.Int) this).item == ((Expr.Int) expr).item;
              case 1:
                return ((Expr.Var) this).item == ((Expr.Var) expr).item;
              case 2: {
                Expr.Plus plus = (Expr.Plus) this;
                Expr.Plus plus1 = (Expr.Plus) expr;
                // Short-circuit: the right children are visited only when the left ones are equal,
                // so a mismatch on the left ends the walk early.
                if (plus.item1.Equals((object) plus1.item1, comp))
                  return plus.item2.Equals((object) plus1.item2, comp);

                return false;
              }
              case 3: {
                Expr.Minus minus = (Expr.Minus) this;
                Expr.Minus minus1 = (Expr.Minus) expr;
                if (minus.item1.Equals((object) minus1.item1, comp))
                  return minus.item2.Equals((object) minus1.item2, comp);

                return false;
              }
              case 4: {
                Expr.Mul mul = (Expr.Mul) this;
                Expr.Mul mul1 = (Expr.Mul) expr;
                if (mul.item1.Equals((object) mul1.item1, comp))
                  return mul.item2.Equals((object) mul1.item2, comp);

                return false;
              }
              case 5: {
                Expr.Div div = (Expr.Div) this;
                Expr.Div div1 = (Expr.Div) expr;
                if (div.item1.Equals((object) div1.item1, comp))
                  return div.item2.Equals((object) div1.item2, comp);

                return false;
              }
            }
          }

          return false;
        }

        return false;
      }

      // Reached only when this is null, which is then equal only to a null argument.
      return obj == null;
    }

    /// <summary>
    /// Typed equality: same case, and the items equal left to right. The items are ints and Exprs
    /// only, so F#'s equality comparer gives the same answer as the comparer-free form.
    /// </summary>
    public bool Equals(Expr obj) {
      // A null argument reaches the comparer-taking overload, where the as-cast yields null, so
      // x.Equals((Expr)null) is false for any non-null x.
      return this.Equals((object) obj, LanguagePrimitives.GenericEqualityComparer);
    }

    /// <summary>
    /// Seeds the hash with the tag, then folds each payload in with h = C + (payload + (h &lt;&lt;
    /// 6) + (h &gt;&gt; 2)), where C is the fixed constant in each line. Sums wrap on overflow in
    /// C#'s default unchecked context. Equal trees fold equal values in the same order, so they
    /// hash alike.
    /// </summary>
    public int GetHashCode(IEqualityComparer comp) {
      if (this != null) {
        int tag = 0;
        switch (this.Tag) {
          case 0:
          default: {
            Expr.Int @int = (Expr.Int) this;
            tag = 0;
            // Seed 0 makes both shift terms zero, so an Int's hash is C + value: Int 7 hashes to
            // -1640531527 + 7 = -1640531520.
            tag = -1640531527 + (@int.item + ((tag << 6) + (tag >> 2)));
            return tag;
          }
          case 1: {
            Expr.Var _var = (Expr.Var) this;
            tag = 1;
            // Seed 1 adds 64 from 1 << 6, since 1 >> 2 is 0. Var n therefore hashes like Int n +
            // 64, but the two are never Equal because their tags differ.
            tag = -1640531527 + (_var.item + ((tag << 6) + (tag >> 2)));
            return tag;
          }
          case 2: {
            Expr.Plus plus = (Expr.Plus) this;
            tag = 2;
            // The right child is folded first and the left child second, on top of the shifted
            // running value, so swapping children usually changes the hash.
            tag = -1640531527 + (plus.item2.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
            tag = -1640531527 + (plus.item1.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
            return tag;
          }
          case 3: {
            Expr.Minus minus = (Expr.Minus) this;
            tag = 3;
            tag = -1640531527 + (minus.item2.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
            tag = -1640531527 + (minus.item1.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
            return tag;
          }
          case 4: {
            Expr.Mul mul = (Expr.Mul) this;
            tag = 4;
            tag = -1640531527 + (mul.item2.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
            tag = -1640531527 + (mul.item1.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
            return tag;
          }
          case 5: {
            Expr.Div div = (Expr.Div) this;
            tag = 5;
            tag = -1640531527 + (div.item2.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
            tag = -1640531527 + (div.item1.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
            return tag;
          }
        }
      }

      // Only reached when this is null; null hashes to 0.
      return 0;
    }

    /// <summary>
    /// Sealed, so every case shares this hash. It uses F#'s generic equality comparer, the same one
    /// Equals(Expr) passes, which keeps equal nodes hashing alike.
    /// </summary>
    public sealed override int GetHashCode() {
      return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }

    /// <summary>
    /// Null and non-Expr arguments are unequal; Expr arguments go to the typed Equals.
    /// </summary>
    public sealed override bool Equals(object obj) {
      Expr obj1 = obj as Expr;
      if (obj1 != null) {
        return this.Equals(obj1);
      }

      return false;
    }

    /// <summary>
    /// Leaf case with tag 0 holding one int. Its constructor is internal, so code outside the
    /// assembly obtains one only from NewInt.
    /// </summary>
    [Serializable]
    [SpecialName]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [DebuggerTypeProxy(typeof (Expr.IntProxy))]
    public class Int : Expr {
      /// <summary>
      /// Readonly payload, hidden from the debugger; Item exposes it in code and IntProxy exposes
      /// it in the debugger.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly int item;

      [DebuggerNonUserCode]
      internal Int(int item)
        : base(0) {
        this.item = item;
      }

      /// <summary>
      /// CompilationMapping records this as field 0 of case 0, letting F# reflection map the
      /// property back to its union case.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
      [DebuggerNonUserCode]
      public int Item {
        [DebuggerNonUserCode]
        get {
          return this.item;
        }
      }
    }

    /// <summary>
    /// Leaf case with tag 1, the same shape as Int, but always ordered after any Int and never
    /// equal to one.
    /// </summary>
    [Serializable]
    [SpecialName]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [DebuggerTypeProxy(typeof (Expr.VarProxy))]
    public class Var : Expr {
      /// <summary>
      /// Readonly index payload, compared numerically and hashed as its raw value plus 64.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly int item;

      [DebuggerNonUserCode]
      internal Var(int item)
        : base(1) {
        this.item = item;
      }

      /// <summary>
      /// Mapped as field 0 of case 1 for F# reflection.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
      [DebuggerNonUserCode]
      public int Item {
        [DebuggerNonUserCode]
        get {
          return this.item;
        }
      }
    }

    /// <summary>
    /// Binary case with tag 2. item1 is visited before item2 in comparison and equality, but after
    /// item2 when hashing.
    /// </summary>
    [Serializable]
    [SpecialName]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [DebuggerTypeProxy(typeof (Expr.PlusProxy))]
    public class Plus : Expr {
      /// <summary>
      /// Children are held by reference. Since nodes never change, one subtree object can sit under
      /// several parents without copying.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Expr item1;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Expr item2;

      [DebuggerNonUserCode]
      internal Plus(Expr item1, Expr item2)
        : base(2) {
        this.item1 = item1;
        this.item2 = item2;
      }

      /// <summary>
      /// Field 0 of case 2 for F# reflection; returns the stored child itself.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
      [DebuggerNonUserCode]
      public Expr Item1 {
        [DebuggerNonUserCode]
        get {
          return this.item1;
        }
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 2, 1)]
      public Expr Item2 {
        [DebuggerNonUserCode]
        get {
          return this.item2;
        }
      }
    }

    /// <summary>
    /// Binary case with tag 3; it uses the same left-then-right comparison as Plus.
    /// </summary>
    [Serializable]
    [SpecialName]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [DebuggerTypeProxy(typeof (Expr.MinusProxy))]
    public class Minus : Expr {
      /// <summary>
      /// Child fields are readonly and set only by the internal constructor.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Expr item1;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Expr item2;

      [DebuggerNonUserCode]
      internal Minus(Expr item1, Expr item2)
        : base(3) {
        this.item1 = item1;
        this.item2 = item2;
      }

      [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
      [DebuggerNonUserCode]
      public Expr Item1 {
        [DebuggerNonUserCode]
        get {
          return this.item1;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 3, 1)]
      [DebuggerNonUserCode]
      public Expr Item2 {
        [DebuggerNonUserCode]
        get {
          return this.item2;
        }
      }
    }

    /// <summary>
    /// Binary case with tag 4; only the tag separates a Mul from a Plus with the same children.
    /// </summary>
    [Serializable]
    [SpecialName]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [DebuggerTypeProxy(typeof (Expr.MulProxy))]
    public class Mul : Expr {
      /// <summary>
      /// Left child, compared first and hashed last.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Expr item1;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Expr item2;

      [DebuggerNonUserCode]
      internal Mul(Expr item1, Expr item2)
        : base(4) {
        this.item1 = item1;
        this.item2 = item2;
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 4, 0)]
      public Expr Item1 {
        [DebuggerNonUserCode]
        get {
          return this.item1;
        }
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 4, 1)]
      public Expr Item2 {
        [DebuggerNonUserCode]
        get {
          return this.item2;
        }
      }
    }

    /// <summary>
    /// Binary case with tag 5, the highest Expr tag, so it sorts after every other case.
    /// </summary>
    [Serializable]
    [SpecialName]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [DebuggerTypeProxy(typeof (Expr.DivProxy))]
    public class Div : Expr {
      /// <summary>
      /// Left child, compared first and hashed last; the right child follows in the next field.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Expr item1;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Expr item2;

      [DebuggerNonUserCode]
      internal Div(Expr item1, Expr item2)
        : base(5) {
        this.item1 = item1;
        this.item2 = item2;
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 5, 0)]
      public Expr Item1 {
        [DebuggerNonUserCode]
        get {
          return this.item1;
        }
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 5, 1)]
      public Expr Item2 {
        [DebuggerNonUserCode]
        get {
          return this.item2;
        }
      }
    }

    /// <summary>
    /// Debugger view for Int. The DebuggerTypeProxy attribute on Int makes the debugger list this
    /// proxy's Item instead of the hidden field.
    /// </summary>
    [SpecialName]
    internal class IntProxy {
      /// <summary>
      /// The wrapped node, hidden so that only the proxy's properties show.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal Expr.Int _obj;

      [DebuggerNonUserCode]
      public IntProxy(Expr.Int obj) {
        this._obj = obj;
      }

      [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
      [DebuggerNonUserCode]
      public int Item {
        [DebuggerNonUserCode]
        get {
          return this._obj.item;
        }
      }
    }

    /// <summary>
    /// Debugger view for Var that shows its index as Item.
    /// </summary>
    [SpecialName]
    internal class VarProxy {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal Expr.Var _obj;

      [DebuggerNonUserCode]
      public VarProxy(Expr.Var obj) {
        this._obj = obj;
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
      public int Item {
        [DebuggerNonUserCode]
        get {
          return this._obj.item;
        }
      }
    }

    /// <summary>
    /// Debugger view for Plus that shows both children; their own proxies let the tree be expanded
    /// level by level.
    /// </summary>
    [SpecialName]
    internal class PlusProxy {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal Expr.Plus _obj;

      [DebuggerNonUserCode]
      public PlusProxy(Expr.Plus obj) {
        this._obj = obj;
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
      public Expr Item1 {
        [DebuggerNonUserCode]
        get {
          return this._obj.item1;
        }
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 2, 1)]
      public Expr Item2 {
        [DebuggerNonUserCode]
        get {
          return this._obj.item2;
        }
      }
    }

    /// <summary>
    /// Debugger view for Minus, with the same two-child layout as PlusProxy.
    /// </summary>
    [SpecialName]
    internal class MinusProxy {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal Expr.Minus _obj;

      [DebuggerNonUserCode]
      public MinusProxy(Expr.Minus obj) {
        this._obj = obj;
      }

      [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
      [DebuggerNonUserCode]
      public Expr Item1 {
        [DebuggerNonUserCode]
        get {
          return this._obj.item1;
        }
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 3, 1)]
      public Expr Item2 {
        [DebuggerNonUserCode]
        get {
          return this._obj.item2;
        }
      }
    }

    /// <summary>
    /// Debugger view for Mul that shows item1 and item2 as Item1 and Item2.
    /// </summary>
    [SpecialName]
    internal class MulProxy {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal Expr.Mul _obj;

      [DebuggerNonUserCode]
      public MulProxy(Expr.Mul obj) {
        this._obj = obj;
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 4, 0)]
      public Expr Item1 {
        [DebuggerNonUserCode]
        get {
          return this._obj.item1;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 4, 1)]
      [DebuggerNonUserCode]
      public Expr Item2 {
        [DebuggerNonUserCode]
        get {
          return this._obj.item2;
        }
      }
    }

    /// <summary>
    /// Debugger view for Div; it only reads the node and never changes it.
    /// </summary>
    [SpecialName]
    internal class DivProxy {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal Expr.Div _obj;

      [DebuggerNonUserCode]
      public DivProxy(Expr.Div obj) {
        this._obj = obj;
      }

      [CompilationMapping(SourceConstructFlags.Field, 5, 0)]
      [DebuggerNonUserCode]
      public Expr Item1 {
        [DebuggerNonUserCode]
        get {
          return this._obj.item1;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 5, 1)]
      [DebuggerNonUserCode]
      public Expr Item2 {
        [DebuggerNonUserCode]
        get {
          return this._obj.item2;
        }
      }
    }
  }

  /// <summary>
  /// Statement union with eight cases, tags 0 to 7. Turn, Forward and Pen hold one Expr, Color
  /// holds three, If and Repeat hold an Expr plus a Stmt list, Split holds only a Stmt list, and
  /// UserFun holds an Expr list and an int. Because the lists hold Stmt values, statements nest to
  /// any depth.
  /// </summary>
  [Serializable]
  [StructLayout(LayoutKind.Auto, CharSet=CharSet.Auto)]
  [DebuggerDisplay("{__DebugDisplay(),nq}")]
  [CompilationMapping(SourceConstructFlags.SumType)]
  public abstract class Stmt : IEquatable<Stmt>, IStructuralEquatable, IComparable<Stmt>, IComparable, IStructuralComparable {
    /// <summary>
    /// Case number 0 to 7, fixed by each subclass constructor; order between cases is its
    /// difference.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly int _tag;

    [DebuggerNonUserCode]
    internal Stmt(int _tag) {
      this._tag = _tag;
    }

    /// <summary>
    /// Stores the Expr list and the int unchanged. The int is compared only after the list ties,
    /// and it is hashed as its raw value.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.UnionCase, 7)]
    public static Stmt NewUserFun(FSharpList<Expr> item1, int item2) {
      return new Stmt.UserFun(item1, item2);
    }

    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsUserFun {
      [DebuggerNonUserCode]
      get {
        return this.Tag == 7;
      }
    }

    /// <summary>
    /// Split is the only case without an Expr payload. Its list may be empty, and an empty list
    /// sorts before any non-empty one under F# list comparison.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.UnionCase, 6)]
    public static Stmt NewSplit(FSharpList<Stmt> item) {
      return new Stmt.Split(item);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [DebuggerNonUserCode]
    public bool IsSplit {
      [DebuggerNonUserCode]
      get {
        return this.Tag == 6;
      }
    }

    /// <summary>
    /// Repeat has the same shape as If but tag 5, so an If and a Repeat with equal payloads are
    /// unequal and the If sorts first.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
    public static Stmt NewRepeat(Expr item1, FSharpList<Stmt> item2) {
      return new Stmt.Repeat(item1, item2);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [DebuggerNonUserCode]
    public bool IsRepeat {
      [DebuggerNonUserCode]
      get {
        return this.Tag == 5;
      }
    }

    /// <summary>
    /// If stores its Expr and its statement list as given; the list is an immutable F# list.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
    public static Stmt NewIf(Expr item1, FSharpList<Stmt> item2) {
      return new Stmt.If(item1, item2);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [DebuggerNonUserCode]
    public bool IsIf {
      [DebuggerNonUserCode]
      get {
        return this.Tag == 4;
      }
    }

    /// <summary>
    /// Color's three Exprs are compared in order item1, item2, item3, and hashed in the reverse
    /// order.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
    public static Stmt NewColor(Expr item1, Expr item2, Expr item3) {
      return new Stmt.Color(item1, item2, item3);
    }

    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsColor {
      [DebuggerNonUserCode]
      get {
        return this.Tag == 3;
      }
    }

    /// <summary>
    /// Pen holds one Expr; with tag 2 its hash seed adds 128 from 2 &lt;&lt; 6.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
    public static Stmt NewPen(Expr item) {
      return new Stmt.Pen(item);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [DebuggerNonUserCode]
    public bool IsPen {
      [DebuggerNonUserCode]
      get {
        return this.Tag == 2;
      }
    }

    /// <summary>
    /// Forward holds one Expr under tag 1; apart from the tag it is handled exactly like Turn and
    /// Pen.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
    public static Stmt NewForward(Expr item) {
      return new Stmt.Forward(item);
    }

    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsForward {
      [DebuggerNonUserCode]
      get {
        return this.Tag == 1;
      }
    }

    /// <summary>
    /// Turn is tag 0, so it sorts before every other statement case.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
    public static Stmt NewTurn(Expr item) {
      return new Stmt.Turn(item);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [DebuggerNonUserCode]
    public bool IsTurn {
      [DebuggerNonUserCode]
      get {
        return this.Tag == 0;
      }
    }

    /// <summary>
    /// Public view of _tag, used by the switches below.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [DebuggerNonUserCode]
    public int Tag {
      [DebuggerNonUserCode]
      get {
        return this._tag;
      }
    }

    /// <summary>
    /// Backs the DebuggerDisplay attribute; it prints the statement and all nested statements and
    /// expressions with the %+0.8A format.
    /// </summary>
    [DebuggerNonUserCode]
    [SpecialName]
    internal object __DebugDisplay() {
      return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Stmt, string>>(new PrintfFormat<FSharpFunc<Stmt, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
    }

    /// <summary>
    /// Null and cross-case rules match Expr's: a non-null value beats null, and different cases
    /// return the tag difference, so Turn against UserFun gives -7. Same-case payloads are compared
    /// inline with F#'s generic comparer, and each Expr child then continues down its own subtree
    /// with that comparer.
    /// </summary>
    public int CompareTo(Stmt obj) {
      if (this != null) {
        if (obj != null) {
          int tag = this._tag;
          int num = obj._tag;
          if (tag == num) {
            switch (this.Tag) {
              case 0:
              default: {
                Stmt.Turn turn = (Stmt.Turn) this;
                Stmt.Turn turn1 = (Stmt.Turn) obj;
                // A single Expr payload, so its comparison is the whole result.
                return turn.item.CompareTo((object) turn1.item, LanguagePrimitives.GenericComparer);
              }
              case 1: {
                Stmt.Forward forward = (Stmt.Forward) this;
                Stmt.Forward forward1 = (Stmt.Forward) obj;
                return forward.item.CompareTo((object) forward1.item, LanguagePrimitives.GenericComparer);
              }
              case 2: {
                Stmt.Pen pen = (Stmt.Pen) this;
                Stmt.Pen pen1 = (Stmt.Pen) obj;
                return pen.item.CompareTo((object) pen1.item, LanguagePrimitives.GenericComparer);
              }
              // Lexicographic over the three Exprs: item2 decides only when item1 ties, and item3
              // only when both tie.
              case 3: {
                Stmt.Color color = (Stmt.Color) this;
                Stmt.Color color1 = (Stmt.Color) obj;
                IComparer genericComparer = LanguagePrimitives.GenericComparer;
                Expr expr = color.item1;
                Expr expr1 = color1.item1;
                int num1 = expr.CompareTo((object) expr1, genericComparer);
                // The < 0 and > 0 tests both return the child result unchanged, so only a tie
                // falls through to the next field.
                if (num1 < 0) {
                  return num1;
                }

                if (num1 > 0) {
                  return num1;
                }

                genericComparer = LanguagePrimitives.GenericComparer;
                expr = color.item2;
                expr1 = color1.item2;
                int num2 = expr.CompareTo((object) expr1, genericComparer);
                if (num2 < 0) {
                  return num2;
                }

                if (num2 > 0) {
                  return num2;
                }

                genericComparer = LanguagePrimitives.GenericComparer;
                expr = color.item3;
                expr1 = color1.item3;
                return expr.CompareTo((object) expr1, genericComparer);
              }
              // The condition Expr is compared first, then the body lists. F# list comparison
              // walks them element by element, comparing each Stmt through the comparer-taking
              // overload.
              case 4: {
                Stmt.If _if = (Stmt.If) this;
                Stmt.If if1 = (Stmt.If) obj;
                IComparer comparer = LanguagePrimitives.GenericComparer;
                Expr expr2 = _if.item1;
                Expr expr3 = if1.item1;
                int num1 = expr2.CompareTo((object) expr3, comparer);
                if (num1 < 0) {
                  return num1;
                }

                if (num1 > 0) {
                  return num1;
                }

                comparer = LanguagePrimitives.GenericComparer;
                FSharpList<Stmt> fsharpList1 = _if.item2;
                FSharpList<Stmt> fsharpList2 = if1.item2;
                return fsharpList1.CompareTo((object) fsharpList2, comparer);
              }
              // Same two-step order as If: the Expr, then the body list.
              case 5: {
                Stmt.Repeat repeat = (Stmt.Repeat) this;
                Stmt.Repeat repeat1 = (Stmt.Repeat) obj;
                IComparer comparer1 = LanguagePrimitives.GenericComparer;
                Expr expr2 = repeat.item1;
                Expr expr3 = repeat1.item1;
                int num1 = expr2.CompareTo((object) expr3, comparer1);
                if (num1 < 0) {
                  return num1;
                }

                if (num1 > 0) {
                  return num1;
                }

                comparer1 = LanguagePrimitives.GenericComparer;
                FSharpList<Stmt> fsharpList1 = repeat.item2;
                FSharpList<Stmt> fsharpList2 = repeat1.item2;
                return fsharpList1.CompareTo((object) fsharpList2, comparer1);
              }
              // The only payload is the list, so list order is the whole result; a list that is a
              // prefix of another sorts first.
              case 6: {
                Stmt.Split split = (Stmt.Split) this;
                Stmt.Split split1 = (Stmt.Split) obj;
                IComparer comparer2 = LanguagePrimitives.GenericComparer;
                FSharpList<Stmt> fsharpList1 = split.item;
                FSharpList<Stmt> fsharpList2 = split1.item;
                return fsharpList1.CompareTo((object) fsharpList2, comparer2);
              }
              // The Expr list decides first. On a tie the ints are compared with a fixed -1, 0 or
              // 1 result, so 2 against 5 gives -1.
              case 7: {
                Stmt.UserFun userFun = (Stmt.UserFun) this;
                Stmt.UserFun userFun1 = (Stmt.UserFun) obj;
                IComparer comparer3 = LanguagePrimitives.GenericComparer;
                FSharpList<Expr> list = userFun.item1;
                FSharpList<Expr> fsharpList = userFun1.item1;
                int num1 = list.CompareTo((object) fsharpList, comparer3);
                if (num1 < 0) {
                  return num1;
                }

                if (num1 > 0) {
                  return num1;
                }

                int num2 = userFun.item2;
                int num3 = userFun1.item2;
                if (num2 < num3) {
                  return -1;
                }

                return num2 > num3 ? 1 : 0;
              }
            }
          }

          // Different cases give the raw tag difference; test only its sign.
          return tag - num;
        }

        return 1;
      }

      if (obj != null) {
        return -1;
      }

      return 0;
    }

    /// <summary>
    /// The cast throws for a non-Stmt argument, and a null argument yields 1.
    /// </summary>
    public int CompareTo(object obj) {
      return this.CompareTo((Stmt) obj);
    }

    /// <summary>
    /// Same case order and field order as CompareTo(Stmt), but comp goes to every child instead of
    /// the generic comparer; the two agree whenever comp is F#'s generic comparer.
    /// </summary>
    public int CompareTo(object obj, IComparer comp) {
      // Cast before any test, so a wrong argument type throws rather than returning a result.
      Stmt obj1 = (Stmt) obj;
      if (this != null) {
        if ((Stmt) obj != null) {
          int tag = this._tag;
          int num = obj1._tag;
          if (tag == num) {
            switch (this.Tag) {
              // Tag 0 and any unlisted value land here; the shown case constructors pass only 0
              // through 7.
              case 0:
              default: {
                Stmt.Turn turn = (Stmt.Turn) this;
                Stmt.Turn turn1 = (Stmt.Turn) obj1;
                return turn.item.CompareTo((object) turn1.item, comp);
              }
              case 1: {
                Stmt.Forward forward = (Stmt.Forward) this;
                Stmt.Forward forward1 = (Stmt.Forward) obj1;
                return forward.item.CompareTo((object) forward1.item, comp);
              }
              case 2: {
                Stmt.Pen pen = (Stmt.Pen) this;
                Stmt.Pen pen1 = (Stmt.Pen) obj1;
                return pen.item.CompareTo((object) pen1.item, comp);
              }
              case 3: {
                Stmt.Color color = (Stmt.Color) this;
                Stmt.Color color1 = (Stmt.Color) obj1;
                Expr expr = color.item1;
                Expr expr1 = color1.item1;
                // comp goes down into the Expr, which passes it on to every nested Expr node.
                int num1 = expr.CompareTo((object) expr1, comp);
                if (num1 < 0) {
                  return num1;
                }

                if (num1 > 0) {
                  return num1;
                }

                expr = color.item2;
                expr1 = color1.item2;
                int num2 = expr.CompareTo((object) expr1, comp);
                if (num2 < 0) {
                  return num2;
                }

                if (num2 > 0) {
                  return num2;
                }

                expr = color.item3;
                expr1 = color1.item3;
                return expr.CompareTo((object) expr1, comp);
              }
              case 4: {
                Stmt.If _if = (Stmt.If) this;
                Stmt.If if1 = (Stmt.If) obj1;
                Expr expr2 = _if.item1;
                Expr expr3 = if1.item1;
                int num1 = expr2.CompareTo((object) expr3, comp);
                if (num1 < 0) {
                  return num1;
                }

                if (num1 > 0) {
                  return num1;
                }

                FSharpList<Stmt> fsharpList1 = _if.item2;
                FSharpList<Stmt> fsharpList2 = if1.item2;
                // The list receives comp as well, so nested statements are compared with the
                // caller's comparer too.
                return fsharpList1.CompareTo((object) fsharpList2, comp);
              }
              case 5: {
                Stmt.Repeat repeat = (Stmt.Repeat) this;
                Stmt.Repeat repeat1 = (Stmt.Repeat) obj1;
                Expr expr2 = repeat.item1;
                Expr expr3 = repeat1.item1;
                int num1 = expr2.CompareTo((object) expr3, comp);
                if (num1 < 0) {
                  return num1;
                }

                if (num1 > 0) {
                  return num1;
                }

                FSharpList<Stmt> fsharpList1 = repeat.item2;
                FSharpList<Stmt> fsharpList2 = repeat1.item2;
                return fsharpList1.CompareTo((object) fsharpList2, comp);
              }
              case 6: {
                Stmt.Split split = (Stmt.Split) this;
                Stmt.Split split1 = (Stmt.Split) obj1;
                FSharpList<Stmt> fsharpList1 = split.item;
                FSharpList<Stmt> fsharpList2 = split1.item;
                return fsharpList1.CompareTo((object) fsharpList2, comp);
              }
              case 7: {
                Stmt.UserFun userFun = (Stmt.UserFun) this;
                Stmt.UserFun userFun1 = (Stmt.UserFun) obj1;
                FSharpList<Expr> list = userFun.item1;
                FSharpList<Expr> fsharpList = userFun1.item1;
                // The argument lists are compared element by element with comp before the int is
                // looked at.
                int num1 = list.CompareTo((object) fsharpList, comp);
                if (num1 < 0) {
                  return num1;
                }

                if (num1 > 0) {
                  return num1;
                }

                int num2 = userFun.item2;
                int num3 = userFun1.item2;
                if (num2 < num3) {
                  return -1;
                }

                return num2 > num3 ? 1 : 0;
              }
            }
          }

          // Cross-case result as in CompareTo(Stmt).
          return tag - num;
        }

        return 1;
      }

      if ((Stmt) obj != null) {
        return -1;
      }

      return 0;
    }

    /// <summary>
    /// Uses the same tag-seeded fold as Expr's hash, h = C + (payload + (h &lt;&lt; 6) + (h
    /// &gt;&gt; 2)), with each Expr or list payload hashed through comp. Turn's seed 0 gives C +
    /// h(item), and Forward's seed 1 adds 64.
    /// </summary>
    public int GetHashCode(IEqualityComparer comp) {
      if (this != null) {
        int tag = 0;
        switch (this.Tag) {
          case 0:
          default: {
            Stmt.Turn turn = (Stmt.Turn) this;
            tag = 0;
            tag = -1640531527 + (turn.item.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
            return tag;
          }
          case 1: {
            Stmt.Forward forward = (Stmt.Forward) this;
            tag = 1;
            tag = -1640531527 + (forward.item.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
            return tag;
          }
          case 2: {
            Stmt.Pen pen = (Stmt.Pen) this;
            tag = 2;
            // Seed 2 gives 2 << 6 = 128 and 2 >> 2 = 0, so a Pen hashes to C + h(item) + 128.
            tag = -1640531527 + (pen.item.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
            return tag;
          }
          case 3: {
            Stmt.Color color = (Stmt.Color) this;
            tag = 3;
            // Color folds item3, then item2, then item1, each on top of the shifted running value,
            // so reordering the three Exprs usually changes the hash.
            tag = -1640531527 + (color.item3.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
            tag = -1640531527 + (color.item2.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
            tag = -1640531527 + (color.item1.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
            return tag;
          }
          case 4: {
            Stmt.If _if = (Stmt.If) this;
            tag = 4;
            // The body list is folded before the condition Expr; If and Repeat differ only by seed
            // (4 against 5).
            tag = -1640531527 + (_if.item2.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
            tag = -1640531527 + (_if.item1.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
            return tag;
          }
          case 5: {
            Stmt.Repeat repeat = (Stmt.Repeat) this;
            tag = 5;
            tag = -1640531527 + (repeat.item2.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
            tag = -1640531527 + (repeat.item1.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
            return tag;
          }
          case 6: {
            Stmt.Split split = (Stmt.Split) this;
            tag = 6;
            // Seed 6 gives 6 << 6 = 384 and 6 >> 2 = 1, so a Split hashes to C + h(list) + 385.
            tag = -1640531527 + (split.item.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
            return tag;
          }
          case 7: {
            Stmt.UserFun userFun = (Stmt.UserFun) this;
            tag = 7;
            // Seed 7 gives 7 << 6 = 448 and 7 >> 2 = 1, so the first step is C + n + 449 with n
            // the raw int; the list hash is folded on top of that.
            tag = -1640531527 + (userFun.item2 + ((tag << 6) + (tag >> 2)));
            tag = -1640531527 + (userFun.item1.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
            return tag;
          }
        }
      }

      // Only reached when this is null; null hashes to 0.
      return 0;
    }

    /// <summary>
    /// Uses F#'s generic equality comparer, which keeps this hash consistent with Equals(Stmt).
    /// </summary>
    public sealed override int GetHashCode() {
      return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }

    /// <summary>
    /// The as-cast makes null and non-Stmt arguments unequal. Same-case payloads are compared in
    /// field order with comp, stopping at the first mismatch.
    /// </summary>
    public bool Equals(object obj, IEqualityComparer comp) {
      if (this != null) {
        Stmt stmt = obj as Stmt;
        if (stmt != null) {
          int tag = this._tag;
          int num = stmt._tag;
          if (tag == num) {
            switch (this.Tag) {
              case 0:
              default: {
                Stmt.Turn turn = (Stmt.Turn) this;
                Stmt.Turn turn1 = (Stmt.Turn) stmt;
                Expr expr = turn.item;
                Expr expr1 = turn1.item;
                return expr.Equals((object) expr1, comp);
              }
              case 1: {
                Stmt.Forward forward = (Stmt.Forward) this;
                Stmt.Forward forward1 = (Stmt.Forward) stmt;
                Expr expr = forward.item;
                Expr expr1 = forward1.item;
                return expr.Equals((object) expr1, comp);
              }
              case 2: {
                Stmt.Pen pen = (Stmt.Pen) this;
                Stmt.Pen pen1 = (Stmt.Pen) stmt;
                Expr expr = pen.item;
                Expr expr1 = pen1.item;
                return expr.Equals((object) expr1, comp);
              }
              case 3: {
                Stmt.Color color = (Stmt.Color) this;
                Stmt.Color color1 = (Stmt.Color) stmt;
                Expr expr = color.item1;
                Expr expr1 = color1.item1;
                // Color needs all three Exprs equal; each nested if returns false as soon as one
                // differs.
                if (expr.Equals((object) expr1, comp)) {
                  expr = color.item2;
                  expr1 = color1.item2;
                  if (expr.Equals((object) expr1, comp)) {
                    expr = color.item3;
                    expr1 = color1.item3;
                    return expr.Equals((object) expr1, comp);
                  }

                  return false;
                }

                return false;
              }
              case 4: {
                Stmt.If _if = (Stmt.If) this;
                Stmt.If if1 = (Stmt.If) stmt;
                Expr expr = _if.item1;
                Expr expr1 = if1.item1;
                if (expr.Equals((object) expr1, comp)) {
                  FSharpList<Stmt> fsharpList1 = _if.item2;
                  FSharpList<Stmt> fsharpList2 = if1.item2;
                  // The lists are compared with comp, pairwise by element, so bodies of different
                  // length are unequal.
                  return fsharpList1.Equals((object) fsharpList2, comp);
                }

                return false;
              }
              case 5: {
                Stmt.Repeat repeat = (Stmt.Repeat) this;
                Stmt.Repeat repeat1 = (Stmt.Repeat) stmt;
                Expr expr = repeat.item1;
                Expr expr1 = repeat1.item1;
                if (expr.Equals((object) expr1, comp)) {
                  FSharpList<Stmt> fsharpList1 = repeat.item2;
                  FSharpList<Stmt> fsharpList2 = repeat1.item2;
                  return fsharpList1.Equals((object) fsharpList2, comp);
                }

                return false;
              }
              case 6: {
                Stmt.Split split = (Stmt.Split) this;
                Stmt.Split split1 = (Stmt.Split) stmt;
                FSharpList<Stmt> fsharpList1 = split.item;
                FSharpList<Stmt> fsharpList2 = split1.item;
                return fsharpList1.Equals((object) fsharpList2, comp);
              }
              case 7: {
                Stmt.UserFun userFun = (Stmt.UserFun) this;
                Stmt.UserFun userFun1 = (Stmt.UserFun) stmt;
                FSharpList<Expr> list = userFun.item1;
                FSharpList<Expr> fsharpList = userFun1.item1;
                // The Expr lists must match before the ints are compared with ==.
                if (list.Equals((object) fsharpList, comp))
                  return userFun.item2 == userFun1.item2;

                return false;
              }
            }
          }

          return false;
        }

        return false;
      }

      // Reached only when this is null, which then equals only null.
      return obj == null;
    }

    /// <summary>
    /// Typed equality with no comparer argument. Expr payloads use Expr.Equals(Expr), and the
    /// statement and Expr lists use F#'s generic structural equality, which compares elements
    /// pairwise. Cases and field order match the comparer-taking overload.
    /// </summary>
    public bool Equals(Stmt obj) {
      if (this != null) {
        if (obj != null) {
          int tag = this._tag;
          int num = obj._tag;
          if (tag == num) {
            switch (this.Tag) {
              case 0:
              default: {
                Stmt.Turn turn = (Stmt.Turn) this;
                Stmt.Turn turn1 = (Stmt.Turn) obj;
                return turn.item.Equals(turn1.item);
              }
              case 1: {
                Stmt.Forward forward = (Stmt.Forward) this;
                Stmt.Forward forward1 = (Stmt.Forward) obj;
                return forward.item.Equals(forward1.item);
              }
              case 2: {
                Stmt.Pen pen = (Stmt.Pen) this;
                Stmt.Pen pen1 = (Stmt.Pen) obj;
                return pen.item.Equals(pen1.item);
              }
              case 3: {
                Stmt.Color color = (Stmt.Color) this;
                Stmt.Color color1 = (Stmt.Color) obj;
                if (color.item1.Equals(color1.item1)) {
                  if (color.item2.Equals(color1.item2))
                    return color.item3.Equals(color1.item3);

                  return false;
                }

                return false;
              }
              case 4: {
                Stmt.If _if = (Stmt.If) this;
                Stmt.If if1 = (Stmt.If) obj;
                if (_if.item1.Equals(if1.item1))
                  return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<Stmt>>(_if.item2, if1.item2);

                return false;
              }
              case 5: {
                Stmt.Repeat repeat = (Stmt.Repeat) this;
                Stmt.Repeat repeat1 = (Stmt.Repeat) obj;
                if (repeat.item1.Equals(repeat1.item1))
                  return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<Stmt>>(repeat.item2, repeat1.item2);

                return false;
              }
              case 6: {
                Stmt.Split split = (Stmt.Split) this;
                Stmt.Split split1 = (Stmt.Split) obj;
                // The list is the whole payload, so list equality is the result.
                return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<Stmt>>(split.item, split1.item);
              }
              case 7: {
                Stmt.UserFun userFun = (Stmt.UserFun) this;
                Stmt.UserFun userFun1 = (Stmt.UserFun) obj;
                // Argument lists first, then the ints.
                if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<Expr>>(userFun.item1, userFun1.item1))
                  return userFun.item2 == userFun1.item2;

                return false;
              }
            }
          }

          return false;
        }

        return false;
      }

      // Reached only when this is null.
      return obj == null;
    }

    /// <summary>
    /// Null and non-Stmt arguments are unequal; Stmt arguments go to the typed Equals.
    /// </summary>
    public sealed override bool Equals(object obj) {
      Stmt obj1 = obj as Stmt;
      if (obj1 != null) {
        return this.Equals(obj1);
      }

      return false;
    }

    /// <summary>
    /// Tag 0 case with one Expr payload, set once by the internal constructor.
    /// </summary>
    [Serializable]
    [SpecialName]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [DebuggerTypeProxy(typeof (Stmt.TurnProxy))]
    public class Turn : Stmt {
      /// <summary>
      /// The Expr is held by reference; Expr nodes never change, so sharing it is harmless.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Expr item;

      [DebuggerNonUserCode]
      internal Turn(Expr item)
        : base(0) {
        this.item = item;
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
      public Expr Item {
        [DebuggerNonUserCode]
        get {
          return this.item;
        }
      }
    }

    /// <summary>
    /// Tag 1 case with one Expr payload; only the tag separates it from Turn and Pen.
    /// </summary>
    [Serializable]
    [SpecialName]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [DebuggerTypeProxy(typeof (Stmt.ForwardProxy))]
    public class Forward : Stmt {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Expr item;

      [DebuggerNonUserCode]
      internal Forward(Expr item)
        : base(1) {
        this.item = item;
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
      public Expr Item {
        [DebuggerNonUserCode]
        get {
          return this.item;
        }
      }
    }

    /// <summary>
    /// Tag 2 case with one Expr payload.
    /// </summary>
    [Serializable]
    [SpecialName]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [DebuggerTypeProxy(typeof (Stmt.PenProxy))]
    public class Pen : Stmt {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Expr item;

      [DebuggerNonUserCode]
      internal Pen(Expr item)
        : base(2) {
        this.item = item;
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
      public Expr Item {
        [DebuggerNonUserCode]
        get {
          return this.item;
        }
      }
    }

    /// <summary>
    /// Tag 3 case and the only one with three fields; comparison reads them as item1, item2, item3.
    /// </summary>
    [Serializable]
    [SpecialName]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [DebuggerTypeProxy(typeof (Stmt.ColorProxy))]
    public class Color : Stmt {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Expr item1;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Expr item2;
      /// <summary>
      /// Third Expr, consulted last when comparing and first when hashing.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Expr item3;

      [DebuggerNonUserCode]
      internal Color(Expr item1, Expr item2, Expr item3)
        : base(3) {
        this.item1 = item1;
        this.item2 = item2;
        this.item3 = item3;
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
      public Expr Item1 {
        [DebuggerNonUserCode]
        get {
          return this.item1;
        }
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 3, 1)]
      public Expr Item2 {
        [DebuggerNonUserCode]
        get {
          return this.item2;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 3, 2)]
      [DebuggerNonUserCode]
      public Expr Item3 {
        [DebuggerNonUserCode]
        get {
          return this.item3;
        }
      }
    }

    /// <summary>
    /// Tag 4 case pairing an Expr with a statement list.
    /// </summary>
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [SpecialName]
    [Serializable]
    [DebuggerTypeProxy(typeof (Stmt.IfProxy))]
    public class If : Stmt {
      /// <summary>
      /// Compared before the body but folded into the hash after it.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Expr item1;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly FSharpList<Stmt> item2;

      [DebuggerNonUserCode]
      internal If(Expr item1, FSharpList<Stmt> item2)
        : base(4) {
        this.item1 = item1;
        this.item2 = item2;
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 4, 0)]
      public Expr Item1 {
        [DebuggerNonUserCode]
        get {
          return this.item1;
        }
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 4, 1)]
      public FSharpList<Stmt> Item2 {
        [DebuggerNonUserCode]
        get {
          return this.item2;
        }
      }
    }

    /// <summary>
    /// Tag 5 case with the same fields as If.
    /// </summary>
    [SpecialName]
    [Serializable]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [DebuggerTypeProxy(typeof (Stmt.RepeatProxy))]
    public class Repeat : Stmt {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Expr item1;
      /// <summary>
      /// Nested statement list; each element may itself hold further lists.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly FSharpList<Stmt> item2;

      [DebuggerNonUserCode]
      internal Repeat(Expr item1, FSharpList<Stmt> item2)
        : base(5) {
        this.item1 = item1;
        this.item2 = item2;
      }

      [CompilationMapping(SourceConstructFlags.Field, 5, 0)]
      [DebuggerNonUserCode]
      public Expr Item1 {
        [DebuggerNonUserCode]
        get {
          return this.item1;
        }
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 5, 1)]
      public FSharpList<Stmt> Item2 {
        [DebuggerNonUserCode]
        get {
          return this.item2;
        }
      }
    }

    /// <summary>
    /// Tag 6 case whose only payload is a statement list.
    /// </summary>
    [SpecialName]
    [Serializable]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [DebuggerTypeProxy(typeof (Stmt.SplitProxy))]
    public class Split : Stmt {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly FSharpList<Stmt> item;

      [DebuggerNonUserCode]
      internal Split(FSharpList<Stmt> item)
        : base(6) {
        this.item = item;
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 6, 0)]
      public FSharpList<Stmt> Item {
        [DebuggerNonUserCode]
        get {
          return this.item;
        }
      }
    }

    /// <summary>
    /// Tag 7 case holding an Expr list and an int.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [SpecialName]
    [DebuggerTypeProxy(typeof (Stmt.UserFunProxy))]
    public class UserFun : Stmt {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly FSharpList<Expr> item1;
      /// <summary>
      /// Compared only after the Expr list ties, and hashed as its raw value.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly int item2;

      [DebuggerNonUserCode]
      internal UserFun(FSharpList<Expr> item1, int item2)
        : base(7) {
        this.item1 = item1;
        this.item2 = item2;
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 7, 0)]
      public FSharpList<Expr> Item1 {
        [DebuggerNonUserCode]
        get {
          return this.item1;
        }
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 7, 1)]
      public int Item2 {
        [DebuggerNonUserCode]
        get {
          return this.item2;
        }
      }
    }

    /// <summary>
    /// Debugger view for Turn that shows its Expr as Item.
    /// </summary>
    [SpecialName]
    internal class TurnProxy {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal Stmt.Turn _obj;

      [DebuggerNonUserCode]
      public TurnProxy(Stmt.Turn obj) {
        this._obj = obj;
      }

      [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
      [DebuggerNonUserCode]
      public Expr Item {
        [DebuggerNonUserCode]
        get {
          return this._obj.item;
        }
      }
    }

    /// <summary>
    /// Debugger view for Forward.
    /// </summary>
    [SpecialName]
    internal class ForwardProxy {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal Stmt.Forward _obj;

      [DebuggerNonUserCode]
      public ForwardProxy(Stmt.Forward obj) {
        this._obj = obj;
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
      public Expr Item {
        [DebuggerNonUserCode]
        get {
          return this._obj.item;
        }
      }
    }

    /// <summary>
    /// Debugger view for Pen.
    /// </summary>
    [SpecialName]
    internal class PenProxy {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal Stmt.Pen _obj;

      [DebuggerNonUserCode]
      public PenProxy(Stmt.Pen obj) {
        this._obj = obj;
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
      public Expr Item {
        [DebuggerNonUserCode]
        get {
          return this._obj.item;
        }
      }
    }

    /// <summary>
    /// Debugger view for Color that shows its three Exprs in field order.
    /// </summary>
    [SpecialName]
    internal class ColorProxy {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal Stmt.Color _obj;

      [DebuggerNonUserCode]
      public ColorProxy(Stmt.Color obj) {
        this._obj = obj;
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
      public Expr Item1 {
        [DebuggerNonUserCode]
        get {
          return this._obj.item1;
        }
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 3, 1)]
      public Expr Item2 {
        [DebuggerNonUserCode]
        get {
          return this._obj.item2;
        }
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 3, 2)]
      public Expr Item3 {
        [DebuggerNonUserCode]
        get {
          return this._obj.item3;
        }
      }
    }

    /// <summary>
    /// Debugger view for If that shows the Expr and the body list.
    /// </summary>
    [SpecialName]
    internal class IfProxy {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal Stmt.If _obj;

      [DebuggerNonUserCode]
      public IfProxy(Stmt.If obj) {
        this._obj = obj;
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 4, 0)]
      public Expr Item1 {
        [DebuggerNonUserCode]
        get {
          return this._obj.item1;
        }
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 4, 1)]
      public FSharpList<Stmt> Item2 {
        [DebuggerNonUserCode]
        get {
          return this._obj.item2;
        }
      }
    }

    /// <summary>
    /// Debugger view for Repeat, with the same layout as IfProxy.
    /// </summary>
    [SpecialName]
    internal class RepeatProxy {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal Stmt.Repeat _obj;

      [DebuggerNonUserCode]
      public RepeatProxy(Stmt.Repeat obj) {
        this._obj = obj;
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 5, 0)]
      public Expr Item1 {
        [DebuggerNonUserCode]
        get {
          return this._obj.item1;
        }
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 5, 1)]
      public FSharpList<Stmt> Item2 {
        [DebuggerNonUserCode]
        get {
          return this._obj.item2;
        }
      }
    }

    /// <summary>
    /// Debugger view for Split that shows its statement list.
    /// </summary>
    [SpecialName]
    internal class SplitProxy {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal Stmt.Split _obj;

      [DebuggerNonUserCode]
      public SplitProxy(Stmt.Split obj) {
        this._obj = obj;
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 6, 0)]
      public FSharpList<Stmt> Item {
        [DebuggerNonUserCode]
        get {
          return this._obj.item;
        }
      }
    }

    /// <summary>
    /// Debugger view for UserFun that shows the Expr list and the int.
    /// </summary>
    [SpecialName]
    internal class UserFunProxy {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal Stmt.UserFun _obj;

      [DebuggerNonUserCode]
      public UserFunProxy(Stmt.UserFun obj) {
        this._obj = obj;
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 7, 0)]
      public FSharpList<Expr> Item1 {
        [DebuggerNonUserCode]
        get {
          return this._obj.item1;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 7, 1)]
      [DebuggerNonUserCode]
      public int Item2 {
        [DebuggerNonUserCode]
        get {
          return this._obj.item2;
        }
      }
    }
  }

  /// <summary>
  /// Single-case union (case Prog) with no subclasses and no stored tag. Comparison, equality and
  /// hashing go straight to its two fields: the statement list first, then the pair array.
  /// </summary>
  [Serializable]
  [StructLayout(LayoutKind.Auto, CharSet=CharSet.Auto)]
  [DebuggerDisplay("{__DebugDisplay(),nq}")]
  [CompilationMapping(SourceConstructFlags.SumType)]
  public class Script : IEquatable<Script>, IStructuralEquatable, IComparable<Script>, IComparable, IStructuralComparable {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FSharpList<Stmt> item1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly Tuple<int, FSharpList<Stmt>>[] item2;

    /// <summary>
    /// Public factory; both arguments are stored as given, with no null checks and no copy of the
    /// array.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
    public static Script NewProg(FSharpList<Stmt> item1, Tuple<int, FSharpList<Stmt>>[] item2) {
      return new Script(item1, item2);
    }

    [DebuggerNonUserCode]
    internal Script(FSharpList<Stmt> item1, Tuple<int, FSharpList<Stmt>>[] item2) {
      this.item1 = item1;
      this.item2 = item2;
    }

    [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
    [DebuggerNonUserCode]
    public FSharpList<Stmt> Item1 {
      [DebuggerNonUserCode]
      get {
        return this.item1;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 0, 1)]
    [DebuggerNonUserCode]
    public Tuple<int, FSharpList<Stmt>>[] Item2 {
      [DebuggerNonUserCode]
      get {
        return this.item2;
      }
    }

    /// <summary>
    /// Always 0, because Script has a single case and nothing needs to be stored.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [DebuggerNonUserCode]
    public int Tag {
      [DebuggerNonUserCode]
      get {
        return 0;
      }
    }

    [DebuggerNonUserCode]
    [SpecialName]
    internal object __DebugDisplay() {
      // Backs the DebuggerDisplay attribute; prints the whole program with %+0.8A.
      return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Script, string>>(new PrintfFormat<FSharpFunc<Script, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
    }

    /// <summary>
    /// The statement lists are compared first. Only if they tie are the pair arrays compared with
    /// F#'s generic structural comparison, which compares tuples component by component: the int
    /// first, then the list.
    /// </summary>
    public int CompareTo(Script obj) {
      if (this != null) {
        if (obj != null) {
          Script prog = this;
          Script prog1 = obj;
          IComparer genericComparer = LanguagePrimitives.GenericComparer;
          FSharpList<Stmt> fsharpList1 = prog.item1;
          FSharpList<Stmt> fsharpList2 = prog1.item1;
          int num = fsharpList1.CompareTo((object) fsharpList2, genericComparer);
          // The two sign tests just return the list result when it is not a tie.
          if (num < 0) {
            return num;
          }

          if (num > 0) {
            return num;
          }

          // The array comparison also uses the generic comparer, matching the list step.
          return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<Tuple<int, FSharpList<Stmt>>[]>(LanguagePrimitives.GenericComparer, prog.item2, prog1.item2);
        }

        return 1;
      }

      if (obj != null) {
        return -1;
      }

      return 0;
    }

    /// <summary>
    /// The cast throws for a non-Script argument, and a null argument yields 1.
    /// </summary>
    public int CompareTo(object obj) {
      return this.CompareTo((Script) obj);
    }

    /// <summary>
    /// Same field order as CompareTo(Script), but comp is used for both the lists and the arrays.
    /// </summary>
    public int CompareTo(object obj, IComparer comp) {
      // Cast before any test, so a non-Script argument throws.
      Script prog1 = (Script) obj;
      if (this != null) {
        if ((Script) obj != null) {
          Script prog = this;
          Script prog2 = prog1;
          FSharpList<Stmt> fsharpList1 = prog.item1;
          FSharpList<Stmt> fsharpList2 = prog2.item1;
          int num = fsharpList1.CompareTo((object) fsharpList2, comp);
          if (num < 0) {
            return num;
          }

          if (num > 0) {
            return num;
          }

          // comp is handed to the array comparison, so it also reaches the tuples and their
          // statement lists.
          return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<Tuple<int, FSharpList<Stmt>>[]>(comp, prog.item2, prog2.item2);
        }

        return 1;
      }

      if ((Script) obj != null) {
        return -1;
      }

      return 0;
    }

    /// <summary>
    /// Seed 0 zeroes the shift terms, so the first step is C + h(item2), where h is F#'s generic
    /// structural hash of the array. The list hash is then folded onto the shifted running value.
    /// </summary>
    public int GetHashCode(IEqualityComparer comp) {
      if (this != null) {
        int num = 0;
        Script prog = this;
        num = 0;
        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Tuple<int, FSharpList<Stmt>>[]>(comp, prog.item2) + ((num << 6) + (num >> 2)));
        // The list is hashed with comp, so it hashes every nested Stmt and Expr.
        num = -1640531527 + (prog.item1.GetHashCode(comp) + ((num << 6) + (num >> 2)));
        return num;
      }

      // Only reached when this is null.
      return 0;
    }

    /// <summary>
    /// Uses F#'s generic equality comparer, consistent with Equals(Script).
    /// </summary>
    public sealed override int GetHashCode() {
      return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }

    /// <summary>
    /// Lists first with comp, then the arrays compared element by element with comp; arrays of
    /// different length are unequal.
    /// </summary>
    public bool Equals(object obj, IEqualityComparer comp) {
      if (this != null) {
        Script prog = obj as Script;
        if (prog != null) {
          Script prog1 = this;
          Script prog2 = prog;
          FSharpList<Stmt> fsharpList1 = prog1.item1;
          FSharpList<Stmt> fsharpList2 = prog2.item1;
          if (fsharpList1.Equals((object) fsharpList2, comp)) {
            // Reached only after the lists match.
            return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Tuple<int, FSharpList<Stmt>>[]>(comp, prog1.item2, prog2.item2);
          }

          return false;
        }

        return false;
      }

      return obj == null;
    }

    /// <summary>
    /// F# generic equality on both fields. For the array this is element by element rather than by
    /// reference, so two separately built arrays with equal pairs make the Scripts equal.
    /// </summary>
    public bool Equals(Script obj) {
      if (this != null) {
        if (obj != null) {
          Script prog = this;
          Script prog1 = obj;
          if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<Stmt>>(prog.item1, prog1.item1))
            return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Tuple<int, FSharpList<Stmt>>[]>(prog.item2, prog1.item2);

          return false;
        }

        return false;
      }

      // Reached only when this is null.
      return obj == null;
    }

    /// <summary>
    /// Null and non-Script arguments are unequal.
    /// </summary>
    public sealed override bool Equals(object obj) {
      Script obj1 = obj as Script;
      if (obj1 != null) {
        return this.Equals(obj1);
      }

      return false;
    }
  }

  /// <summary>
  /// Precondition: both arguments are non-null and have the same tag, otherwise the cast of obj
  /// throws InvalidCastException. Expr.CompareTo checks both before calling.
  /// </summary>
  internal static int CompareSameTag(Expr @this, Expr obj) {
    // Casts obj to the same case as @this. Children are compared through the comparer-taking
    // overload with F#'s generic comparer, so the recursion below this point continues in
    // CompareTo(object, IComparer), not in CompareTo(Expr).
    switch (@this.Tag) {
      // Tag 0 and any unlisted value take the Int path; only tags 0 through 5 are produced by the
      // shown constructors.
      case 0:
      default: {
        Expr.Int @int = (Expr.Int) @this;
        Expr.Int int2 = (Expr.Int) obj;
        int num1 = @int.item;
        int num2 = int2.item;
        // A fixed -1, 0 or 1 with no subtraction, so int.MaxValue against -1 gives 1 without
        // overflow.
        if (num1 < num2) {
          return -1;
        }

        return num1 > num2 ? 1 : 0;
      }
      // Var indices are ordered exactly like Int values.
      case 1: {
        Expr.Var _var = (Expr.Var) @this;
        Expr.Var var1 = (Expr.Var) obj;
        int num1 = _var.item;
        int num2 = var1.item;
        if (num1 < num2) {
          return -1;
        }

        return num1 > num2 ? 1 : 0;
      }
      // The left children decide first; a nonzero result is returned unchanged.
      case 2: {
        Expr.Plus plus = (Expr.Plus) @this;
        Expr.Plus plus1 = (Expr.Plus) obj;
        IComparer genericComparer = LanguagePrimitives.GenericComparer;
        Expr expr = plus.item1;
        Expr expr1 = plus1.item1;
        int num3 = expr.CompareTo((object) expr1, genericComparer);
        if (num3 < 0) {
          return num3;
        }

        if (num3 > 0) {
          return num3;
        }

        // The same generic comparer is fetched again for the right child, which is reached only
        // when the left children tie.
        genericComparer = LanguagePrimitives.GenericComparer;
        expr = plus.item2;
        expr1 = plus1.item2;
        return expr.CompareTo((object) expr1, genericComparer);
      }
      // Minus follows the Plus pattern: left child first, right child on a tie.
      case 3: {
        Expr.Minus minus = (Expr.Minus) @this;
        Expr.Minus minus1 = (Expr.Minus) obj;
        IComparer genericComparer = LanguagePrimitives.GenericComparer;
        Expr expr = minus.item1;
        Expr expr1 = minus1.item1;
        int num3 = expr.CompareTo((object) expr1, genericComparer);
        if (num3 < 0) {
          return num3;
        }

        if (num3 > 0) {
          return num3;
        }

        genericComparer = LanguagePrimitives.GenericComparer;
        expr = minus.item2;
        expr1 = minus1.item2;
        return expr.CompareTo((object) expr1, genericComparer);
      }
      // Mul uses the same left-then-right order.
      case 4: {
        Expr.Mul mul = (Expr.Mul) @this;
        Expr.Mul mul1 = (Expr.Mul) obj;
        IComparer genericComparer = LanguagePrimitives.GenericComparer;
        Expr expr = mul.item1;
        Expr expr1 = mul1.item1;
        int num3 = expr.CompareTo((object) expr1, genericComparer);
        if (num3 < 0) {
          return num3;
        }

        if (num3 > 0) {
          return num3;
        }

        genericComparer = LanguagePrimitives.GenericComparer;
        expr = mul.item2;
        expr1 = mul1.item2;
        return expr.CompareTo((object) expr1, genericComparer);
      }
      // Div uses the same left-then-right order; a tie on both children gives 0.
      case 5: {
        Expr.Div div = (Expr.Div) @this;
        Expr.Div div1 = (Expr.Div) obj;
        IComparer genericComparer = LanguagePrimitives.GenericComparer;
        Expr expr = div.item1;
        Expr expr1 = div1.item1;
        int num3 = expr.CompareTo((object) expr1, genericComparer);
        if (num3 < 0) {
          return num3;
        }

        if (num3 > 0) {
          return num3;
        }

        genericComparer = LanguagePrimitives.GenericComparer;
        expr = div.item2;
        expr1 = div1.item2;
        return expr.CompareTo((object) expr1, genericComparer);
      }
    }
  }
}
