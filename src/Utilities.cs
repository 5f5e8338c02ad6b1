/*
 * Collects small generic helpers for code that mixes C# with F# types: list, option, sequence and
 * string utilities, plus randomness helpers that shuffle a list or pick an item from it. Most
 * helpers wrap FSharp.Core functions such as ListModule, SeqModule and OptionModule in FSharpFunc
 * closures, so they can be called with curried F# function values. Several list helpers build on
 * each other, for example rows goes through zipWithIndex and groupBy. UniqSeq keeps a shuffled
 * copy and a cursor between calls to Next.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

public static partial class Utilities {
  /// <summary>
  /// The reference check comes first, so a null argument never reaches Equals; after it, a type
  /// that overrides Equals to accept null is also reported as null.
  /// </summary>
  public static Boolean isNull<a>(a x) {
    if (ReferenceEquals(x, null))
      return true;

    return x.Equals(null);
  }

  public static string ToText<a> (a x) {
    return x.ToString();
  }

  public static FSharpFunc <int, int> Increment =>
    App.SharedFunctions.IntTransform;

  /// <summary>
  /// Pairs every index below x with every index below y, with the first index in the outer loop:
  /// range2D(2, 2) gives (0,0), (0,1), (1,0), (1,1).
  /// </summary>
  public static FSharpList<Tuple<int, int>>
  range2D(int x, int y) =>
    ListModule.Collect(
      FSharpFunc<int, FSharpList<Tuple<int, int>>>.FromConverter(rx => ListModule.Map(
        FSharpFunc<int, Tuple<int, int>>.FromConverter(ry => Tuple.Create(rx, ry)),
        range(y))),
     range(x));

  public static bool HasItems<T>(FSharpList<T> a) =>
    a.IsEmpty == false;
}

public static partial class Utilities {
  public static partial class RandomHelpers {
    public static Random SharedRandom =>
      App.SharedFunctions.RandomSource;

    // Fisher–Yates shuffle
    public static FSharpList<a>
    shuffle<a> (FSharpList<a> l) {
      // Works on an array copy, so the incoming immutable list is left as it is; the swaps draw
      // from a Random created for this call, not from SharedRandom.
      var items = l.ToArray ();
      var rng = new Random ();

      var n =  items.Length;
      // Each step swaps position i with a random position from 0 to i, so every ordering of the
      // items is equally likely.
      for (var i = n - 1; i >= 0; i--) {
        var j = rng.Next (i + 1);
        var tmp = items[j];
        items[j] = items[i];
        items[i] = tmp;
      }

      return ListModule.OfArray (items);
    }

    // shuffle した list を返してくれる、必要に応じて自動で再シャッフルやってくれる的な
    public class UniqSeq<a>
    {
      /// <summary>
      /// The unshuffled source, kept so that each new pass can be shuffled again.
      /// </summary>
      internal FSharpList<a> list;
      internal FSharpList<a> shuffleList;
      internal int index;
      internal int initState;

      public UniqSeq(FSharpList<a> list) {
        this.list = list;
        this.shuffleList = shuffle(list);
        this.index = 0;
        this.initState = 1;
      }

      public a
      Next () {
        if (initState < 1)
          LanguagePrimitives.IntrinsicFunctions.FailInit ();
        // Once every item of the current pass has been returned, a fresh shuffle starts the next
        // pass, so no item repeats within a pass.
        if (index >= this.shuffleList.Length) {
          this.shuffleList = shuffle(this.list);
          this.index = 0;
        }
        // Indexing an F# list walks from its head, so each call costs time in proportion to the
        // cursor position.
        var res = this.shuffleList [this.index];
        this.index++;
        return res;
      }
    }
  }
}

public static partial class Utilities {
  public static partial class List {
    public static FSharpFunc<FSharpList<bool>, bool> andFold =>
      App.SharedFunctions.ListAllPredicate;

    // http://stackoverflow.com/questions/11582585/how-to-zip-3-lists-in-f
    public static FSharpList<c>
    zipWith<a, b, c> (FSharpFunc<a, FSharpFunc<b, c>> f, IEnumerable<a> x, IEnumerable<b> y) =>
      SeqModule.ToList(
        SeqModule.Map(
          FSharpFunc<Tuple<a, b>, c>.FromConverter(t => FSharpFunc<a, b>.InvokeFast(f, t.Item1, t.Item2)),
          SeqModule.Zip(x, y)));

    /// <summary>
    /// Each item's index divided by size is its row key: with size 2, items a, b, c get keys 0, 0,
    /// 1 and become [[a; b]; [c]]. A size of zero makes the division throw.
    /// </summary>
    public static FSharpList<FSharpList<a>>
    rows<a> (int size, FSharpList<a> l) {
      var rs = groupBy<Tuple<a, int>, int>(
        FSharpFunc<Tuple<a, int>, int>.FromConverter(t => t.Item2 / size),
        zipWithIndex(l));
      return ListModule.Map(
        FSharpFunc<FSharpList<Tuple<a, int>>, FSharpList<a>>.FromConverter(ls =>
          ListModule.Map(FSharpFunc<Tuple<a, int>, a>.FromConverter(t => Operators.Fst(t)), ls)),
        rs);
    }

    public static FSharpList<d>
    zipWith3<a, b, c, d> (FSharpFunc<a, FSharpFunc<b, FSharpFunc<c, d>>> f, IEnumerable<a> x, IEnumerable<b> y, IEnumerable<c> z) =>
      SeqModule.ToList(
        SeqModule.Map(
          FSharpFunc<Tuple<a, b, c>, d>.FromConverter(t => FSharpFunc<a, b>.InvokeFast(f, t.Item1, t.Item2, t.Item3)),
          SeqModule.Zip3(x, y, z)));

    /// <summary>
    /// Keeps the items of the second argument l1 that are absent from the first argument l2:
    /// subtract [2] [1; 2; 3] gives [1; 3].
    /// </summary>
    public static FSharpList<a>
    subtract<a> (FSharpList<a> l2, FSharpList<a> l1) =>
      ListModule.Filter(
        FSharpFunc<a, bool>.FromConverter(i =>
          !ListModule.Exists(
            FSharpFunc<a, bool>.FromConverter(y => LanguagePrimitives.HashCompare.GenericEqualityIntrinsic(i, y)),
            l2)),
        l1);

    public static FSharpList<a>
    scan1<a> (FSharpFunc <a, FSharpFunc <a, a>> folder, FSharpList<a> l) {
      // A non-null tail means the list is not empty; its head is the starting state, so scan1 with
      // addition over [1; 2; 3] gives [1; 3; 6]. An empty list throws MatchFailureException.
      switch (l) {
        case FSharpList<a> l_ when l_.TailOrNull != null:
          return ListModule.Scan(folder, l_.HeadOrDefault, l_.TailOrNull);
        default:
          throw new MatchFailureException("C:\\prog\\fs\\GuessCard\\src\\GuessCard\\Utl.fs", 56, 20);
      }
    }

    public static FSharpList<a>
    zero<a> (int size) =>
      ListModule.Initialize(size, FSharpFunc<int, a>.FromConverter(x => default(a)));

    /// <summary>
    /// An index at or past the end gives None, which F# represents as null.
    /// </summary>
    public static FSharpOption<a>
    tryGet<a> (int i, FSharpList <a> l) {
      if (i >= l.Length) return null;
      return FSharpOption<a>.Some(l[i]);
    }

    public static FSharpList<FSharpList<a>>
    transpose<a> (FSharpList<FSharpList<a>> l) {
      switch (l) {
        // Recursion stops when there are no rows or the first row is empty. Each step takes the
        // heads as a new row and recurses on the tails: [[1; 2]; [3; 4]] gives [[1; 3]; [2; 4]].
        // Every row must be at least as long as the first, because List.head throws on an empty
        // row.
        case FSharpList<FSharpList<a>> M when M.TailOrNull != null && M.HeadOrDefault.TailOrNull != null:
          return
            FSharpList<FSharpList<a>>.Cons(
              ListModule.Map(
                FSharpFunc<FSharpList<a>, a>.FromConverter(list => ListModule.Head(list)),
                M),
              List.transpose(
                ListModule.Map(
                  FSharpFunc<FSharpList<a>, FSharpList<a>>.FromConverter(list => ListModule.Tail(list)),
                  M)));
        default:
          return FSharpList<FSharpList<a>>.Empty;
      }
    }

    public static FSharpOption<a>
    tryHead<a> (FSharpList<a> l) {
      if (ListModule.IsEmpty(l)) return null;
      return FSharpOption<a>.Some(ListModule.Head(l));
    }

    /// <summary>
    /// Inserts e at every position of l: distribute 0 [1; 2] gives [[0; 1; 2]; [1; 0; 2]; [1; 2;
    /// 0]], and an empty list gives [[e]].
    /// </summary>
    public static FSharpList<FSharpList<a>>
    distribute<a> (a e, FSharpList<a> l) {
      if (l.TailOrNull == null)
        return FSharpList<FSharpList<a>>.Cons(
          FSharpList<a>.Cons(e, FSharpList<a>.Empty),
          FSharpList<FSharpList<a>>.Empty);
      var xs = l.TailOrNull;
      var x = l.HeadOrDefault;
      return FSharpList<FSharpList<a>>.Cons(
        FSharpList<a>.Cons(e, l),
        SeqModule.ToList(
          from xs_0 in distribute(e, xs)
            select FSharpList<a>.Cons(x, xs_0)));
    }
  }
}

public static partial class Utilities {
  public static class Option {
    /// <summary>
    /// The fallback comes first and the option second, so the function can be partly applied to a
    /// default.
    /// </summary>
    public static a orElse<a> (a x, FSharpOption <a> o) =>
      OptionModule.IsSome(o) ? o.Value : x;

    public static a orDefault<a> (FSharpOption <a> o) =>
      OptionModule.IsSome(o) ? o.Value : default(a);

    /// <summary>
    /// Drops the None entries and unwraps each Some value, keeping the original order.
    /// </summary>
    public static FSharpList<a>
    catMaybes<a> (FSharpList<FSharpOption <a>> l) =>
      ListModule.Map(
        FSharpFunc<FSharpOption<a>, a>.FromConverter(option => OptionModule.GetValue(option)),
        ListModule.Filter(
          FSharpFunc<FSharpOption<a>, bool>.FromConverter(option => OptionModule.IsSome(option)),
          l));
  }
}

public static partial class Utilities {
  public static class Seq {
    public static FSharpOption<a> tryHead<a> (IEnumerable<a> l) {
      if (SeqModule.IsEmpty(l)) return null;
      return FSharpOption<a>.Some(SeqModule.Head(l));
    }
  }
}

public static partial class Utilities {
  public static class String {
    public static bool isEmpty (string s) =>
      object.Equals(s, null) || object.Equals(s, "");
  }
}

public static partial class Utilities {
  /// <summary>
  /// Produces 0 to n - 1; ListModule.Initialize throws for a negative n.
  /// </summary>
  public static FSharpList<int> range(int n) =>
    ListModule.Initialize(n, FSharpFunc<int, int>.FromConverter(i => i));

  [Serializable]
  public class Adder : FSharpFunc<int, int> {
    internal int n;

    public Adder(int n) {
      this.n = n;
    }

    public override int Invoke(int x) => x + this.n;
  }

  public static partial class List {
    /// <summary>
    /// Pairs each item with its zero-based position, which groupBy in rows relies on.
    /// </summary>
    public static FSharpList<Tuple<a, int>>
    zipWithIndex<a> (FSharpList<a> l) =>
      ListModule.Zip(l, range(l.Length));

    /// <summary>
    /// Groups the items by key, the groups in the order their keys first occur.
    /// </summary>
    public static FSharpList<FSharpList<a>>
    groupBy<a, k> (FSharpFunc<a, k> f, FSharpList<a> l) =>
      ListModule.Map(
        FSharpFunc<Tuple<k, FSharpList<a>>, FSharpList<a>>.FromConverter(g => g.Item2),
        ListModule.GroupBy(f, l));

    /// <summary>
    /// Takes the item first and returns a function that waits for the list.
    /// </summary>
    public static FSharpFunc<FSharpList<a>, bool>
    contains<a> (a x) =>
      FSharpFunc<FSharpList<a>, bool>.FromConverter(l => ListModule.Contains(x, l));

    [Serializable]
    public class BooleanAnd : OptimizedClosures.FSharpFunc<bool, bool, bool> {
      public override bool Invoke(bool x, bool y) => x && y;
    }

    [Serializable]
    public class AndFolder : FSharpFunc<FSharpList<bool>, bool> {
      internal FSharpFunc<bool, FSharpFunc<bool, bool>> folder;
      internal bool state;

      public AndFolder(FSharpFunc<bool, FSharpFunc<bool, bool>> folder, bool state) {
        this.folder = folder;
        this.state = state;
      }

      /// <summary>
      /// Folds the list from the starting state it was given: with BooleanAnd and true, it returns
      /// true only when every element is true, and true for an empty list.
      /// </summary>
      public override bool Invoke(FSharpList<bool> l) => ListModule.Fold(this.folder, this.state, l);
    }
  }

  public static partial class RandomHelpers {
    /// <summary>
    /// Uses the shared Random source; with an empty list, Next(0) returns 0 and indexing the list
    /// then throws.
    /// </summary>
    public static a getRandom<a> (FSharpList<a> l) =>
      l[SharedRandom.Next(l.Length)];
  }
}
