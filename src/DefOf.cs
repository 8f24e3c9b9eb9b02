/*
 * Static references to the wheelchair apparel and hediff defs, filled by RimWorld from matching
 * def names.
 */
using RimWorld;
using Verse;

namespace Wheelchairs
{
    [DefOf]
    internal class DefOf
    {
        public static ThingDef Wheelchair;
        public static HediffDef WheelchairHediff;

        static DefOf()
        {
            DefOfHelper.EnsureInitializedInCtor(typeof(DefOf));

        }
    }
}
