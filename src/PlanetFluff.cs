/*
 * Derives descriptive data for one planet: an optional biosphere, civilization and atmosphere,
 * mining data, habitability scores with a letter grade and reasons, and a compact class code with
 * prefix and suffix letters. The constructor fixes the order. The atmosphere must exist before the
 * habitability math reads it, and the grade must be upper-cased before classPlanet, which awards
 * '!' only for "A". Biosphere, civilization and atmosphere appear only for terra classes with
 * life, so other planets reach the later steps with a null atmo. Giants skip mining and
 * habitability; getShortClass and getLongClass render the stored letters afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SystemReport
{
    public class PlanetFluff
    {
        /// <summary>
        /// Fault weights per tier, tenfold apart. calculateHabClass checks seven categories and
        /// each adds at most one strike, so sums never spill into a higher tier (at most 70 from B
        /// and C strikes, at most 610 below F). The grade therefore equals the worst single strike.
        /// </summary>
        private const int B_STRIKE = 1;
        private const int C_STRIKE = 10;
        private const int D_STRIKE = 100;
        private const int F_STRIKE = 1000;

        public Planet p;
        public Biosphere bs;
        public Civilization civ;
        public Atmosphere atmo;
        public MiningInfo mining;
        /// <summary>
        /// esi uses density, escape velocity, radius and temperature; esia adds surface pressure.
        /// Both are at most 1 for positive inputs, where 1 means every property matches its
        /// reference value.
        /// </summary>
        public double esi;
        public double esia;
        public String habClass;
        public String habDesc;
        /// <summary>
        /// One reason is added for each strike, in the order the categories are checked.
        /// </summary>
        public List<String> habReasons;

        public String planetClass;
        /// <summary>
        /// Suffix letters are '±', 'e', 'a', 's' or 'b', '!', 'r' and 't'; prefix letters are 'H',
        /// 's', 'S' and 'd'. The 's' means a small giant in the prefix list but sapients in the
        /// suffix list.
        /// </summary>
        public List<char> planetClassAddon;
        public List<char> planetPrefix;
        /// <summary>
        /// Average temperature divided by 50 and floored; 288 K gives 5.
        /// </summary>
        public int tempClass;

        public PlanetFluff(Planet p)
        {
            this.p = p;
            // A civilization follows only when the biosphere's timeline ends in SAPIENCE, and the
            // atmosphere takes its oxygen choice from the biosphere.
            if (p.planetClass.ToLower().Contains("terra") && p.hasLife)
            {
                bs = new Biosphere(p, SystemFluff.sFluff.systemAge);
                bs.GenerateBiosphere();
                if (bs.timeLine[bs.timeLine.Count - 1].what == BiosphereEvent.SAPIENCE)
                {
                    civ = new Civilization(bs.yearsToGo,bs.primates.done,bs.primateReptiles.done,bs.primateBirds.done);
                }
                if (p.hasLife)
                {
                    atmo = new Atmosphere(bs.oxygen, p.hasLife, p);
                }
            }
            if (!p.planetClass.ToLower().Contains("giant"))
            {
                mining = new MiningInfo(p);
            }
            // Giants get no grade, so habClass stays unset for them and they never receive '!'.
            if (!p.planetClass.ToLower().Contains("giant"))
            {
                calculateHabitability();
                // calculateHabClass produces lower-case letters; this maps them to the upper-case
                // grade and description that classPlanet compares against.
                switch (habClass)
                {
                    case "a":
                        habClass = "A";
                        habDesc = "Prime colonization target, minimum adaptation required.";
                        break;
                    case "b":
                        habClass = "B";
                        habDesc = "Suited for colonization, although off-world adaptation is required for residents.";
                        break;
                    case "c":
                        habClass = "C";
                        habDesc = "Limited colonization only. This could be, for example, in domed cities.";
                        break;
                    case "d":
                        habClass = "D";
                        habDesc = "Outposts only.";
                        break;
                    case "f":
                        habClass = "F";
                        habDesc = "Robots will be required to utilize planetary resources. Very short term habitation may be possible.";
                        break;
                    default:
                        habClass = "What?";
                        break;
                }
            }
            // Runs for every planet, after the grade, because it reads habClass, atmo and civ.
            classPlanet();
        }

        /// <summary>
        /// Each property factor is (1 - |(x - ref)/(x + ref)|) raised to weight/denom, with
        /// reference values 5.513 density, 11.2 escape velocity, 6378.14 radius and 288 K. esi
        /// multiplies four factors with denom 4; they are recomputed with denom 5 for esia, which
        /// adds a fifth, pressure factor. Example: avgTemp 300 gives 1 - 12/588 = 0.9796, and
        /// 0.9796^(5.58/4) is about 0.972.
        /// </summary>
        private void calculateHabitability()
        {
            double densityRatio = p.density / 5.513;
            double escapeRatio = p.escapeVel / 11.2;
            double radiusRatio = p.radius / 6378.14;

            int denom = 4;

            double densityFactor = Math.Pow(1.0 - Math.Abs((densityRatio - 1.0) / (densityRatio + 1.0)), 1.07 / denom);
            double escapeFactor = Math.Pow(1.0 - Math.Abs((escapeRatio - 1.0) / (escapeRatio + 1.0)), 0.7 / denom);
            double radiusFactor = Math.Pow(1.0 - Math.Abs((radiusRatio - 1.0) / (radiusRatio + 1.0)), 0.57 / denom);
            double temperatureFactor = Math.Pow(1.0 - Math.Abs((p.avgTemp - 288.0) / (p.avgTemp + 288.0)), 5.58 / denom);

            esi = densityFactor * escapeFactor * radiusFactor * temperatureFactor;

            denom = 5;

            densityFactor = Math.Pow(1.0 - Math.Abs((densityRatio - 1.0) / (densityRatio + 1.0)), 1.07 / denom);
            escapeFactor = Math.Pow(1.0 - Math.Abs((escapeRatio - 1.0) / (escapeRatio + 1.0)), 0.7 / denom);
            radiusFactor = Math.Pow(1.0 - Math.Abs((radiusRatio - 1.0) / (radiusRatio + 1.0)), 0.57 / denom);
            temperatureFactor = Math.Pow(1.0 - Math.Abs((p.avgTemp - 288.0) / (p.avgTemp + 288.0)), 5.58 / denom);

            // Pressure is compared against 1 and then halved. Only a planet whose class is exactly
            // "terra" (any case) with a breathable atmosphere gets the full value back, so a 1 atm
            // world scores 1 here only then and 0.5 otherwise.
            double pressureFactor = Math.Pow(1.0 - Math.Abs((p.atmoPressure - 1) / (p.atmoPressure + 1)), 5.20 / denom);
            pressureFactor = pressureFactor / 2.0;
            if (p.planetClass.ToLower().Equals("terra"))
            {
                if (atmo != null)
                {
                    if (atmo.isBreathable)
                    {
                        pressureFactor = pressureFactor * 2;
                    }
                }
            }

            esia = densityFactor * escapeFactor * radiusFactor * temperatureFactor * pressureFactor;

            // Grading happens here, so habClass is set whenever calculateHabitability runs.
            calculateHabClass();
        }

        /// <summary>
        /// Adds one strike per failing category (high and low temperature, atmosphere, pressure,
        /// gravity, day length, tilt), then maps the total to a lower-case letter. Example:
        /// highTemp 312 K adds C_STRIKE (10) and gravity 1.3 adds B_STRIKE (1); 11 is at least 10
        /// and under 100, so the grade is "c".
        /// </summary>
        private void calculateHabClass()
        {
            habReasons = new List<string>();
            int faults = 0;

            if (p.highTemp >= 350)
            {
                faults += F_STRIKE;
                habReasons.Add("Extremely High Temperature - " + p.highTemp.ToString("F2") + "K");
            }
            else if (p.highTemp > 325)
            {
                faults += D_STRIKE;
                habReasons.Add("Very High Temperature - " + p.highTemp.ToString("F2") + "K");
            }
            else if (p.highTemp > 310)
            {
                faults += C_STRIKE;
                habReasons.Add("High Temperature - " + p.highTemp.ToString("F2") + "K");
            }
            else if (p.highTemp > 305)
            {
                habReasons.Add("Warm Temperature - " + p.highTemp.ToString("F2") + "K");
                faults += B_STRIKE;
            }

            if (p.lowTemp <= 215)
            {
                habReasons.Add("Extremely Cold Temperature - " + p.lowTemp.ToString("F2") + "K");
                faults += D_STRIKE;
            }
            else if (p.lowTemp < 260)
            {
                faults += C_STRIKE;
                habReasons.Add("Cold Temperature - " + p.lowTemp.ToString("F2") + "K");
            }
            else if (p.lowTemp < 273)
            {
                habReasons.Add("Cool Temperature - " + p.lowTemp.ToString("F2") + "K");
                faults += B_STRIKE;
            }

            // Poison outranks marginal, which outranks unbreathable; a breathable, non-marginal
            // atmosphere adds nothing.
            if (atmo != null)
            {
                if (atmo.isPoison)
                {
                    faults += D_STRIKE;
                    habReasons.Add("Poisonious Atmosphere");
                }
                else if (atmo.isMarginal)
                {
                    faults += B_STRIKE;
                    habReasons.Add("Marginal Atmosphere");
                }
                else if (!atmo.isBreathable)
                {
                    faults += C_STRIKE;
                    habReasons.Add("Unbreathable Atmosphere");
                }
            }
            else
            {
                // Without an atmosphere object, a titan class or a desert at 10 atm or more counts
                // as poisonous and all others as unbreathable, so such planets never grade better
                // than c.
                if (p.planetClass.ToLower().Contains("titan") || (p.planetClass.ToLower().Contains("desert")
                    && p.atmoPressure >= 10))
                {
                    faults += D_STRIKE;
                    habReasons.Add("Poisonious Atmosphere");
                }
                else
                {
                    faults += C_STRIKE;
                    habReasons.Add("Unbreathable Atmosphere");
                }
            }

            // Pressure up to 0.1 is low; above 2, 4, 10 and 200 the strikes grow; above 0.1 up to
            // 2 adds nothing.
            if (p.atmoPressure <= 0.1)
            {
                faults += C_STRIKE;
                habReasons.Add("Low Atmospheric Pressure");
            }
            else if (p.atmoPressure > 200)
            {
                habReasons.Add("Crushing Atmospheric Pressure");
                faults += F_STRIKE;
            }
            else if (p.atmoPressure > 10)
            {
                habReasons.Add("Very High Atmospheric Pressure");
                faults += D_STRIKE;
            }
            else if (p.atmoPressure > 4)
            {
                habReasons.Add("High Atmospheric Pressure");
                faults += C_STRIKE;
            }
            else if (p.atmoPressure > 2)
            {
                habReasons.Add("Somewhat High Atmospheric Pressure");
                faults += B_STRIKE;
            }

            // Gravity from 0.75 up to 1.2 inclusive adds nothing; outside it the bands worsen
            // stepwise, and anything over 2.25 is an F strike.
            if (p.gravity < 0.35)
            {
                faults += D_STRIKE;
                habReasons.Add("Very Low Gravity - " + p.gravity.ToString("F3"));
            }
            else if (p.gravity < 0.5)
            {
                faults += C_STRIKE;
                habReasons.Add("Low Gravity - " + p.gravity.ToString("F3"));
            }
            else if (p.gravity < 0.75)
            {
                faults += B_STRIKE;
                habReasons.Add("Light Gravity - " + p.gravity.ToString("F3"));
            }
            else if (p.gravity > 2.25)
            {
                faults += F_STRIKE;
                habReasons.Add("Crushing Gravity - " + p.gravity.ToString("F3"));
            }
            else if (p.gravity > 1.5)
            {
                faults += D_STRIKE;
                habReasons.Add("Very High Gravity - " + p.gravity.ToString("F3"));
            }
            else if (p.gravity > 1.35)
            {
                faults += C_STRIKE;
                habReasons.Add("High Gravity - " + p.gravity.ToString("F3"));
            }
            else if (p.gravity > 1.2)
            {
                habReasons.Add("Somewhat High Gravity - " + p.gravity.ToString("F3"));
                faults += B_STRIKE;
            }

            // Day length from 20 to 28 hours adds nothing, 15 to 36 outside that adds B, over 48
            // adds D, and anything else adds C.
            if (p.rotationPeriod > 48)
            {
                faults += D_STRIKE;
                habReasons.Add("Extremely Long Day - " + p.rotationPeriod.ToString("F2") + " hours");
            }
            else if ((p.rotationPeriod > 36) || (p.rotationPeriod < 15))
            {
                faults += C_STRIKE;
                if (p.rotationPeriod > 36)
                {
                    habReasons.Add("Very Long Day - " + p.rotationPeriod.ToString("F2") + " hours");
                }
                else
                {
                    habReasons.Add("Very Short Day - " + p.rotationPeriod.ToString("F2") + " hours");
                }
            }
            else if ((p.rotationPeriod > 28) || (p.rotationPeriod < 20))
            {
                faults += B_STRIKE;
                if (p.rotationPeriod > 28)
                {
                    habReasons.Add("Long Day - " + p.rotationPeriod.ToString("F2") + " hours");
                }
                else
                {
                    habReasons.Add("Short Day - " + p.rotationPeriod.ToString("F2") + " hours");
                }
            }

            // Tilt between 60 and 120 degrees, or between 240 and 300, counts as high; classPlanet
            // uses the same test for 't'.
            double absObliquity = Math.Abs(p.obliquity);
            if (((absObliquity > 60) && (absObliquity < 120)) || ((absObliquity > 240) && (absObliquity < 300)))
            {
                faults += C_STRIKE;
                habReasons.Add("High Axial Tilt - " + p.obliquity.ToString("F2") + "°");
            }

            // Thresholds match the strike weights: any F strike reaches 1000, and any D strike
            // without an F lands in 100 to 999, and so on down.
            if (faults == 0)
            {
                habClass = "a";
            }
            else if (faults < C_STRIKE)
            {
                habClass = "b";
            }
            else if (faults < D_STRIKE)
            {
                habClass = "c";
            }
            else if (faults < F_STRIKE)
            {
                habClass = "d";
            }
            else
            {
                habClass = "f";
            }
        }

        /// <summary>
        /// Concatenates prefixes, the class letter, the temperature number and suffixes, then swaps
        /// '±' for its HTML entity. Example: prefix 'd', class "B", tempClass 5 and suffix '±' give
        /// "dB5&amp;plusmn;".
        /// </summary>
        public String getShortClass()
        {
            String ans = "";
            for (int i = 0; i < planetPrefix.Count; i++)
            {
                ans += planetPrefix[i];
            }
            ans += planetClass + tempClass;
            for (int i = 0; i < planetClassAddon.Count; i++)
            {
                ans += planetClassAddon[i];
            }
            ans = ans.Replace("±", "&plusmn;");
            return ans;
        }

        /// <summary>
        /// Builds a phrase from suffix adjectives, prefix adjectives, the world name for
        /// planetClass, then "with" and the atmosphere, life and sapients marks joined by "and".
        /// Example: suffixes 'a' and 's' on class "T" give "Terran World with Breathable Atmosphere
        /// and Sapients ".
        /// </summary>
        public String getLongClass()
        {
            String ans = "";
            if (planetClassAddon.Contains('!'))
            {
                ans += "Colonizable ";
            }
            if (planetClassAddon.Contains('e'))
            {
                ans += "Eccentric ";
            }
            if (planetClassAddon.Contains('r'))
            {
                ans += "Ringed ";
            }
            if (planetClassAddon.Contains('t'))
            {
                ans += "Tilted ";
            }

            // Both readings of 'H' come from an average temperature of 1000 or more.
            if (planetPrefix.Contains('H'))
            {
                if (p.planetClass.ToLower().Contains("giant"))
                {
                    ans += "Hot ";
                }
                else
                {
                    ans += "Hadean ";
                }
            }
            if (planetPrefix.Contains('d'))
            {
                ans += "Dwarf ";
            }
            // This is the prefix 's' for small giants; the suffix 's' tested below means sapients.
            if (planetPrefix.Contains('s'))
            {
                ans += "Sub-";
            }
            if (planetPrefix.Contains('S'))
            {
                ans += "Super ";
            }

            if (planetClass == "B")
            {
                ans += "Barren World ";
            }
            if (planetClass == "I")
            {
                ans += "Iron World ";
            }
            if (planetClass == "V")
            {
                ans += "Venusian World ";
            }
            if (planetClass == "D")
            {
                ans += "Desert World ";
            }
            if (planetClass == "M")
            {
                ans += "Mephitic World ";
            }
            if (planetClass == "T")
            {
                ans += "Terran World ";
            }
            if (planetClass == "S")
            {
                ans += "Steam World ";
            }
            if (planetClass == "O")
            {
                ans += "Ocean World ";
            }
            if (planetClass == "E")
            {
                ans += "Ice World ";
            }
            if (planetClass == "A")
            {
                ans += "Asteroid ";
            }
            if (planetClass == "N")
            {
                ans += "Neptunian World ";
            }
            if (planetClass == "J")
            {
                ans += "Jovian World ";
            }
            if (planetClass == "C")
            {
                ans += "Titanian World ";
            }

            bool hasSome = false;

            if (planetClassAddon.Contains('a'))
            {
                if (!hasSome)
                {
                    ans += "with ";
                }
                ans += "Breathable Atmosphere ";
                hasSome = true;
            }
            if (planetClassAddon.Contains('b'))
            {
                if (!hasSome)
                {
                    ans += "with ";
                }
                if (hasSome)
                {
                    ans += "and ";
                }
                ans += "Life ";
                hasSome = true;
            }
            if (planetClassAddon.Contains('s'))
            {
                if (!hasSome)
                {
                    ans += "with ";
                }
                if (hasSome)
                {
                    ans += "and ";
                }
                ans += "Sapients ";
                hasSome = true;
            }
            ans.Replace("±", "&plusmn;");
            return ans;
        }

        /// <summary>
        /// Fills tempClass, the prefixes, the one-letter planetClass and the suffixes from the
        /// planet's class name and properties. Appending a letter to planetClass while it is still
        /// unset yields just that letter.
        /// </summary>
        private void classPlanet()
        {
            tempClass = (int)Math.Floor(p.avgTemp / 50);
            planetPrefix = new List<char>();
            planetClassAddon = new List<char>();
            bool isRockWorld = p.planetClass.ToLower().Contains("terra") || p.planetClass.ToLower().Contains("desert")
                || p.planetClass.ToLower().Contains("selena") || p.isAsteroid;
            bool isGasGiant = p.planetClass.ToLower().Contains("giant");
            // 'H' goes only to rock worlds (terra, desert, selena or asteroid) and to giants with
            // an average temperature of 1000 or more.
            if (isRockWorld || isGasGiant)
            {
                if (p.avgTemp >= 1000)
                {
                    planetPrefix.Add('H');
                }
            }
            if (isGasGiant)
            {
                // Giants with mass under 12 get 's' and those over 794.575 get 'S'; between them
                // there is no size prefix.
                if (p.mass < 12)
                {
                    planetPrefix.Add('s');
                }
                else if (p.mass > 794.575)
                {
                    planetPrefix.Add('S');
                }
            }
            if (p.isDwarf)
            {
                planetPrefix.Add('d');
            }

            // Names are tested in sequence and the first match wins. Within a branch, pressure
            // above 10, density above 6 or an average above 374 picks the alternate letter.
            if (p.planetClass.ToLower().Contains("selena"))
            {
                if (p.density > 6)
                {
                    planetClass += "I";
                }
                else
                {
                    planetClass += "B";
                }
            }
            else if (p.planetClass.ToLower().Contains("desert"))
            {
                if (p.atmoPressure > 10)
                {
                    planetClass += "V";
                }
                else
                {
                    planetClass += "D";
                }
            }
            else if (p.planetClass.ToLower().Contains("terra"))
            {
                if (p.atmoPressure > 10)
                {
                    planetClass += "M";
                }
                else
                {
                    planetClass += "T";
                }
            }
            else if (p.planetClass.ToLower().Contains("ocean"))
            {
                if (p.avgTemp > 374)
                {
                    planetClass = "S";
                }
                else
                {
                    planetClass += "O";
                }
            }
            else if (p.planetClass.ToLower().Contains("iceworld"))
            {
                planetClass += "E";
            }
            else if (p.planetClass.ToLower().Contains("aster"))
            {
                planetClass = "A";
            }
            else if (p.planetClass.ToLower().Contains("gasgiant"))
            {
                planetClass = "J";
            }
            else if (p.planetClass.ToLower().Contains("icegiant"))
            {
                planetClass = "N";
            }
            else if (p.planetClass.ToLower().Contains("titan"))
            {
                planetClass = "C";
            }

            // '±' marks a spread of more than 50 K between high and low temperature.
            if (p.highTemp - p.lowTemp > 50)
            {
                planetClassAddon.Add('±');
            }
            // 'e' needs eccentricity over 0.3 and a parent whose hasStarChildren is set.
            if ((p.eccentricity > 0.3) && (p.parent.hasStarChildren))
            {
                planetClassAddon.Add('e');
            }
            if (atmo != null)
            {
                if (atmo.isBreathable)
                {
                    planetClassAddon.Add('a');
                }
            }
            // Sapients replace the plain life mark, so 's' and 'b' never both appear.
            if (civ != null)
            {
                planetClassAddon.Add('s');
            }
            else if (p.hasLife)
            {
                planetClassAddon.Add('b');
            }

            // Compares with "A", which the constructor switch sets before calling this method.
            if (habClass == "A")
            {
                planetClassAddon.Add('!');
            }

            if (p.hasRings)
            {
                planetClassAddon.Add('r');
            }

            double absObliquity = Math.Abs(p.obliquity);
            if (((absObliquity > 60) && (absObliquity < 120)) || ((absObliquity > 240) && (absObliquity < 300)))
            {
                planetClassAddon.Add('t');
            }

        }
    }
}
