/*
 * Builds prefab resource paths by prefixing names with Prefabs/. Each path is computed once, in
 * PrefabPaths' static constructor, which runs the first time any of Prefab's path properties is
 * read. After that, the properties only return the stored strings.
 */
using System.Diagnostics;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

[CompilationMapping(SourceConstructFlags.Module)]
public static class Prefab
{
    /// <summary>
    /// For example, prefabs("Score") gives Prefabs/Score. No separator is added or checked, so a
    /// path with a leading slash yields a double slash.
    /// </summary>
    public static string prefabs(string path)
    {
        return "Prefabs/" + path;
    }
    [CompilationMapping(SourceConstructFlags.Value)]
    public static string CardSmall
    {
        get
        {
            return App.PrefabPaths.CardSmallPath;
        }
    }
    [CompilationMapping(SourceConstructFlags.Value)]
    public static string Text
    {
        get
        {
            return App.PrefabPaths.TextPath;
        }
    }
    [CompilationMapping(SourceConstructFlags.Value)]
    public static string TopScore
    {
        get
        {
            return App.PrefabPaths.TopScorePath;
        }
    }
    [CompilationMapping(SourceConstructFlags.Value)]
    public static string Button
    {
        // Resolves to Prefabs/Button2, not Prefabs/Button.
        get
        {
            return App.PrefabPaths.ButtonPath;
        }
    }
    [CompilationMapping(SourceConstructFlags.Value)]
    public static string Score
    {
        get
        {
            return App.PrefabPaths.ScorePath;
        }
    }
}

namespace App
{
    internal static class PrefabPaths
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly string CardSmallPath;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly string TextPath;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly string TopScorePath;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly string ButtonPath;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly string ScorePath;

        /// <summary>
        /// Runs once, before the first access to any field, and each readonly field stays fixed
        /// afterwards.
        /// </summary>
        static PrefabPaths()
        {
            CardSmallPath = Prefab.prefabs("CardSmall");
            TextPath = Prefab.prefabs("Text");
            TopScorePath = Prefab.prefabs("TopScore");
            ButtonPath = Prefab.prefabs("Button2");
            ScorePath = Prefab.prefabs("Score");
        }
    }
}
