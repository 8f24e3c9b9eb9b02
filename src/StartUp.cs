/*
 * Applies every Harmony patch in this assembly when the game starts.
 */
using HarmonyLib;
using Verse;

namespace Wheelchairs
{
    [StaticConstructorOnStartup]
    internal class StartUp
    {
        static StartUp()
        {
            new Harmony("Wheelchairs.patch").PatchAll();
        }
    }
}
