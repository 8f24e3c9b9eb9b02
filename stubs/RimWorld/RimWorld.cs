// Stands in for the game RimWorld, not rebuilt: what the mod calls, and in Main the game's part.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using RimWorld;
using Verse;

namespace RimWorld
{
    public class DefOfAttribute : Attribute { }
    public static class PawnCapacityDefOf { public static PawnCapacityDef Moving = new PawnCapacityDef(), Manipulation = new PawnCapacityDef(); }

    public static class DefOfHelper
    {
        // Nothing to do: the start fills DefOf fields before any mod code runs.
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
    public class Hediff { public Pawn pawn; public HediffDef def; public virtual void Tick() { } }
    public class ThingComp { public virtual void Notify_Equipped(Pawn pawn) { } public virtual void Notify_Unequipped(Pawn pawn) { } }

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
            // Unlike RimWorld, no body part, severity or post-add hooks are applied: the hediff is
            // only built from hediffClass and appended.
            Hediff hediff = (Hediff)Activator.CreateInstance(def.hediffClass);
            hediff.def = def;
            hediff.pawn = hediffSet.pawn;
            hediffSet.hediffs.Add(hediff);
        }

        public void RemoveHediff(Hediff hediff) { hediffSet.hediffs.Remove(hediff); }
    }

    public class PawnCapacitiesHandler
    {
        // Nothing to do: the stand-in caches no levels.
        public void Notify_CapacityLevelsDirty() { }
    }

    /// <summary>
    /// Writes to the console, not RimWorld's in-game log.
    /// </summary>
    public static class Log { public static void Message(string text) { Console.WriteLine(text); } }

    public static class PawnCapacityUtility
    {
        public class CapacityImpactor { }

        /// <summary>
        /// Here the level is 1 plus the offsets of hediffs on this capacity, floored at 0 and with
        /// impactors ignored, so offset -1 gives Moving 0; RimWorld instead works it out through
        /// the capacity's worker and body part efficiency.
        /// </summary>
        public static float CalculateCapacityLevel(HediffSet diffSet, PawnCapacityDef capacity, List<CapacityImpactor> impactors = null)
        {
            return Math.Max(0f, 1f + diffSet.hediffs.Where(h => h.def.capacity == capacity).Sum(h => h.def.offset));
        }
    }

    public static class Start
    {
        public static void Main(string[] args)
        {
            List<Type> types = Directory.GetFiles(Path.Combine(args[0], "Assemblies"), "*.dll").Select(Assembly.LoadFrom).SelectMany(a => a.GetTypes()).ToList();
            Dictionary<string, Def> defs = new Dictionary<string, Def>();
            Func<string, Type> findType = name => types.First(t => t.FullName == name);
            // Only defName, hediffClass and each comps li Class are read, while the game's def
            // loader fills every other field too.
            foreach (XElement element in Directory.GetFiles(Path.Combine(args[0], "Defs"), "*.xml").SelectMany(f => XDocument.Load(f).Root.Elements()))
            {
                Def def = (Def)Activator.CreateInstance(Type.GetType("Verse." + element.Name.LocalName));
                def.defName = (string)element.Element("defName");
                if (def is HediffDef hediffDef && element.Element("hediffClass") != null)
                {
                    hediffDef.hediffClass = findType((string)element.Element("hediffClass"));
                }
                if (def is ThingDef thingDef && element.Element("comps") != null)
                {
                    thingDef.comps = element.Element("comps").Elements("li").Select(li => (CompProperties)Activator.CreateInstance(findType((string)li.Attribute("Class")))).ToList();
                }
                defs[def.defName] = def;
            }
            foreach (FieldInfo field in types.Where(t => t.IsDefined(typeof(DefOfAttribute), false)).SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static)))
            {
                field.SetValue(null, defs[field.Name]);
            }
            foreach (Type type in types.Where(t => t.IsDefined(typeof(StaticConstructorOnStartupAttribute), false)))
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            }

            Pawn pawn = new Pawn();
            pawn.health.AddHediff(new HediffDef { defName = "BrokenSpine", capacity = PawnCapacityDefOf.Moving, offset = -1f });
            pawn.health.AddHediff(new HediffDef { defName = "InjuredHand", capacity = PawnCapacityDefOf.Manipulation, offset = -0.25f });
            Apparel chair = new Apparel { def = (ThingDef)defs["Wheelchair"] };
            List<ThingComp> comps = chair.def.comps.Select(p => (ThingComp)Activator.CreateInstance(p.compClass)).ToList();
            pawn.apparel.WornApparel.Add(chair);
            comps.ForEach(c => c.Notify_Equipped(pawn));
            Show("chair on", pawn);
            pawn.apparel.WornApparel.Remove(chair);
            comps.ForEach(c => c.Notify_Unequipped(pawn));
            Show("chair off", pawn);
            for (int tick = 1; tick <= 5; tick++)
            {
                pawn.health.hediffSet.hediffs.ToList().ForEach(h => h.Tick());
                Show("tick " + tick, pawn);
            }
            Show("no apparel", new Pawn { apparel = null });
        }

        static void Show(string label, Pawn pawn)
        {
            Console.WriteLine(label + ": Moving " + PawnCapacityUtility.CalculateCapacityLevel(pawn.health.hediffSet, PawnCapacityDefOf.Moving) + ", hediffs " + string.Join(" ", pawn.health.hediffSet.hediffs.Select(h => h.def.defName)));
        }
    }
}
