/*
 * Creates seeded, repeatable extras for a star system through one shared instance, sFluff, whose
 * Random is reached through the static property r. GenerateFluff creates that instance if needed,
 * seeded with the system's rSeed, sets the system age from the first star found, picks the
 * system's trace gases, builds a PlanetFluff for each planet and collects system stats. doBelts
 * runs afterwards on the same system to insert asteroid belts into the tree. reset clears the
 * instance so the next system gets a fresh Random.
 */
using System;
using System.Collections.Generic;

namespace SystemReport
{
    public class SystemFluff
    {
        /// <summary>
        /// Static and never changed by reset, so belt ids keep rising across every system handled
        /// in the process.
        /// </summary>
        private static int lastBelt = 1000000;

        public static SystemFluff sFluff;

        public StarSystem system;

        public double systemAge;

        public Random random;

        /// <summary>
        /// Throws a NullReferenceException if no instance has been created yet.
        /// </summary>
        public static Random r
        {
            get
            {
                return sFluff.random;
            }
        }

        public List<Gas> systemGas;

        public List<AsteroidBelt> belts;

        public SystemStats stats;

        public static void setupRandom(int rSeed)
        {
            // An existing instance keeps its Random, so a different seed is ignored until reset is
            // called.
            if(sFluff == null){
                SystemFluff.sFluff = new SystemFluff();
                SystemFluff.sFluff.random = new Random(rSeed);
            }

        }

        public static void reset()
        {
            sFluff = null;
        }

        private SystemFluff()
        {

        }

        public static void GenerateFluff(StarSystem ss)
        {
            if (sFluff == null)
            {
                SystemFluff.sFluff = new SystemFluff();
                SystemFluff.sFluff.random = new Random(ss.rSeed);
            }

            SystemFluff.sFluff.system = ss;

            List<Star> stars = new List<Star>();
            for(int i = 0; i < ss.allObjects.Count; i++){
                if (ss.allObjects[i] is Star)
                {
                    stars.Add((Star)ss.allObjects[i]);
                }
            }

            // Takes the first Star in allObjects order; the age is scaled by 10^9, so 4.6 becomes
            // 4.6e9.
            SystemFluff.sFluff.systemAge = stars[0].age * Math.Pow(10, 9);

            SystemFluff.sFluff.selectSystemGases();

            for(int i = 0; i < ss.allObjects.Count; i++){
                if(ss.allObjects[i] is Planet){
                    Planet p = (Planet)(ss.allObjects[i]);
                    p.fluff = new PlanetFluff(p);
                }
            }

            SystemFluff.sFluff.stats = SystemStater.getSystemStats(ss);

        }

        public void selectSystemGases()
        {
            systemGas = new List<Gas>();
            // Next(0, 101) returns 0 to 100: 0–64 gives Argon, 65–84 Krypton, 85–93 Xenon and
            // 94–100 Neon. The second draw is kept only if it differs from the first, so the list
            // holds one or two gases; draws of 70 and 30 give Krypton, then Argon.
            for (int i = 0; i < 2; i++)
            {
                int g = r.Next(0, 101);
                Gas gas = null;
                if (g < 65){
                    gas = new Gas("Argon", "Ar", false);
                }else if (g < 85){
                    gas = new Gas("Krypton", "Kr", false);
                }else if (g < 94){
                    gas = new Gas("Xenon", "Xe", false);
                }else{
                    gas = new Gas("Neon", "Ne", false);
                }
                if (i == 1 && systemGas[0].shortName != gas.shortName)
                {
                    systemGas.Add(gas);
                } else if (i == 0) {
                    systemGas.Add(gas);
                }
            }
        }

        public void doBelts(){
            
            // Needs system to be set by GenerateFluff first. Each belt takes its inner edge's
            // semi-major axis, is attached to the parent of its first object and is added to
            // allObjects.
            SystemFluff.sFluff.belts = AsteroidBeltFinder.findBelts(system);
            for (int i = 0; i < SystemFluff.sFluff.belts.Count; i++)
            {
                SystemFluff.sFluff.belts[i].semiMajorAxis = SystemFluff.sFluff.belts[i].innerEdge.semiMajorAxis;
                SystemFluff.sFluff.belts[i].objects[0].parent.addChild(SystemFluff.sFluff.belts[i]);
                system.allObjects.Add(SystemFluff.sFluff.belts[i]);
                SystemFluff.sFluff.belts[i].id = lastBelt;
                lastBelt++;
            }
            // Sorts after all belts are attached, so the belts take their place in orbit order.
            SystemFluff.sFluff.system.sort();
        }

    }
}
