/*
 * Runs the game's top-level state machine: a Game.Model pairs a logic model with a timer model,
 * and a Game.Action is either a Logic or a Timer action sent to the matching part's update.
 * updateLogic and updateTimer wrap an action and pass it to apply, which runs updateModel on the
 * shared state, stores the result, then publishes the action and the new model on subjects held in
 * App.ReactiveStreams. updateModel also chains follow-up steps: a timer timeout triggers a logic
 * action, and in speed mode a logic model at maximum zoom stops the timer. The remaining members
 * expose those streams and give the two types equality, ordering, hashing and debugger display,
 * plus small selector and filter objects over models and actions.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using UniRx;

using Microsoft.FSharp.Core;


[CompilationMapping(SourceConstructFlags.Module)]
public static partial class Game{
  /// <summary>
  /// A Logic action goes straight to the logic part, and every other action is taken as a Timer
  /// case. A timer update that leaves timer.isGameTimeOut true is followed in the same call by one
  /// logic action: GameComplete when GameConstants.isSpeed is set, Zoom otherwise.
  /// </summary>
  public static Game.Model updateModel(Game.Model s, Game.Action action) {
    Game.Model model;
    Action.Logic _logic = action as Action.Logic;
    if (_logic == null) {
      // A null action fails the `as` test, passes this cast as null and throws
      // NullReferenceException at _timer.Item.
      Action.Timer _timer = (Action.Timer)action;
      model = updateTimerPart(s, _timer.Item);
      // The check runs on the model after this timer action, so the tick that times out the game
      // also sends the follow-up logic action.
      if (model.timer.isGameTimeOut) {
        model = updateLogicPart(model, GameConstants.isSpeed ? Logic.Action.GameComplete : Logic.Action.Zoom);
      }
    }
    else {
      model = updateLogicPart(s, _logic.Item);
    }
    // Checked after every action, Logic or Timer: in speed mode, once logic.IsMaxZoom holds, Stop
    // is sent to the timer part on each call, even if it was stopped before. For example, with
    // isSpeed true, a logic action that reaches max zoom returns with the timer already stopped.
    return ((GameConstants.isSpeed && model.logic.IsMaxZoom) ?  updateTimerPart(model, Timer.Action.Stop) :  model);
  }

  /// <summary>
  /// The model with the logic part updated by one action and the timer part kept.
  /// </summary>
  public static Game.Model updateLogicPart(Game.Model model, Logic.Action action) {
    return new Game.Model(Logic.update(model.logicPart, action), model.timerPart);
  }

  /// <summary>
  /// The model with the timer part updated by one action and the logic part kept.
  /// </summary>
  public static Game.Model updateTimerPart(Game.Model model, Timer.Action action) {
    return new Game.Model(model.logicPart, Timer.update(model.timerPart, action));
  }

  /// <summary>
  /// Goes through apply, so subscribers to actions and changes see the action; updateTimer below
  /// does the same for timer actions.
  /// </summary>
  public static void updateLogic(Logic.Action action) {
    Game.apply(Game.Action.NewLogic(action));
  }

  public static void updateTimer(Timer.Action action) {
    Game.apply(Game.Action.NewTimer(action));
  }

  /// <summary>
  /// Applies an action to Game.state, then pushes the action to actions and the new state to
  /// changes. The state is written before anything is pushed, so a subscriber that sends an action
  /// of its own starts from the new state.
  /// </summary>
  internal static void apply(Game.Action action) {
    Game.Model next = Game.updateModel(Game.state, action);
    Game.state = next;
    // If a subscriber to actions calls apply again, that nested call's model reaches changes
    // before this call's next does.
    Game.actions.OnNext(action);
    Game.changes.OnNext(next);
  }

  /// <summary>
  /// Passes only the score field of the given logic model to Scores; Game.state is not changed.
  /// </summary>
  public static void addScore(Logic.Model model) {
    Scores.addScore(model.score);
  }

  public static void loadScore() {
    // Switches to the scene named by GameConstants.Scene.score through Unity's level loading.
    UnityEngine.Application.LoadLevel(GameConstants.Scene.score);
  }

  /// <summary>
  /// The starting model comes from App.ReactiveStreams; this class keeps no copy.
  /// </summary>
  public static Game.Model defaultModel {
    get {
      return App.ReactiveStreams.InitialGameModel;
    }
  }

  /// <summary>
  /// Subject that apply pushes each new model to, after state has been written.
  /// </summary>
  public static Subject<Game.Model> changes {
    get {
      return App.ReactiveStreams.GameChangesSubject;
    }
  }

  /// <summary>
  /// Game only forwards this stream and timerChanges below from App.ReactiveStreams.
  /// </summary>
  public static UniRx.IObservable<Logic.Model> logicChanges {
    get {
      return App.ReactiveStreams.LogicModels;
    }
  }

  public static UniRx.IObservable<Timer.Model> timerChanges {
    get {
      return App.ReactiveStreams.TimerModels;
    }
  }

  /// <summary>
  /// Despite the name, this exposes DistinctLogicModels. RightOrErrorPredicate below selects models
  /// whose cardEvent is Right or Error.
  /// </summary>
  public static UniRx.IObservable<Logic.Model> rightError {
    get {
      return App.ReactiveStreams.DistinctLogicModels;
    }
  }

  /// <summary>
  /// Subject that apply pushes each applied action to, before the matching model goes to changes.
  /// </summary>
  public static Subject<Game.Action> actions {
    get {
      return App.ReactiveStreams.GameActionsSubject;
    }
  }

  public static UniRx.IObservable<Logic.Action> logicActions {
    get {
      return App.ReactiveStreams.LogicActions;
    }
  }

  /// <summary>
  /// Holds the current model that apply reads and replaces; setting it directly publishes nothing
  /// on actions or changes.
  /// </summary>
  public static Game.Model state {
    get {
      return App.ReactiveStreams.CurrentGameModel;
    }
    set {
      App.ReactiveStreams.CurrentGameModel = value;
    }
  }

  [Serializable]
  [DebuggerDisplay("{__DebugDisplay(),nq}")]
  [CompilationMapping(SourceConstructFlags.SumType)]
  public abstract class Action : IEquatable<Action>, IStructuralEquatable, IComparable<Action>, IComparable, IStructuralComparable {
    [DebuggerNonUserCode]
    internal Action() {
    }

    [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
    public static Game.Action NewLogic(global::Logic.Action item) {
      return new Game.Action.Logic(item);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [DebuggerNonUserCode]
    public bool IsLogic {
      [DebuggerNonUserCode]
      get {
        return this is Action.Logic;
      }
    }

    [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
    public static Game.Action NewTimer(global::Timer.Action item) {
      return new Game.Action.Timer(item);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [DebuggerNonUserCode]
    public bool IsTimer {
      [DebuggerNonUserCode]
      get {
        return this is Action.Timer;
      }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [DebuggerNonUserCode]
    public int Tag {
      [DebuggerNonUserCode]
      get {
        // Any action that is not a Timer reports 0, the Logic tag.
        return (this is Action.Timer ? 1 :  0);
      }
    }

    [DebuggerNonUserCode]
    [SpecialName]
    internal object __DebugDisplay() {
      // Formats the action with the F# %A structured printer for the debugger's display.
      return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Action, string>>((Microsoft.FSharp.Core.PrintfFormat<FSharpFunc<Action, string>, Microsoft.FSharp.Core.Unit, string, string>)new Microsoft.FSharp.Core.PrintfFormat<FSharpFunc<Game.Action, string>, Microsoft.FSharp.Core.Unit, string, string, string>("%+0.8A")).Invoke(this);
    }

    /// <summary>
    /// Orders by tag first, so every Logic action sorts before every Timer action (0 - 1 = -1),
    /// then by the wrapped items under the generic comparer. A null argument gives 1.
    /// </summary>
    public int CompareTo(Game.Action obj) {
      if (this != null) {
        if (obj != null) {
          int _tag = (this is Action.Timer ? 1 :  0);
          int _tag0 = (obj is Action.Timer ? 1 :  0);
          return (_tag == _tag0) ?
          (this is Action.Logic ?
           ((Action.Logic)this).item.CompareTo(((Action.Logic)obj).item, LanguagePrimitives.GenericComparer) :
           ((Action.Timer)this).item.CompareTo(((Action.Timer)obj).item, LanguagePrimitives.GenericComparer)) :  (_tag - _tag0);
        }
        
        return 1;
      }
      
      return (obj != null) ? -1 :  0;
    }

    public int CompareTo(object obj) {
      // A non-Action argument throws InvalidCastException; null passes the cast and gives 1.
      return this.CompareTo((Game.Action)obj);
    }

    [DebuggerNonUserCode]
    public int CompareTo(object obj, IComparer comp) {
      // The cast comes before the null check: null casts to null and the method returns 1, a
      // non-Action throws.
      Action obj0 = (Action)obj;
      if (this != null) {
        if (obj != null) {
          int _tag = (this is Action.Timer ? 1 :  0);
          int _tag0 = (obj0 is Action.Timer ? 1 :  0);
          return (_tag == _tag0) ?
          (this is Action.Logic ?
           ((Action.Logic)this).item.CompareTo(((Action.Logic)obj0).item, comp) :
           ((Action.Timer)this).item.CompareTo(((Action.Timer)obj0).item, comp)) :  (_tag - _tag0);
        }
        
        return 1;
      }
      
      return (obj != null) ? -1 :  0;
    }

    /// <summary>
    /// The hash is the constant -1640531527 plus the item's hash plus a tag term (tag &lt;&lt; 6) +
    /// (tag &gt;&gt; 2). For Logic the term is 0; for Timer it is 64 + 0 = 64, so a Logic and a
    /// Timer whose items hash alike still differ. Sums wrap on overflow in the default unchecked
    /// context.
    /// </summary>
    public int GetHashCode (IEqualityComparer comp) {
      if (this != null) {
        int _tag = 0;
        if (this is Action.Logic) {
          Action.Logic _Logic = (Action.Logic)this;
          _tag = 0;
          return -1640531527 + (_Logic.item.GetHashCode(comp) + (((_tag << 6) + (_tag >> 2))));
        }
        
        Action.Timer _Timer = (Action.Timer)this;
        _tag = 1;
        return -1640531527 + (_Timer.item.GetHashCode(comp) + (((_tag << 6) + (_tag >> 2))));
      }
      
      return 0;
    }

    public sealed override int GetHashCode() {
      // Uses the F# generic equality comparer for the item hash.
      return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }

    /// <summary>
    /// True only for the same tag and items equal under comp; any object that is not a Game.Action,
    /// null included, gives false.
    /// </summary>
    public bool Equals (object obj, IEqualityComparer comp) {
      if (this != null) {
        Game.Action obj0 = obj as Action;
        if (obj0 != null) {
          int _tag = (this is Action.Timer ? 1 :  0);
          int _tag0 = (obj0 is Action.Timer ? 1 :  0);
          return (_tag == _tag0) ?
          (this is Action.Logic ?
           ((Action.Logic)this).item.Equals(((Action.Logic)obj0).item, comp) :
           ((Action.Timer)this).item.Equals(((Action.Timer)obj0).item, comp)) :  false;
        }
        
        return false;
      }
      
      return obj == null;
    }

    [DebuggerNonUserCode]
    public bool Equals(Game.Action obj) {
      if (this != null) {
        if (obj != null) {
          int _tag = (this is Action.Timer ? 1 :  0);
          int _tag0 = (obj is Action.Timer ? 1 :  0);
          return (_tag == _tag0) ?
          (this is Action.Logic ?
           ((Action.Logic)this).item.Equals(((Action.Logic)obj).item) :
           ((Action.Timer)this).item.Equals(((Action.Timer)obj).item)) :  false;
        }
        
        return false;
      }
      
      return obj == null;
    }

    [DebuggerNonUserCode]
    public sealed override bool Equals(object obj) {
      Action _tmp = obj as Action;
      if (_tmp != null) {
        return this.Equals(_tmp);
      }
      
      return false;
    }

    [SpecialName]
    [Serializable]
    [DebuggerTypeProxy(typeof(Game.Action.LogicDebugView))]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    public class Logic : Action {
      [DebuggerNonUserCode]
      internal Logic(global::Logic.Action item) {
        this.item = item;
      }

      [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
      [DebuggerNonUserCode]
      public global::Logic.Action Item {
        [DebuggerNonUserCode]
        get {
          return this.item;
        }
      }

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly global::Logic.Action item;
    }

    [SpecialName]
    [Serializable]
    [DebuggerTypeProxy(typeof(Game.Action.TimerDebugView))]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    public class Timer : Action {
      [DebuggerNonUserCode]
      internal Timer(global::Timer.Action item) {
        this.item = item;
      }

      [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
      [DebuggerNonUserCode]
      public global::Timer.Action Item {
        [DebuggerNonUserCode]
        get {
          return this.item;
        }
      }

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly global::Timer.Action item;
    }

    [SpecialName]
    internal class LogicDebugView {
      [DebuggerNonUserCode]
      public LogicDebugView(Action.Logic obj) {
        this._obj = obj;
      }

      [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
      [DebuggerNonUserCode]
      public global::Logic.Action Item {
        [DebuggerNonUserCode]
        get {
          return this._obj.item;
        }
      }

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal Action.Logic _obj;
    }

    [SpecialName]
    internal class TimerDebugView {
      [DebuggerNonUserCode]
      public TimerDebugView(Action.Timer obj) {
        this._obj = obj;
      }

      [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
      [DebuggerNonUserCode]
      public global::Timer.Action Item {
        [DebuggerNonUserCode]
        get {
          return this._obj.item;
        }
      }

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal Action.Timer _obj;
    }
  }

  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class Model : IEquatable<Game.Model>, IStructuralEquatable, IComparable<Game.Model>, IComparable, IStructuralComparable {
    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public Logic.Model logic {
      get {
        return this.logicPart;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public Timer.Model timer {
      get {
        return this.timerPart;
      }
    }

    /// <summary>
    /// Neither part is checked for null; a null part makes CompareTo(Game.Model),
    /// Equals(Game.Model) and GetHashCode throw NullReferenceException.
    /// </summary>
    public Model(Logic.Model logic, Timer.Model timer) {
      this.logicPart = logic;
      this.timerPart = timer;
    }

    [DebuggerNonUserCode]
    public int CompareTo(Game.Model obj) {
      if (this != null) {
        if (obj != null) {
          int num = this.logicPart.CompareTo(obj.logicPart, LanguagePrimitives.GenericComparer);
          if (0 > num) {
            return num;
          }
          
          if (0 < num) {
            return num;
          }
          
          return this.timerPart.CompareTo(obj.timerPart, LanguagePrimitives.GenericComparer);
        }
        
        return 1;
      }
      
      return (obj != null) ? -1 :  0;
    }

    public int CompareTo(object obj) {
      return this.CompareTo((Game.Model)obj);
    }

    [DebuggerNonUserCode]
    public int CompareTo(object obj, IComparer comp) {
      // The cast comes before the null check: null obj returns 1, a non-Model throws
      // InvalidCastException.
      Model obj0 = ((Model)obj);
      if (this != null) {
        if (obj != null) {
          int num = comp.Compare(this.logicPart, obj0.logicPart);
          if (0 > num) {
            return num;
          }
          
          if (0 < num) {
            return num;
          }
          
          return comp.Compare(this.timerPart, obj0.timerPart);
        }
        
        return 1;
      }
      
      return (obj != null) ? -1 :  0;
    }

    [DebuggerNonUserCode]
    public int GetHashCode(IEqualityComparer comp) {
      if (this != null) {
        int num = 0;
        num = -1640531527 + (this.timerPart.GetHashCode(comp) + (((num << 6) + (num >> 2))));
        num = -1640531527 + (this.logicPart.GetHashCode(comp) + (((num << 6) + (num >> 2))));
        return num;
      }
      
      return 0;
    }

    [DebuggerNonUserCode]
    public sealed override int GetHashCode() {
      return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }

    public bool Equals (object obj, IEqualityComparer comp) {
      if (this != null) {
        Model obj0 = obj as Model;
        if (obj0 != null) {
          // The timer parts are compared only when the logic parts are equal under comp.
          return comp.Equals(this.logicPart, obj0.logicPart) ? comp.Equals(this.timerPart, obj0.timerPart) :  false;
        }
        
        return false;
      }
      
      return obj == null;
    }

    [DebuggerNonUserCode]
    public bool Equals(Game.Model obj) {
      if (this != null) {
        if (obj != null) {
          return this.logicPart.Equals(obj.logicPart) ? this.timerPart.Equals(obj.timerPart) :  false;
        }
        
        return false;
      }
      
      return obj == null;
    }

    [DebuggerNonUserCode]
    public sealed override bool Equals(object obj) {
      Game.Model _tmp = obj as Model;
      if (_tmp != null) {
        return this.Equals(_tmp);
      }
      
      return false;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Logic.Model logicPart;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Timer.Model timerPart;
  }

  [Serializable]
  [CompilationMapping(SourceConstructFlags.Closure)]
  internal sealed class LogicModelSelector {
    public LogicModelSelector() {
    }

    internal Logic.Model Invoke(Game.Model arg) {
      return arg.logicPart;
    }
  }

  [Serializable]
  [CompilationMapping(SourceConstructFlags.Closure)]
  internal sealed class TimerModelSelector {
    public TimerModelSelector() {
    }

    internal Timer.Model Invoke(Game.Model arg) {
      return arg.timerPart;
    }
  }

  [Serializable]
  [CompilationMapping(SourceConstructFlags.Closure)]
  internal sealed class LogicEventSelector {
    public LogicEventSelector() {
    }

    internal Logic.Event Invoke(Logic.Model arg) {
      return arg.cardEvent;
    }
  }

  [Serializable]
  [CompilationMapping(SourceConstructFlags.Closure)]
  internal sealed class RightOrErrorPredicate {
    public RightOrErrorPredicate() {
    }

    /// <summary>
    /// Passes only models whose cardEvent is Right or Error. Any other event is filtered out.
    /// </summary>
    internal bool Invoke(Logic.Model arg) {
      return ((arg.cardEvent.Equals(Logic.Event.Right, LanguagePrimitives.GenericEqualityComparer)) ?  true :  (arg.cardEvent.Equals(Logic.Event.Error, LanguagePrimitives.GenericEqualityComparer)));
    }
  }

  [Serializable]
  [CompilationMapping(SourceConstructFlags.Closure)]
  internal sealed class LogicActionExtractor {
    public LogicActionExtractor() {
    }

    internal FSharpOption<Logic.Action> Invoke(Game.Action arg) {
      Action.Logic _logic = arg as Action.Logic;
      if (_logic != null) {
        return FSharpOption<Logic.Action>.Some(_logic.item);
      }
      
      return null;
    }
  }

  [Serializable]
  [CompilationMapping(SourceConstructFlags.Closure)]
  internal sealed class HasValuePredicate {
    public HasValuePredicate() {
    }

    internal bool Invoke(FSharpOption<Logic.Action> arg) {
      // The static get_IsSome accepts the null used for None and returns false for it.
      return FSharpOption<Logic.Action>.get_IsSome(arg);
    }
  }

  [Serializable]
  [CompilationMapping(SourceConstructFlags.Closure)]
  internal sealed class OptionValueGetter {
    public OptionValueGetter() {
    }

    internal Logic.Action Invoke(FSharpOption<Logic.Action> arg) {
      // Value on None is a call on null and throws NullReferenceException, so only options that
      // passed HasValuePredicate may reach here.
      return arg.Value;
    }
  }
}
