/*
 * Loads card sprite atlases. JSON frame lists under Sprites/Atlas are parsed into Frame records
 * keyed by name, and the matching textures are loaded so that a card id can be turned into a
 * Sprite. The frame maps and the id list are built once, in AtlasStore's static constructor, which
 * runs the first time any Atlas value backed by it is touched. init then fills the texture slots,
 * so getCardSprite and getCardSmallSprite need init to have run first. Each of those lookups finds
 * a Frame, picks its texture and cuts out its rectangle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using SimpleJSON;
using UnityEngine;

[CompilationMapping(SourceConstructFlags.Module)]
public static partial class Atlas
{
    /// <summary>
    /// Reads the frames array of the atlas JSON. In each entry, element 0 is the file name and
    /// element 1 holds four integers, taken in order as left, top, width and height. Every frame is
    /// stamped with i. JObject.Parse runs at once, but building the frames is lazy and happens only
    /// when the sequence is enumerated.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static IEnumerable<Atlas.Frame> parse(string x, int i)
    {
        return SeqModule.Map<JObject, Atlas.Frame>(new Atlas.FrameBuilder(i), JObject.Parse(x)["frames"].Childs);
    }
    /// <summary>
    /// Loads the text asset named Sprites/Atlas/ plus name, parses it with pack index i, and keys
    /// each frame by its file name with every occurrence of "." plus ext removed. For example, ext
    /// jpg turns ace.jpg into ace. ToList forces the lazy parse, so parse errors surface here. If
    /// the asset is absent, Resources.Load returns null and reading its text throws.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1, 1 })]
    public static FSharpList<Tuple<string, Atlas.Frame>> getData(string name, string ext, int i)
    {
        return SeqModule.ToList<Tuple<string, Atlas.Frame>>(SeqModule.Map<Atlas.Frame, Tuple<string, Atlas.Frame>>(new Atlas.NamedFrameMapper(ext), Atlas.parse(Resources.Load<TextAsset>("Sprites/Atlas/" + name).text, i)));
    }
    [Serializable]
    internal class FrameBuilder : FSharpFunc<JObject, Atlas.Frame>
    {
        public int Index;
        internal FrameBuilder(int i) { this.Index = i; }
        public override Atlas.Frame Invoke(JObject x)
        {
            string name = x[0].Value;
            JObject rect = x[1];
            return new Atlas.Frame(name, new Atlas.Size(rect[0].AsInt, rect[1].AsInt, rect[2].AsInt, rect[3].AsInt), this.Index);
        }
    }
    [Serializable]
    internal class NamedFrameMapper : FSharpFunc<Atlas.Frame, Tuple<string, Atlas.Frame>>
    {
        public string Extension;
        internal NamedFrameMapper(string ext) { this.Extension = ext; }
        public override Tuple<string, Atlas.Frame> Invoke(Atlas.Frame x)
        {
            return new Tuple<string, Atlas.Frame>(x.filename.Replace("." + this.Extension, ""), x);
        }
    }
    /// <summary>
    /// Maps pack number i to that pack's named frames. It reads the atlas named cards followed by
    /// Utilities.ToText of i and strips the jpg extension, and the frames carry i as their index.
    /// </summary>
    [Serializable]
    internal class CardPackLoader : FSharpFunc<int, FSharpList<Tuple<string, Atlas.Frame>>>
    {
        internal CardPackLoader() { }
        public override FSharpList<Tuple<string, Atlas.Frame>> Invoke(int i)
        {
            return Atlas.getData("cards" + Utilities.ToText<int>(i), "jpg", i);
        }
    }
    /// <summary>
    /// Card frames from every pack, keyed by stripped file name. Reading this first runs
    /// AtlasStore's static constructor, which parses the atlas files.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    public static FSharpMap<string, Atlas.Frame> cards
    {
        get
        {
            return App.AtlasStore.CardFrames;
        }
    }
    /// <summary>
    /// The keys of cards, in the map's ascending key order.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    public static FSharpList<string> cardIds
    {
        get
        {
            return App.AtlasStore.CardIds;
        }
    }
    [CompilationMapping(SourceConstructFlags.Value)]
    public static FSharpMap<string, Atlas.Frame> smallCards
    {
        get
        {
            return App.AtlasStore.SmallCardFrames;
        }
    }
    /// <summary>
    /// One texture per pack, empty until init runs. getCardSprite indexes this list by each frame's
    /// index.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    public static FSharpList<Texture2D> cardsTexture
    {
        get
        {
            return App.AtlasStore.CardTextures;
        }
        set
        {
            App.AtlasStore.CardTextures = value;
        }
    }
    /// <summary>
    /// The single texture of the small card atlas, null until init assigns it.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    public static Texture2D smallCardTexture
    {
        get
        {
            return App.AtlasStore.SmallCardTexture;
        }
        set
        {
            App.AtlasStore.SmallCardTexture = value;
        }
    }
    [Serializable]
    internal class KeySelector : FSharpFunc<KeyValuePair<string, Atlas.Frame>, string>
    {
        internal KeySelector() { }
        public override string Invoke(KeyValuePair<string, Atlas.Frame> x)
        {
            return x.Key;
        }
    }
    /// <summary>
    /// Loads the small card texture, then one texture per pack in the order of
    /// Utilities.range(packCount), the same sequence AtlasStore maps for the frames. The first
    /// setter call also runs AtlasStore's static constructor, so the atlas JSON is parsed during
    /// init if it was not parsed already. Calling init again reloads and replaces the textures.
    /// </summary>
    public static void init()
    {
        Atlas.smallCardTexture = Resources.Load<Texture2D>("Sprites/Atlas/smallcards");
        Atlas.cardsTexture = ListModule.Map<int, Texture2D>(new Atlas.CardTextureLoader(), Utilities.range(Atlas.packCount));
    }
    /// <summary>
    /// Both frame parsing and texture loading map over Utilities.range of this value. Adding a pack
    /// therefore means adding a cards atlas JSON and a texture whose names match the new pack.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    public static int packCount
    {
        get
        {
            return 2;
        }
    }
    /// <summary>
    /// The sprite of a frame, cut from the texture at the frame's rectangle.
    /// </summary>
    internal static Sprite cut(Texture2D texture, Atlas.Frame f)
    {
        // The rectangle is used as-is, in the texture's pixel coordinates, and the pivot is the
        // sprite's centre. A new Sprite is created on every call.
        return Sprite.Create(texture, new Rect(f.frame.X, f.frame.Y, f.frame.Width, f.frame.Height), new Vector2(0.5f, 0.5f));
    }
    public static Sprite getCardSprite(string id)
    {
        // The map indexer throws if id is not a key. The frame's index chooses the pack texture,
        // so it must be a valid position in cardsTexture, which is empty before init.
        Atlas.Frame f = Atlas.cards[id];
        return Atlas.cut(Atlas.cardsTexture[f.index], f);
    }
    public static Sprite getCardSmallSprite(string id)
    {
        // Small cards all come from one texture, so the frame's index is not used here.
        return Atlas.cut(Atlas.smallCardTexture, Atlas.smallCards[id]);
    }
    /// <summary>
    /// Loads pack i's texture under cards followed by Utilities.ToText of i, the same name
    /// CardPackLoader uses for that pack's JSON.
    /// </summary>
    [Serializable]
    internal class CardTextureLoader : FSharpFunc<int, Texture2D>
    {
        internal CardTextureLoader() { }
        public override Texture2D Invoke(int i)
        {
            return Resources.Load<Texture2D>("Sprites/Atlas/cards" + Utilities.ToText<int>(i));
        }
    }
    /// <summary>
    /// An immutable pixel rectangle with structural equality and ordering over left, top, width and
    /// height.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Size : IEquatable<Atlas.Size>, IStructuralEquatable, IComparable<Atlas.Size>, IComparable, IStructuralComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int left;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int top;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int width;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int height;
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public int X
        {
            get
            {
                return this.left;
            }
        }
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public int Y
        {
            get
            {
                return this.top;
            }
        }
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public int Width
        {
            get
            {
                return this.width;
            }
        }
        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public int Height
        {
            get
            {
                return this.height;
            }
        }
        public Size(int x, int y, int w, int h) : base()
        {
            this.left = x;
            this.top = y;
            this.width = w;
            this.height = h;
        }
        /// <summary>
        /// Orders by left, then top, then width, then height. For example, (0,0,10,5) against
        /// (0,1,0,0) ties on left and returns a negative value from top. A null argument sorts
        /// before this.
        /// </summary>
        public int CompareTo(Atlas.Size obj)
        {
            if (this == null) {
                return obj != null ? -1 : 0;
            }
            if (obj == null) {
                return 1;
            }
            int comparison = this.left.CompareTo(obj.left);
            if (comparison != 0) {
                return comparison;
            }
            int comparison2 = this.top.CompareTo(obj.top);
            if (comparison2 != 0) {
                return comparison2;
            }
            int comparison3 = this.width.CompareTo(obj.width);
            if (comparison3 != 0) {
                return comparison3;
            }
            return this.height.CompareTo(obj.height);
        }
        /// <summary>
        /// A non-Size argument makes the cast throw. A null argument reaches the typed overload and
        /// returns 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.CompareTo((Atlas.Size)obj);
        }
        public int CompareTo(object obj, IComparer comp)
        {
            Atlas.Size size = (Atlas.Size)obj;
            if (this == null) {
                return size != null ? -1 : 0;
            }
            if (size == null) {
                return 1;
            }
            int num = this.left.CompareTo(size.left);
            if (num != 0) {
                return num;
            }
            int num2 = this.top.CompareTo(size.top);
            if (num2 != 0) {
                return num2;
            }
            int num3 = this.width.CompareTo(size.width);
            if (num3 != 0) {
                return num3;
            }
            return this.height.CompareTo(size.height);
        }
        /// <summary>
        /// Folds height, width, top and left, in that order, into a running value. Each step adds
        /// the field and a fixed constant to a shifted mix of the previous value, so equal
        /// rectangles get equal hashes. comp is not used.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this != null) {
                int num = 0;
                num = -1640531527 + (this.height + ((num << 6) + (num >> 2)));
                num = -1640531527 + (this.width + ((num << 6) + (num >> 2)));
                num = -1640531527 + (this.top + ((num << 6) + (num >> 2)));
                num = -1640531527 + (this.left + ((num << 6) + (num >> 2)));
                return num;
            }
            return 0;
        }
        public override int GetHashCode()
        {
            return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this == null) {
                return obj == null;
            }
            Atlas.Size size = obj as Atlas.Size;
            if (size == null) {
                return false;
            }
            return this.left == size.left && this.top == size.top && this.width == size.width && this.height == size.height;
        }
        public bool Equals(Atlas.Size obj)
        {
            if (this == null) {
                return obj == null;
            }
            if (obj == null) {
                return false;
            }
            return this.left == obj.left && this.top == obj.top && this.width == obj.width && this.height == obj.height;
        }
        public override bool Equals(object obj)
        {
            Atlas.Size size = obj as Atlas.Size;
            return size != null && this.Equals(size);
        }
    }
    /// <summary>
    /// One atlas entry: the file name, its rectangle and the pack index it came from, with
    /// structural equality and ordering.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Frame : IEquatable<Atlas.Frame>, IStructuralEquatable, IComparable<Atlas.Frame>, IComparable, IStructuralComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string fileName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Atlas.Size frameSize;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int frameIndex;
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string filename
        {
            get
            {
                return this.fileName;
            }
        }
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public Atlas.Size frame
        {
            get
            {
                return this.frameSize;
            }
        }
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public int index
        {
            get
            {
                return this.frameIndex;
            }
        }
        public Frame(string filename, Atlas.Size frame, int index) : base()
        {
            this.fileName = filename;
            this.frameSize = frame;
            this.frameIndex = index;
        }
        /// <summary>
        /// Orders by file name using ordinal comparison, then by rectangle, then by pack index. Two
        /// packs holding the same name and rectangle therefore still differ.
        /// </summary>
        public int CompareTo(Atlas.Frame obj)
        {
            if (this == null) {
                return obj != null ? -1 : 0;
            }
            if (obj == null) {
                return 1;
            }
            int comparison = string.CompareOrdinal(this.fileName, obj.fileName);
            if (comparison != 0) {
                return comparison;
            }
            int comparison2 = this.frameSize.CompareTo(obj.frameSize, LanguagePrimitives.GenericComparer);
            if (comparison2 != 0) {
                return comparison2;
            }
            return this.frameIndex.CompareTo(obj.frameIndex);
        }
        public int CompareTo(object obj)
        {
            return this.CompareTo((Atlas.Frame)obj);
        }
        public int CompareTo(object obj, IComparer comp)
        {
            Atlas.Frame frame = (Atlas.Frame)obj;
            if (this == null) {
                return frame != null ? -1 : 0;
            }
            if (frame == null) {
                return 1;
            }
            int num = string.CompareOrdinal(this.fileName, frame.fileName);
            if (num != 0) {
                return num;
            }
            int num2 = this.frameSize.CompareTo(frame.frameSize, comp);
            if (num2 != 0) {
                return num2;
            }
            return this.frameIndex.CompareTo(frame.frameIndex);
        }
        /// <summary>
        /// Folds the index, the rectangle's hash and the name's hash, in that order, using the same
        /// mixing step as Size. A null name counts as 0.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this == null) {
                return 0;
            }
            int num = 0;
            num = -1640531527 + (this.frameIndex + ((num << 6) + (num >> 2)));
            num = -1640531527 + (this.frameSize.GetHashCode(comp) + ((num << 6) + (num >> 2)));
            int nameHash = this.fileName != null ? this.fileName.GetHashCode() : 0;
            num = -1640531527 + (nameHash + ((num << 6) + (num >> 2)));
            return num;
        }
        public override int GetHashCode()
        {
            return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }
        /// <summary>
        /// Names are compared ordinally by string.Equals, which treats two nulls as equal.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this == null) {
                return obj == null;
            }
            Atlas.Frame frame = obj as Atlas.Frame;
            return frame != null && string.Equals(this.fileName, frame.fileName) && this.frameSize.Equals(frame.frameSize, comp) && this.frameIndex == frame.frameIndex;
        }
        public bool Equals(Atlas.Frame obj)
        {
            return this == null ? obj == null : (obj != null && string.Equals(this.fileName, obj.fileName) && this.frameSize.Equals(obj.frameSize) && this.frameIndex == obj.frameIndex);
        }
        public override bool Equals(object obj)
        {
            Atlas.Frame frame = obj as Atlas.Frame;
            return frame != null && this.Equals(frame);
        }
    }
}

namespace App
{
    /// <summary>
    /// Backing storage for Atlas's values. The frame maps and ids are fixed once the static
    /// constructor finishes, while Atlas.init replaces the textures.
    /// </summary>
    internal static class AtlasStore
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly FSharpMap<string, Atlas.Frame> CardFrames;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly FSharpList<string> CardIds;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly FSharpMap<string, Atlas.Frame> SmallCardFrames;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static FSharpList<Texture2D> CardTextures;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static Texture2D SmallCardTexture;

        static AtlasStore()
        {
            // Collects every pack's named frames into one map. If the same name appears in more
            // than one pack, the entry added later replaces the earlier one.
            CardFrames = MapModule.OfList<string, Atlas.Frame>(ListModule.Collect<int, Tuple<string, Atlas.Frame>>(new Atlas.CardPackLoader(), Utilities.range(Atlas.packCount)));
            // Reads Atlas.cards, which returns CardFrames from this class. This works only because
            // CardFrames is assigned on the line above, so these statements must stay in this
            // order.
            CardIds = SeqModule.ToList<string>(SeqModule.Map<KeyValuePair<string, Atlas.Frame>, string>(new Atlas.KeySelector(), Atlas.cards));
            // Small card frames come from the smallcards atlas, with png stripped and index 0.
            SmallCardFrames = MapModule.OfList<string, Atlas.Frame>(Atlas.getData("smallcards", "png", 0));
            // The textures start empty and null until Atlas.init loads them.
            CardTextures = FSharpList<Texture2D>.Empty;
            SmallCardTexture = null;
        }
    }
}
