/*
 * Tests of the rules the jobs rest on: the parser, star classes and temperatures, planet physics,
 * designations and random names, the belt finder, habitability classes and planet class codes.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace SystemReport.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// Field lines for one star body, passed as the fields of `obj` for every star in the
        /// scripts built here. Each line ends in a newline, so the text splices straight into the
        /// object body.
        /// </summary>
        const string STAR = "    Class \"G2 V\"\n    Mass 1\n    Radius 700000\n    Age 4\n    Luminosity 1\n    RotationPeriod 600\n    Obliquity 0\n";

        /// <summary>
        /// One object of a system script; a null parent gives a static orbit.
        /// </summary>
        static string obj(string kind, string name, string parent, double sma, string fields)
        {
            // Writes the header as the kind, a tab, then the quoted name, and opens the body
            // brace.
            string text = kind + "\t\"" + name + "\"\n{\n";
            // `ParentBody` and `EqAscendNode` are written only for orbiting objects, so a root
            // star carries no parent line at all.
            if (parent != null)
                text += "    ParentBody \"" + parent + "\"\n    EqAscendNode 0\n";
            // The caller's fields go before the `Orbit` block. `rock` and `STAR` already end in a
            // newline, so the extra newline here leaves a blank line, which the parser must
            // tolerate.
            text += fields + "\n    Orbit\n    {\n";
            if (parent == null)
                text += "        Type \"Static\"\n";
            else
                text += "        SemiMajorAxis " + sma + "\n        Period " + sma + "\n        Eccentricity 0\n        Inclination 0\n        AscendingNode 0\n        ArgOfPericenter 0\n        MeanAnomaly 0\n";
            return text + "    }\n}\n\n";
        }

        /// <summary>
        /// Body fields of class Selena with the given mass and radius and a fixed albedo of 0.1.
        /// The same helper serves planets, asteroids, dwarfs and the comet alike.
        /// </summary>
        static string rock(double mass, double radius)
        {
            return "    Class \"Selena\"\n    Mass " + mass + "\n    Radius " + radius + "\n    Albedo 0.1\n";
        }

        /// <summary>
        /// Writes the script to the relative path `test.sc` after `JobTests.newWorkDir`, then
        /// parses that same path. Like `parseSample`, it runs `TemperatureCalc.setupStarTemps`
        /// before every parse.
        /// </summary>
        static StarSystem parse(string text)
        {
            JobTests.newWorkDir();
            File.WriteAllText("test.sc", text);
            TemperatureCalc.setupStarTemps();
            return new Parser().parse("test.sc");
        }

        static StarSystem parseSample(string name)
        {
            TemperatureCalc.setupStarTemps();
            return new Parser().parse(JobTests.data(name));
        }

        [Fact]
        public void Parser_ReadsSectionsMultiWordValuesAndMissingRotation()
        {
            // Sol's sample file covers the atmosphere and life sections, multi-word values such as
            // the three life words, rings, and a moon without a rotation period.
            StarSystem sol = parseSample("Sol.sc");
            Planet earth = (Planet)sol.getObject("Earth");
            Assert.Equal(1.0, earth.atmoPressure);
            Assert.Equal("Earth", earth.atmoType);
            Assert.Equal(33, earth.greenhouseEffect);
            Assert.True(earth.hasLife);
            Assert.Equal(new[] { "Organic", "Multicellular", "Marine" }, new[] { earth.lifeClass, earth.lifeType, earth.lifeBiome });
            Planet saturn = (Planet)sol.getObject("Saturn");
            Assert.True(saturn.hasRings);
            Assert.Equal(new[] { 74500.0, 140220.0 }, new[] { saturn.innerRings, saturn.outerRings });
            // Io's rotation is absent from the file. The expected value is 0.00485 × 24 × 365.25 ≈
            // 42.515, a year-based figure turned into hours.
            Assert.Equal(0.00485 * 24 * 365.25, ((Planet)sol.getObject("Io")).rotationPeriod, 6);
            Assert.Equal("V", ((Star)sol.primary).luminosityRating);
            Assert.True(sol.primary.isStatic);

            Parser parser = new Parser();
            // `split` drops the empty pieces left by runs of spaces, keeps the first word as the
            // key, and joins the rest with single spaces, so "is   nice" becomes "is nice".
            Assert.Equal(new[] { "earth", "is nice" }, parser.split("     earth  is   nice", new[] { ' ' }));
            // A lone key with padding on both sides still yields exactly one element, not an empty
            // value.
            Assert.Equal(new[] { "Mass" }, parser.split("  Mass ", new[] { ' ' }));

            // Misty's atmosphere holds a nested `Composition` block. The test checks that the
            // inner closing braces do not end Misty early: `Next` must still be a second child of
            // the star, and the pressure inside the nested block must be read.
            StarSystem nested = parse(obj("Star", "Solo", null, 0, STAR)
                + obj("Planet", "Misty", "Solo", 1, rock(1, 6000) + "    Atmosphere\n    {\n        Model \"Mars\"\n        Composition\n        {\n            CO2 95\n        }\n        Pressure 0.5\n    }\n")
                + obj("Planet", "Next", "Solo", 2, rock(1, 6000)));
            Assert.Equal(new[] { "Misty", "Next" }, nested.primary.children.Select(c => c.name));
            Assert.Equal(0.5, ((Planet)nested.getObject("Misty")).atmoPressure);

            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE the decimal separator is a comma. Re-parsing Sol under it checks that
            // "0.3", "23.44" and "1" are still read as dot decimals.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                earth = (Planet)parseSample("Sol.sc").getObject("Earth");
            }
            finally
            {
                // The culture is restored in `finally`, so a failed parse cannot leave the German
                // culture set for later tests on this thread.
                Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.Equal(new[] { 0.3, 23.44, 1.0 }, new[] { earth.albedo, earth.obliquity, earth.semiMajorAxis });
        }

        [Fact]
        public void Parser_HangsAnUnknownParentsChildOnThePrimaryAndDropsBadObjects()
        {
            // Four objects each test a rule. Orphan names an unknown parent, NoOrbit has no
            // `Orbit` block, and Tail is of kind Comet. Kept is an ordinary planet after all of
            // them.
            StarSystem ss = parse(obj("Star", "Solo", null, 0, STAR)
                + obj("Planet", "Orphan", "Nowhere", 1, rock(1, 6000))
                + "Planet\t\"NoOrbit\"\n{\n    ParentBody \"Solo\"\n    Class \"Selena\"\n    Mass 1\n    Radius 1\n    Albedo 0\n}\n\n"
                + obj("Comet", "Tail", "Solo", 2, rock(0.001, 5))
                + obj("Planet", "Kept", "Solo", 3, rock(1, 6000)));
            // The system takes the name of its root star.
            Assert.Equal("Solo", ss.name);
            // Orphan is hung on the primary, while NoOrbit and the comet do not appear among the
            // children.
            Assert.Equal(new[] { "Orphan", "Kept" }, ss.primary.children.Select(c => c.name));
            Assert.Same(ss.primary, ss.getObject("Orphan").parent);
            // Ids stay contiguous over the kept objects only: Solo 0, Orphan 1, Kept 2. Dropped
            // objects leave no gaps.
            Assert.Equal(new[] { 0, 1, 2 }, ss.allObjects.Select(o => o.id));
        }

        [Fact]
        public void StarClass_SplitsClassSubclassAndRatingAndGivesTheTemperature()
        {
            TemperatureCalc.setupStarTemps();
            // The spellings cover a spaced and an unspaced rating, a missing subclass or rating,
            // two-letter classes with and without a digit, and an unknown letter.
            string[] classes = { "G2 V", "G2V", "G V", "G2", "WD", "K1 III", "DA", "DA2", "X" };
            List<string> split = new List<string>();
            List<int> temps = new List<int>();
            foreach (string c in classes)
            {
                Star s = new Star();
                s.setClass(c);
                split.Add(s.stellarClass + "|" + s.stellarSubclass + "|" + s.luminosityRating);
                // G2V and G2 carry no luminosity rating, so they are left out of the temperature
                // list. That leaves seven temperatures, in the order G2 V, G V, WD, K1 III, DA,
                // DA2, X.
                if (c != "G2V" && c != "G2")
                    temps.Add(TemperatureCalc.getStarTemp(s));
            }
            // Where no digit is given, the subclass is -1, except "G V", which gets 9. A rating
            // glued to the digit, as in "G2V", is not split off.
            Assert.Equal(new[] { "G|2|V", "G|2|", "G|9|V", "G|2|", "WD|-1|", "K|1|III", "DA|-1|", "DA|2|", "X|-1|" }, split);
            Assert.Equal(new[] { 5860, 5410, 0, 4600, 32000, 47300, 3 }, temps);
        }

        [Fact]
        public void Finalize_GivesDensityGravityEscapeVelocityAndFoldsTheTilt()
        {
            // Each tilt goes through `finalize` on an Earth-mass, Earth-radius body. -725 folds to
            // -5, while 720, 1081 and -1081 all end at 0.
            double[] tilts = { 23.44, -725, 720, 1081, -1081 };
            List<double> folded = new List<double>();
            foreach (double tilt in tilts)
            {
                Planet p = new Planet();
                p.mass = 1;
                p.radius = 6371;
                p.obliquity = tilt;
                p.finalize();
                // One Earth mass in a 6371 km radius gives 5.513 g/cm³, 1.001 g and 11.18 km/s,
                // whatever the tilt.
                Assert.Equal(5.513, p.density, 3);
                Assert.Equal(1.001, p.gravity, 3);
                Assert.Equal(11.18, p.escapeVel, 2);
                folded.Add(p.obliquity);
            }
            Assert.Equal(new[] { 23.44, -5, 0, 0, 0 }, folded);
        }

        static Dictionary<string, string> designations(StarSystem ss)
        {
            // `ToDictionary` throws on a repeated name, so every object name in a script used here
            // must be unique.
            return ss.allObjects.ToDictionary(o => o.name, o => o.sciFiName);
        }

        [Fact]
        public void Renamer_DesignatesStarsPlanetsMoonsAndSmallBodies()
        {
            StarSystem cen = parseSample("Cen.sc");
            // The final 0 is the random-naming mode; mode 0 gives designations without random
            // names, as the later test shows.
            new Renamer(cen, true, 0);
            Dictionary<string, string> d = designations(cen);
            // The root barycenter gets no designation, while its two stars get the letters A and
            // B.
            Assert.Null(d["Alpha Centauri"]);
            Assert.Equal(new[] { "A", "B" }, new[] { d["Alpha Centauri A"], d["Alpha Centauri B"] });
            // The barycenter "Cen A c-d" takes numeral II, the same as its member c. Its other
            // member d is lettered like a moon, "a", and d's own moon follows as "b".
            Assert.Equal(new[] { "I", "II", "II", "a", "b" }, new[] { d["Cen A b"], d["Cen A c-d"], d["Cen A c"], d["Cen A d"], d["Cen A d I"] });
            // Belt asteroids are numbered in a series of their own, "DP 1" and "DP 2". The
            // circumbinary planet Circum is numbered from the system itself.
            Assert.Equal(new[] { "I", "DP 1", "DP 2", "I" }, new[] { d["Cen B b"], d["B-ast 1"], d["B-ast 2"], d["Circum"] });
            Assert.Equal("Alpha Centauri A II", cen.getObject("Cen A c").getLongName(1));
            Assert.Equal("Alpha Centauri A II a", cen.getObject("Cen A d").getLongName(1));
            // Circum orbits the stellar barycenter, so its long name skips a star letter, giving
            // "Alpha Centauri I".
            Assert.Equal("Alpha Centauri I", cen.getObject("Circum").getLongName(1));
            // Mode 0 of `getLongName` returns the plain script name.
            Assert.Equal("Cen A d", cen.getObject("Cen A d").getLongName(0));

            StarSystem sol = parseSample("Sol.sc");
            new Renamer(sol, true, 0);
            d = designations(sol);
            Assert.Null(d["Sol"]);
            // A single-star system gives its star no letter. Small moons and small bodies get
            // serial forms such as "DM 1" and "DP 2" instead of numerals or letters.
            Assert.Equal(new[] { "III", "a", "DM 1", "DP 2", "V" }, new[] { d["Earth"], d["Luna"], d["Phobos"], d["Ceres"], d["Jupiter"] });
            Assert.Equal("Sol III a", sol.getObject("Luna").getLongName(1));
            Assert.Equal("a", sol.getObject("Luna").getShortName(1));
        }

        [Fact]
        public void Renamer_GivesAStellarBarycenterTheLettersOfItsStars()
        {
            StarSystem ss = parse(obj("Star", "Prime", null, 0, STAR)
                + obj("Barycenter", "Pair", "Prime", 50, "")
                + obj("Star", "P1", "Pair", 0.1, STAR)
                + obj("Star", "P2", "Pair", 0.2, STAR)
                + obj("Planet", "Near", "Prime", 1, rock(1, 6000)));
            // `hasStarChildren` holds for a body with a star among its children: Pair directly,
            // and Prime through Pair. It does not hold for a leaf star such as P1.
            Assert.True(ss.getObject("Pair").hasStarChildren);
            Assert.True(ss.primary.hasStarChildren);
            Assert.False(ss.getObject("P1").hasStarChildren);
            new Renamer(ss, true, 0);
            Dictionary<string, string> d = designations(ss);
            // With a second stellar group present, Prime becomes A and its planet Near becomes I.
            // The barycenter joins its stars' letters into "BC".
            Assert.Equal(new[] { "A", "I", "BC", "B", "C" }, new[] { d["Prime"], d["Near"], d["Pair"], d["P1"], d["P2"] });
            Assert.Equal("Prime A I", ss.getObject("Near").getLongName(1));
        }

        [Fact]
        public void Renamer_RandomModesNameMoreAsTheyGoUp()
        {
            List<string> named = new List<string>();
            for (int mode = 0; mode < 4; mode++)
            {
                StarSystem sol = parseSample("Sol.sc");
                // Resetting and seeding from `sol.rSeed` before each mode makes every run start
                // from the same random state, so the modes differ only in how many bodies they
                // name.
                SystemFluff.reset();
                SystemFluff.setupRandom(sol.rSeed);
                new Renamer(sol, false, mode);
                named.Add(string.Join(",", sol.allObjects.Where(o => o.randomName != null).Select(o => o.name)));
                if (mode > 0)
                {
                    // Once named, the system takes its star's random name, and `seName` keeps the
                    // name from the script.
                    Assert.NotEqual("Sol", sol.name);
                    Assert.Equal(sol.name, sol.primary.getLongName(1));
                    Assert.Equal("Sol", sol.seName);
                }
                // Random names are one capital letter followed by three to five lower-case
                // letters.
                Assert.All(sol.allObjects.Where(o => o.randomName != null), o => Assert.Matches("^[A-Z][a-z]{3,5}$", o.randomName));
            }
            Assert.Equal("", named[0]);
            Assert.Equal("Sol", named[1]);
            Assert.Equal("Sol,Earth", named[2]);
            Assert.Equal("Sol,Mercury,Venus,Earth,Luna,Mars,Vesta,Ceres,Pallas,Hygiea,Jupiter,Io,Europa,Saturn,Titan,Neptune", named[3]);
        }

        [Fact]
        public void BeltFinder_RunsBreakAtPlanetsButNotAtDwarfsAndOnlyCircleStars()
        {
            // Distances are laid out so that a1, d1 and a2 lie inside planet P's orbit and a3
            // outside it. The m1 and m2 asteroids circle P, not the star.
            StarSystem ss = parse(obj("Star", "Sun", null, 0, STAR)
                + obj("Asteroid", "a1", "Sun", 1.0, rock(0.00001, 100))
                + obj("DwarfPlanet", "d1", "Sun", 1.1, rock(0.0001, 400))
                + obj("Asteroid", "a2", "Sun", 1.2, rock(0.00003, 200))
                + obj("Planet", "P", "Sun", 2.0, rock(1, 6000))
                + obj("Asteroid", "m1", "P", 0.001, rock(0.00001, 100))
                + obj("Asteroid", "m2", "P", 0.002, rock(0.00001, 100))
                + obj("Asteroid", "a3", "Sun", 3.0, rock(0.00001, 100)));
            List<AsteroidBelt> belts = AsteroidBeltFinder.findBelts(ss);
            // The planet at 2.0 splits the run into two belts. Dwarf d1 does not split it, and P's
            // moons form no belt.
            Assert.Equal(2, belts.Count);
            AsteroidBelt inner = belts[0];
            Assert.Equal(new[] { "a1", "a2" }, inner.objects.Select(p => p.name));
            Assert.Equal(new[] { "a1", "a2" }, new[] { inner.innerEdge.name, inner.outerEdge.name });
            // The dwarf is listed apart in `minorP` and is left out of `objects`.
            Assert.Equal("d1", inner.minorP.Single().name);
            // The belt is named after a2, which is both its largest and its most massive member.
            Assert.Equal("a2", inner.name);
            Assert.Equal(new[] { "a2", "a1", "a2", "a1" }, new[] { inner.largestObject.name, inner.smallestObject.name, inner.massiveObject.name, inner.leastMassiveObject.name });
            // The total counts only the asteroids: 0.00001 + 0.00003 = 0.00004. The dwarf's 0.0001
            // is left out.
            Assert.Equal(0.00004, inner.totalMass, 10);
            // `maxRadius` is the cube root of the summed cubed radii: (100³ + 200³)^(1/3) =
            // 9,000,000^(1/3) ≈ 208.0.
            Assert.Equal(System.Math.Pow(100.0 * 100 * 100 + 200.0 * 200 * 200, 1.0 / 3), inner.maxRadius, 6);
            // Density is the total mass in kilograms, via `EARTH_MASS`, over the summed member
            // volumes, divided by 1000.
            Assert.Equal((0.00004 * Helper.EARTH_MASS) / ((ss.getObject("a1") as Planet).volume + (ss.getObject("a2") as Planet).volume) / 1000, inner.density, 6);
            Assert.Equal("a3", belts[1].objects.Single().name);
            Assert.Empty(belts[1].minorP);
        }

        [Fact]
        public void Biosphere_EveryLifeformCanEvolveAfterItsForebearsAndAResetStartsAfresh()
        {
            List<string> evolved = new List<string>();
            // Each of the 20 seeds starts from a reset random state and a fresh 4.6e9-year
            // biosphere on a blank planet.
            for (int seed = 1; seed <= 20; seed++)
            {
                SystemFluff.reset();
                SystemFluff.setupRandom(seed);
                Biosphere bs = new Biosphere(new Planet(), 4.6e9);
                bs.GenerateBiosphere();
                List<string> lives = bs.timeLine.Select(e => e.lifeString).ToList();
                if (lives.Contains("Birds"))
                    Assert.InRange(lives.IndexOf("Reptiles"), 0, lives.IndexOf("Birds"));
                evolved.AddRange(lives);
            }
            // Over all seeds pooled, Birds and Cetaceans must each evolve at least once.
            Assert.Contains("Birds", evolved);
            Assert.Contains("Cetaceans", evolved);

            Life life = new Life("Fish", 500);
            life.reset();
            // After `reset`, the rate is 1000 divided by `rTime`.
            Assert.Equal(1000.0 / life.rTime, life.rate);
        }

        /// <summary>
        /// An Earth-sized world of the class around a star, with its extras made.
        /// </summary>
        static Planet world(string cls, double low, double high, double pressure, double rotation, double tilt)
        {
            Planet p = new Planet();
            p.name = cls;
            p.planetClass = cls;
            p.mass = 1;
            p.radius = 6371;
            p.atmoPressure = pressure;
            p.rotationPeriod = rotation;
            p.obliquity = tilt;
            p.lowTemp = low;
            p.highTemp = high;
            // The average temperature is the midpoint of low and high: 280 and 300 give 290.
            p.avgTemp = (low + high) / 2;
            p.finalize();
            // Adding the planet to a new star gives it a parent, which `circumbinary.parent`
            // relies on below.
            new Star().addChild(p);
            SystemFluff.reset();
            // The random state is reset and seeded with 1 just before `PlanetFluff` is built, so
            // each world's fluff is repeatable.
            SystemFluff.setupRandom(1);
            p.fluff = new PlanetFluff(p);
            return p;
        }

        [Fact]
        public void Habitability_TheWorstStrikesGiveTheClass()
        {
            PlanetFluff plain = world("Desert", 280, 300, 1, 24, 10).fluff;
            Assert.Equal("C", plain.habClass);
            // An Earth-like desert fails only on its air, which yields class C, and its ESI stays
            // above 0.9.
            Assert.Equal(new[] { "Unbreathable Atmosphere" }, plain.habReasons);
            Assert.True(plain.esi > 0.9);

            PlanetFluff longDay = world("Desert", 280, 300, 1, 50, 10).fluff;
            // A 50-hour day adds a strike that drops the class to D.
            Assert.Equal("D", longDay.habClass);
            Assert.Contains("Extremely Long Day - 50.00 hours", longDay.habReasons);

            PlanetFluff titan = world("Titan", 280, 300, 1, 24, 10).fluff;
            Assert.Equal("D", titan.habClass);
            // The Titan class yields a single reason, a poisonous atmosphere, and this alone gives
            // D.
            Assert.Equal("Poisonious Atmosphere", titan.habReasons.Single());

            PlanetFluff hot = world("Desert", 330, 360, 0.05, 24, 90).fluff;
            Assert.Equal("F", hot.habClass);
            // The reasons are listed in a fixed order: temperature, air, pressure, then tilt.
            Assert.Equal(new[] { "Extremely High Temperature - 360.00K", "Unbreathable Atmosphere", "Low Atmospheric Pressure", "High Axial Tilt - 90.00°" }, hot.habReasons);
        }

        [Fact]
        public void ClassCodes_FollowTheWorldsKindTemperatureAndFeatures()
        {
            Planet desert = world("Desert", 280, 300, 1, 24, 10);
            Assert.Equal("D5", desert.fluff.getShortClass());
            Assert.Equal("Desert World ", desert.fluff.getLongClass());

            // The same desert at pressure 20 changes its code letter from D to V.
            Assert.Equal("V5", world("Desert", 280, 300, 20, 24, 10).fluff.getShortClass());

            Planet odd = world("Selena", 250, 350, 0, 24, 90);
            odd.hasRings = true;
            odd.isDwarf = true;
            // The fluff is rebuilt after the ring and dwarf flags are set, so the codes see them.
            // The same rebuild follows each later change of mass, eccentricity or parent flag.
            odd.fluff = new PlanetFluff(odd);
            // The code keeps the `&plusmn;` entity as literal text, followed by r and t for rings
            // and tilt.
            Assert.Equal("dB6&plusmn;rt", odd.fluff.getShortClass());
            Assert.Equal("Ringed Tilted Dwarf Barren World ", odd.fluff.getLongClass());

            Planet giant = world("GasGiant", 1150, 1250, 0, 10, 3);
            giant.mass = 5;
            giant.fluff = new PlanetFluff(giant);
            Assert.Equal("HsJ24&plusmn;", giant.fluff.getShortClass());
            Assert.Equal("Hot Sub-Jovian World ", giant.fluff.getLongClass());
            // The hot sub-Jovian giant gets no mining data.
            Assert.Null(giant.fluff.mining);

            Planet circumbinary = world("Selena", 280, 300, 0, 24, 10);
            circumbinary.eccentricity = 0.5;
            // A high eccentricity together with a parent flagged as having star children gives the
            // trailing "e" in B5e.
            circumbinary.parent.hasStarChildren = true;
            circumbinary.fluff = new PlanetFluff(circumbinary);
            Assert.Equal("B5e", circumbinary.fluff.getShortClass());
        }
    }
}
