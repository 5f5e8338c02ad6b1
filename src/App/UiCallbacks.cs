/*
 * Serializable callback objects that Unity UI events and F# function pipelines call. Some load
 * scenes by index, some read one field from Logic.Model, some feed actions into Game.updateLogic
 * or Game.updateTimer, and the rest drive the card, answer-list, score and leaderboard views. The
 * leaderboard runs as a chain: FetchTop asks Services.getTop with a FetchRank. That FetchRank asks
 * Services.getRank with a ShowLeaderboard holding the top list, and ShowLeaderboard builds the
 * rows. SoundToggle writes the global GameConstants.isSound flag, which LoadSceneBySound later
 * reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using GuessCard;
namespace App
{
    static partial class UiCallbacks
    {
        /// <summary>
        /// Loads the start scene by the index in GameConstants.Scene.start. ReturnToStart makes the
        /// same call.
        /// </summary>
        [Serializable]
        internal sealed class LoadStartScene
        {
            internal void Invoke()
            {
                Application.LoadLevel(GameConstants.Scene.start);
            }
        }
        /// <summary>
        /// Picks a scene from the global flag that SoundToggle writes: the sound scene when
        /// GameConstants.isSound is true, otherwise the art scene. The choice reflects whatever
        /// value the flag holds at click time.
        /// </summary>
        [Serializable]
        internal sealed class LoadSceneBySound
        {
            internal void Invoke()
            {
                int scene = GameConstants.isSound ? GameConstants.Scene.sound : GameConstants.Scene.art;
                Application.LoadLevel(scene);
            }
        }
        /// <summary>
        /// Puts the rank image for the player's first stored score onto the game object of the
        /// given sprite renderer.
        /// </summary>
        [Serializable]
        internal class ShowRankSprite : FSharpFunc<SpriteRenderer, Unit>
        {
            internal ShowRankSprite()
            {
            }

            public override Unit Invoke(SpriteRenderer sprite)
            {
                FSharpList<int> scores = Scores.getScores();

                // An empty score list has no first entry, so GameConstants.rankCount is passed as
                // the image id instead of a getRankImg result. Otherwise only scores[0] decides
                // the image and later scores are ignored.
                int rankId = scores.Length == 0 ? GameConstants.rankCount : Scores.getRankImg(scores[0]);

                UnityUtl.setSprite(Img.rank(rankId), sprite.gameObject);

                // Null stands for F# unit here, which is how every FSharpFunc returning Unit in
                // this class ends.
                return null;
            }
        }
        /// <summary>
        /// Holds the flag given at construction. On click it copies that flag into
        /// GameConstants.isSound and then loads the help scene, so the flag is set before any later
        /// scene reads it.
        /// </summary>
        [Serializable]
        internal sealed class SoundToggle
        {
            public bool isSound;

            public SoundToggle(bool isSound)
            {
                this.isSound = isSound;
            }

            internal void Invoke()
            {
                GameConstants.isSound = this.isSound;
                Application.LoadLevel(GameConstants.Scene.help);
            }
        }
        [Serializable]
        internal class SoundToggleBinder : FSharpFunc<Tuple<Button, bool>, Unit>
        {
            internal SoundToggleBinder()
            {
            }

            /// <summary>
            /// Binds one button to a fresh SoundToggle carrying the pair's flag. Binding (button A,
            /// true) and (button B, false) gives each button its own toggle, so the two choices
            /// never share state.
            /// </summary>
            public override Unit Invoke(Tuple<Button, bool> tupledArg)
            {
                Button btn = tupledArg.Item1;
                bool isSound = tupledArg.Item2;

                // The method group SoundToggle.Invoke is converted to the UnityAction that the
                // button's click event calls.
                btn.onClick.AddListener(new SoundToggle(isSound).Invoke);

                return null;
            }
        }
        /// <summary>
        /// Keeps the link passed at construction and hands it to Application.OpenURL on each
        /// invoke.
        /// </summary>
        [Serializable]
        internal sealed class OpenUrl
        {
            public string url;

            public OpenUrl(string url)
            {
                this.url = url;
            }

            internal void Invoke()
            {
                Application.OpenURL(url);
            }
        }
        [Serializable]
        internal sealed class ReturnToStart
        {
            internal void Invoke()
            {
                Application.LoadLevel(GameConstants.Scene.start);
            }
        }
        /// <summary>
        /// Saves the typed player name and then asks the leaderboard to post and show.
        /// </summary>
        [Serializable]
        internal sealed class SubmitName
        {
            public LeaderboardBeh Leaderboard;
            public InputField nameControl;

            public SubmitName(LeaderboardBeh leaderboard, InputField nameControl)
            {
                            this.Leaderboard = leaderboard;
            this.nameControl = nameControl;
            }

            internal void Invoke()
            {
                string name = nameControl.text;
                // Names shorter than three characters return with nothing saved or posted. For
                // example, "Al" is dropped, while "Ali" is stored and posted.
                if (name.Length < 3)
                {
                        return;
                }

                            // The name is stored under Scores.userNameKey before postAndShow runs,
                            // so it is already saved when the leaderboard work starts.
                            Scores.saveString(Scores.userNameKey, name);
            Leaderboard.postAndShow();
            }
        }
        /// <summary>
        /// Turns a server score and its zero-based list index into a display row. The place is
        /// index plus one, so index 0 shows "1" and index 9 shows "10". The user name is copied and
        /// value is cast to int.
        /// </summary>
        [Serializable]
        internal class ToUserScore : FSharpFunc<Tuple<com.shephertz.app42.paas.sdk.csharp.game.Game.Score, int>, Services.UserScore>
        {
            internal ToUserScore()
            {
            }

            public override Services.UserScore Invoke(Tuple<com.shephertz.app42.paas.sdk.csharp.game.Game.Score, int> tupledArg)
            {
                com.shephertz.app42.paas.sdk.csharp.game.Game.Score x = tupledArg.Item1;
                int i = tupledArg.Item2;

                return Services.newScore(Utilities.ToText(i + 1), x.userName, (int)x.value);
            }
        }
        /// <summary>
        /// Projects a row to its user name; ShowLeaderboard uses this to test whether the player is
        /// already among the top rows.
        /// </summary>
        [Serializable]
        internal class GetUserName : FSharpFunc<Services.UserScore, string>
        {
            internal GetUserName()
            {
            }

            public override string Invoke(Services.UserScore x)
            {
                return x.userName;
            }
        }
        [Serializable]
        internal partial class CreateScoreItem : FSharpFunc<Services.UserScore, GameObject>
        {
            /// <summary>
            /// The leaderboard behaviour whose ScoresControl object becomes the parent of every
            /// created row.
            /// </summary>
            public LeaderboardBeh @this;

            /// <summary>
            /// Each call instantiates one Score prefab under ScoresControl and passes the row to
            /// its GlobalScoreBeh, so mapping n rows creates n new objects.
            /// </summary>
            public override GameObject Invoke(Services.UserScore s)
            {
                GameObject score = UnityUtl.instantiateChild(@this.ScoresControl, Prefab.Score);
                score.GetComponent<GlobalScoreBeh>().init(s);
                return score;
                }
        }
        [Serializable]
        internal class MoveItemUp : FSharpFunc<GameObject, Unit>
        {
            internal MoveItemUp()
            {
            }

            /// <summary>
            /// Raises the object by 180 local units on Y. For example, a row at y = -50 ends at
            /// 130.
            /// </summary>
            public override Unit Invoke(GameObject x)
            {
                UnityUtl.SetLocalY(x, x.transform.localPosition.y + 180);
                return null;
            }
        }
        [Serializable]
        internal partial class ShowLeaderboard : FSharpFunc<com.shephertz.app42.paas.sdk.csharp.game.Game, Unit>
        {
            /// <summary>
            /// The leaderboard behaviour whose Loading object and ScoresControl parent are used.
            /// </summary>
            public LeaderboardBeh @this;

            /// <summary>
            /// The name looked for among the top rows.
            /// </summary>
            public string userName;

            /// <summary>
            /// The top-scores result captured by FetchRank. It arrives before the rank result that
            /// Invoke receives.
            /// </summary>
            public com.shephertz.app42.paas.sdk.csharp.game.Game scoreList;

            /// <summary>
            /// Runs as the getRank callback, so the top list and the player's rank are both
            /// available here. Rows for n top scores become n objects, plus one more for the player
            /// when absent.
            /// </summary>
            public override Unit Invoke(com.shephertz.app42.paas.sdk.csharp.game.Game rank)
            {
                // hide loading
                @this.Loading.SetActive(false);

                // get your score result
                com.shephertz.app42.paas.sdk.csharp.game.Game.Score res = rank.GetScoreList()[0];
                // The player's row takes its place text from the server's rank field, while top
                // rows get places from list order via ToUserScore.
                Services.UserScore scoreRes = Services.newScore(res.rank, res.userName, (int)res.value);

                // create result score with place number
                var scoreRank = ListModule.Map(new ToUserScore(), Utilities.List.zipWithIndex(SeqModule.ToList(scoreList.GetScoreList())));

                // check if your score is in the top list
                // The player counts as in the top list when any entry has the same user name.
                // Names are compared, not scores, so two players with one name look like a single
                // entry.
                var userInTopResults = Utilities.List.contains(userName).Invoke(ListModule.Map(new GetUserName(), scoreRank));
                // add user score if it is not in the top list
                var scoreItems = userInTopResults ? scoreRank : Operators.op_Append(scoreRank, FSharpList<Services.UserScore>.Cons(scoreRes, FSharpList<Services.UserScore>.Empty));

                // result
                FSharpList<GameObject> scoreObjs = ListModule.Map(new CreateScoreItem(@this), scoreItems);
                // The finished row objects go to stackV2 with a spacing of 50. For example, a top
                // list of 10 without the player gives 11 rows, the last showing the player's
                // server rank.
                UnityUtl.stackV2(scoreObjs, 50f, false);
                // Every row is then raised by 180 through MoveItemUp; this runs after stackV2 has
                // been given the list.
                ListModule.Iterate(new MoveItemUp(), scoreObjs);
                return null;
                }
        }
        [Serializable]
        internal partial class FetchRank : FSharpFunc<com.shephertz.app42.paas.sdk.csharp.game.Game, Unit>
        {
            /// <summary>
            /// The leaderboard behaviour handed on to ShowLeaderboard.
            /// </summary>
            public LeaderboardBeh @this;

            /// <summary>
            /// The player name handed on so the rank request and the top-list check use the same
            /// value.
            /// </summary>
            public string userName;

            /// <summary>
            /// Receives the top list from getTop and then requests the player's rank. Both the list
            /// and the name go into the ShowLeaderboard callback, so the two server answers meet
            /// there.
            /// </summary>
            public override Unit Invoke(com.shephertz.app42.paas.sdk.csharp.game.Game scoreList)
            {
                Services.getRank(userName, new ShowLeaderboard(@this, userName, scoreList));
                return null;
                }
        }
        /// <summary>
        /// Start of the leaderboard chain: getTop feeds FetchRank, which calls getRank and feeds
        /// ShowLeaderboard. The unit argument carries nothing.
        /// </summary>
        [Serializable]
        internal class FetchTop : FSharpFunc<Unit, Unit>
        {
            public LeaderboardBeh @this;

            public string userName;

            /// <summary>
            /// Stores the view and name that every later step of the chain receives.
            /// </summary>
            internal FetchTop(LeaderboardBeh @this, string userName)
            {
                this.@this = @this;
                this.userName = userName;
            }

            public override Unit Invoke(Unit unitVar)
            {
                Services.getTop(new FetchRank(@this, userName));
                return null;
                }
        }
        /// <summary>
        /// Creates one TopScore prefab child under the scores view for each int passed in and
        /// initialises it with that value.
        /// </summary>
        [Serializable]
        internal class CreateTopScoreItem : FSharpFunc<int, GameObject>
        {
            public ScoresBeh ScoresView;

            internal CreateTopScoreItem(ScoresBeh scoresView)
            {
            this.ScoresView = scoresView;
            }

            public override GameObject Invoke(int x)
            {
                GameObject topScoreRes = UnityUtl.instantiateChild(ScoresView.gameObject, Prefab.TopScore);
                topScoreRes.GetComponent<TopScoreBeh>().init(x);
                return topScoreRes;
                }
        }
        /// <summary>
        /// Loads the scene whose index was fixed at construction; each instance always opens the
        /// same scene.
        /// </summary>
        [Serializable]
        internal sealed class LoadScene
        {
            public int scene;

            public LoadScene(int scene)
            {
                this.scene = scene;
            }

            internal void Invoke()
            {
                Application.LoadLevel(this.scene);
            }
        }
        /// <summary>
        /// Sets the width-like X component of a RectTransform's sizeDelta from a float callback.
        /// </summary>
        [Serializable]
        internal sealed class SetRectWidth
        {
            public RectTransform rect;

            public SetRectWidth(RectTransform rect)
            {
                this.rect = rect;
            }

            internal void Invoke(float pNewValue)
            {
                // sizeDelta is a Vector2 struct returned by value. The value is placed into X
                // through SetVector2X, and the result is assigned back to the property.
                this.rect.sizeDelta = UnityUtl.SetVector2X(this.rect.sizeDelta, pNewValue);
            }
        }
        [Serializable]
        internal sealed class GetLevelAndCardId
        {
            internal Tuple<float, string> Invoke(Logic.Model arg)
            {
                // The pair is level with cardId, and GetZoomLevel reads the same level value.
                return new Tuple<float, string>(arg.level, arg.cardId);
                }
        }
        /// <summary>
        /// Restarts the timer and a stored tween whenever a model arrives; the model itself is not
        /// read.
        /// </summary>
        [Serializable]
        internal class RestartTween : FSharpFunc<Logic.Model, Unit>
        {
            public Tweener tween;

            internal RestartTween(Tweener tween)
            {
                this.tween = tween;
            }

            public override Unit Invoke(Logic.Model x)
            {
                // The timer Start action is sent before the tween restarts. DOTween's
                // Restart(true) replays the tween from its beginning, including its delay.
                Game.updateTimer(Timer.Action.Start);
                tween.Restart(true);
                return null;
            }
        }
        /// <summary>
        /// Forwards any timer action unchanged to Game.updateTimer. UpdateTimerAction below does
        /// the same.
        /// </summary>
        [Serializable]
        internal class UpdateTimer : FSharpFunc<Timer.Action, Unit>
        {
            internal UpdateTimer()
            {
            }

            public override Unit Invoke(Timer.Action action)
            {
                Game.updateTimer(action);
                return null;
                }
        }
        [Serializable]
        internal class UpdateTimerAction : FSharpFunc<Timer.Action, Unit>
        {
            internal UpdateTimerAction()
            {
            }

            public override Unit Invoke(Timer.Action action)
            {
                Game.updateTimer(action);
                return null;
                }
        }
        /// <summary>
        /// Selector for the model's score.
        /// </summary>
        [Serializable]
        internal sealed class GetScore
        {
            internal int Invoke(Logic.Model arg)
            {
                return arg.score;
            }
        }
        /// <summary>
        /// Writes the model's score into the score view's text.
        /// </summary>
        [Serializable]
        internal class ShowScoreText : FSharpFunc<Logic.Model, Unit>
        {
            public ScoreBeh ScoreView;

            internal ShowScoreText(ScoreBeh scoreView)
            {
                this.ScoreView = scoreView;
            }

            public override Unit Invoke(Logic.Model x)
            {
                // The int is written with ToString, so a score of 120 appears as "120".
                ScoreView.Score.text = x.score.ToString();
                return null;
            }
        }
        /// <summary>
        /// Converts a click on a small card into an answer action for that card.
        /// </summary>
        [Serializable]
        internal sealed class NewAnswerAction
        {
            public CardSmallBeh CardSmallView;

            public NewAnswerAction(CardSmallBeh cardSmallView)
            {
                this.CardSmallView = cardSmallView;
            }

            /// <summary>
            /// The UniRx.Unit input carries nothing. cardId is read at click time, not at
            /// construction, so the action names whatever id the small card holds when clicked.
            /// </summary>
            internal Logic.Action Invoke(UniRx.Unit arg)
            {
                return Logic.Action.NewAnswer(CardSmallView.cardId);
                }
        }
        /// <summary>
        /// Feeds any logic action unchanged into Game.updateLogic. UpdateLogicAction does the same.
        /// </summary>
        [Serializable]
        internal class UpdateLogic : FSharpFunc<Logic.Action, Unit>
        {
            internal UpdateLogic()
            {
            }

            public override Unit Invoke(Logic.Action action)
            {
                Game.updateLogic(action);
                return null;
                }
        }
        /// <summary>
        /// Selector for the model's cardId. GetCardNameForSprite returns the same field.
        /// </summary>
        [Serializable]
        internal sealed class GetCardName
        {
            internal string Invoke(Logic.Model arg)
            {
                return arg.cardId;
            }
        }
        /// <summary>
        /// Plays the sound keyed by the model's cardId through SoundManager.
        /// </summary>
        [Serializable]
        internal class PlayCardSound : FSharpFunc<Logic.Model, Unit>
        {
            internal PlayCardSound()
            {
            }

            public override Unit Invoke(Logic.Model x)
            {
                SoundManager.playCard(x.cardId);
                return null;
                }
        }
        /// <summary>
        /// Filter for StopZooming actions.
        /// </summary>
        [Serializable]
        internal sealed class IsStopZooming
        {
            internal bool Invoke(Logic.Action arg)
            {
                // StopZooming has no data, so F# generic equality with it is true only for that
                // case and false for every other action.
                return Logic.Action.StopZooming.Equals(arg, LanguagePrimitives.GenericEqualityComparer);
            }
        }
        /// <summary>
        /// Stops the card sound on any action it receives; the action is not inspected.
        /// </summary>
        [Serializable]
        internal class StopCardSound : FSharpFunc<Logic.Action, Unit>
        {
            internal StopCardSound()
            {
            }

            public override Unit Invoke(Logic.Action action)
            {
                SoundManager.stopCard();
                return null;
                }
        }
        /// <summary>
        /// Slider callback that turns the new value into a logic action.
        /// </summary>
        [Serializable]
        internal sealed class SetZoomValue
        {
            internal void Invoke(float pNewValue)
            {
                // The value is wrapped in NewZoomValue and sent to game logic instead of being set
                // on the card here. ApplyZoom sets the card from a model's zoom field.
                Game.updateLogic(Logic.Action.NewZoomValue(pNewValue));
            }
        }
        [Serializable]
        internal sealed class GetCardNameForSprite
        {
            internal string Invoke(Logic.Model arg)
            {
                return arg.cardId;
                }
        }
        /// <summary>
        /// Shows the card and applies the model's sprite, corner and remaining state to it.
        /// </summary>
        [Serializable]
        internal class ApplyCardModel : FSharpFunc<Logic.Model, Unit>
        {
            public CardBeh CardView;

            internal ApplyCardModel(CardBeh cardView)
            {
                this.CardView = cardView;
            }

            public override Unit Invoke(Logic.Model x)
            {
                // The card is activated before its image is changed.
                CardView.setActive(true);
                Image image = CardView.gameObject.GetComponent<Image>();
                // The model's cardId is the key for the card sprite.
                image.sprite = Atlas.getCardSprite(x.cardId);
                // updateImgScale receives the Image after its sprite has been swapped, so it sees
                // the new sprite.
                CardView.updateImgScale(image);
                // corner is copied onto the view before cardUpdate receives the whole model.
                CardView.corner = x.corner;
                CardView.cardUpdate(x);
                return null;
            }
        }
        /// <summary>
        /// Selector for the model's zoom value.
        /// </summary>
        [Serializable]
        internal sealed class GetZoomValue
        {
            internal float Invoke(Logic.Model arg)
            {
                return arg.zoom;
            }
        }
        /// <summary>
        /// Applies the model's zoom value to the card view.
        /// </summary>
        [Serializable]
        internal class ApplyZoom : FSharpFunc<Logic.Model, Unit>
        {
            public CardBeh CardView;

            internal ApplyZoom(CardBeh cardView)
            {
                this.CardView = cardView;
            }

            public override Unit Invoke(Logic.Model x)
            {
                CardView.setZoom(x.zoom);
                return null;
            }
        }
        [Serializable]
        internal sealed class GetZoomLevel
        {
            internal float Invoke(Logic.Model arg)
            {
                return arg.level;
            }
        }
        /// <summary>
        /// Starts the card's casual zooming from the model without changing whether the card is
        /// active.
        /// </summary>
        [Serializable]
        internal class StartCasualZoomingHandler : FSharpFunc<Logic.Model, Unit>
        {
            public CardBeh CardView;

            internal StartCasualZoomingHandler(CardBeh cardView)
            {
                            this.CardView = cardView;
                }

            public override Unit Invoke(Logic.Model x)
            {
                CardView.startCasualZooming(x);
                return null;
                }
        }
        /// <summary>
        /// Like StartCasualZoomingHandler, but activates the card first so zooming starts on a
        /// visible card.
        /// </summary>
        [Serializable]
        internal class ActivateAndZoom : FSharpFunc<Logic.Model, Unit>
        {
            public CardBeh CardView;

            internal ActivateAndZoom(CardBeh cardView)
            {
                            this.CardView = cardView;
                }

            public override Unit Invoke(Logic.Model x)
            {
                CardView.setActive(true);
                CardView.startCasualZooming(x);
                return null;
                }
        }
        /// <summary>
        /// Same StopZooming test as IsStopZooming.
        /// </summary>
        [Serializable]
        internal sealed class IsStopZoomingEvent
        {
            internal bool Invoke(Logic.Action arg)
            {
                return Logic.Action.StopZooming.Equals(arg, LanguagePrimitives.GenericEqualityComparer);
            }
        }
        /// <summary>
        /// Hides the card and ends its current tween.
        /// </summary>
        [Serializable]
        internal class DeactivateAndKill : FSharpFunc<Logic.Action, Unit>
        {
            public CardBeh CardView;

            internal DeactivateAndKill(CardBeh cardView)
            {
                            this.CardView = cardView;
                }

            public override Unit Invoke(Logic.Action action)
            {
                CardView.setActive(false);
                // Kill runs after deactivation. By DOTween's default it stops the tween without
                // jumping to its end.
                CardView.tweener.Kill();
                return null;
                }
        }
        [Serializable]
        internal class UpdateLogicAction : FSharpFunc<Logic.Action, Unit>
        {
            internal UpdateLogicAction()
            {
            }

            /// <summary>
            /// Sends the incoming action to Game.updateLogic.
            /// </summary>
            public override Unit Invoke(Logic.Action action)
            {
                Game.updateLogic(action);
                return null;
                }
        }
        /// <summary>
        /// Resets a clicked image object: sorting order 2 and renderer off.
        /// </summary>
        [Serializable]
        internal class ResetClickedObject : OptimizedClosures.FSharpFunc<Logic.Event, GameObject, Unit>
        {
            internal ResetClickedObject()
            {
            }

            public override Unit Invoke(Logic.Event cardEvent, GameObject x)
            {
                UnityUtl.getSpriteRenderer(x);
                // The sorting order is set before the renderer is disabled; the event argument is
                // not read.
                UnityUtl.getSpriteRenderer(x).sortingOrder = 2;
                UnityUtl.getSpriteRenderer(x).enabled = false;
                return null;
            }
        }
        /// <summary>
        /// Shows the image and plays the sound for the model's cardEvent, keeping clicks off
        /// meanwhile.
        /// </summary>
        [Serializable]
        internal sealed class ShowClickedImage
        {
            public MainClickBeh MainClickView;

            public FSharpMap<Logic.Event, AudioClip> sounds;

            public Collider2D collider;

            public ShowClickedImage(MainClickBeh mainClickView, FSharpMap<Logic.Event, AudioClip> sounds, Collider2D collider)
            {
                this.MainClickView = mainClickView;
                this.sounds = sounds;
                this.collider = collider;
            }

            internal GameObject Invoke(Logic.Model arg)
            {
                // The collider stays disabled until HideAndNext enables it again, so no second
                // click lands while the image shows.
                this.collider.enabled = false;
                // The image and the sound are both looked up by the model's cardEvent. An event
                // missing from the sounds map throws KeyNotFoundException.
                GameObject result = MainClickView.imgs[arg.cardEvent];
                // The looked-up image's renderer is turned on, and the same object is returned for
                // later steps.
                UnityUtl.getSpriteRenderer(result).enabled = true;
                SoundManager.play(sounds[arg.cardEvent]);
                return result;
            }
        }
        /// <summary>
        /// Undoes ShowClickedImage and advances the game.
        /// </summary>
        [Serializable]
        internal class HideAndNext : FSharpFunc<GameObject, Unit>
        {
            public Collider2D collider;

            internal HideAndNext(Collider2D collider)
            {
                this.collider = collider;
            }

            public override Unit Invoke(GameObject x)
            {
                UnityUtl.getSpriteRenderer(x).enabled = false;
                // The collider is re-enabled before Next is sent, so clicks are accepted again by
                // the time the logic moves on.
                collider.enabled = true;
                Game.updateLogic(Logic.Action.Next);
                return null;
                }
        }
        /// <summary>
        /// Adds one CardSmall prefab child under the answer list per call and returns its
        /// CardSmallBeh.
        /// </summary>
        [Serializable]
        internal class CreateCardSmall : FSharpFunc<int, CardSmallBeh>
        {
            public AnswerListBeh AnswerListView;

            internal CreateCardSmall(AnswerListBeh answerListView)
            {
                this.AnswerListView = answerListView;
            }

            public override CardSmallBeh Invoke(int index)
            {
                // The index argument is not used; three calls create three separate cards.
                return UnityUtl.instantiateChild(AnswerListView.gameObject, Prefab.CardSmall).GetComponent<CardSmallBeh>();
            }
        }
        [Serializable]
        internal class GetCardGameObject : FSharpFunc<CardSmallBeh, GameObject>
        {
            internal GetCardGameObject()
            {
            }

            /// <summary>
            /// Returns the game object of a small card view.
            /// </summary>
            public override GameObject Invoke(CardSmallBeh x)
            {
                return x.gameObject;
                }
        }
        [Serializable]
        internal sealed class GetCardNames
        {
            /// <summary>
            /// Selector for the model's answerIds list.
            /// </summary>
            internal FSharpList<string> Invoke(Logic.Model arg)
            {
                return arg.answerIds;
            }
        }
        /// <summary>
        /// Initialises the small card at the given index with the given name.
        /// </summary>
        [Serializable]
        internal class InitSmallCard : FSharpFunc<Tuple<string, int>, Unit>
        {
            public AnswerListBeh AnswerListView;

            internal InitSmallCard(AnswerListBeh answerListView)
            {
                this.AnswerListView = answerListView;
            }

            public override Unit Invoke(Tuple<string, int> tupledArg)
            {
                string card = tupledArg.Item1;
                int i = tupledArg.Item2;
                // i comes from zipWithIndex, so smallCards must have at least as many entries as
                // answerIds has names. Any extra small cards keep their earlier contents.
                AnswerListView.smallCards[i].Init(card);
                return null;
            }
        }
        /// <summary>
        /// Fills the answer list's small cards from the model's answer names.
        /// </summary>
        [Serializable]
        internal class InitAllCards : FSharpFunc<Logic.Model, Unit>
        {
            public AnswerListBeh AnswerListView;

            internal InitAllCards(AnswerListBeh answerListView)
            {
                this.AnswerListView = answerListView;
            }

            public override Unit Invoke(Logic.Model x)
            {
                // zipWithIndex pairs each name with its position. For example, ["a","b","c"]
                // yields (a,0),(b,1),(c,2), which initialise smallCards[0] through smallCards[2].
                ListModule.Iterate(new InitSmallCard(AnswerListView), Utilities.List.zipWithIndex(x.answerIds));

                return null;
            }
        }
        [Serializable]
        internal class HandleAnswerAction : FSharpFunc<Logic.Action, Unit>
        {
            public AnswerListBeh AnswerListView;

            internal HandleAnswerAction(AnswerListBeh answerListView)
            {
                this.AnswerListView = answerListView;
            }

            public override Unit Invoke(Logic.Action x)
            {
                // ZoomValue switches to the zoom view only in speed mode. Outside speed mode a
                // ZoomValue action leaves both views as they are.
                if (x.Tag == Logic.Action.Tags.ZoomValue && GameConstants.isSpeed)
                {
                    AnswerListView.gameObject.SetActive(false);
                    AnswerListView.Zoom.SetActive(true);
                    return null;
                }

                else if  (x.Tag == Logic.Action.Tags.Start || x.Tag == Logic.Action.Tags.Next || x.Tag == Logic.Action.Tags.StopZooming || x.Tag == Logic.Action.Tags.Zoom || x.Tag == Logic.Action.Tags.Answer || x.Tag == Logic.Action.Tags.GameComplete)
                {
                    AnswerListView.gameObject.SetActive(true);
                    AnswerListView.Zoom.SetActive(false);
                    return null;
                }

                else
                {
                    // Actions with any other tag leave both views unchanged.
                    return null; 
                }

                
            }
        }
        [Serializable]
        internal sealed class GetEvent
        {
            /// <summary>
            /// Selector for the model's cardEvent.
            /// </summary>
            internal Logic.Event Invoke(Logic.Model arg)
            {
                return arg.cardEvent;
            }
        }
        [Serializable]
        internal sealed class IsCompleteEvent
        {
            /// <summary>
            /// True only when the model's cardEvent equals Event.Complete under F# generic
            /// equality.
            /// </summary>
            internal bool Invoke(Logic.Model arg)
            {
                return Logic.Event.Complete.Equals(arg.cardEvent, LanguagePrimitives.GenericEqualityComparer);
            }
        }
        [Serializable]
        internal class AddScoreAndLoadScore : FSharpFunc<Logic.Model, Unit>
        {
            internal AddScoreAndLoadScore()
            {
            }

            /// <summary>
            /// Stores the final score and opens the score scene.
            /// </summary>
            public override Unit Invoke(Logic.Model x)
            {
                // addScore is called before the scene load, so the new score is already recorded
                // when the load is requested.
                Scores.addScore(x.score);
                Application.LoadLevel(GameConstants.Scene.score);
                return null;
                }
        }
        /// <summary>
        /// Reads the "_CutoffX" float from the material; SetCutoff writes the same property.
        /// </summary>
        [Serializable]
        internal sealed class GetCutoff
        {
            public Material material;

            public GetCutoff(Material material)
            {
                this.material = material;
            }

            internal float Invoke()
            {
                return this.material.GetFloat("_CutoffX");
            }
        }
        /// <summary>
        /// Writes a new "_CutoffX" value and resizes the test view to match.
        /// </summary>
        [Serializable]
        internal sealed class SetCutoff
        {
            public TestController TestView;

            public Material material;

            public SetCutoff(TestController testView, Material material)
            {
                this.TestView = testView;
                this.material = material;
            }

            internal void Invoke(float pNewValue)
            {
                // The scale is 0.5 divided by the new value. For example, 0.5 gives scale 1 and
                // 0.25 gives scale 2, so a smaller cutoff gives a larger object.
                UnityUtl.setScale(this.TestView.gameObject, 0.5f / pNewValue);
                this.material.SetFloat("_CutoffX", pNewValue);
            }
        }
    }
}
