using System;
using System.Collections;
using Microsoft.FSharp.Core;


/// <summary>
/// The clock of a round. In speed mode it times the whole game; in casual mode it times one zoom
/// step. Game.updateModel reads isGameTimeOut after every timer action.
/// </summary>
[CompilationMapping(SourceConstructFlags.Module)]
public static class Timer {
  [Serializable]
  [CompilationMapping(SourceConstructFlags.SumType)]
  public sealed class Action : IEquatable<Timer.Action>, IStructuralEquatable, IComparable<Timer.Action>, IComparable, IStructuralComparable {
    public static class Tags {
      public const int Start = 0;
      public const int Stop = 1;
      public const int Tick = 2;
    }

    internal readonly int _tag;
    internal static readonly Timer.Action _unique_Start = new Timer.Action(Tags.Start);
    internal static readonly Timer.Action _unique_Stop = new Timer.Action(Tags.Stop);
    internal static readonly Timer.Action _unique_Tick = new Timer.Action(Tags.Tick);

    internal Action(int tag) { this._tag = tag; }

    public int Tag { get { return this._tag; } }

    [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
    public static Timer.Action Start { get { return _unique_Start; } }
    public bool IsStart { get { return this.Tag == Tags.Start; } }

    [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
    public static Timer.Action Stop { get { return _unique_Stop; } }
    public bool IsStop { get { return this.Tag == Tags.Stop; } }

    [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
    public static Timer.Action Tick { get { return _unique_Tick; } }
    public bool IsTick { get { return this.Tag == Tags.Tick; } }

    public int CompareTo(Timer.Action obj) {
      if (this != null) {
        if (obj != null) {
          return this._tag - obj._tag;
        }
        return 1;
      }
      return (obj != null) ? -1 : 0;
    }

    public int CompareTo(object obj) { return this.CompareTo((Timer.Action)obj); }
    public int CompareTo(object obj, IComparer comp) { return this.CompareTo((Timer.Action)obj); }
    public int GetHashCode(IEqualityComparer comp) { return (this != null) ? this._tag : 0; }
    public sealed override int GetHashCode() { return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer); }
    public bool Equals(object obj, IEqualityComparer comp) { return this.Equals(obj as Timer.Action); }

    public bool Equals(Timer.Action obj) {
      if (this != null) {
        return (obj != null) ? this._tag == obj._tag : false;
      }
      return obj == null;
    }

    public sealed override bool Equals(object obj) { return this.Equals(obj as Timer.Action); }
  }

  /// <summary>
  /// Whether the clock runs, and the time it has run, in ms.
  /// </summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class Model : IEquatable<Timer.Model>, IStructuralEquatable, IComparable<Timer.Model>, IComparable, IStructuralComparable {
    internal readonly bool isRunning;
    internal readonly int timeMs;

    public Model(bool running, int time) {
      this.isRunning = running;
      this.timeMs = time;
    }

    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public bool running { get { return this.isRunning; } }

    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public int time { get { return this.timeMs; } }

    /// <summary>
    /// A running clock that has reached getMaxInterval(). A stopped clock never times out.
    /// </summary>
    public bool isGameTimeOut { get { return this.isRunning && this.timeMs >= Timer.getMaxInterval(); } }

    public int CompareTo(Timer.Model obj) { return this.CompareTo(obj, LanguagePrimitives.GenericComparer); }
    public int CompareTo(object obj) { return this.CompareTo((Timer.Model)obj); }

    public int CompareTo(object obj, IComparer comp) {
      Timer.Model obj0 = (Timer.Model)obj;
      if (this != null) {
        if (obj0 != null) {
          // false sorts before true; the time decides only between equal flags.
          int num = this.isRunning.CompareTo(obj0.isRunning);
          return (num != 0) ? num : this.timeMs.CompareTo(obj0.timeMs);
        }
        return 1;
      }
      return (obj0 != null) ? -1 : 0;
    }

    public int GetHashCode(IEqualityComparer comp) {
      if (this != null) {
        int num = 0;
        num = -1640531527 + (this.timeMs + ((num << 6) + (num >> 2)));
        num = -1640531527 + ((this.isRunning ? 1 : 0) + ((num << 6) + (num >> 2)));
        return num;
      }
      return 0;
    }

    public sealed override int GetHashCode() { return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer); }

    public bool Equals(object obj, IEqualityComparer comp) {
      Timer.Model _tmp = obj as Timer.Model;
      return (_tmp != null || obj == null) ? this.Equals(_tmp) : false;
    }

    public bool Equals(Timer.Model obj) {
      if (this != null) {
        if (obj != null) {
          return this.isRunning == obj.isRunning && this.timeMs == obj.timeMs;
        }
        return false;
      }
      return obj == null;
    }

    public sealed override bool Equals(object obj) {
      Timer.Model _tmp = obj as Timer.Model;
      return (_tmp != null) ? this.Equals(_tmp) : false;
    }
  }

  /// <summary>
  /// Stopped at 0.
  /// </summary>
  [CompilationMapping(SourceConstructFlags.Value)]
  public static Timer.Model defaultModel { get { return App.TimerStore.DefaultModel; } }

  /// <summary>
  /// The time allowed, in ms: the whole game in speed mode, one zoom step in casual mode.
  /// </summary>
  public static int getMaxInterval() {
    return GameConstants.isSpeed ? GameConstants.speedGameTime : (int)(Sizes.zoomingTime * 1000 / GameConstants.maxZoom);
  }

  /// <summary>
  /// The reducer of the clock, applied by Game.updateTimerPart. Start runs it from 0, Stop keeps
  /// the time, and Tick adds Sizes.timerStep only while it runs.
  /// </summary>
  public static Timer.Model update(Timer.Model s, Timer.Action action) {
    switch (action.Tag) {
      case Timer.Action.Tags.Start:
        return new Timer.Model(true, 0);
      case Timer.Action.Tags.Stop:
        return new Timer.Model(false, s.timeMs);
      default:
        return s.isRunning ? new Timer.Model(true, s.timeMs + Sizes.timerStep) : s;
    }
  }
}

namespace App
{
  internal static class TimerStore
  {
    internal static readonly Timer.Model DefaultModel = new Timer.Model(false, 0);
  }
}
