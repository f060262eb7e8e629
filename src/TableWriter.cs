/*
 * Appends rows that describe a generated system to four CSV files in the working directory.
 * systems.csv gets one row per system, stars.csv one row per star, and planets.csv or moons.csv
 * one row per body. Each writer writes the header only when its file does not exist yet; otherwise
 * it reopens the file in append mode, and it always closes the file before returning. Every cell
 * goes through CSVWriter.writeC, which removes the commas from a value and ends the cell with a
 * comma. WriteTables takes its counts from the SystemStats in SystemFluff. WritePlanet and
 * WriteMoon are called once per body and mark that body so it is written only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace SystemReport
{
    class TableWriter
    {
        /// <summary>
        /// While this is false, each Write* method that checks it returns at once, so no file is
        /// created or opened.
        /// </summary>
        public static bool write = true;

        /// <summary>
        /// Writes the system row first and the star rows after it.
        /// </summary>
        public static void WriteTables(StarSystem ss, SystemFluff sf)
        {
            WriteSystem(ss, sf.stats);
            WriteStars(ss, sf.stats);
        }


        public static void WriteStars(StarSystem ss, SystemStats st)
        {
            if (!write) return;
            CSVWriter sw;
            // The header is written only when stars.csv is missing, so deleting the file starts a
            // fresh table. An existing file is appended to without checking its header.
            if (!File.Exists("stars.csv"))
            {
                sw = new CSVWriter("stars.csv");
                sw.writeC("System Name");
                sw.writeC("Name");
                sw.writeC("Survey Name");
                sw.writeC("Spectra");
                sw.writeC("Luminosity Class");
                sw.writeC("Temperature K");
                sw.writeC("Mass (x Sol)");
                sw.writeC("Radius (km)");
                sw.writeC("Abs Mag");
                sw.writeC("Visual Luminosity (x Sol)");
                sw.writeC("Bolometric Luminosity (x Sol)");
                sw.writeC("Output (Watts)");
                sw.writeC("Rotation (h)");
                sw.writeC("Age");
                sw.WriteLine();
            }
            else
            {
                sw = new CSVWriter("stars.csv", true);
            }

            for(int i=0; i < ss.allObjects.Count; ++i)
            {
                if(ss.allObjects[i] is Star)
                {
                    Star s = (Star)ss.allObjects[i];
                    sw.writeC(ss.seName);
                    sw.writeC(s.name);
                    sw.writeC(s.getLongName(1));
                    // Class and subclass are joined as text, so class "G" with subclass 2 gives
                    // "G2".
                    sw.writeC(s.stellarClass + "" + s.stellarSubclass);
                    sw.writeC(s.luminosityRating);
                    sw.writeC(s.temperature);
                    // N formats insert group separators. Where those are commas, writeC removes
                    // them, so 12,345.6 reaches the file as 12345.6.
                    sw.writeC(s.mass.ToString("N5"));
                    sw.writeC(s.radius.ToString("N1"));

                    // Computes 4.8 minus 2.5 times log10 of totalFlux divided by the constant used
                    // again in the next-but-one column; dividing by .4 supplies the 2.5 factor.
                    // Example: a ratio of 1 gives 4.80, and a ratio of 100 gives 4.8 - 5 = -0.20.
                    sw.writeC((4.8 - Math.Log10((s.totalFlux / 4.06451090057926e+26)) / .4).ToString("F2"));
                    sw.writeC(s.luminosity.ToString("N5"));
                    sw.writeC(((s.totalFlux / 4.06451090057926e+26)).ToString("N5"));
                    sw.writeC(s.totalFlux);

                    sw.writeC(s.rotationPeriod.ToString("N3"));
                    // age is multiplied by 1e9 before it is written, as the system age is in
                    // WriteSystem.
                    sw.writeC(s.age * 1000000000);
                    sw.WriteLine();
                }
            }

            // Closing flushes the buffered text to the file.
            sw.Close();
        }
        
        public static void WriteSystem(StarSystem ss, SystemStats st)
        {
            if (!write) return;
            CSVWriter sw;
            if (!File.Exists("systems.csv"))
            {
                sw = new CSVWriter("systems.csv");
                sw.writeC("System Name");
                sw.writeC("Survey Name");
                sw.writeC("Stars");
                sw.writeC("Stellar Classes");
                sw.writeC("Planets");
                sw.writeC("Dwarf Planets");
                sw.writeC("Asteroids");
                sw.writeC("Major Moons");
                sw.writeC("Minor Moons");
                sw.writeC("Worlds with Life");
                sw.writeC("Colonizable Worlds");
                sw.writeC("Civilizations");
                sw.writeC("Age");
                sw.writeC("Stellar Mass (x Sol)");
                sw.writeC("Planet Mass (x Earth)");
                sw.WriteLine();
            }
            else
            {
                sw = new CSVWriter("systems.csv", true);
            }

            // Stars are gathered first because the row needs their count, a combined class list
            // and the first star's age.
            List<Star> stars = new List<Star>();

            for (int i = 0; i < ss.allObjects.Count; ++i)
            {
                if(ss.allObjects[i] is Star)
                {
                    stars.Add((Star)ss.allObjects[i]);
                }
            }

            sw.writeC(ss.seName);
            sw.writeC(ss.name);
            sw.writeC(stars.Count);
            String stclass = "";
            for (int i = 0; i < stars.Count; ++i)
            {
                // Each star adds "class+subclass rating, " and the last two characters are cut off
                // after the loop. Example: stars G2 V and M5 V give "G2 V, M5 V", which writeC
                // then writes as "G2 V M5 V" because it drops commas.
                stclass += stars[i].stellarClass + stars[i].stellarSubclass + " " + stars[i].luminosityRating + ", ";
            }
            stclass = stclass.Substring(0, stclass.Length - 2);
            sw.writeC(stclass);
            sw.writeC(st.numPlanets);
            sw.writeC(st.numMinorPlanets);
            sw.writeC(st.numAsteroids);

            sw.writeC(st.majorMoons);
            sw.writeC(st.minorMoon);
            sw.writeC(st.objectWithLife);
            sw.writeC(st.colonizableWorlds);
            sw.writeC(st.civilizations);
            // The system age comes from the first star found in allObjects.
            sw.writeC(stars[0].age * 1000000000);
            sw.writeC(st.stellarMasses);
            sw.writeC(st.planetMasses);

            sw.WriteLine();

            sw.Close();
        }

        /// <summary>
        /// Skips a planet whose tabled flag is already set. WriteBody sets the flag after writing
        /// the row, so repeat calls for the same Planet write nothing.
        /// </summary>
        public static void WritePlanet(Planet p, StarSystem ss)
        {
            if (!write) return;
            if (p.tabled) return;
            CSVWriter sw;
            if (!File.Exists("planets.csv"))
            {
                sw = new CSVWriter("planets.csv");
                WriteTop(sw, true);
            }
            else
            {
                sw = new CSVWriter("planets.csv", true);
            }

            WriteBody(p, ss, sw, true);
            

            sw.Close();
        }

        /// <summary>
        /// Same flow as WritePlanet but into moons.csv, with the moon form of the header and mass
        /// column. Both methods share the tabled flag, so a body already written as a planet is not
        /// written again as a moon.
        /// </summary>
        public static void WriteMoon(Planet p, StarSystem ss)
        {
            if (!write) return;
            if (p.tabled) return;
            CSVWriter sw;
            if (!File.Exists("moons.csv"))
            {
                sw = new CSVWriter("moons.csv");
                WriteTop(sw, false);
            }
            else
            {
                sw = new CSVWriter("moons.csv", true);
            }

            WriteBody(p, ss, sw, false);
            

            sw.Close();
        }

        /// <summary>
        /// Header row used by both tables; only the mass column name differs, chosen by planet.
        /// </summary>
        private static void WriteTop(CSVWriter c, bool planet)
        {
            c.writeC("System");
            c.writeC("Name");
            c.writeC("Survey Name");
            c.writeC("Parent");

            c.writeC("Type");
            c.writeC("Class");
            c.writeC("SMA (AU)");
            c.writeC("Periapsis");
            c.writeC("Apoapsis");
            c.writeC("Period (y)");
            c.writeC("Eccentricity");
            c.writeC("Inclination");
            if(planet)
                c.writeC("MassE");
            else
                c.writeC("MassM");
            c.writeC("MassKG");
            c.writeC("Radius");
            c.writeC("Density");
            c.writeC("Gravity");
            c.writeC("Axial Tilt");
            c.writeC("Mean Temp K");
            c.writeC("Min Temp");
            c.writeC("Max Temp");
            c.writeC("Moons");

            c.writeC("ESI");
            c.writeC("AtmoPress");
            c.writeC("Atmo Contents");
            c.writeC("Breathabilty");
            c.writeC("Hab Rating");
            c.writeC("Mining Prospects");
            c.writeC("Deposits");
            c.writeC("Life");
            c.writeC("Sentience");
            c.writeC("Population");
            c.writeC("Tech Level");

            c.WriteLine();
        }

        /// <summary>
        /// Writes one row in the column order of WriteTop, then sets p.tabled. Rows for giants stop
        /// after the moon count, and rows without a civilization stop after Sentience, so some rows
        /// are shorter than the header.
        /// </summary>
        private static void WriteBody(Planet p, StarSystem ss, CSVWriter o, bool planet)
        {
            SpaceObject osm = p;
            // When p is the first child of a type-1 parent with no star children, the orbit
            // columns come from that parent instead of p. This is the same test getSystemStats
            // uses to keep such a body a planet.
            if(osm.parent.type == 1 &&
                           !osm.parent.hasStarChildren &&
                           osm == osm.parent.children[0])
            {
                osm = osm.parent;
            }

            o.writeC(ss.seName);
            o.writeC(p.name);
            o.writeC(p.getLongName(1));
            o.writeC(p.parent.name);

            o.writeC(p.planetClass);
            o.writeC(p.fluff.getShortClass());
            o.writeC(osm.semiMajorAxis);
            // Periapsis and apoapsis are a(1 - e) and a(1 + e). With a = 2 and e = 0.25 they are
            // 1.5 and 2.5.
            o.writeC(osm.semiMajorAxis * (1 - osm.eccentricity));
            o.writeC(osm.semiMajorAxis * (1 + osm.eccentricity));
            o.writeC(osm.period);
            o.writeC(osm.eccentricity);
            o.writeC(osm.inclination);
            // Planets write the mass as stored; moons write it divided by 0.012302 for the MassM
            // column.
            if (planet)
                o.writeC(p.mass);
            else
                o.writeC(p.mass / 0.012302);
            o.writeC(p.kgMass);
            o.writeC(p.radius);
            o.writeC(p.density);
            o.writeC(p.gravity);
            o.writeC(p.obliquity);
            o.writeC(p.avgTemp);
            o.writeC(p.lowTemp);
            o.writeC(p.highTemp);
            
            // When osm is the parent, its child list includes p itself, so one is subtracted.
            // Example: a parent holding p and two other children gives a count of 2.
            if(osm == p){
                o.writeC(p.children.Count);
            }
            else{
                o.writeC(osm.children.Count - 1);
            }



            // Giant classes skip every column from ESI to Tech Level.
            if (!p.planetClass.ToLower().Contains("giant"))
            {
                o.writeC(p.fluff.esi);
                o.writeC(p.atmoPressure);
                String contents = "";
                // Stays "Unbreathable" when there is no atmosphere or when none of the three flags
                // is set. The flags are tested in order, so isMarginal wins over isBreathable, and
                // isBreathable wins over isPoison.
                String breath = "Unbreathable";
                if (p.fluff.atmo != null)
                {
                    if(p.fluff.atmo.contents.Count > 0)
                    {
                        for(int i = 0; i < p.fluff.atmo.contents.Count; ++i)
                        {
                            // Each gas becomes "shortName amount%, " with two decimals, and the
                            // last ", " is cut off after the loop.
                            contents += p.fluff.atmo.contents[i].shortName + " " + p.fluff.atmo.contents[i].amt.ToString("N2") + "%, ";
                        }
                        contents = contents.Substring(0, contents.Length - 2);
                    }
                    if (p.fluff.atmo.isMarginal)
                        breath = "Marginally Breathable";
                    else if (p.fluff.atmo.isBreathable)
                        breath = "Breathable";
                    else if (p.fluff.atmo.isPoison)
                        breath = "Poisonious";
                }
                // An empty contents cell is written as "_".
                if (contents == "")
                {
                    contents = "_";
                }
                o.writeC(contents);
                o.writeC(breath);

                o.writeC(p.fluff.habClass);

                o.writeC(p.fluff.mining.getQualityString());

                String deposits = "";
                for (int i = 0; i < p.fluff.mining.noteworthyContents.Count; ++i)
                {
                    deposits += p.fluff.mining.noteworthyContents[i] + ", ";
                }
                // The trailing separator is removed only when at least one deposit was added, so
                // an empty list writes an empty cell.
                if (deposits != "")
                    deposits = deposits.Substring(0, deposits.Length - 2);
                o.writeC(deposits);

                // Life is written with the bool's own ToString, while the civilization flag below
                // is written as lower-case text.
                o.writeC(p.hasLife);
                if (p.fluff.civ != null)
                {
                    o.writeC("true");
                    o.writeC(p.fluff.civ.popluation.ToString("N0"));
                    // Writes currentAge followed by the name of the entry in ages at that index,
                    // in brackets.
                    o.writeC(p.fluff.civ.currentAge + "(" + p.fluff.civ.ages[p.fluff.civ.currentAge].name + ")");
                }
                else
                {
                    o.writeC("false");
                }
            }
            o.WriteLine();
            // Set last, so a body is marked only after all its cells have been written.
            p.tabled = true;
        }
    }


    /// <summary>
    /// StreamWriter with one added method for writing cells; rows are ended with the inherited
    /// WriteLine.
    /// </summary>
    class CSVWriter : StreamWriter
    {
        /// <summary>
        /// Converts s with ToString, removes every comma and appends one comma, so each row ends
        /// with a trailing comma before the line break. A null s throws when ToString is called.
        /// </summary>
        public void writeC(object s )
        {
            String str = s.ToString();
            str = str.Replace(",", "");
            base.Write(str + ",");
        }

        public CSVWriter(String file)
            : base(file)
        {
        }

        /// <summary>
        /// With append true an existing file is extended; otherwise it is overwritten or created.
        /// </summary>
        public CSVWriter(String file, Boolean append)
            : base(file, append)
        {
        }
    }
}
