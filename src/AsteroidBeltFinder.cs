/*
 * Finds the asteroid belts of a system. Around each star and each barycenter with star children,
 * every run of asteroids in orbit order that no other planet or barycenter breaks becomes one
 * belt; dwarf planets lie inside a run without breaking it. The belts are only built here:
 * SystemFluff.doBelts attaches them to the tree.
 */
using System.Collections.Generic;

namespace SystemReport
{
    static class AsteroidBeltFinder
    {
        public static List<AsteroidBelt> findBelts(StarSystem ss)
        {
            List<AsteroidBelt> belts = new List<AsteroidBelt>();
            for (int i = 0; i < ss.allObjects.Count; i++)
            {
                SpaceObject o = ss.allObjects[i];
                if (o is Star || (o.type == 1 && o.hasStarChildren))
                {
                    findBelts(o, belts);
                }
            }
            return belts;
        }

        /// <summary>
        /// Walks the children of o, which are in orbit order, and closes a run at each child that
        /// is neither an asteroid nor a dwarf planet, and at the end.
        /// </summary>
        private static void findBelts(SpaceObject o, List<AsteroidBelt> belts)
        {
            List<Planet> run = new List<Planet>();
            for (int i = 0; i < o.children.Count; i++)
            {
                Planet p = o.children[i] as Planet;
                if (p != null && p.isAsteroid)
                {
                    run.Add(p);
                }
                else if (p == null || !p.isDwarf)
                {
                    addBelt(o, run, belts);
                    run = new List<Planet>();
                }
            }
            addBelt(o, run, belts);
        }

        private static void addBelt(SpaceObject o, List<Planet> run, List<AsteroidBelt> belts)
        {
            if (run.Count == 0)
                return;
            double inner = run[0].semiMajorAxis;
            double outer = run[run.Count - 1].semiMajorAxis;
            List<Planet> minorP = new List<Planet>();
            for (int i = 0; i < o.children.Count; i++)
            {
                Planet p = o.children[i] as Planet;
                if (p != null && p.isDwarf && !p.isAsteroid && p.semiMajorAxis >= inner && p.semiMajorAxis <= outer)
                {
                    minorP.Add(p);
                }
            }
            belts.Add(new AsteroidBelt(run, minorP));
        }
    }
}
