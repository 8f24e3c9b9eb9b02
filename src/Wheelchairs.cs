/*
 * Lets a pawn wearing the wheelchair apparel move at its Manipulation level. Equipping it adds the
 * wheelchair hediff. Each tick, that hediff checks the pawn's worn apparel and removes itself
 * after several ticks without the wheelchair. A Harmony prefix replaces the Moving capacity
 * calculation with Manipulation's while the wheelchair is worn.
 */
using System.Collections.Generic;
using System.Linq;
using HarmonyLib;
using RimWorld;
using Verse;

namespace Wheelchairs
{

    /// <summary>
    /// Points the comp at WheelchairClass, so defs listing these properties get that comp.
    /// </summary>
    public class WheelchairClassProperties : CompProperties
    {
        public WheelchairClassProperties()
        {
            compClass = typeof(WheelchairClass);
        }
    }
    
    public class WheelchairClass : ThingComp
    {
        public override void Notify_Equipped(Pawn pawn)
        {
            Log.Message("EQUIPPED");
            pawn.health.capacities.Notify_CapacityLevelsDirty();
            pawn.health.AddHediff(DefOf.WheelchairHediff);
            base.Notify_Equipped(pawn);
        }

        public override void Notify_Unequipped(Pawn pawn)
        {
            Log.Message("UNEQUIPPED");
            // No hediff is removed here; WheelchairHediffClass removes it once the wheelchair is
            // no longer worn.
            pawn.health.capacities.Notify_CapacityLevelsDirty();

            base.Notify_Unequipped(pawn);
        }

    }
    
    public class WheelchairHediffClass : Hediff
    {
        
        private int timer = 0;
        
        public override void Tick()
        {
            base.Tick();
            if (pawn.apparel.WornApparel.Any(x => x.def == DefOf.Wheelchair) is false)
            {
                Log.Message("should only tick once");

                // Starting from 0, the timer climbs to 4, so removal happens on the fifth tick
                // without the wheelchair; then the timer resets.
                if (timer > 3)
                {
                    List<Hediff> hediffs = pawn.health.hediffSet.hediffs;
                    int index = 0;
                    bool found = false;
                    // Keeps the index of the last matching hediff, so at most one is removed per
                    // pass.
                    for (int i = 0; i < hediffs.Count; i++)
                    {
                        if (hediffs[i].def == DefOf.WheelchairHediff)
                        {
                            index = i;
                            found = true;
                        }
                    }
                    if (found)
                    {
                        pawn.health.RemoveHediff(hediffs[index]);
                    }
                    timer = 0;
                }
                else
                {
                    timer++;
                }
            }
           
            
        }

    }

    public class Wheelchairs
    {
        [HarmonyPatch(typeof(PawnCapacityUtility))]
        [HarmonyPatch(nameof(PawnCapacityUtility.CalculateCapacityLevel))]
        private class PawnCapacityUtilityPatch
        {
            public static bool Prefix(ref float __result, HediffSet diffSet, PawnCapacityDef capacity, List<PawnCapacityUtility.CapacityImpactor> impactors = null)
            {

                // The null-conditional chain lets pawns without apparel tracking fall through to
                // the original calculation.
                if (capacity == PawnCapacityDefOf.Moving && diffSet.pawn?.apparel?.WornApparel?.Any(x => x.def == DefOf.Wheelchair) == true)
                {
                    Log.Message("TEST");
                    // The nested call re-enters this prefix with Manipulation, which fails the
                    // Moving check, so the original method computes it.
                    __result = PawnCapacityUtility.CalculateCapacityLevel(diffSet, PawnCapacityDefOf.Manipulation, impactors);
                    // Returning false skips the original Moving calculation.
                    return false;
                }

                return true;


            }
        }
    }

}
