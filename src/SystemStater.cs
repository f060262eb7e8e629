/*
 * Walks every object of a StarSystem once and tallies the results into a new SystemStats. Stars
 * only add their mass. Each Planet is first sorted into planet or moon by looking at its parent,
 * then counted by kind, planet class and fluff data. Planets that are neither asteroids nor dwarfs
 * also compete for the size, mass and density records, which are kept as Planet references. The
 * method only reads the system and changes none of its objects.
 */
using System;
using System.Linq;
using System.Windows.Forms;


namespace SystemReport
{
    class SystemStater
    {
        /// <summary>
        /// Needs ss.allObjects to be filled. An empty list returns a SystemStats with every count
        /// zero and every record field null. Objects that are neither Planet nor Star are skipped.
        /// </summary>
        public static SystemStats getSystemStats(StarSystem ss)
        {
            SystemStats ret = new SystemStats();

            for(int i = 0; i < ss.allObjects.Count; ++i)
            {
                if (ss.allObjects[i] is Planet)
                {
                    // Every planet starts as "planet"; only the checks below, made when the parent
                    // is not a Star, can turn it into "moon".
                    string type = "planet";
                    Planet p = (Planet)ss.allObjects[i];
                    if(!(p.parent is Star))
                    {
                        // Under a parent of type 1 that has no star children, the first child
                        // stays a planet and every later child becomes a moon. Example: children
                        // [A, B, C] give A as a planet, and B and C as moons.
                        if(p.parent.type == 1 &&
                           !p.parent.hasStarChildren &&
                           p != p.parent.children[0])
                        {
                            type = "moon";
                        }
                        // Any planet whose parent is another Planet is a moon, whatever the test
                        // above found.
                        if(p.parent is Planet)
                        {
                            type = "moon";
                        }
                    }

                    if(type == "planet")
                    {
                        // Mass is added before the asteroid and dwarf split, so planetMasses also
                        // includes asteroids and dwarf planets.
                        ret.planetMasses += p.mass;
                        if (p.isAsteroid)
                        {
                            ++ret.numAsteroids;
                        }
                        else if (p.isDwarf)
                        {
                            ++ret.numMinorPlanets;
                        }
                        else
                        {
                            // Only full planets reach the record comparisons. The first one seeds
                            // all six record fields at once, so later comparisons never read a
                            // null record.
                            ++ret.numPlanets;

                            //Planet comparison
                            if (ret.largestPlanet == null)
                            {
                                ret.largestPlanet = p;
                                ret.leastDensePlanet = p;
                                ret.leastMassivePlanet = p;
                                ret.mostDensePlanet = p;
                                ret.mostMassivePlanet = p;
                                ret.smallestPlanet = p;
                            }
                            else
                            {
                                // Comparisons are strict, so on a tie the planet that came earlier
                                // in allObjects keeps the record.
                                if (p.radius > ret.largestPlanet.radius)
                                {
                                    ret.largestPlanet = p;
                                }
                                if (p.density > ret.mostDensePlanet.density)
                                {
                                    ret.mostDensePlanet = p;
                                }
                                if (p.mass > ret.mostMassivePlanet.mass)
                                {
                                    ret.mostMassivePlanet = p;
                                }
                                if (p.radius < ret.smallestPlanet.radius)
                                {
                                    ret.smallestPlanet = p;
                                }
                                if (p.density < ret.leastDensePlanet.density)
                                {
                                    ret.leastDensePlanet = p;
                                }
                                if (p.mass < ret.leastMassivePlanet.mass)
                                {
                                    ret.leastMassivePlanet = p;
                                }
                            }
                            // A class containing "giant" in any letter case is left out of the
                            // terrestrial record.
                            if (!p.planetClass.ToLower().Contains("giant"))
                            {
                                if (ret.largestTerristalPlanet == null)
                                {
                                    ret.largestTerristalPlanet = p;
                                }
                                else
                                {
                                    if (ret.largestTerristalPlanet.radius < p.radius)
                                    {
                                        ret.largestTerristalPlanet = p;
                                    }
                                }
                            }
                            

                            //Planet Counts
                            switch (p.planetClass.ToLower())
                            {
                                // planetClass is lowered before matching, so "Terra" and "terra"
                                // count alike. A class that matches no case adds to no class
                                // counter, but it was already counted in numPlanets.
                                case "terra":
                                    ++ret.terraPlanets;
                                    break;
                                case "desert":
                                    ++ret.desertPlanets;
                                    break;
                                case "selena":
                                    ++ret.selenaPlanets;
                                    break;
                                case "iceworld":
                                    ++ret.icePlanets;
                                    break;
                                case "titan":
                                    ++ret.titanPlanets;
                                    break;
                                case "oceania":
                                    ++ret.oceanPlanets;
                                    break;
                                case "icegiant":
                                    ++ret.iceGiants;
                                    break;
                                case "gasgiant":
                                    ++ret.gasGiants;
                                    break;
                            }
                        }

                    }
                    else if (type == "moon")
                    {
                        // Dwarf moons go to minorMoon and all other moons to majorMoons;
                        // isAsteroid is not checked for moons.
                        if(p.isDwarf)
                        {
                            ++ret.minorMoon;
                        }
                        else
                        {
                            ++ret.majorMoons;
                        }

                        // The first moon is stored and then compared with itself, which changes
                        // nothing. Dwarf moons can hold this record too.
                        if (ret.largestMoon == null)
                        {
                            ret.largestMoon = p;
                        }
                        if (p.radius > ret.largestMoon.radius)
                        {
                            ret.largestMoon = p;
                        }
                    }

                    // The counters from here on run for every Planet, whether it was classed as
                    // planet or moon, asteroids and dwarfs included.
                    if (p.hasLife)
                    {
                        ++ret.objectWithLife;
                    }

                    if (p.fluff.civ != null)
                        ++ret.civilizations;

                    // Only the exact strings "A" and "B" count; lower-case letters do not.
                    if (p.fluff.habClass == "A" || p.fluff.habClass == "B")
                    {
                        ++ret.colonizableWorlds;
                    }

                    // A missing atmosphere counts as not breathable.
                    if(p.fluff.atmo != null)
                    {
                        if (p.fluff.atmo.isBreathable)
                        {
                            ++ret.breathable;
                        }
                    }


                }
                
                
                
                else if(ss.allObjects[i] is Star)
                {
                    // Stars add only to stellarMasses and take no part in any count.
                    Star s = (Star)ss.allObjects[i];
                    ret.stellarMasses += s.mass;
                }
                
                
            }

            return ret;
        }
    }

    /// <summary>
    /// Result holder filled by getSystemStats. Counts start at zero, the mass totals sum each
    /// object's own mass field, and each Planet field stays null until a matching body is seen.
    /// </summary>
    public class SystemStats
    {
        public int numPlanets;
        public int numMinorPlanets;
        public int numAsteroids;
        public int majorMoons;
        public int minorMoon;
        public int objectWithLife;
        public int colonizableWorlds;
        public int civilizations;
        public int breathable;
        public double stellarMasses;
        public double planetMasses;

        public int gasGiants;
        public int iceGiants;
        public int terraPlanets;
        public int oceanPlanets;
        public int selenaPlanets;
        public int icePlanets;
        public int desertPlanets;
        public int titanPlanets;

        public Planet largestPlanet;
        public Planet largestTerristalPlanet;
        public Planet largestMoon;
        public Planet smallestPlanet;
        public Planet mostMassivePlanet;
        public Planet leastMassivePlanet;
        public Planet mostDensePlanet;
        public Planet leastDensePlanet;

    }
}
