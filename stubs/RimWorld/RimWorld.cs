// Stands in for the game RimWorld, a host program that is not rebuilt: only what the mod calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Verse;

namespace RimWorld
{
    public class DefOfAttribute : Attribute { }
    public static class PawnCapacityDefOf { public static PawnCapacityDef Moving = new PawnCapacityDef(), Manipulation = new PawnCapacityDef(); }

    public static class DefOfHelper
    {
        // The start fills the DefOf fields before any mod code runs.
        public static void EnsureInitializedInCtor(Type defOf) { }
    }
}

namespace Verse
{
    public class StaticConstructorOnStartupAttribute : Attribute { }
    public class Def { public string defName; }
    public class ThingDef : Def { public List<CompProperties> comps = new List<CompProperties>(); }
    public class HediffDef : Def { public Type hediffClass = typeof(Hediff); public PawnCapacityDef capacity; public float offset; }
    public class PawnCapacityDef : Def { }
    public class CompProperties { public Type compClass; }
    public class HediffSet { public Pawn pawn; public List<Hediff> hediffs = new List<Hediff>(); }
    public class Apparel { public ThingDef def; }
    public class Pawn_ApparelTracker { public List<Apparel> WornApparel = new List<Apparel>(); }

    public class ThingComp
    {
        public virtual void Notify_Equipped(Pawn pawn) { }
        public virtual void Notify_Unequipped(Pawn pawn) { }
    }

    public class Hediff
    {
        public Pawn pawn;
        public HediffDef def;
        public virtual void Tick() { }
    }

    public class Pawn
    {
        public Pawn_HealthTracker health = new Pawn_HealthTracker();
        public Pawn_ApparelTracker apparel = new Pawn_ApparelTracker();
        public Pawn() { health.hediffSet.pawn = this; }
    }

    public class Pawn_HealthTracker
    {
        public HediffSet hediffSet = new HediffSet();
        public PawnCapacitiesHandler capacities = new PawnCapacitiesHandler();

        public void AddHediff(HediffDef def)
        {
            Hediff hediff = (Hediff)Activator.CreateInstance(def.hediffClass);
            hediff.def = def;
            hediff.pawn = hediffSet.pawn;
            hediffSet.hediffs.Add(hediff);
        }

        public void RemoveHediff(Hediff hediff) { hediffSet.hediffs.Remove(hediff); }
    }

    public class PawnCapacitiesHandler
    {
        // The stand-in caches no capacity levels, so there is nothing to mark dirty.
        public void Notify_CapacityLevelsDirty() { }
    }

    public static class Log
    {
        public static void Message(string text) { Console.WriteLine(text); }
    }

    public static class PawnCapacityUtility
    {
        public class CapacityImpactor { }

        public static float CalculateCapacityLevel(HediffSet diffSet, PawnCapacityDef capacity, List<CapacityImpactor> impactors = null)
        {
            return Math.Max(0f, 1f + diffSet.hediffs.Where(h => h.def.capacity == capacity).Sum(h => h.def.offset));
        }
    }
}
