/*
 * Loads the shipped card JSON once into static caches and exposes it as card records.
 * CardDataCache initializes its fields in textual order: first the raw text, then the list that
 * CardDB.parse builds by reading that text back through CardDB.data, then a map keyed by id built
 * with CardToIdPair. JObjectToCard turns each child of the JSON root into a Card. A Card's
 * equality, ordering and hashing all use its id, name and cost.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using SimpleJSON;
using App;

[CompilationMapping(SourceConstructFlags.Module)]
public static partial class CardDB {
  [CompilationMapping(SourceConstructFlags.Value)]
  public static string data {
    get {
      // Returns the text cached at initialization, so reading this property does not load the
      // resource again.
      return CardDataCache.JsonText;
    }
  }
  /// <summary>
  /// Parses the whole text on every call and builds a new list, with one card per child of the JSON
  /// root, in that order. The all property returns the list built once during cache initialization
  /// instead.
  /// </summary>
  public static FSharpList<CardDB.Card> parse() {
    return SeqModule.ToList<CardDB.Card>(SeqModule.Map<JObject, CardDB.Card>(new CardDB.JObjectToCard(), JObject.Parse(CardDB.data).Childs));
  }
  [CompilationMapping(SourceConstructFlags.Value)]
  public static FSharpList<CardDB.Card> all {
    get {
      return CardDataCache.Cards;
    }
  }
  [CompilationMapping(SourceConstructFlags.Value)]
  public static FSharpMap<string, CardDB.Card> byId {
    get {
      // Keyed by card id. If two cards share an id, the map keeps the one that comes later in the
      // list.
      return CardDataCache.CardsById;
    }
  }
  [CompilationMapping(SourceConstructFlags.Value)]
  public static FSharpList<string> soundIds {
    get {
      return CardDataCache.SoundCardIds;
    }
  }
  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class Card : IEquatable<CardDB.Card>, IStructuralEquatable, IComparable<CardDB.Card>, IComparable, IStructuralComparable {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly string CardId;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly string CardName;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly int CardCost;
    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public string Id {
      get {
        return this.CardId;
      }
    }
    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public string Name {
      get {
        return this.CardName;
      }
    }
    [CompilationMapping(SourceConstructFlags.Field, 2)]
    public int Cost {
      get {
        return this.CardCost;
      }
    }
    public Card(string id, string name, int cost) {
      this.CardId = id;
      this.CardName = name;
      this.CardCost = cost;
    }
    /// <summary>
    /// Orders by id, then by name, both by ordinal character codes, then by cost. The first field
    /// that differs decides the result. For example, ids gc01 and gc02 give a negative result
    /// without name or cost being checked. A null argument sorts before this card, so the method
    /// returns 1.
    /// </summary>
    public int CompareTo(CardDB.Card obj) {
      if (this != null) {
        if (obj != null) {
          int idOrder = string.CompareOrdinal(this.CardId, obj.CardId);
          if (idOrder < 0) {
            return idOrder;
          }
          if (idOrder > 0) {
            return idOrder;
          }
          int nameOrder = string.CompareOrdinal(this.CardName, obj.CardName);
          if (nameOrder < 0) {
            return nameOrder;
          }
          if (nameOrder > 0) {
            return nameOrder;
          }
          if (this.CardCost < obj.CardCost) {
            return -1;
          }
          return this.CardCost > obj.CardCost ? 1 : 0;
        }
        return 1;
      }
      if (obj != null) {
        return -1;
      }
      return 0;
    }
    public int CompareTo(object obj) {
      // The cast throws InvalidCastException for an argument that is not a Card, rather than
      // returning an order.
      return this.CompareTo((CardDB.Card)obj);
    }
    public int CompareTo(object obj, IComparer comp) {
      CardDB.Card o = (CardDB.Card)obj;
      if (this != null) {
        if (obj != null) {
          int idOrder = string.CompareOrdinal(this.CardId, o.CardId);
          if (idOrder < 0) {
            return idOrder;
          }
          if (idOrder > 0) {
            return idOrder;
          }
          int nameOrder = string.CompareOrdinal(this.CardName, o.CardName);
          if (nameOrder < 0) {
            return nameOrder;
          }
          if (nameOrder > 0) {
            return nameOrder;
          }
          if (this.CardCost < o.CardCost) {
            return -1;
          }
          return this.CardCost > o.CardCost ? 1 : 0;
        }
        return 1;
      }
      if (obj != null) {
        return -1;
      }
      return 0;
    }
    public int GetHashCode(IEqualityComparer comp) {
      if (this != null) {
        int num = 0;
        // Folds cost, then name, then id into an accumulator that starts at 0. Each step adds the
        // field's hash, the accumulator shifted left by 6 and the accumulator shifted right by 2,
        // then adds the constant. For cost 3, the first step gives -1640531527 + 3 = -1640531524.
        // Null strings count as 0.
        num = -1640531527 + (this.CardCost + ((num << 6) + (num >> 2)));
        num = -1640531527 + ((this.CardName == null ? 0 : this.CardName.GetHashCode()) + ((num << 6) + (num >> 2)));
        num = -1640531527 + ((this.CardId == null ? 0 : this.CardId.GetHashCode()) + ((num << 6) + (num >> 2)));
        return num;
      }
      return 0;
    }
    public sealed override int GetHashCode() {
      return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }
    public bool Equals(object obj, IEqualityComparer comp) {
      if (this != null) {
        CardDB.Card card = obj as CardDB.Card;
        if (card != null) {
          // Compares id and name as ordinal strings, then cost exactly. Any argument that is not a
          // Card, including null, gives false.
          if (string.Equals(this.CardId, card.CardId)) {
            if (string.Equals(this.CardName, card.CardName)) {
              return this.CardCost == card.CardCost;
            }
            return false;
          }
          return false;
        }
        return false;
      }
      return obj == null;
    }
    public bool Equals(CardDB.Card obj) {
      if (this != null) {
        if (obj != null) {
          // String == compares contents, not references, so two separately parsed cards with the
          // same fields are equal.
          if (this.CardId == obj.CardId) {
            if (this.CardName == obj.CardName) {
              return this.CardCost == obj.CardCost;
            }
            return false;
          }
          return false;
        }
        return false;
      }
      return obj == null;
    }
    public sealed override bool Equals(object obj) {
      CardDB.Card card = obj as CardDB.Card;
      if (card != null) {
        return this.Equals(card);
      }
      return false;
    }
  }
  [Serializable]
  internal class CardToIdPair : FSharpFunc<CardDB.Card, Tuple<string, CardDB.Card>> {
    internal CardToIdPair() {
    }
    public override Tuple<string, CardDB.Card> Invoke(CardDB.Card x) {
      // Pairs each card with its id as the key, to build CardsById.
      return new Tuple<string, CardDB.Card>(x.CardId, x);
    }
  }
}

public static partial class CardDB {
  [Serializable]
  internal class JObjectToCard : FSharpFunc<JObject, CardDB.Card> {
    internal JObjectToCard() {
    }
    public override CardDB.Card Invoke(JObject x) {
      // Reads the id, name and cost keys of one JSON object. Cost goes through AsInt so the record
      // holds an int.
      return new CardDB.Card(x["id"].Value, x["name"].Value, x["cost"].AsInt);
    }
  }
}

namespace App
{
  /// <summary>
  /// The card data that the game ships (Resources "Data/cards"), read once on first use.
  /// </summary>
  internal static class CardDataCache
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly string JsonText = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Data/cards").text;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly FSharpList<CardDB.Card> Cards = CardDB.parse();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly FSharpMap<string, CardDB.Card> CardsById = MapModule.OfList(ListModule.Map(new CardDB.CardToIdPair(), Cards));
    /// <summary>
    /// The ids whose card sound ships (Resources "Sounds/Card/&lt;id&gt;").
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly FSharpList<string> SoundCardIds = ListModule.OfArray(new[] { "gc01", "gc02", "gc03", "gc04", "gc05", "gc06", "gc07", "gc08" });
  }
}
