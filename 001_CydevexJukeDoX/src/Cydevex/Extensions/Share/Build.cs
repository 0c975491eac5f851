/*
 * Exposes IsDebug, which the static constructor sets to true only when DEBUG is defined at compile
 * time.
 */
using System.Diagnostics;

namespace Cydevex.Extensions.Share;

static class Build
{
    public static readonly bool IsDebug = false;

    static Build()
    {
        InitIsDebug(ref IsDebug);
    }

    [Conditional("DEBUG")]
    static void InitIsDebug(ref bool isDebug) => isDebug = true;
}
