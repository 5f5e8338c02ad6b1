using System;
using System.Collections;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;


/// <summary>
/// Rules of a round: dealing a card, the zoom levels, judging an answer and counting points.
/// update is the reducer that Game.updateLogicPart applies; only dealing draws random values.
/// </summary>
[CompilationMapping(SourceConstructFlags.Module)]
public static class Logic {
  /// <summary>
  /// What happened to the card in play. None is a card in play that is not answered yet.
  /// </summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.SumType)]
  public sealed class Event : IEquatable<Logic.Event>, IStructuralEquatable, IComparable<Logic.Event>, IComparable, IStructuralComparable {
    public static class Tags {
      public const int None = 0;
      public const int Right = 1;
      public const int Error = 2;
      public const int Complete = 3;
    }

    internal readonly int _tag;
    internal static readonly Logic.Event _unique_None = new Logic.Event(Tags.None);
    internal static readonly Logic.Event _unique_Right = new Logic.Event(Tags.Right);
    internal static readonly Logic.Event _unique_Error = new Logic.Event(Tags.Error);
    internal static readonly Logic.Event _unique_Complete = new Logic.Event(Tags.Complete);

    internal Event(int tag) { this._tag = tag; }

    public int Tag { get { return this._tag; } }

    [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
    public static Logic.Event None { get { return _unique_None; } }
    public bool IsNone { get { return this.Tag == Tags.None; } }

    [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
    public static Logic.Event Right { get { return _unique_Right; } }
    public bool IsRight { get { return this.Tag == Tags.Right; } }

    [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
    public static Logic.Event Error { get { return _unique_Error; } }
    public bool IsError { get { return this.Tag == Tags.Error; } }

    [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
    public static Logic.Event Complete { get { return _unique_Complete; } }
    public bool IsComplete { get { return this.Tag == Tags.Complete; } }

    public int CompareTo(Logic.Event obj) {
      if (this != null) {
        if (obj != null) {
          // Cases without data order by tag alone.
          return this._tag - obj._tag;
        }
        return 1;
      }
      return (obj != null) ? -1 : 0;
    }

    public int CompareTo(object obj) { return this.CompareTo((Logic.Event)obj); }
    public int CompareTo(object obj, IComparer comp) { return this.CompareTo((Logic.Event)obj); }
    public int GetHashCode(IEqualityComparer comp) { return (this != null) ? this._tag : 0; }
    public sealed override int GetHashCode() { return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer); }
    public bool Equals(object obj, IEqualityComparer comp) { return this.Equals(obj as Logic.Event); }

    public bool Equals(Logic.Event obj) {
      if (this != null) {
        return (obj != null) ? this._tag == obj._tag : false;
      }
      return obj == null;
    }

    public sealed override bool Equals(object obj) { return this.Equals(obj as Logic.Event); }
  }

  /// <summary>
  /// What the player, the zoom tween or the clock asks of the round. The tags are in the order
  /// that UiCallbacks.HandleAnswerAction switches on.
  /// </summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.SumType)]
  public class Action : IEquatable<Logic.Action>, IStructuralEquatable, IComparable<Logic.Action>, IComparable, IStructuralComparable {
    public static class Tags {
      public const int Start = 0;
      public const int Next = 1;
      public const int ZoomValue = 2;
      public const int StopZooming = 3;
      public const int Zoom = 4;
      public const int Answer = 5;
      public const int GameComplete = 6;
    }

    internal readonly int _tag;
    internal static readonly Logic.Action _unique_Start = new Logic.Action(Tags.Start);
    internal static readonly Logic.Action _unique_Next = new Logic.Action(Tags.Next);
    internal static readonly Logic.Action _unique_StopZooming = new Logic.Action(Tags.StopZooming);
    internal static readonly Logic.Action _unique_Zoom = new Logic.Action(Tags.Zoom);
    internal static readonly Logic.Action _unique_GameComplete = new Logic.Action(Tags.GameComplete);

    internal Action(int tag) { this._tag = tag; }

    public int Tag { get { return this._tag; } }

    [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
    public static Logic.Action Start { get { return _unique_Start; } }
    public bool IsStart { get { return this.Tag == Tags.Start; } }

    [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
    public static Logic.Action Next { get { return _unique_Next; } }
    public bool IsNext { get { return this.Tag == Tags.Next; } }

    [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
    public static Logic.Action NewZoomValue(float item) { return new Action.ZoomValue(item); }
    public bool IsZoomValue { get { return this.Tag == Tags.ZoomValue; } }

    [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
    public static Logic.Action StopZooming { get { return _unique_StopZooming; } }
    public bool IsStopZooming { get { return this.Tag == Tags.StopZooming; } }

    [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
    public static Logic.Action Zoom { get { return _unique_Zoom; } }
    public bool IsZoom { get { return this.Tag == Tags.Zoom; } }

    [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
    public static Logic.Action NewAnswer(string item) { return new Action.Answer(item); }
    public bool IsAnswer { get { return this.Tag == Tags.Answer; } }

    [CompilationMapping(SourceConstructFlags.UnionCase, 6)]
    public static Logic.Action GameComplete { get { return _unique_GameComplete; } }
    public bool IsGameComplete { get { return this.Tag == Tags.GameComplete; } }

    public int CompareTo(Logic.Action obj) { return this.CompareTo(obj, LanguagePrimitives.GenericComparer); }
    public int CompareTo(object obj) { return this.CompareTo((Logic.Action)obj); }

    public int CompareTo(object obj, IComparer comp) {
      Logic.Action obj0 = (Logic.Action)obj;
      if (this != null) {
        if (obj0 != null) {
          // Different cases order by tag; the same case compares its data, if it has any.
          if (this._tag != obj0._tag) {
            return this._tag - obj0._tag;
          }
          switch (this._tag) {
            case Tags.ZoomValue:
              return Logic.compareFloat(((Action.ZoomValue)this).item, ((Action.ZoomValue)obj0).item, comp);
            case Tags.Answer:
              return string.CompareOrdinal(((Action.Answer)this).item, ((Action.Answer)obj0).item);
            default:
              return 0;
          }
        }
        return 1;
      }
      return (obj0 != null) ? -1 : 0;
    }

    public int GetHashCode(IEqualityComparer comp) {
      if (this != null) {
        int _tag = this._tag;
        switch (_tag) {
          case Tags.ZoomValue:
            return Logic.hashStep(_tag, ((Action.ZoomValue)this).item.GetHashCode());
          case Tags.Answer:
            string item = ((Action.Answer)this).item;
            return Logic.hashStep(_tag, item == null ? 0 : item.GetHashCode());
          default:
            return _tag;
        }
      }
      return 0;
    }

    public sealed override int GetHashCode() { return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer); }

    // Equals(Action) has NaN equal to NaN; Equals(object, comp) has NaN unequal to itself.
    internal bool equalsCase(Logic.Action obj, bool nanEqualsNaN) {
      if (this != null) {
        if (obj != null) {
          if (this._tag != obj._tag) {
            return false;
          }
          switch (this._tag) {
            case Tags.ZoomValue:
              return Logic.equalsFloat(((Action.ZoomValue)this).item, ((Action.ZoomValue)obj).item, nanEqualsNaN);
            case Tags.Answer:
              return string.Equals(((Action.Answer)this).item, ((Action.Answer)obj).item);
            default:
              return true;
          }
        }
        return false;
      }
      return obj == null;
    }

    public bool Equals(object obj, IEqualityComparer comp) {
      Logic.Action _tmp = obj as Logic.Action;
      return (_tmp != null || obj == null) ? this.equalsCase(_tmp, false) : false;
    }

    public bool Equals(Logic.Action obj) { return this.equalsCase(obj, true); }

    public sealed override bool Equals(object obj) {
      Logic.Action _tmp = obj as Logic.Action;
      return (_tmp != null) ? this.Equals(_tmp) : false;
    }

    [Serializable]
    public sealed class ZoomValue : Logic.Action {
      internal ZoomValue(float item) : base(Tags.ZoomValue) { this.item = item; }

      [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
      public float Item { get { return this.item; } }

      internal readonly float item;
    }

    [Serializable]
    public sealed class Answer : Logic.Action {
      internal Answer(string item) : base(Tags.Answer) { this.item = item; }

      [CompilationMapping(SourceConstructFlags.Field, 5, 0)]
      public string Item { get { return this.item; } }

      internal readonly string item;
    }
  }

  /// <summary>
  /// State of a round. UiCallbacks reads the fields; the behaviours read the properties, which
  /// give some of the fields under a second name. Zoom values run from 1 (the
  /// smallest part of the card) to GameConstants.maxZoom (the whole card).
  /// </summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class Model : IEquatable<Logic.Model>, IStructuralEquatable, IComparable<Logic.Model>, IComparable, IStructuralComparable {
    internal readonly Logic.Event cardEvent;       // what happened to the card in play
    internal readonly string cardId;               // id of the card shown
    internal readonly int corner;                  // an index into Logic.corners
    internal readonly int score;                   // points
    internal readonly float level;                 // zoom level of a casual round
    internal readonly float zoom;                  // zoom value now
    internal readonly float zoomStart;             // where the card stopped: where the next zoom starts
    internal readonly float zoomEnd;               // where the next zoom ends
    internal readonly FSharpList<string> answerIds; // ids offered as answers

    public Model(Logic.Event cardEvent, string cardId, int corner, int score, float level, float zoom, float zoomStart, float zoomEnd, FSharpList<string> answerIds) {
      this.cardEvent = cardEvent; this.cardId = cardId; this.corner = corner; this.score = score;
      this.level = level; this.zoom = zoom; this.zoomStart = zoomStart; this.zoomEnd = zoomEnd;
      this.answerIds = answerIds;
    }

    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public Logic.Event evt { get { return this.cardEvent; } }

    [CompilationMapping(SourceConstructFlags.Field, 6)]
    public float startZoom { get { return this.zoomStart; } }

    [CompilationMapping(SourceConstructFlags.Field, 7)]
    public float endZoom { get { return this.zoomEnd; } }

    [CompilationMapping(SourceConstructFlags.Field, 8)]
    public FSharpList<string> sc { get { return this.answerIds; } }

    /// <summary>
    /// True once the casual level has reached the whole card, and after GameComplete.
    /// </summary>
    public bool IsMaxZoom { get { return this.level >= GameConstants.maxZoom; } }

    public int CompareTo(Logic.Model obj) { return this.CompareTo(obj, LanguagePrimitives.GenericComparer); }
    public int CompareTo(object obj) { return this.CompareTo((Logic.Model)obj); }

    public int CompareTo(object obj, IComparer comp) {
      Logic.Model obj0 = (Logic.Model)obj;
      if (this != null) {
        if (obj0 != null) {
          // Lexicographic, in field order.
          int num = this.cardEvent.CompareTo(obj0.cardEvent, comp);
          if (num == 0) num = string.CompareOrdinal(this.cardId, obj0.cardId);
          if (num == 0) num = this.corner.CompareTo(obj0.corner);
          if (num == 0) num = this.score.CompareTo(obj0.score);
          if (num == 0) num = Logic.compareFloat(this.level, obj0.level, comp);
          if (num == 0) num = Logic.compareFloat(this.zoom, obj0.zoom, comp);
          if (num == 0) num = Logic.compareFloat(this.zoomStart, obj0.zoomStart, comp);
          if (num == 0) num = Logic.compareFloat(this.zoomEnd, obj0.zoomEnd, comp);
          if (num == 0) num = this.answerIds.CompareTo(obj0.answerIds, comp);
          return num;
        }
        return 1;
      }
      return (obj0 != null) ? -1 : 0;
    }

    public int GetHashCode(IEqualityComparer comp) {
      if (this != null) {
        // Fields are folded from the last to the first, as Game.Model does.
        int num = 0;
        num = Logic.hashStep(num, this.answerIds.GetHashCode(comp));
        num = Logic.hashStep(num, this.zoomEnd.GetHashCode());
        num = Logic.hashStep(num, this.zoomStart.GetHashCode());
        num = Logic.hashStep(num, this.zoom.GetHashCode());
        num = Logic.hashStep(num, this.level.GetHashCode());
        num = Logic.hashStep(num, this.score);
        num = Logic.hashStep(num, this.corner);
        num = Logic.hashStep(num, this.cardId == null ? 0 : this.cardId.GetHashCode());
        num = Logic.hashStep(num, this.cardEvent.GetHashCode(comp));
        return num;
      }
      return 0;
    }

    public sealed override int GetHashCode() { return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer); }

    public bool Equals(object obj, IEqualityComparer comp) {
      if (this != null) {
        Logic.Model obj0 = obj as Logic.Model;
        if (obj0 != null) {
          return this.cardEvent.Equals(obj0.cardEvent, comp) && string.Equals(this.cardId, obj0.cardId) &&
                 this.corner == obj0.corner && this.score == obj0.score &&
                 this.level == obj0.level && this.zoom == obj0.zoom && this.zoomStart == obj0.zoomStart && this.zoomEnd == obj0.zoomEnd &&
                 this.answerIds.Equals(obj0.answerIds, comp);
        }
        return false;
      }
      return obj == null;
    }

    public bool Equals(Logic.Model obj) {
      if (this != null) {
        if (obj != null) {
          return this.cardEvent.Equals(obj.cardEvent) && string.Equals(this.cardId, obj.cardId) &&
                 this.corner == obj.corner && this.score == obj.score &&
                 Logic.equalsFloat(this.level, obj.level, true) && Logic.equalsFloat(this.zoom, obj.zoom, true) &&
                 Logic.equalsFloat(this.zoomStart, obj.zoomStart, true) && Logic.equalsFloat(this.zoomEnd, obj.zoomEnd, true) &&
                 this.answerIds.Equals(obj.answerIds);
        }
        return false;
      }
      return obj == null;
    }

    public sealed override bool Equals(object obj) {
      Logic.Model _tmp = obj as Logic.Model;
      return (_tmp != null) ? this.Equals(_tmp) : false;
    }
  }

  // Float comparison as F# compiles it: NaN, which orders against nothing, is left to comp.
  internal static int compareFloat(float x, float y, IComparer comp) {
    return (x < y) ? -1 : ((x > y) ? 1 : ((x == y) ? 0 : comp.Compare(x, y)));
  }

  internal static bool equalsFloat(float x, float y, bool nanEqualsNaN) {
    return x == y || (nanEqualsNaN && float.IsNaN(x) && float.IsNaN(y));
  }

  // One step of the structural hash: -1640531527 is the signed form of 0x9E3779B9.
  internal static int hashStep(int num, int hash) { return -1640531527 + (hash + ((num << 6) + (num >> 2))); }

  /// <summary>
  /// The round before any card is dealt. It reads neither Atlas nor CardDB, because
  /// App.ReactiveStreams' static constructor reads it.
  /// </summary>
  [CompilationMapping(SourceConstructFlags.Value)]
  public static Logic.Model defaultState { get { return App.LogicStore.DefaultState; } }

  /// <summary>
  /// One (x, y) offset per corner, for CardBeh.setZoom, which keeps that corner of the card in
  /// view while zoomed in.
  /// </summary>
  [CompilationMapping(SourceConstructFlags.Value)]
  public static FSharpList<Tuple<float, float>> corners { get { return App.LogicStore.Corners; } }

  /// <summary>
  /// The ids of the mode: cards with a sound in sound mode, card pictures otherwise.
  /// </summary>
  internal static FSharpList<string> cardPool() {
    return GameConstants.isSound ? CardDB.soundIds : Atlas.cardIds;
  }

  /// <summary>
  /// The draw sequence of the mode, made on first use: no card comes again until the pool has
  /// been used up.
  /// </summary>
  internal static Utilities.RandomHelpers.UniqSeq<string> cardSeq() {
    if (GameConstants.isSound) {
      if (App.LogicStore.SoundCards == null) {
        App.LogicStore.SoundCards = new Utilities.RandomHelpers.UniqSeq<string>(Logic.cardPool());
      }
      return App.LogicStore.SoundCards;
    }
    if (App.LogicStore.ArtCards == null) {
      App.LogicStore.ArtCards = new Utilities.RandomHelpers.UniqSeq<string>(Logic.cardPool());
    }
    return App.LogicStore.ArtCards;
  }

  /// <summary>
  /// The card and getAnswerCount() - 1 other ids of the pool, in random order.
  /// </summary>
  internal static FSharpList<string> answers(string card) {
    FSharpList<string> others = ListModule.Filter<string>(
      FSharpFunc<string, bool>.FromConverter(id => !string.Equals(id, card)),
      Utilities.RandomHelpers.shuffle(ListModule.Distinct<string>(Logic.cardPool())));
    // Truncate, not Take: a pool smaller than the answer count gives fewer answers.
    return Utilities.RandomHelpers.shuffle(
      FSharpList<string>.Cons(card, ListModule.Truncate<string>(GameConstants.getAnswerCount() - 1, others)));
  }

  /// <summary>
  /// Points of a right answer given at a zoom: 100 at zoom 1, none at maxZoom.
  /// </summary>
  internal static int points(float zoom) {
    return (int)Math.Floor(100.0 * (GameConstants.maxZoom - zoom) / (GameConstants.maxZoom - 1f));
  }

  /// <summary>
  /// A new card, not answered yet, with the points given. The card starts zoomed in (1): in
  /// speed mode it then zooms out to maxZoom; in casual mode the clock moves it a level at a
  /// time.
  /// </summary>
  internal static Logic.Model deal(int points) {
    string card = Logic.cardSeq().Next();
    int corner = Utilities.RandomHelpers.SharedRandom.Next(Logic.corners.Length);
    // level is 1 in speed mode too, so that a new game after GameComplete is not at max zoom.
    float endZoom = GameConstants.isSpeed ? GameConstants.maxZoom : 1f;
    return new Logic.Model(Logic.Event.None, card, corner, points, 1f, 1f, 1f, endZoom, Logic.answers(card));
  }

  /// <summary>
  /// The reducer of a round, applied by Game.updateLogicPart.
  /// </summary>
  public static Logic.Model update(Logic.Model s, Logic.Action action) {
    switch (action.Tag) {
      case Logic.Action.Tags.Start:
        return Logic.deal(0);

      case Logic.Action.Tags.Next:
        return Logic.deal(s.score);

      case Logic.Action.Tags.ZoomValue:
        return new Logic.Model(s.cardEvent, s.cardId, s.corner, s.score, s.level, ((Logic.Action.ZoomValue)action).item, s.zoomStart, s.zoomEnd, s.answerIds);

      case Logic.Action.Tags.StopZooming:
        // Speed mode: the player stopped the card. The zoom after the answer runs from here to
        // the whole card, and a right answer scores by where it stopped.
        if (!s.cardEvent.IsNone) {
          return s;
        }
        return new Logic.Model(s.cardEvent, s.cardId, s.corner, s.score, s.level, s.zoom, s.zoom, GameConstants.maxZoom, s.answerIds);

      case Logic.Action.Tags.Zoom: {
        // Casual mode: one level more of the card, no further than the whole card.
        float level = Math.Min(s.level + 1f, GameConstants.maxZoom);
        return new Logic.Model(s.cardEvent, s.cardId, s.corner, s.score, level, s.zoom, s.level, level, s.answerIds);
      }

      case Logic.Action.Tags.Answer: {
        // Only the first answer to a card counts.
        if (!s.cardEvent.IsNone) {
          return s;
        }
        bool right = string.Equals(((Logic.Action.Answer)action).item, s.cardId);
        int won = right ? Logic.points(GameConstants.isSpeed ? s.zoomStart : s.level) : 0;
        return new Logic.Model(right ? Logic.Event.Right : Logic.Event.Error, s.cardId, s.corner, s.score + won, s.level, s.zoom, s.zoomStart, s.zoomEnd, s.answerIds);
      }

      default:
        // GameComplete. Setting level to maxZoom makes IsMaxZoom hold, so Game.updateModel stops
        // the clock.
        return new Logic.Model(Logic.Event.Complete, s.cardId, s.corner, s.score, GameConstants.maxZoom, s.zoom, s.zoomStart, s.zoomEnd, s.answerIds);
    }
  }
}

namespace App
{
  /// <summary>
  /// Values of the Logic module, and one card sequence per mode, made on first use so that
  /// reading the default state does not load the card data.
  /// </summary>
  internal static class LogicStore
  {
    internal static readonly Logic.Model DefaultState =
      new Logic.Model(Logic.Event.None, "", 0, 0, 1f, 1f, 1f, 1f, FSharpList<string>.Empty);

    internal static readonly FSharpList<Tuple<float, float>> Corners = ListModule.OfArray(new[] {
      new Tuple<float, float>(-1f, -1f),
      new Tuple<float, float>(1f, -1f),
      new Tuple<float, float>(-1f, 1f),
      new Tuple<float, float>(1f, 1f)
    });

    internal static Utilities.RandomHelpers.UniqSeq<string> ArtCards;
    internal static Utilities.RandomHelpers.UniqSeq<string> SoundCards;
  }
}
