/*
 * Turns an exported system file into a sorted StarSystem. parse reads objects one after another
 * until the stream ends. parseObject reads a tab-separated header line (kind, then name) and hands
 * the body to parseLists, which sorts key/value lines into a general dictionary and per-section
 * dictionaries through parseSection; it then builds a barycenter, Star or Planet from those
 * dictionaries. getLine strips quotation marks from each line it reads, and split turns a line
 * into a key and a possibly multi-word value. The first object that parses becomes the system
 * primary, and the id counter carries over between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;

namespace SystemReport
{
    class Parser
    {
        /// <summary>
        /// Holds the system being built; parse replaces it on every call.
        /// </summary>
        StarSystem system;
        /// <summary>
        /// Next id to hand out. It is never reset, so a second parse on the same Parser continues
        /// the numbering, and dropped objects such as comets or bad orbits do not use up an id.
        /// </summary>
        int id = 0;

        public Parser()
        {
        }

        /**
         * Parses the given file.  Returns StarSystem
         **/
        public StarSystem parse(string file)
        {
            system = new StarSystem();
            StreamReader i = new StreamReader(file);
            try
            {
                // Peek returns -1 only at end of stream, so the loop ends once every object block has
                // been consumed; trailing blank lines make parseObject return null.
                while (i.Peek() > -1)
                {
                    SpaceObject o = parseObject(i);
                    // Comets, objects with unreadable orbits and empty reads come back as null and are
                    // skipped without being added.
                    if (o == null)
                        continue;
                    // Order in the file matters: the first object that survives parsing becomes the
                    // primary, whatever its kind.
                    if(system.primary == null)
                        system.setPrimary(o);
                    else
                        system.addObject(o);
                }
            }
            finally
            {
                i.Close();
            }
            system.sort();
            return system;
        }    

        /**
         * Parses the next item.  The passed reader should only begin at the start of the
         * opening "star/planet/barycenter" entry. 
         * Returns a SpaceObject.
         **/
        public SpaceObject parseObject(StreamReader i)
        {
            // Blank lines before the header are skipped; reaching the end of the stream while
            // skipping means there are no objects left.
            string info = getLine(i);
            while (info.Trim().Length == 0)
            {
                if (i.Peek() == -1)
                    return null;
                info = getLine(i);
            }
            // The header holds the kind and the name separated by a tab, e.g. 'Planet<tab>Earth'
            // gives inf[0] = 'Planet' and inf[1] = 'Earth', quotes already removed by getLine.
            string[] inf = info.Split('\t');
            // Each dictionary collects one section of the body; parseLists and parseSection
            // lowercase the keys, which is why every lookup below uses lowercase names.
            Dictionary<string, string> entries = new Dictionary<string, string>();
            Dictionary<string, string> surface = new Dictionary<string, string>();
            Dictionary<string, string> orbit = new Dictionary<string, string>();
            Dictionary<string, string> atmosphere = new Dictionary<string, string>();
            Dictionary<string, string> ocean = new Dictionary<string, string>();
            Dictionary<string, string> rings = new Dictionary<string, string>();
            // -1 means the stream ended before the body could be read.
            int check = parseLists(i, entries, surface, orbit, atmosphere, ocean, rings);
            if (check == -1)
                return null;
            
            SpaceObject o = new SpaceObject();

            // A header without a tab puts the whole header line after 'ERROR - ' as the name.
            if (inf.Length > 1)
                o.name = inf[1];
            else
                o.name = "ERROR - " + info;
            // A static orbit skips every orbit field, so parentName stays unset for it.
            if (orbit.ContainsKey("type") && orbit["type"].ToLower() == "static")
            {
                o.isStatic = true;
            }
            else
            {
                // Every orbit key plus parentbody and eqascendnode is required; a missing key or
                // unparsable number drops the whole object instead of leaving it half-filled.
                try
                {
                    o.semiMajorAxis = double.Parse(orbit["semimajoraxis"], CultureInfo.InvariantCulture);
                    o.period = double.Parse(orbit["period"], CultureInfo.InvariantCulture);
                    o.eccentricity = double.Parse(orbit["eccentricity"], CultureInfo.InvariantCulture);
                    o.inclination = double.Parse(orbit["inclination"], CultureInfo.InvariantCulture);
                    o.parentName = entries["parentbody"];
                    o.argOfPericenter = double.Parse(orbit["argofpericenter"], CultureInfo.InvariantCulture);
                    o.ascendingNode = double.Parse(orbit["ascendingnode"], CultureInfo.InvariantCulture);
                    o.meanAnomaly = double.Parse(orbit["meananomaly"], CultureInfo.InvariantCulture);
                    o.eqAscendNode = double.Parse(entries["eqascendnode"], CultureInfo.InvariantCulture);
                    // A zero period is treated like an explicit static orbit.
                    if (o.period == 0)
                        o.isStatic = true;
                }
                catch (Exception)
                {
                    return null;
                }
            }

            // The kind decides the concrete class and type code: 1 barycenter, 2 star, 3 planet;
            // barycenters stay plain SpaceObjects.
            if(inf[0].Trim().ToLower() == "barycenter")
            {
                o.type = 1;
            }
            else if(inf[0].Trim().ToLower() == "star")
            {
                // The copy keeps the name and orbit values read above but not the type, so the
                // type is set after it.
                o = new Star(o);
                Star s = (Star)o;
                o.type = SpaceObjectType.STAR;
                s.setClass(entries["class"]);
                s.mass = double.Parse(entries["mass"], CultureInfo.InvariantCulture);
                s.radius = double.Parse(entries["radius"], CultureInfo.InvariantCulture);
                s.age = double.Parse(entries["age"], CultureInfo.InvariantCulture);
                s.luminosity = double.Parse(entries["luminosity"], CultureInfo.InvariantCulture);
                s.rotationPeriod = double.Parse(entries["rotationperiod"], CultureInfo.InvariantCulture);
                s.obliquity = double.Parse(entries["obliquity"], CultureInfo.InvariantCulture);
                s.temperature = TemperatureCalc.getStarTemp(s);
                s.totalFlux = TemperatureCalc.getStarFlux(s);
            }
            else if(inf[0].Trim().ToLower() == "comet")
            {
                return null;
            }
            else
            {
                // Any other kind, including asteroids and dwarf planets, becomes a Planet.
                o = new Planet(o);
                o.type = SpaceObjectType.PLANET;
                Planet p = (Planet)o;
                p.planetClass = entries["class"];
                p.albedo = double.Parse(entries["albedo"], CultureInfo.InvariantCulture);
                p.mass = double.Parse(entries["mass"], CultureInfo.InvariantCulture);
                p.radius = double.Parse(entries["radius"], CultureInfo.InvariantCulture);
                // -1 marks a missing rotation period until it is replaced further down.
                if(entries.ContainsKey("rotationperiod"))
                    p.rotationPeriod = double.Parse(entries["rotationperiod"], CultureInfo.InvariantCulture);
                else
                    p.rotationPeriod = -1;
                if(entries.ContainsKey("obliquity"))
                    p.obliquity = double.Parse(entries["obliquity"], CultureInfo.InvariantCulture);
                p.type = SpaceObjectType.PLANET;
                // Asteroids are flagged as dwarfs too, so the renamer gives them dwarf
                // designations rather than asteroid ones.
                if(inf[0].Trim().ToLower() == "asteroid")
                {
                    p.isAsteroid = true;
                    p.isDwarf = true;
                }
                if(inf[0].Trim().ToLower().Contains("dwarf"))
                {
                    p.isDwarf = true;
                }

                // An explicit life flag is read first; a surface class then forces hasLife to true
                // even if the flag said false, and requires a type entry as well.
                if(surface.ContainsKey("life"))
                    p.hasLife = bool.Parse(surface["life"]);
                if(surface.ContainsKey("class"))
                {
                    p.hasLife = true;
                    if(surface.ContainsKey("biome"))
                        p.lifeBiome = surface["biome"];
                    p.lifeClass = surface["class"];
                    p.lifeType = surface["type"];
                }

                // A pressure entry requires a model entry in the same section.
                if(atmosphere.ContainsKey("pressure"))
                {
                    p.atmoPressure = double.Parse(atmosphere["pressure"], CultureInfo.InvariantCulture);
                    p.atmoType = atmosphere["model"];
                }
                if(atmosphere.ContainsKey("greenhouse"))
                {
                    p.greenhouseEffect = double.Parse(atmosphere["greenhouse"], CultureInfo.InvariantCulture);
                }
                // Rings are recorded only when an inner radius is given, and an outer radius must
                // then be present too.
                if(rings.ContainsKey("innerradius"))
                {
                    p.hasRings = true;
                    p.innerRings = double.Parse(rings["innerradius"], CultureInfo.InvariantCulture);
                    p.outerRings = double.Parse(rings["outerradius"], CultureInfo.InvariantCulture);
                }
                // A missing rotation period falls back to the orbital period times 24 times
                // 365.25; for example a period of 1 gives 8766.
                if (p.rotationPeriod == -1)
                    p.rotationPeriod = p.period * 24 * 365.25;
                p.finalize();
            }
            // Ids are assigned only here, after every early return, so they count returned objects
            // in file order.
            o.id = id;
            ++id;
            Console.WriteLine(o.name + " " + o.id);
            return o;
        }

        /**
         * Generic method used to parse the "before and within brackets" options
         * on Space Engine, and the options inside any sub lists.
         * Takes the reader, the general list of properties and the sub lists to fill.
         * Returns -1 if there was nothing left to read, 0 otherwise.
         **/
        public int parseLists(StreamReader i, Dictionary<string, string> general, Dictionary<string, string> surface,
            Dictionary<string, string> orbit, Dictionary<string, string> atmosphere, Dictionary<string,string> ocean, 
            Dictionary<string,string> rings)
        {
            // The first body line, normally the opening brace, is read raw and only checked for
            // end of stream.
            string line = i.ReadLine();
            if (line == null)
                return -1;
            line = line.Trim();
            string last = null;

            // The loop stops at the object's closing brace, because each section's own closing
            // brace is consumed inside parseSection; it also stops at end of stream.
            while (line.Trim() != "}" && i.Peek() > -1)
            {
                // The previous line is kept because a section name comes on the line before its
                // brace, e.g. 'Orbit' then '{'.
                last = line;
                line = getLine(i);
                if (line.Trim() == "{")
                {
                    if (last.Trim().ToLower() == "surface" || last.Trim().ToLower() == "life")
                    {
                        parseSection(i, surface);
                    }
                    else if (last.Trim().ToLower() == "atmosphere")
                    {
                        parseSection(i, atmosphere);
                    }
                    else if (last.Trim().ToLower() == "rings")
                    {
                        parseSection(i, rings);
                    }
                    else if (last.Trim().ToLower() == "ocean")
                    {
                        parseSection(i, ocean);
                    }
                    else if (last.Trim().ToLower() == "orbit")
                    {
                        parseSection(i, orbit);
                    }
                    else
                        parseSection(i, new Dictionary<string, string>());
                }
                else
                {
                    // Only two-part lines are kept; a lone section name or brace splits into one
                    // part and is ignored. A repeated key keeps its last value.
                    string[] temp = split(line, new char[]{' '});
                    if (temp.Length == 2)
                        general[temp[0].Trim().ToLower()] = temp[1];

                }
            }
            return 0;
        } 

        /// <summary>
        /// Reads key/value lines into dic until a line that is only a closing brace; a repeated key
        /// keeps its last value, keys are lowercased and values are kept as written. A nested
        /// block is read to its own closing brace and left out.
        /// </summary>
        public void parseSection(StreamReader i, Dictionary<string, string> dic)
        {
            string line = "";
            while (line.Trim() != "}")
            {
                line = getLine(i);
                if (line.Trim() == "{")
                    parseSection(i, new Dictionary<string, string>());
                string[] temp = split(line, new char[] { ' ' });
                if (temp.Length == 2)
                {
                    if (dic.ContainsKey(temp[0].ToLower()))
                        dic.Remove(temp[0].ToLower());
                    dic.Add(temp[0].ToLower(), temp[1]);
                }
            }
        }

        /// <summary>
        /// Builds a bare barycenter carrying only a name and type 1, with no orbit data and no id.
        /// </summary>
        public SpaceObject parseBarycenter(StreamReader i, string name)
        {
            SpaceObject s = new SpaceObject();
            s.name = name;
            s.type = 1;
            return s;
        }

        /**
         * Reads a line and strips its quotation marks.
         **/
        public string getLine(StreamReader i)
        {
            // ReadLine returns null at end of stream, so this may only be called while a line
            // remains.
            return i.ReadLine().Replace("\"", "");
        }

        /**
         * Splits the string using a delimiting char[].
         * Unlike normal .split, this removes whitespace entries (ie "  ").
         * The String "     earth  is   nice" will give: ("earth","is nice")
         * Especially used for splitting the "class G2 V" star entry.
         * Also removes extra spaces for two component returns, as this only
         * occurs with the (" Hello there ".split(" ")) example
         * This doesn't happen with "Name   Semimaor axis=     389.3"
         * since this is exactly (name, value)
         **/
        public string[] split(string input, char[] splitter)
        {
            input = input.Trim();
            string[] s = input.Split(splitter, StringSplitOptions.RemoveEmptyEntries);
            // Zero, one or two parts are returned unchanged; callers treat only two parts as a
            // key/value pair.
            if (s.Length < 3)
                return s;
            string[] ret = new string[2];
            ret[0] = s[0].Trim();
            // The rest is rejoined with single spaces, so 'Class   G2  V' gives ('Class', 'G2 V').
            for (int i = 1; i < s.Length; i++)
            {
                ret[1] += s[i] + " ";
            }
            ret[1] = ret[1].Trim();
            return ret;
        }
    }
}
