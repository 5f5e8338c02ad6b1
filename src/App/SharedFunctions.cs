/*
 * Holds process-wide statics: two F# function values, one shared random generator and a mutable
 * counter.
 */
using System;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace App
{
    /// <summary>
    /// Shared function values, random source and counter
    /// </summary>

    internal static class SharedFunctions
    {
        internal static readonly FSharpFunc<int, int> IntTransform = new Utilities.Adder(1);
        internal static readonly FSharpFunc<FSharpList<bool>, bool> ListAllPredicate = new Utilities.List.AndFolder(new Utilities.List.BooleanAnd(), true);

        /// <summary>
        /// System.Random is not thread-safe, so concurrent callers must synchronize.
        /// </summary>
        internal static readonly System.Random RandomSource = new System.Random();
        /// <summary>
        /// Starts at zero by default.
        /// </summary>
        internal static int Counter;
    }
}
