/*
 * Works out surface temperatures for the planets of a StarSystem and also holds the
 * star-temperature lookup and the flux formulas those steps use. calculateSystemTemperatures runs
 * an OrbitSim and hands each non-star root object a FluxInfo built from the simulated flux. It
 * then gives every Planet the FluxInfo of itself or of its nearest ancestor that has one, and
 * turns that FluxInfo's statistics into temperatures. calculateSimpleSystem takes another route,
 * using the stars' combined output at periapsis, mean distance and apoapsis. setupStarTemps must
 * run before getStarTemp, because the lookup reads the static table it builds.
 */
using System;
using System.Collections.Generic;

namespace SystemReport
{
    class TemperatureCalc
    {
        /// <summary>
        /// Passed to each OrbitSim that calculateSystemTemperatures creates.
        /// </summary>
        public static bool spaceEngineTempMode = true;
        /// <summary>
        /// The two values getSystemType returns.
        /// </summary>
        public const int SIMPLE = 1;
        public const int COMPLEX = 2;
        /// <summary>
        /// Maps luminosity class, then spectral class, to ten temperatures indexed by subclass. It
        /// stays null until setupStarTemps runs.
        /// </summary>
        public static Dictionary<string, Dictionary<string, int[]>> starTemps;
        public static ulong ticks;
        public static double totalTicks;
        public static TimeSpan simulationTime;

        /// <summary>
        /// Order matters: passFluxes reads the finished simulation, and calculateTemps reads the
        /// FluxInfo objects that passFluxes sets.
        /// </summary>
        public static void calculateSystemTemperatures(StarSystem ss)
        {
            OrbitSim os = new OrbitSim(ss, TemperatureCalc.spaceEngineTempMode);
            os.doSim();
            passFluxes(os);
            calculateTemps(ss);
        }

        /// <summary>
        /// The summed totalFlux of all stars is treated as if it came from one point at each body's
        /// distance.
        /// </summary>
        private static void calculateSimpleSystem(StarSystem ss)
        {
            List<SpaceObject> stars = ss.primary.getObjectType(SpaceObjectType.STAR, 2, null);

            double flux = 0;
            for(int i = 0; i < stars.Count; ++i)
            {
                Star s = (Star)stars[i];
                flux += s.totalFlux;
            }
            List<SpaceObject> objs = ss.primary.getObjectType(10001, 1, null);

            for (int i = 0; i < objs.Count; ++i)
            {
                Planet p = null;
                Double sma = 0;
                Double ecc = 0;
                sma = objs[i].semiMajorAxis;
                ecc = objs[i].eccentricity;
                bool isDouble = false;

                // A type-1 object is not used as the Planet itself. Its first child is used
                // instead, while the orbit values were already read from the object.
                if (objs[i].type == 1)
                {
                    p = (Planet)objs[i].children[0];
                    isDouble = true;
                }
                else
                {
                    p = (Planet)objs[i];
                }

                // The distance is converted to meters; eccentricity needs no conversion.
                sma = Helper.AUtoMeters(sma);

                double avgAt;
                double apoa = sma * (1 + ecc),
                       peri = sma * (1 - ecc);

                // lowConstant is taken at periapsis, the shortest distance, so it is the largest
                // flux and feeds highTemp; highConstant, at apoapsis, feeds lowTemp. With e = 0.5
                // the periapsis flux is nine times the apoapsis flux, because flux falls with the
                // square of distance.
                double lowConstant = getStellarConstant(flux, peri);
                double highConstant = getStellarConstant(flux, apoa);

                avgAt = getStellarConstant(flux, sma);

                p.lowTemp = getPlanetTemp(highConstant, p.albedo, p.greenhouseEffect);
                p.avgTemp = getPlanetTemp(avgAt, p.albedo, p.greenhouseEffect);
                p.highTemp = getPlanetTemp(lowConstant, p.albedo, p.greenhouseEffect);

                // Moons of p that are planets get the same three temperatures from p's orbit, each
                // computed with the moon's own albedo and greenhouse.
                if(p.children.Count > 0)
                {
                    for(int j = 0; j < p.children.Count; ++j)
                    {
                        if(p.children[j].type == SpaceObjectType.PLANET)
                        {
                            Planet m = (Planet)p.children[j];
                            m.lowTemp = getPlanetTemp(highConstant, m.albedo, m.greenhouseEffect);
                            m.avgTemp = getPlanetTemp(avgAt, m.albedo, m.greenhouseEffect);
                            m.highTemp = getPlanetTemp(lowConstant, m.albedo, m.greenhouseEffect);
                        }
                    }
                }

                // For a type-1 object, every Planet child, p included, is set again from the same
                // values.
                if (isDouble)
                {
                    for (int j = 0; j < p.parent.children.Count; ++j)
                    {
                        if (p.parent.children[j].type == SpaceObjectType.PLANET)
                        {
                            Planet m = (Planet)p.parent.children[j];
                            m.lowTemp = getPlanetTemp(highConstant, m.albedo, m.greenhouseEffect);
                            m.avgTemp = getPlanetTemp(avgAt, m.albedo, m.greenhouseEffect);
                            m.highTemp = getPlanetTemp(lowConstant, m.albedo, m.greenhouseEffect);
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Returns SIMPLE for exactly one star. For two stars it returns SIMPLE only when they
        /// share a parent, pass the check on that parent's first two children, and have no children
        /// themselves. Every other star count, zero and three included, gives COMPLEX.
        /// </summary>
        public static int getSystemType(StarSystem ss)
        {
            List<SpaceObject> stars = ss.primary.getObjectType(SpaceObjectType.STAR, 2, null);

            if(stars.Count == 1)
            {
                return TemperatureCalc.SIMPLE;
            }
            else if(stars.Count == 2)
            {
                if(stars[0].parent == stars[1].parent)
                {
                    if(stars[0].parent.children[0] == stars[0].parent.children[1])
                    {
                        if(stars[0].children.Count == 0 && 
                            stars[1].children.Count == 0)
                        {
                            return TemperatureCalc.SIMPLE;
                        }
                    }
                }
            }
            return TemperatureCalc.COMPLEX;
        }



        /// <summary>
        /// For each simulated object whose root is not a Star, builds a FluxInfo from that object
        /// and os.ticks and stores it on the root object, not on the simulated object. When several
        /// objects share a root, the last one in os.allObjects sets the value that stays.
        /// </summary>
        public static void passFluxes(OrbitSim os)
        {
            for(int i = 0; i < os.allObjects.Count; ++i)
            {
                SpaceObject s = os.allObjects[i].rootObject;
                if (!(s is Star) )
                {
                    s.fluxInfo = new FluxInfo(os.allObjects[i], os.ticks);
                    // The flux list is cleared only after the FluxInfo has been built from the
                    // object.
                    os.allObjects[i].flux.Clear();
                }
            }
        }

        /// <summary>
        /// Only Planets are handled. A Planet with no FluxInfo anywhere up its parent chain keeps
        /// its earlier temperatures.
        /// </summary>
        public static void calculateTemps(StarSystem ss)
        {
            List<SpaceObject> objs = ss.allObjects;
            for (int i = 0; i < objs.Count; ++i)
            {
                if (!(objs[i] is Star))
                {
                    if (objs[i] is Planet)
                    {
                        Planet p = (Planet)objs[i];
                        passFlux(p);
                        if (objs[i].fluxInfo != null)
                        {
                            calculateTemps(p);
                        }
                    }
                }
            }

        }

        private static void passFlux(Planet p)
        {
            passFlux(p, p);
        }

        /// <summary>
        /// Climbs from lookAt toward the root and copies the first FluxInfo it finds, checking p's
        /// own first. Example: a moon without one takes its planet's. If the root is reached
        /// without finding one, p.fluxInfo is left as it was.
        /// </summary>
        private static void passFlux(Planet p, SpaceObject lookAt)
        {
            if (lookAt.fluxInfo != null)
            {
                p.fluxInfo = lookAt.fluxInfo;
            }
            else
            {
                if (lookAt.parent != null)
                {
                    passFlux(p, lookAt.parent);
                }
            }
        }

        /// <summary>
        /// All seven temperatures use the same albedo and greenhouse and differ only in which
        /// FluxInfo value is fed in; the maximum flux gives highTemp.
        /// </summary>
        private static void calculateTemps(Planet p)
        {
            if (p.fluxInfo == null) return;

            double ab = p.albedo;
            double gh = p.greenhouseEffect;

            p.highTemp = getPlanetTemp(p.fluxInfo.maximumFlux, ab, gh);
            p.avgTemp = getPlanetTemp(p.fluxInfo.averageFlux, ab, gh);
            p.lowTemp = getPlanetTemp(p.fluxInfo.minimumFlux, ab, gh);
            p.medianTemp = getPlanetTemp(p.fluxInfo.median, ab, gh);
            p.firstQuartileTemp = getPlanetTemp(p.fluxInfo.firstQuartile, ab, gh);
            p.thirdQuartileTemp = getPlanetTemp(p.fluxInfo.thirdQuartile, ab, gh);
            p.nowTemp = getPlanetTemp(p.fluxInfo.nowFlux, ab, gh);
        }




        /// <summary>
        /// Rebuilds starTemps from scratch, so a second call replaces the whole table. Each outer
        /// key is a luminosity class, and each inner dictionary maps a spectral class to ten
        /// values, one per subclass from 0 to 9.
        /// </summary>
        public static void setupStarTemps()
        {
            Dictionary<String, int[]> v;
            v = new Dictionary<String, int[]>();
            starTemps = new Dictionary<String, Dictionary<string, int[]>>();

            v.Add("T", new int[] { 1425, 1350, 1275, 1200, 1140, 1080, 1020, 900, 800, 750 });
            v.Add("L", new int[] { 1960, 1930, 1900, 1850, 1800, 1740, 1680, 1620, 1560, 1500 });
            v.Add("M", new int[] { 3850, 3720, 3580, 3470, 3370, 3240, 3050, 2940, 2640, 2500 });
            v.Add("K", new int[] { 5250, 5080, 4900, 4730, 4590, 4350, 4200, 4060, 3990, 3920 });
            v.Add("G", new int[] { 6030, 5940, 5860, 5830, 5800, 5770, 5700, 5630, 5570, 5410 });
            v.Add("F", new int[] { 7200, 7050, 6890, 6740, 6590, 6440, 6360, 6280, 6200, 6110 });
            v.Add("A", new int[] { 9520, 9230, 8970, 8720, 8460, 8200, 8020, 7850, 7580, 7390 });
            v.Add("B", new int[] { 30000, 25400, 22000, 18700, 17000, 15400, 14000, 13000, 11900, 10500 });
            v.Add("O", new int[] { 52500, 52500, 52500, 52500, 48000, 44500, 41000, 38000, 35800, 33000 });
            v.Add("WN", new int[] { 60000, 60000, 60000, 60000, 60000, 60000, 60000, 54000, 46000, 38000 });
            v.Add("WC", new int[] { 50000, 50000, 50000, 50000, 47000, 43000, 39000, 32000, 29000, 29000 });
            v.Add("C", new int[] { 3850, 3720, 3580, 3470, 3370, 3240, 3050, 2940, 2640, 2500 });
            v.Add("S", new int[] { 3850, 3720, 3580, 3470, 3370, 3240, 3050, 2940, 2640, 2500 });

            // The D classes are stored under "V", which is where getStarTemp looks for any class
            // starting with D.
            v.Add("DA", new int[] { 47300, 47300, 47300, 47300, 44100, 42500, 39500, 37000, 34700, 32000 });
            v.Add("DB", new int[] { 26000, 20800, 18500, 16200, 15100, 13600, 13000, 12200, 11200, 10300 });
            v.Add("DO", new int[] { 7700, 7500, 7350, 7150, 7000, 6900, 6500, 6300, 6100, 5800 });
            v.Add("DQ", new int[] { 5500, 5350, 5200, 5050, 4950, 4850, 4750, 4660, 4600, 4500 });
            v.Add("DZ", new int[] { 4420, 4330, 4250, 4080, 3950, 3850, 3760, 3700, 3680, 3660 });
            v.Add("DC", new int[] { 9730, 9230, 9080, 8770, 8610, 8510, 8310, 8150, 7950, 7800 });

            starTemps.Add("V", v);

            starTemps.Add("0", new Dictionary<string, int[]>());
            starTemps["0"].Add("M", new int[] { 3650, 3550, 3450, 3200, 2980, 2800, 2600, 2600, 2600, 2600 });
            starTemps["0"].Add("K", new int[] { 4420, 4330, 4250, 4080, 3950, 3850, 3760, 3700, 3680, 3660 });
            starTemps["0"].Add("G", new int[] { 5550, 5350, 5200, 5050, 4950, 4850, 4750, 4660, 4600, 4500 });
            starTemps["0"].Add("F", new int[] { 7700, 7500, 7350, 7150, 7000, 6900, 6500, 6300, 6100, 5800 });
            starTemps["0"].Add("A", new int[] { 9730, 9230, 9080, 8770, 8610, 8510, 8310, 8150, 7950, 7800 });
            starTemps["0"].Add("B", new int[] { 26000, 20800, 18500, 16200, 15100, 13600, 13000, 12200, 11200, 10300 });
            starTemps["0"].Add("O", new int[] { 47300, 47300, 47300, 47300, 44100, 42500, 39500, 37000, 34700, 32000 });


            starTemps.Add("Ia", new Dictionary<string, int[]>());
            // Ia, Ib and II add the very same array objects as 0 rather than copies, so changing
            // an entry in one changes it in all four.
            starTemps["Ia"].Add("M", starTemps["0"]["M"]);
            starTemps["Ia"].Add("K", starTemps["0"]["K"]);
            starTemps["Ia"].Add("G", starTemps["0"]["G"]);
            starTemps["Ia"].Add("F", starTemps["0"]["F"]);
            starTemps["Ia"].Add("A", starTemps["0"]["A"]);
            starTemps["Ia"].Add("B", starTemps["0"]["B"]);
            starTemps["Ia"].Add("O", starTemps["0"]["O"]);

            starTemps.Add("Ib", new Dictionary<string, int[]>());
            starTemps["Ib"].Add("M", starTemps["0"]["M"]);
            starTemps["Ib"].Add("K", starTemps["0"]["K"]);
            starTemps["Ib"].Add("G", starTemps["0"]["G"]);
            starTemps["Ib"].Add("F", starTemps["0"]["F"]);
            starTemps["Ib"].Add("A", starTemps["0"]["A"]);
            starTemps["Ib"].Add("B", starTemps["0"]["B"]);
            starTemps["Ib"].Add("O", starTemps["0"]["O"]);

            starTemps.Add("II", new Dictionary<string, int[]>());
            starTemps["II"].Add("M", starTemps["0"]["M"]);
            starTemps["II"].Add("K", starTemps["0"]["K"]);
            starTemps["II"].Add("G", starTemps["0"]["G"]);
            starTemps["II"].Add("F", starTemps["0"]["F"]);
            starTemps["II"].Add("A", starTemps["0"]["A"]);
            starTemps["II"].Add("B", starTemps["0"]["B"]);
            starTemps["II"].Add("O", starTemps["0"]["O"]);

            starTemps.Add("III", new Dictionary<string, int[]>());
            starTemps["III"].Add("M", new int[] { 3800, 3720, 3620, 3530, 3430, 3330, 3240, 3240, 3240, 3240 });
            starTemps["III"].Add("K", new int[] { 4750, 4600, 4420, 4200, 4000, 3950, 3900, 3850, 3830, 3810 });
            starTemps["III"].Add("G", new int[] { 5850, 5650, 5450, 5350, 5250, 5150, 5050, 5070, 4900, 4820 });
            starTemps["III"].Add("F", new int[] { 7150, 7000, 6870, 6720, 6570, 6470, 6350, 6250, 6150, 6080 });
            starTemps["III"].Add("A", new int[] { 10100, 9480, 9000, 8600, 8300, 8100, 7850, 7650, 7450, 7250 });
            starTemps["III"].Add("B", new int[] { 29000, 24000, 20300, 17100, 16000, 15000, 14100, 13200, 12400, 11000 });
            starTemps["III"].Add("O", new int[] { 50000, 50000, 50000, 50000, 45500, 42500, 39500, 37000, 34700, 32000 });

            starTemps.Add("IV", new Dictionary<string, int[]>());
            // IV shares the arrays of III in the same way.
            starTemps["IV"].Add("M", starTemps["III"]["M"]);
            starTemps["IV"].Add("K", starTemps["III"]["K"]);
            starTemps["IV"].Add("G", starTemps["III"]["G"]);
            starTemps["IV"].Add("F", starTemps["III"]["F"]);
            starTemps["IV"].Add("A", starTemps["III"]["A"]);
            starTemps["IV"].Add("B", starTemps["III"]["B"]);
            starTemps["IV"].Add("O", starTemps["III"]["O"]);


            starTemps.Add("VI", new Dictionary<string, int[]>());
            // VI shares only the O to M arrays of V, so a lookup under VI for any other class
            // throws KeyNotFoundException.
            starTemps["VI"].Add("M", starTemps["V"]["M"]);
            starTemps["VI"].Add("K", starTemps["V"]["K"]);
            starTemps["VI"].Add("G", starTemps["V"]["G"]);
            starTemps["VI"].Add("F", starTemps["V"]["F"]);
            starTemps["VI"].Add("A", starTemps["V"]["A"]);
            starTemps["VI"].Add("B", starTemps["V"]["B"]);
            starTemps["VI"].Add("O", starTemps["V"]["O"]);

        }


        /// <summary>
        /// Picks a temperature from the class strings. X and Q return fixed values, and a class
        /// matched by no branch returns 0. The subclass indexes an array of ten, so it must be from
        /// 0 to 9.
        /// </summary>
        public static int getStarTemp(Star s)
        {
            if (s.stellarClass == "X")
                return 3;
            if (s.stellarClass == "Q")
                return 100000;
            if (s.stellarClass.StartsWith("D"))
            {
                // For a D class, a subclass of -1 is changed to 9 on the star itself, so later
                // reads of stellarSubclass also see 9.
                if (s.stellarSubclass == -1)
                {
                    s.stellarSubclass = 9;
                }
                return TemperatureCalc.starTemps["V"][s.stellarClass][s.stellarSubclass];
            }
            else if (s.stellarClass.IndexOfAny(new char[] { 'O', 'B', 'A', 'F', 'G', 'K', 'M' }) == 0)
            {
                // A class whose first letter is O, B, A, F, G, K or M is looked up under the
                // star's luminosityRating. A rating or class missing from the table throws
                // KeyNotFoundException.
                return TemperatureCalc.starTemps[s.luminosityRating][s.stellarClass][s.stellarSubclass];
            }
            else if (TemperatureCalc.starTemps["V"].ContainsKey(s.stellarClass))
            {
                // Other classes present under V, such as WN, WC, C and S, use the V table whatever
                // the luminosity rating is.
                return TemperatureCalc.starTemps["V"][s.stellarClass][s.stellarSubclass];
            }
            return 0;
        }


        /// <summary>
        /// Total output is T^4 times 0.000000056704 times the sphere area 4πr². The radius is first
        /// multiplied by 1000, which turns the km radius used in the star table into meters.
        /// </summary>
        public static double getStarFlux(Star s)
        {
            double temp = (Math.Pow(s.temperature, 4) * 0.000000056704);
            double ts = 4 * Math.PI * Math.Pow(s.radius * 1000, 2);
            return temp * ts;
        }


        /// <summary>
        /// Spreads starFlux over a sphere of the given radius, so doubling the distance quarters
        /// the result.
        /// </summary>
        public static double getStellarConstant(double starFlux, double distance)
        {
            double ds = 4 * Math.PI * (distance * distance);
            return starFlux / ds;
        }

        /// <summary>
        /// Divides the flux by 4, keeps the part the albedo does not reflect, and solves flux =
        /// 0.000000056704 · T^4 for T. greenhouse is then added directly to that temperature.
        /// Example: an albedo of 1 leaves tmp at 0, so the result equals greenhouse.
        /// </summary>
        public static double getPlanetTemp(double starConstant, double abledo, double greenhouse)
        {
            double tmp = (starConstant / 4) * (1 - abledo);
            return Math.Pow(tmp / 0.000000056704, .25) + (greenhouse);
        }

        /// <summary>
        /// Inverse of getPlanetTemp with zero albedo and zero greenhouse:
        /// getPlanetTemp(getFluxFromTemp(T), 0, 0) returns T.
        /// </summary>
        public static double getFluxFromTemp(double temp)
        {
            return Math.Pow(temp, 4) * 5.6704E-8 * 4;
        }
    }
}
