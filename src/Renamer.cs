/*
 * Assigns two kinds of names to every object of a StarSystem: science-fiction designations built
 * from the orbit tree, and random words from RandomWordGenerator, depending on the mode. The
 * constructor does all the work; names are first collected in one NameHolder per object and
 * written back to the objects only at its end. Designations are given top-down from the primary:
 * stars take successive capital letters, planets around stars take Roman numerals, and moons take
 * lowercase letters. Stellar barycenters come last and take the letters of their stars.
 */
using System.Collections.Generic;

namespace SystemReport
{
    class Renamer
    {
        StarSystem ss;
        /// <summary>
        /// Next capital letter to give a star; it advances across the whole tree, so letters follow
        /// the depth-first naming order.
        /// </summary>
        char currentStarName;
        List<NameHolder> names;
        private bool sciFi;
        /// <summary>
        /// The modes build on each other: each level also does everything the lower levels do.
        /// </summary>
        private int NO_RANDOMS = 0, SYSTEM_ONLY = 1, RANDOM_LIFE = 2, RANDOM_ALL = 3, mode;
        public Renamer(StarSystem ss, bool sciFi, int randomMode)
        {
            // One holder per object in allObjects; getObject finds holders by reference, so an
            // object outside this list has no holder.
            names = new List<NameHolder>();
            for (int i = 0; i < ss.allObjects.Count; i++)
            {
                names.Add(new NameHolder(ss.allObjects[i]));
            }
            this.sciFi = sciFi;
            mode = randomMode;
            this.ss = ss;
            if (sciFi)
            {
                scifiNameStars();
            }
            // From SYSTEM_ONLY up, the system gets a random word, which also becomes the primary's
            // random name.
            if (randomMode >= SYSTEM_ONLY)
            {
                ss.name = RandomWordGenerator.Word();
                getObject(ss.primary).randomName = ss.name;
            }
            if (randomMode >= RANDOM_LIFE)
            {
                for(int i = 0;i < names.Count;i++)
                {
                    if(names[i].o is Planet)
                    {
                        Planet p = (Planet)names[i].o;
                        // In RANDOM_ALL a life-bearing planet that orbits a star or a barycenter
                        // with star children gets a second word, which replaces the first.
                        if (p.hasLife)
                            names[i].randomName = RandomWordGenerator.Word();
                        // In RANDOM_ALL every lifeless non-dwarf gets a word, and other planets
                        // get one only when they orbit a star or a stellar barycenter.
                        if (!p.hasLife && !p.isDwarf && randomMode == RANDOM_ALL)
                        {
                            names[i].randomName = RandomWordGenerator.Word();
                        }
                        else if ((p.parent is Star || p.parent.hasStarChildren) && randomMode == RANDOM_ALL)
                        {
                            names[i].randomName = RandomWordGenerator.Word();
                        }
                    }
                }
            }
            // Writing back replaces any earlier names on the objects, with null where nothing was
            // assigned, e.g. every sciFiName becomes null when sciFi is false.
            for (int i = 0; i < names.Count; i++)
            {
                names[i].o.sciFiName = names[i].sciFiName;
                names[i].o.randomName = names[i].randomName;
            }
        }
        
        private void scifiNameStars()
        {
            currentStarName = 'A';
            List<Star> stars = new List<Star>();
            for(int i = 0;i < ss.allObjects.Count;i++ )
            {
                if(ss.allObjects[i] is Star)
                    stars.Add((Star)ss.allObjects[i]);
            }
            // A lone star is left without a letter; with two or more, a star primary takes 'A' and
            // later stars continue from 'B'.
            if(stars.Count > 1 && ss.primary is Star)
            {
                getObject(ss.primary).sciFiName = "" + currentStarName;
                currentStarName++;
            }
            // Barycenters are named after the tree walk, because stellar barycenters are built
            // from the letters their stars received.
            nameChildren(ss.primary);
            nameBarycenters();
        }

        /// <summary>
        /// Walks the tree depth-first from o, naming each unnamed child and then its own children;
        /// the counters are local, so each parent restarts at I, 'a' or 1.
        /// </summary>
        private void nameChildren(SpaceObject o)
        {
            int romanCounter = 0;
            int dwarfCounter = 0;
            int asteroidCounter = 0;
            bool childrenAreMoons = false;
            // True when o is a planet or a barycenter with no star children, meaning its children
            // are named as moons.
            if (o is Planet || (!o.hasStarChildren && !(o is Star)))
                childrenAreMoons = true;

            for (int i = 0; i < o.children.Count; i++)
            {
                // A child that already has a designation is not renamed but is still walked, so
                // its own children get names.
                if (getObject(o.children[i]).sciFiName != null)
                {
                    nameChildren(o.children[i]);
                }
                else
                {
                    // A star child takes the next capital letter, wherever it sits in the tree.
                    if (o.children[i] is Star)
                    {
                        getObject(o.children[i]).sciFiName = "" + currentStarName;
                        currentStarName++;
                    }
                    else if (o.children[i] is Planet || !o.children[i].hasStarChildren)
                    {
                        bool isDwarf;
                        bool isAsteroid = false;
                        Planet p;
                        // For a planet barycenter the dwarf flag comes from its first child, which
                        // must be a Planet for the cast to hold; asteroid status is read only from
                        // a planet itself.
                        if (!(o.children[i] is Planet))
                        {
                            p = (Planet)o.children[i].children[0];
                            isDwarf = p.isDwarf;
                        }
                        else
                        {
                            p = (Planet)o.children[i];
                            isDwarf = p.isDwarf;
                            isAsteroid = p.isAsteroid;
                        }
                        // The first child of a planet barycenter shares the barycenter's
                        // designation; this branch leaves romanCounter at 0, so barycenter 'III'
                        // gives its bodies 'III', 'a', 'b'.
                        if (childrenAreMoons && i == 0 && o.type == 1)
                        {
                            getObject(o.children[i]).sciFiName = getObject(o).sciFiName;
                        }
                        else if (!childrenAreMoons)
                        {
                            // Around a star, dwarfs get 'DP n', asteroids 'A n' and other planets
                            // Roman numerals, each with its own count, e.g. planet, dwarf, planet
                            // gives I, DP 1, II.
                            if (isDwarf)
                            {
                                dwarfCounter++;
                                getObject(o.children[i]).sciFiName = "DP " + dwarfCounter;
                            }
                            else if (isAsteroid)
                            {
                                asteroidCounter++;
                                getObject(o.children[i]).sciFiName = "A" + asteroidCounter;
                            }
                            else
                            {
                                romanCounter++;
                                getObject(o.children[i]).sciFiName = Helper.ToRoman(romanCounter);
                            }
                        }
                        else
                        {
                            // Around a planet, small bodies get 'DM n' and the others letters from
                            // 'a', driven by the same counter as the numerals.
                            if (isDwarf || isAsteroid)
                            {
                                dwarfCounter++;
                                getObject(o.children[i]).sciFiName = "DM " + dwarfCounter;
                            }
                            else
                            {
                                getObject(o.children[i]).sciFiName = "" + (char)('a' + romanCounter);
                                romanCounter++;
                            }
                        }
                    }
                    // Recursion comes after naming, so a barycenter's designation exists before
                    // its first child copies it.
                    nameChildren(o.children[i]);
                }
            }
        }

        private void nameBarycenters()
        {                  
            // Numbers stellar barycenters whose direct children include no star.
            int barycounter = 1;
            for (int i = 0; i < ss.allObjects.Count; i++)
            {
                if (ss.allObjects[i].type == 1)
                {
                    if (ss.allObjects[i].hasStarChildren)
                    {
                        string s = "";
                        // The letters of direct star children are joined in child order, e.g.
                        // stars 'B' and 'C' give 'BC'.
                        for (int ii = 0; ii < ss.allObjects[i].children.Count; ii++)
                        {
                            if (ss.allObjects[i].children[ii] is Star)
                                s += getObject(ss.allObjects[i].children[ii]).sciFiName;
                        }
                        if (s == "")
                        {
                            s = "BYC " + barycounter;
                            barycounter++;
                        }
                        // The primary barycenter keeps no designation.
                        if (ss.allObjects[i] != ss.primary)
                        {
                            getObject(ss.allObjects[i]).sciFiName = s;
                        }
                    }
                    else
                    {
                        // A planet barycenter takes its first child's designation, so it needs at
                        // least one child.
                        getObject(ss.allObjects[i]).sciFiName = getObject(ss.allObjects[i].children[0]).sciFiName;
                    }
                }
            }
        }

        /// <summary>
        /// Linear search by reference; returns null for objects outside allObjects.
        /// </summary>
        private NameHolder getObject(SpaceObject o)
        {
            for (int i = 0; i < names.Count; i++)
            {
                if (names[i].o == o)
                    return names[i];
            }
            return null;
        }
    }
    /// <summary>
    /// Holds the pending names for one object until the Renamer constructor copies them back.
    /// </summary>
    class NameHolder
    {
        public SpaceObject o;
        public string sciFiName;
        public string randomName;

        public NameHolder(SpaceObject o)
        {
            this.o = o;
        }
    }
}
