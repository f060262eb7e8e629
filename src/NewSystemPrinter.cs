/*
 * Renders one StarSystem as an HTML report page and appends a summary row for it to a shared index
 * page. printSystem is the entry point. It resets the menu and content builders and fills them in
 * two stages: introAndStars writes the heading, star table and system totals, then printObject
 * walks the object tree recursively from ss.primary. Only after that are both builders written
 * into one file, as a left menu div and a content div. Section writers append body HTML to
 * content, while addToMenu appends a linked, level-indented line to menu, and getName and getLink
 * pair each section's anchor with its menu link by object id. System-wide counts come from the
 * shared SystemFluff.sFluff.stats, and TableWriter is handed each printed planet and moon during
 * the walk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace SystemReport
{
    class NewSystemPrinter
    {
        /// <summary>
        /// The system being rendered; printSystem sets it first, and the private writers and
        /// writeCSS read it afterwards.
        /// </summary>
        StarSystem ss;
        /// <summary>
        /// Output writer shared by both files: printSystem opens and closes it for the system page,
        /// then printIndex reopens it for _index.html. writeCSS writes through it, so it must be
        /// open before writeCSS is called.
        /// </summary>
        StreamWriter o;
        /// <summary>
        /// Left-hand navigation HTML; addToMenu appends one linked line per printed object, and
        /// printSystem writes it into the "left" div.
        /// </summary>
        StringBuilder menu;
        /// <summary>
        /// Body HTML built by add, addLine and addLineBR; both builders are replaced at the start
        /// of each printSystem call, so nothing carries over between systems.
        /// </summary>
        StringBuilder content;

        /// <summary>
        /// Nesting depth of the printObject walk. It is raised before children are visited and
        /// lowered after, and printObject's early returns come before the raise, so it ends each
        /// call at its starting value; addToMenu indents by it.
        /// </summary>
        int level;

        /// <summary>
        /// Builds the whole page in memory and writes the file only after the walk finishes, so the
        /// menu, which fills during the walk, can be placed before the content; then appends this
        /// system's index row.
        /// </summary>
        public void printSystem(StarSystem ss)
        {
            this.ss = ss;

            menu = new StringBuilder();
            content = new StringBuilder();

            // Order matters: content is a single append-only buffer, so the intro, star table and
            // totals must come before the object sections.
            introAndStars();
            // addLineBR appends its own line break after the horizontal rule.
            addLineBR("<hr>");
            printSystem();


            // Slashes would be read as directory separators, so they become spaces; printIndex
            // builds its link with the same replacement, so the link matches this file name. The
            // relative path puts the file in the current working directory, and an existing file
            // of that name is overwritten.
            o = new StreamWriter(ss.name.Replace('/', ' ') + " System.html");
            // StreamWriter writes UTF-8 by default, which matches the charset meta tag from
            // writeCSS and carries symbols such as ☉ and ⊕.
            o.WriteLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\" \"http://www.w3.org/TR/html4/loose.dtd\">");
            o.WriteLine("<html>");
            writeCSS();
            o.WriteLine("<body>");
            o.WriteLine("<div class = \"left\">");
            o.WriteLine(menu.ToString());
            o.WriteLine("</div>");
            o.WriteLine("<div class = \"content\">");
            o.WriteLine(content.ToString());
            o.WriteLine("</div>");
            o.WriteLine("</body>");
            o.WriteLine("</html>");
            // Close flushes the buffered page; printIndex reassigns o right after, so the page
            // writer has to be closed here.
            o.Close();


            // The index row is added only after the page exists, so its link points at a file
            // already written.
            printIndex(ss);
        }

        /// <summary>
        /// Adds one table row for the system to _index.html in the working directory, creating the
        /// file with a header row on first use. Every call appends, so printing the same system
        /// twice gives two rows.
        /// </summary>
        void printIndex(StarSystem ss)
        {
            // Only a new file gets the doctype, head and column headings; later runs append rows
            // beneath them.
            if (!File.Exists("_index.html"))
            {
                o = new StreamWriter("_index.html");
                o.WriteLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\" \"http://www.w3.org/TR/html4/loose.dtd\">");
                o.WriteLine("<html>");
                writeCSS();
                o.WriteLine("<body>");
                o.WriteLine("<table border = 3>");
                o.WriteLine("<tr><td /><td><b>Stars</b></td><td><b>Classes</b></td><td><b>AbsMag</b></td><td><b>Age (My)</b></td><td><b>Planets</b></td><td><b>Dwarf Planets</b></td><td><b>Major Moons</b></td><td><b>World with Life</b></td><td><b>Breathable</b></td><td><b>Colonizable</b></td><td><b>Civilizations</b></td></tr>");
            }
            else
            {
                // The true argument opens the file in append mode, so earlier rows are kept.
                o = new StreamWriter("_index.html", true);
            }

            // The link text is the raw name, while the href uses the same slash-to-space file name
            // that printSystem wrote.
            o.Write("<tr><td><a href = \"" + ss.name.Replace('/', ' ') + " System.html\">" + ss.name + "</a></td>");

            double totalFlux = 0;
            String stellarClasses = "";
            List<Star> stars = new List<Star>();
            // Gathers every Star in allObjects, summing totalFlux for the system magnitude and
            // building a comma-separated list of full spectral classes.
            for (int i = 0; i < ss.allObjects.Count; i++)
            {
                if (ss.allObjects[i] is Star)
                {
                    stars.Add((Star)ss.allObjects[i]);
                    Star s = (Star)ss.allObjects[i];
                    totalFlux += s.totalFlux;
                    stellarClasses += s.stellarClass + s.stellarSubclass + " " + s.luminosityRating + ", ";
                }
            }

            // Removes the trailing ", " left by the loop, so "G2 V, M4 V, " becomes "G2 V, M4 V".
            // With no stars the string is empty and Substring throws, so the system must contain
            // at least one star; stars[0] below relies on that too.
            stellarClasses = stellarClasses.Substring(0, stellarClasses.Length - 2);

            // Absolute magnitude from the flux ratio, 4.8 - 2.5·log10(L), written as a division by
            // 0.4; dividing by the constant gives the solar units the star table labels L☉. A
            // ratio of 1 gives 4.80, and a ratio of 100 gives 4.8 - 5 = -0.20.
            double absMag = 4.8 - (Math.Log10(totalFlux / (4.06451090057926e+26))) / 0.4;
            o.Write("<td>" + stars.Count + "</td>");
            o.Write("<td>" + stellarClasses + "</td>");
            o.Write("<td>" + absMag.ToString("N2") + "</td>");
            // The first star's age is multiplied by 1e9 and divided by 1e6, in effect times 1000,
            // for the "Age (My)" column; an age of 4.6 shows as 4,600.00.
            o.Write("<td>" + (stars[0].age * 1000000000 / 1000000).ToString("N2") + "</td>");
            // These counts come from the shared SystemFluff.sFluff.stats, not from ss, so they
            // describe whatever that object currently holds.
            o.Write("<td>" + SystemFluff.sFluff.stats.numPlanets + "</td>");
            o.Write("<td>" + SystemFluff.sFluff.stats.numMinorPlanets + "</td>");
            o.Write("<td>" + SystemFluff.sFluff.stats.majorMoons + "</td>");
            o.Write("<td>" + SystemFluff.sFluff.stats.objectWithLife + "</td>");
            o.Write("<td>" + SystemFluff.sFluff.stats.breathable + "</td>");
            o.Write("<td>" + SystemFluff.sFluff.stats.colonizableWorlds + "</td>");
            o.WriteLine("<td>" + SystemFluff.sFluff.stats.civilizations + "</td></tr>");

            o.Close();
        }

        /// <summary>
        /// Writes the page heading, an optional AKA line, a star comparison table with one column
        /// per star, and a table of system totals read from SystemFluff.sFluff.stats. It ends with
        /// the "Objects" heading that the printObject sections follow.
        /// </summary>
        void introAndStars()
        {
            addLineBR("<span class = \"topmost\">The " + ss.name + " System</span>");
            // The alternative name line appears only when seName differs from name.
            if (ss.name != ss.seName)
            {
                addLineBR("AKA: " + ss.seName);
            }
            addLineBR("");
            // Stars are taken in allObjects order, which fixes the column order of the table.
            List<Star> stars = new List<Star>();
            for (int i = 0; i < ss.allObjects.Count; i++)
            {
                if (ss.allObjects[i] is Star)
                {
                    stars.Add((Star)ss.allObjects[i]);
                }
            }
            // The empty first cell sits above the column of row labels.
            addLine("<table><tr><td />");
            for (int i = 0; i < stars.Count; i++)
            {
                addLine("<td class = \"starHead\">" + stars[i].getShortName(1) + "</td>");
            }
            addLine("</tr>");
            // Column-major layout: starInfo[0] holds the row labels, and starInfo[j] for j of 1 or
            // more holds the values of star j-1, in heading order.
            List<List<String>> starInfo = new List<List<String>>();
            List<String> heading = new List<String>();
            heading.Add("Spectral Class");
            heading.Add("Absolute magnitude");
            heading.Add("Mass (M☉)");
            heading.Add("Radius (R☉)");
            heading.Add("Visual Luminosity (L☉)");
            heading.Add("Bolometric Luminosity (L☉)");
            heading.Add("Temperature");
            heading.Add("Age");
            starInfo.Add(heading);
            for (int i = 0; i < stars.Count; i++)
            {
                Star s = stars[i];
                List<String> cell = new List<string>();
                String totalClass = s.stellarClass + s.stellarSubclass + " " + s.luminosityRating;
                // An L-class object of at least 0.08 solar masses is marked stellar, and an
                // M-class object below 0.08 is marked sub-stellar; getStarDescription applies the
                // same rule.
                if (s.stellarClass == "L" && s.mass >= 0.08)
                {
                    totalClass += " (Stellar)";
                }
                else if (s.stellarClass == "M" && s.mass < 0.08)
                {
                    totalClass += " (Sub-Stellar)";
                }
                cell.Add(totalClass);
                // Same magnitude formula as printIndex, applied to a single star.
                cell.Add((4.8 - (Math.Log10(s.totalFlux / (4.06451090057926e+26))) / 0.4).ToString("F2"));
                cell.Add((s.mass).ToString("F2"));
                // Radius divided by 696342 gives the R☉ value the heading names, so a radius of
                // 696342 shows as 1.00.
                cell.Add((s.radius / 696342).ToString("F2"));
                cell.Add(s.luminosity.ToString("F3"));
                // The same flux ratio the magnitude uses, shown directly as bolometric luminosity.
                cell.Add((s.totalFlux / (4.06451090057926e+26)).ToString("F3"));
                cell.Add(s.temperature + "K");
                cell.Add((s.age * 1000000000).ToString() + " years");
                starInfo.Add(cell);
            }

            // Transposes the table, so each pass writes one property row across all stars. The
            // bound stops one short of the 8 headings, so rows 0 to 6 are written and the per-star
            // Age entries are skipped; the spanning Age row after the loop takes their place.
            for (int i = 0; i < starInfo[0].Count - 1; i++)
            {
                addLine("<tr>");
                for (int j = 0; j < starInfo.Count; j++)
                {
                    // Column 0 holds the labels, so it gets the heading style.
                    string starClass = "starCell";
                    if (j == 0)
                    {
                        starClass = "starHead";
                    }
                    add("<td class = \"" + starClass + "\">" + starInfo[j][i] + "</td>");
                }
                addLine("</tr>");
            }
            // A single Age cell spans all star columns and uses only the first star's age. The
            // "###,###,###,###" format prints nothing for a value of 0.
            addLine("<tr><td class = \"starHead\">Age</td><td colspan = " + stars.Count + " class = \"starCell\">" + (stars[0].age * 1000000000).ToString("###,###,###,###") + " years</td></tr></table>");
            addLine("<br/><table>");
            // Totals table: each row is a label, a value and an empty two-column cell, four
            // columns in all, matching the colspan 4 spacer rows.
            addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\">Total Stellar Masses</td><td class = \"planetTableData\">" + SystemFluff.sFluff.stats.stellarMasses.ToString("N2") + " M☉</td><td colspan = 2 class = \"planetTableData\"/></tr>");
            addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\">Total Non-Stellar Masses</td><td class = \"planetTableData\">" + SystemFluff.sFluff.stats.planetMasses.ToString("N2") + " M⊕</td><td colspan = 2 class = \"planetTableData\"/></tr>");
            addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\">Planets</td><td class = \"planetTableData\">" + SystemFluff.sFluff.stats.numPlanets + "</td><td colspan = 2 class = \"planetTableData\"/></tr>");
            addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\">Dwarf Planets</td><td class = \"planetTableData\">" + SystemFluff.sFluff.stats.numMinorPlanets + "</td><td colspan = 2 class = \"planetTableData\"/></tr>");
            addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\">Asteroids</td><td class = \"planetTableData\">" + SystemFluff.sFluff.stats.numAsteroids + "</td><td colspan = 2 class = \"planetTableData\"/></tr>");
            addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\">Moons</td><td class = \"planetTableData\">" + SystemFluff.sFluff.stats.majorMoons + "</td><td colspan = 2 class = \"planetTableData\"/></tr>");
            addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\">Dwarf Moons</td><td class = \"planetTableData\">" + SystemFluff.sFluff.stats.minorMoon + "</td><td colspan = 2 class = \"planetTableData\"/></tr>");
            addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\">Worlds with Life</td><td class = \"planetTableData\">" + SystemFluff.sFluff.stats.objectWithLife + "</td><td colspan = 2 class = \"planetTableData\"/></tr>");
            addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\">Colonizable Worlds</td><td class = \"planetTableData\">" + SystemFluff.sFluff.stats.colonizableWorlds + "</td><td colspan = 2 class = \"planetTableData\"/></tr>");
            addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\">Civilizations</td><td class = \"planetTableData\">" + SystemFluff.sFluff.stats.civilizations + "</td><td colspan = 2 class = \"planetTableData\"/></tr>");
            // The extremes below are read without null checks, so when numPlanets is above zero
            // the stats must hold largestPlanet, smallestPlanet and the mass and density extremes;
            // only the largest terrestrial planet and the largest moon are allowed to be null.
            if (SystemFluff.sFluff.stats.numPlanets > 0)
            {
                addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\" colspan = 4>&nbsp</td></tr>");
                addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\">Selena Planets</td><td class = \"planetTableData\">" + SystemFluff.sFluff.stats.selenaPlanets + "</td><td colspan = 2 class = \"planetTableData\"/></tr>");
                addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\">Desert Planets</td><td class = \"planetTableData\">" + SystemFluff.sFluff.stats.desertPlanets + "</td><td colspan = 2 class = \"planetTableData\"/></tr>");
                addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\">Ice Planets</td><td class = \"planetTableData\">" + SystemFluff.sFluff.stats.icePlanets + "</td><td colspan = 2 class = \"planetTableData\"/></tr>");
                addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\">Titan Planets</td><td class = \"planetTableData\">" + SystemFluff.sFluff.stats.titanPlanets + "</td><td colspan = 2 class = \"planetTableData\"/></tr>");
                addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\">Ocean Planets</td><td class = \"planetTableData\">" + SystemFluff.sFluff.stats.oceanPlanets + "</td><td colspan = 2 class = \"planetTableData\"/></tr>");
                addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\">Terran Planets</td><td class = \"planetTableData\">" + SystemFluff.sFluff.stats.terraPlanets + "</td><td colspan = 2 class = \"planetTableData\"/></tr>");
                addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\">Gas Giants</td><td class = \"planetTableData\">" + SystemFluff.sFluff.stats.gasGiants + "</td><td colspan = 2 class = \"planetTableData\"/></tr>");
                addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\">Ice Giants</td><td class = \"planetTableData\">" + SystemFluff.sFluff.stats.iceGiants + "</td><td colspan = 2 class = \"planetTableData\"/></tr>");

                addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\" colspan = 4>&nbsp</td></tr>");
                // getLink targets the anchor that getName writes in the planet's own section,
                // which makes the name clickable.
                addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\">Largest Planet</td><td class = \"planetTableData\">" + getLink(SystemFluff.sFluff.stats.largestPlanet.id, SystemFluff.sFluff.stats.largestPlanet.getLongName(1)) + "</td><td class = \"planetTableData\">" + SystemFluff.sFluff.stats.largestPlanet.radius.ToString("F1") + " km</td><td class = \"planetTableData\"/></tr>");
                addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\">Smallest Planet</td><td class = \"planetTableData\">" + getLink(SystemFluff.sFluff.stats.smallestPlanet.id, SystemFluff.sFluff.stats.smallestPlanet.getLongName(1)) + "</td><td class = \"planetTableData\">" + SystemFluff.sFluff.stats.smallestPlanet.radius.ToString("F1") + " km</td><td class = \"planetTableData\"/></tr>");

                if (SystemFluff.sFluff.stats.largestTerristalPlanet != null)
                {
                    addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\">Largest Terrestrial Planet</td><td class = \"planetTableData\">" + getLink(SystemFluff.sFluff.stats.largestTerristalPlanet.id, SystemFluff.sFluff.stats.largestTerristalPlanet.getLongName(1)) + "</td><td class = \"planetTableData\">" + SystemFluff.sFluff.stats.largestTerristalPlanet.radius.ToString("F1") + " km</td><td class = \"planetTableData\"/></tr>");
                }
                // Mass is stored in Earth masses; multiplying by Helper.EARTH_MASS gives the
                // kilogram column, in scientific notation with five decimals.
                addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\">Most Massive Planet</td><td class = \"planetTableData\">" + getLink(SystemFluff.sFluff.stats.mostMassivePlanet.id, SystemFluff.sFluff.stats.mostMassivePlanet.getLongName(1)) + "</td><td class = \"planetTableData\">" + (SystemFluff.sFluff.stats.mostMassivePlanet.mass * Helper.EARTH_MASS).ToString("E5") + " kg</td><td class = \"planetTableData\">" + SystemFluff.sFluff.stats.mostMassivePlanet.mass.ToString("F3") + " M⊕</td></tr>");
                addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\">Least Massive Planet</td><td class = \"planetTableData\">" + getLink(SystemFluff.sFluff.stats.leastMassivePlanet.id, SystemFluff.sFluff.stats.leastMassivePlanet.getLongName(1)) + "</td><td class = \"planetTableData\">" + (SystemFluff.sFluff.stats.leastMassivePlanet.mass * Helper.EARTH_MASS).ToString("E5") + " kg</td><td class = \"planetTableData\">" + SystemFluff.sFluff.stats.leastMassivePlanet.mass.ToString("F3") + " M⊕</td></tr>");
                addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\">Densest Planet</td><td class = \"planetTableData\">" + getLink(SystemFluff.sFluff.stats.mostDensePlanet.id, SystemFluff.sFluff.stats.mostDensePlanet.getLongName(1)) + "</td><td class = \"planetTableData\">" + SystemFluff.sFluff.stats.mostDensePlanet.density.ToString("F3") + " g/cm3</td><td class = \"planetTableData\"/></tr>");
                addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\">Least Dense Planet</td><td class = \"planetTableData\">" + getLink(SystemFluff.sFluff.stats.leastDensePlanet.id, SystemFluff.sFluff.stats.leastDensePlanet.getLongName(1)) + "</td><td class = \"planetTableData\">" + SystemFluff.sFluff.stats.leastDensePlanet.density.ToString("F3") + " g/cm3</td><td class = \"planetTableData\"/></tr>");

                if (SystemFluff.sFluff.stats.largestMoon != null)
                {
                    addLine("<tr class = \"planetTable\"><td class = \"planetTableHead\">Largest Moon</td><td class = \"planetTableData\">" + getLink(SystemFluff.sFluff.stats.largestMoon.id, SystemFluff.sFluff.stats.largestMoon.getLongName(1)) + "</td><td class = \"planetTableData\">" + SystemFluff.sFluff.stats.largestMoon.radius.ToString("F1") + " km</td><td class = \"planetTableData\"/></tr>");
                }
            }
            addLine("</table>");
            // Closes the intro; object sections are appended after this heading.
            addLineBR("<hr /><span class = \"topmost\">Objects</span>");
        }

        /// <summary>
        /// Starts the recursive walk at the system's primary object.
        /// </summary>
        void printSystem()
        {
            printObject(ss.primary);
        }

        /// <summary>
        /// Appends one object's section, then recurses into its children. Type 1 objects are
        /// handled as barycenters. With star children they get a barycenter box; otherwise their
        /// first child is printed as the planet and the rest as its moons. Stars and planets get
        /// their own boxes. Asteroids are skipped along with their children. Belts get a box, but
        /// their children are not visited. TableWriter receives each printed planet and every moon
        /// of a planet.
        /// </summary>
        void printObject(SpaceObject o)
        {
            // Set when the barycenter's first child has already been printed, so the child loop
            // can skip it.
            bool didFirstChild = false;

            if (o.type == 1)
            {
                if (o.hasStarChildren)
                {
                    printBarycenter(o);
                }
                else if (o.children.Count > 0)
                {
                    // The first child stands in for the whole barycenter; printPlanet recognises
                    // this case and takes orbital data from the parent.
                    printPlanet((Planet)o.children[0]);
                    TableWriter.WritePlanet((Planet)o.children[0], ss);

                    didFirstChild = true;
                }
                else
                {
                    // A non-star barycenter with no children writes nothing, and returning before
                    // level++ keeps level balanced.
                    return;
                }
                addLineBR("");
            }
            else if (o is Star)
            {
                printStar((Star)o);
                addLineBR("");
            }
            else if (o is Planet)
            {
                Planet p = (Planet)o;
                if (p.isAsteroid)
                {
                    // Asteroids get no section and their children are not visited; they appear
                    // only in their belt's tables.
                    return;
                }
                printPlanet(p);
                TableWriter.WritePlanet(p, ss);
                addLineBR("");
            }
            else if (o is AsteroidBelt)
            {
                printBelt((AsteroidBelt)o);
                addLineBR("");
            }

            // Starts at index 1 when children[0] was already printed above.
            int starting = 0;
            if (didFirstChild)
            {
                starting = 1;
            }


            // Children are printed one level deeper, which addToMenu uses for indentation.
            level++;
            for (int i = starting; i < o.children.Count; i++)
            {
                // Children of a planet, or of a barycenter without star children, are cast to
                // Planet, so each such child must be a Planet or the cast throws. Each is passed
                // to TableWriter.WriteMoon, but only non-dwarf moons get a section of their own;
                // dwarf moons appear only in the parent's moon table.
                if (o is Planet || (o.type == 1 && !o.hasStarChildren))
                {
                    Planet moon = (Planet)o.children[i];
                    TableWriter.WriteMoon(moon, ss);
                    if (!moon.isDwarf)
                    {
                        printObject(o.children[i]);
                    }
                }
                else if (o is Star || o.type == 1)
                {
                    // Every child of a star or star barycenter is visited; an AsteroidBelt matches
                    // neither branch, so its children are never walked.
                    printObject(o.children[i]);
                }
            }
            level--;
        }

        /// <summary>
        /// Writes the barycenter box: the anchored name, an optional AKA row, and an orbit row when
        /// the period is positive, then adds its menu entry.
        /// </summary>
        void printBarycenter(SpaceObject o)
        {
            addLine("<table class = \"general\"><tr class = \"baryTable\">");
            add("<tr class = \"baryTable\"><td colspan = 4 class = \"baryTableTop\">" + getName(o.id, o.getLongName(1)) + "</td>");
            addLine("<td colspan = 2 class = \"baryTableTopEnd\">Barycenter</td></tr>");
            // AKA is shown when either alternative name is set, as the system's seName joined to
            // the object's name.
            if (o.sciFiName != null || o.randomName != null)
            {
                add("<tr class = \"baryTable\"><td colspan = 6 class = \"baryTableData\">AKA: " + ss.seName + " " + o.name + "</td></tr>");
            }
            // A period of zero or less leaves out the orbit row.
            if (o.period > 0)
            {
                add("<tr class = \"baryTable\"><td class = \"baryTableHead\">Semi-Major Axis</td>");
                add("<td class = \"baryTableData\">" + o.semiMajorAxis.ToString("F3") + " AU</td>");

                add("<td class = \"baryTableHead\">Period</td>");
                addLine("<td class = \"baryTableData\" colspan = \"3\">" + getTimeString(Helper.getOrbitalPeriodSeconds(o.period)) + "</td></tr>");
            }

            addLine("</table>");
            addToMenu(o);
        }

        /// <summary>
        /// Writes one planet's box in a fixed order. Header, class, pictures, orbital, physical and
        /// temperature data come first. Then follow the optional rings, atmosphere, biosphere,
        /// civilization and other-data sections, and finally a moon table. Most rows are six
        /// columns wide: a one-column label plus data cells whose colspans add up to five.
        /// </summary>
        void printPlanet(Planet p)
        {
            SpaceObject o = p;
            // When p is the first child of a barycenter without star children, o becomes that
            // barycenter: its orbit is shown, and its other children are listed as p's moons.
            if (p.parent.type == 1 && p.parent.hasStarChildren == false && p == p.parent.children[0])
            {
                o = p.parent;
            }

            addToMenu(p);

            addLine("<table class = \"general\"><tr class = \"planetTable\">");
            add("<tr class = \"planetTable\"><td colspan = 4 class = \"planetTableTop\">" + getName(p.id, p.getLongName(1)) + "</td>");
            addLine("<td colspan = 2 class = \"planetTableTopEnd\">" + getPrettyClass(p) + "</td></tr>");
            if (p.sciFiName != null || p.randomName != null)
            {
                add("<tr class = \"planetTable\"><td colspan = 6 class = \"planetTableData\">AKA: " + ss.seName + " " + p.name + "</td></tr>");
            }

            // Apoapsis and periapsis from semi-major axis a and eccentricity e, as a(1+e) and
            // a(1-e); for a = 1 AU and e = 0.1 they are 1.1 AU and 0.9 AU.
            double ap = o.semiMajorAxis * (1 + o.eccentricity);
            double pe = o.semiMajorAxis * (1 - o.eccentricity);
            addLine("<tr class = \"planetTable\">");
            // Label, then the short class, then the long class spanning four columns: 1 + 1 + 4 =
            // 6.
            addPlanetCell("Class", p.fluff.getShortClass());
            addPlanetDataCell(p.fluff.getLongClass(), 4);
            addLine("</tr>");

            // Image paths are relative, under images\<seName>\<safe name>\ with backslash
            // separators; the flags only decide whether each picture row is written.
            if (p.orbitalPicture)
            {
                addLine("<tr class = \"planetTable\"><td colspan = 6 class = \"planetTableData\"><center><img src = \"images\\" + ss.seName + "\\" + p.getSafeName() + "\\o.jpg\"  width = 95% /></center></td></tr>");
                addLine("<tr class = \"planetTable\"><td colspan = 6 class = \"planetTableData\"><center><i>" + p.getShortName(1) + "</i></center></td></tr>");
            }

            if (p.mapPicture)
            {
                addLine("<tr class = \"planetTable\"><td colspan = 6 class = \"planetTableData\"><center><img src = \"images\\" + ss.seName + "\\" + p.getSafeName() + "\\surface_diff.png\"  width = 95% /></center></td></tr>");
                addLine("<tr class = \"planetTable\"><td colspan = 6 class = \"planetTableData\"><center><i>Surface Map</i></center></td></tr>");
            }

            if (p.miscPicture)
            {
                addLine("<tr class = \"planetTable\"><td colspan = 6 class = \"planetTableData\"><center><img src = \"images\\" + ss.seName + "\\" + p.getSafeName() + "\\" + ss.miscFilename + "\"  width = 95% /></center></td></tr>");
                addLine("<tr class = \"planetTable\"><td colspan = 6 class = \"planetTableData\"><center><i>" + p.miscPictureDesc + "</i></center></td></tr>");
            }

            addLine("<tr class = \"planetTable\"><td colspan = 6 class = \"planetTableSectionHeader\">Orbital Data</td></tr>");
            addLine("<tr class = \"planetTable\">");
            // Orbits whose periapsis exceeds 0.1 AU are shown in AU and closer ones in km, at
            // 149597870.691 km per AU; for a = 0.05 AU the semi-major axis reads 7479894 km.
            if (pe > 0.1)
            {
                addPlanetCell("Semi-Major Axis", o.semiMajorAxis.ToString("F3") + " AU");

                addPlanetCell("Periapsis", pe.ToString("F3") + " AU");

                addPlanetCell("Apoapsis", ap.ToString("F3") + " AU");
            }
            else
            {
                addPlanetCell("Semi-Major Axis", (o.semiMajorAxis * 149597870.691).ToString("F0") + " km");

                addPlanetCell("Periapsis", (pe * 149597870.691).ToString("F0") + " km");

                addPlanetCell("Apoapsis", (ap * 149597870.691).ToString("F0") + " km");
            }

            addLine("</tr>");
            addLine("<tr class = \"planetTable\">");
            // Helper.getOrbitalPeriodSeconds turns the stored period into seconds for
            // getTimeString.
            addPlanetCell("Period", getTimeString(Helper.getOrbitalPeriodSeconds(o.period)));

            addPlanetCell("Eccentricity", o.eccentricity.ToString("F7"));
            
            addPlanetCell("Inclination", o.inclination.ToString("F1"));

            addLine("</tr>");
            addLine("<tr class = \"planetTable\"><td colspan = 6 class = \"planetTableSectionHeader\">Physical Data</td></tr>");

            addLine("<tr class = \"planetTable\">");
            addPlanetCell("Radius", p.radius.ToString("F2") + " km");

            // Divides by 6378.14 km for the R⊕ value, so a radius of 6378.14 km shows as 1.000.
            addPlanetDataCell((p.radius / 6378.14).ToString("F3") + " R⊕", 4);
            addLine("</tr><tr class = \"planetTable\">");

            addPlanetCell("Mass", (p.mass * Helper.EARTH_MASS).ToString("E5") + " kg");

            addPlanetDataCell((p.mass).ToString("F5") + " M⊕");

            // The Jupiter-mass cell is filled only at or above this mass; otherwise it is left
            // empty so the row keeps its six columns. 317.83 M⊕ shows as 1.000 M♃.
            if (p.mass >= 11.124050)
            {
                addPlanetDataCell((p.mass / 317.83).ToString("F3") + " M♃", 3);
            }
            else
            {
                addPlanetDataCell("", 3);
            }
            addLine("</tr><tr class = \"planetTable\">");

            addPlanetCell("Mean Density", p.density.ToString("F3") + " g/cm3");

            addPlanetDataCell("", 4);
            addLine("</tr><tr class = \"planetTable\">");

            addPlanetCell("Surface Gravity", p.gravity.ToString("F3") + "g");


            // Gravity is stored in g; at 9.80665 m/s² per g this gives the metric value.
            addPlanetDataCell((p.gravity * 9.80665).ToString("F3") + " m/s2");

            addPlanetDataCell("", 3);
            addLine("</tr><tr class = \"planetTable\">");

            addPlanetCell("Escape Velocity", p.escapeVel.ToString("F3") + " km/s");

            addPlanetDataCell("", 4);
            addLine("</tr><tr class = \"planetTable\">");

            // The rotation period goes through Helper.getHoursSeconds before getTimeString formats
            // it.
            addPlanetCell("Rotation Period", getTimeString(Helper.getHoursSeconds(p.rotationPeriod)), 5);

            addLine("</tr><tr class = \"planetTable\">");
            addPlanetCell("Axial Tilt", p.obliquity.ToString("F2") + "°", 5);

            addLine("</tr><tr class = \"planetTable\">");
            addPlanetCell("Albedo", p.albedo.ToString("F3"), 5);

            addLine("</tr><tr class = \"planetTable\"><td colspan = 6>");

            // Nested seven-column table: a label column, then minimum, quartiles, median, mean and
            // maximum.
            addLine("<table class =\"tempTable\"><tr class = \"planetTable\">");
            addPlanetSubTop("");
            addPlanetSubTop("Minimum");
            addPlanetSubTop("1st Quartile");
            addPlanetSubTop("Median");
            addPlanetSubTop("Mean");
            addPlanetSubTop("3rd Quartile");
            addPlanetSubTop("Maximum");

            addLine("</tr><tr class = \"planetTable\">");
            addPlanetHeadCell("Temperature, K");
            addPlanetDataCell(p.lowTemp.ToString("F2"));
            addPlanetDataCell(p.firstQuartileTemp.ToString("F2"));
            addPlanetDataCell(p.medianTemp.ToString("F2"));
            addPlanetDataCell(p.avgTemp.ToString("F2"));
            addPlanetDataCell(p.thirdQuartileTemp.ToString("F2"));
            addPlanetDataCell(p.highTemp.ToString("F2"));

            addLine("</tr><tr class = \"planetTable\">");
            addPlanetHeadCell("Temperature, C");
            // Celsius is Kelvin minus 273.15; the Fahrenheit row below is delegated to
            // Helper.getF.
            addPlanetDataCell((p.lowTemp - 273.15).ToString("F2"));
            addPlanetDataCell((p.firstQuartileTemp - 273.15).ToString("F2"));
            addPlanetDataCell((p.medianTemp - 273.15).ToString("F2"));
            addPlanetDataCell((p.avgTemp - 273.15).ToString("F2"));
            addPlanetDataCell((p.thirdQuartileTemp - 273.15).ToString("F2"));
            addPlanetDataCell((p.highTemp - 273.15).ToString("F2"));

            addLine("</tr><tr class = \"planetTable\">");
            addPlanetHeadCell("Temperature, F");
            addPlanetDataCell(Helper.getF(p.lowTemp).ToString("F2"));
            addPlanetDataCell(Helper.getF(p.firstQuartileTemp).ToString("F2"));
            addPlanetDataCell(Helper.getF(p.medianTemp).ToString("F2"));
            addPlanetDataCell(Helper.getF(p.avgTemp).ToString("F2"));
            addPlanetDataCell(Helper.getF(p.thirdQuartileTemp).ToString("F2"));
            addPlanetDataCell(Helper.getF(p.highTemp).ToString("F2"));

            addLine("</tr>");
            addLine("</table></td></tr>");
            // Rings row: inner-edge label and value, then the outer edge with a three-column
            // value, 1 + 1 + 1 + 3 = 6.
            if (p.hasRings)
            {
                addLine("<tr class = \"planetTable\"><td colspan = 6 class = \"planetTableSectionHeader\">Rings</td></tr>");

                addLine("<tr class = \"planetTable\">");
                addPlanetCell("Inner Edge", p.innerRings.ToString("F1") + " km");

                addPlanetCell("Outer Edge", p.outerRings.ToString("F1") + " km", 3);
                addLine("</tr>");
            }

            // The atmosphere section appears only for a positive pressure and a class whose
            // lowercase form does not contain "giant", which excludes GasGiant and IceGiant.
            if (p.atmoPressure > 0 && !p.planetClass.ToLower().Contains("giant"))
            {
                addLine("<tr class = \"planetTable\"><td colspan = 6 class = \"planetTableSectionHeader\">Atmospheric Data</td>");

                addLine("</tr><tr class = \"planetTable\">");
                addPlanetCell("Atmospheric Pressure", p.atmoPressure.ToString("F3") + " atm", 5);

                addLine("</tr><tr class = \"planetTable\">");
                addPlanetCell("Greenhouse Effect", p.greenhouseEffect.ToString("F1") + "K", 5);
                add("</tr>");

                // Without fluff.atmo the section ends after pressure and greenhouse effect.
                if (p.fluff.atmo != null)
                {
                    // Only the first gas row carries the "Contents" label; the others leave it
                    // blank.
                    for (int i = 0; i < p.fluff.atmo.contents.Count; i++)
                    {
                        addLine("<tr class = \"planetTable\">");
                        string title = "";
                        if (i == 0)
                        {
                            title = "Contents";
                        }
                        addPlanetCell(title, p.fluff.atmo.contents[i].name);
                        addPlanetDataCell(p.fluff.atmo.contents[i].amt.ToString("F2") + "%", 4);
                        addLine("</tr>");
                    }
                    // Flags are tested in the order marginal, breathable, poison, so an atmosphere
                    // flagged both marginal and breathable reads "Marginally Breathable"; with
                    // none set it stays "Unbreathable".
                    String breathability = "Unbreathable";
                    if(p.fluff.atmo.isMarginal)
                    {
                        breathability = "Marginally Breathable";
                    }
                    else if (p.fluff.atmo.isBreathable)
                    {
                        breathability = "Breathable";
                    }
                    else if (p.fluff.atmo.isPoison)
                    {
                        breathability = "Poisonious";
                    }
                    addLine("<tr class = \"planetTable\">");
                    addPlanetCell("Breathability", breathability, 5);
                    addLine("</tr>");
                }
            }

            if (p.hasLife)
            {
                addLine("<tr class = \"planetTable\"><td colspan = 6 class = \"planetTableSectionHeader\">Biosphere Data</td></tr>");

                // Classes other than "terra" (any case) show the life properties; terra shows the
                // biosphere timeline from fluff.bs instead.
                if (p.planetClass.ToLower() != "terra")
                {
                    addLine("<tr class = \"planetTable\">");
                    addPlanetCell("Has Life", "Yes", 5);
                    addLine("</tr>");

                    addLine("<tr class = \"planetTable\">");
                    addPlanetCell("Life Class", p.lifeClass, 5);
                    addLine("</tr>");

                    addLine("<tr class = \"planetTable\">");
                    addPlanetCell("Life Type", p.lifeType, 5);
                    addLine("</tr>");

                    addLine("<tr class = \"planetTable\">");
                    addPlanetCell("Life Biome", p.lifeBiome, 5);
                    addLine("</tr>");
                }
                else
                {
                    addLine("<tr class = \"planetTable\">");
                    addPlanetCell("Biological History", "", 5);
                    addLine("</tr>");
                    addLine("<tr class = \"planetTable\">");
                    addPlanetCell("Years Before Present", "", 5);
                    addLine("</tr>");
                    // Each timeline entry gets its own row, with its date in the time-styled label
                    // column.
                    for (int i = 0; i < p.fluff.bs.timeLine.Count; i++)
                    {
                        addLine("<tr class = \"planetTable\">");
                        addPlanetTimeCell(p.fluff.bs.timeLine[i].getTimeString(), p.fluff.bs.timeLine[i].getEventString(), 5);
                        addLine("</tr>");
                    }
                }

                // The civilization section sits inside the life section, so it never appears for a
                // planet without hasLife.
                if (p.fluff.civ != null)
                {
                    addLine("<tr class = \"planetTable\"><td colspan = 6 class = \"planetTableSectionHeader\">Civilization Data</td></tr>");

                    addLine("<tr class = \"planetTable\">");
                    addPlanetCell("Species Type", p.fluff.civ.species, 5);

                    addLine("</tr><tr class = \"planetTable\">");
                    addPlanetCell("Population", p.fluff.civ.popluation.ToString("###,###,###,###,###,###"), 5);

                    addLine("</tr><tr class = \"planetTable\">");
                    addPlanetCell("Technology Level", p.fluff.civ.ages[p.fluff.civ.currentAge].name);
                    // The progress cell is written only when a later age exists, so
                    // ages[currentAge + 1] is in range; at the last age the row holds just the
                    // label and the age name.
                    if (p.fluff.civ.currentAge != p.fluff.civ.ages.Count - 1)
                    {
                        // Research points over the current age's requirement; the P2 format
                        // multiplies by 100, so a ratio of 0.25 shows as about 25.00%.
                        addPlanetDataCell((p.fluff.civ.researchPoints / p.fluff.civ.ages[p.fluff.civ.currentAge].rpToNextLevel).ToString("P2") + " to the " + p.fluff.civ.ages[p.fluff.civ.currentAge + 1].name, 4);
                    }

                    addLine("</tr><tr class = \"planetTable\">");
                    addPlanetCell("Industrial Output", p.fluff.civ.industrialCapacity.ToString("###,###,###,###,###,###,###.00") + " metric tons", 5);

                    addLine("</tr><tr class = \"planetTable\">");
                    // Species block: a six-column title row, a heading row and a value row, each
                    // of the latter two starting with an empty label cell.
                    addPlanetHeadCell("Species Infomation - Human = 100", 6);
                    addLine("</tr><tr class = \"planetTable\">");
                    addPlanetHeadCell("");
                    addPlanetHeadCell("Intelligence");
                    addPlanetHeadCell("Growth");
                    addPlanetHeadCell("Hardiness");
                    addPlanetHeadCell("Farming Ability");
                    addPlanetHeadCell("Industrial Ability");
                    addLine("</tr><tr class = \"planetTable\">");
                    addPlanetHeadCell("");
                    addPlanetDataCell(p.fluff.civ.intelligence.ToString());
                    addPlanetDataCell(p.fluff.civ.growth.ToString());
                    addPlanetDataCell(p.fluff.civ.hardiness.ToString());
                    addPlanetDataCell(p.fluff.civ.greenThumb.ToString());
                    addPlanetDataCell(p.fluff.civ.industralAbility.ToString());
                    
                    addLine("</tr><tr class = \"planetTable\">");
                    addPlanetCell("Civilization History", "", 5);
                    addLine("</tr><tr class = \"planetTable\">");
                    addPlanetCell("Years Before Present", "", 5);
                    addLine("</tr>");

                    // Civilization timeline rows use each entry's ToString for the event text.
                    for (int i = 0; i < p.fluff.civ.timeLine.Count; i++)
                    {
                        addLine("<tr class = \"planetTable\">");
                        addPlanetTimeCell(p.fluff.civ.timeLine[i].getTimeString(), p.fluff.civ.timeLine[i].ToString(), 5);
                        addLine("</tr>");
                    }
                }
            } 

            // Non-giant planets get the ESI, habitability, reasons, mining and deposit rows.
            if (!p.planetClass.ToLower().Contains("giant"))
            {
                addLine("<tr class = \"planetTable\"><td colspan = 6 class = \"planetTableSectionHeader\">Other Data</td></tr>");

                addLine("<tr class = \"planetTable\">");
                addPlanetCell("Earth Simularity Index", p.fluff.esi.ToString("f3"), 5);

                addLine("</tr><tr class = \"planetTable\">");
                addPlanetCell("Habitablity Rating", p.fluff.habClass);
                addPlanetDataCell(p.fluff.habDesc, 4);

                // The first reason carries the "Reasons" label and later ones a blank label, each
                // on its own row.
                if (p.fluff.habReasons.Count > 0)
                {
                    addLine("</tr><tr class = \"planetTable\">");
                    addPlanetCell("Reasons", p.fluff.habReasons[0], 5);
                    for (int i = 1; i < p.fluff.habReasons.Count; i++)
                    {
                        addLine("</tr><tr class = \"planetTable\">");
                        addPlanetCell("", p.fluff.habReasons[i], 5);
                    }
                }
                addLine("</tr><tr class = \"planetTable\">");
                addPlanetCell("Mining Prospects", p.fluff.mining.getQualityString(), 5);
                addLine("</tr><tr class = \"planetTable\">");

                addPlanetHeadCell("Noteable Deposits");
                // Deposits are joined with ", ", and an empty list leaves the cell empty;
                // fluff.mining is read without a null check here, so every non-giant planet needs
                // it set.
                String output = "";
                for (int i = 0; i < p.fluff.mining.noteworthyContents.Count; i++)
                {
                    if (i != 0)
                    {
                        output += ", ";
                    }
                    output += p.fluff.mining.noteworthyContents[i];
                }
                addPlanetDataCell(output, 5);
                addLine("</tr>");
            }

            // Chooses the moon list: for the barycenter case, its children after index 0 (which is
            // p itself); otherwise p's own children.
            int start = 0;
            List<SpaceObject> moons;
            if (o != p)
            {
                moons = o.children;
                start = 1;
            }
            else
            {
                moons = p.children;
            }

            // With start 1, a barycenter holding only p gives moonCount 0 and no moon table.
            int moonCount = moons.Count - start;
            if (moonCount > 0)
            {
                addLine("<tr class = \"planetTable\"><td colspan = 6 class = \"planetTableSectionHeader\">" + moonCount + " Moons</td></tr>");
                addLine("<tr class = \"planetTable\"><td colspan = 6>");
                addLine("<table class =\"tempTable\">");
                addLine("<tr class = \"planetTable\">");
                addPlanetSubTop("");
                addPlanetSubTop("Type");
                addPlanetSubTop("Class");
                addPlanetSubTop("M☽");
                addPlanetSubTop("Radius (km)");
                addPlanetSubTop("Density");
                addPlanetSubTop("Gravity");
                addPlanetSubTop("SMA (km)");
                addPlanetSubTop("Period");
                addPlanetSubTop("Mining");
                addPlanetSubTop("Deposits");
                addPlanetSubTop("HabClass");
                add("</tr>");

                // Twelve columns per row: name, type, class, mass in M☽, radius, density, gravity,
                // SMA, period, mining, deposits and habitability class.
                for (int i = start; i < moons.Count; i++)
                {
                    Planet m = (Planet)moons[i];
                    addLine("<tr class = \"moonTable\">");
                    // Only non-dwarf moons get a section from printObject, so only they are
                    // linked; a dwarf's link would have no anchor to point at.
                    if (!m.isDwarf)
                    {
                        addPlanetDataCell(getLink(m.id, m.getShortName(1)));
                    }
                    else
                    {
                        addPlanetDataCell(m.getShortName(1));
                    }
                    addPlanetDataCell(getPrettyClass(m));
                    addPlanetDataCell(m.fluff.getShortClass());
                    // Earth masses divided by 0.012302 give the M☽ column, so 0.012302 M⊕ shows as
                    // 1.0000; anything at or below 0.0001 M☽ shows as "<0.0001".
                    double mass = m.mass / 0.012302;
                    if (mass > 0.0001)
                    {
                        addPlanetDataCell(mass.ToString("F4"));
                    }
                    else
                    {
                        addPlanetDataCell("<0.0001");
                    }
                    addPlanetDataCell(m.radius.ToString("F2"));
                    addPlanetDataCell(m.density.ToString("F3"));
                    addPlanetDataCell(m.gravity.ToString("F4"));

                    // Moon semi-major axis converted from AU to km and grouped with the
                    // "###,###,###,###" format.
                    addPlanetDataCell((m.semiMajorAxis * 149597870.691).ToString("###,###,###,###"));
                    addPlanetDataCell(getShortTimeString(Helper.getOrbitalPeriodSeconds(m.period)));
                    
                    // Without mining data all three remaining cells read N/A, which keeps the row
                    // at twelve columns.
                    if (m.fluff.mining != null)
                    {
                        addPlanetDataCell(m.fluff.mining.getQualityString());
                        String output = "";
                        for (int j = 0; j < m.fluff.mining.noteworthyContents.Count; j++)
                        {
                            if (j != 0)
                            {
                                output += ", ";
                            }
                            output += m.fluff.mining.noteworthyContents[j];
                        }
                        addPlanetDataCell(output);
                        addPlanetDataCell(m.fluff.habClass);
                    }
                    else
                    {
                        addPlanetDataCell("N/A");
                        addPlanetDataCell("N/A");
                        addPlanetDataCell("N/A");
                    }
                    addLine("</tr>");
                    // Repeats the column headings after the rows at index 10, 20 and so on. With
                    // start 1 that is after the tenth listed moon; with start 0 it is after the
                    // eleventh.
                    if (i % 10 == 0 && i != 0)
                    {
                        addLine("<tr class = \"planetTable\">");
                        addPlanetSubTop("");
                        addPlanetSubTop("Type");
                        addPlanetSubTop("Class");
                        addPlanetSubTop("M☽");
                        addPlanetSubTop("Radius (km)");
                        addPlanetSubTop("Density");
                        addPlanetSubTop("Gravity");
                        addPlanetSubTop("SMA (km)");
                        addPlanetSubTop("Period");
                        addPlanetSubTop("Mining");
                        addPlanetSubTop("Deposits");
                        addPlanetSubTop("HabClass");
                        add("</tr>");
                    }
                }
                addLine("</table></td></tr>");
            }
            // Closes the planet box opened at the top.
            addLine("</table>");
        }

        /// <summary>
        /// Writes one star's box: the anchored name with its description, an optional AKA row, then
        /// class and temperature, mass, radius and luminosity and flux rows, plus an orbit row for
        /// a positive period, and then the menu entry.
        /// </summary>
        void printStar(Star s)
        {
            addLine("<table class = \"general\"><tr class = \"starTable\">");
            add("<tr class = \"starTable\"><td colspan = 4 class = \"starTableTop\">" + getName(s.id, s.getShortName(1)) + "</td>");
            addLine("<td colspan = 2 class = \"starTableTopEnd\">" + getStarDescription(s) + "</td></tr>");
            if (s.sciFiName != null || s.randomName != null)
            {
                add("<tr class = \"starTable\"><td colspan = 6 class = \"starTableHead\">AKA: " + ss.seName + " " + s.name + "</td></tr>");
            }

            add("<tr class = \"starTable\"><td class = \"starTableHead\">Spectral Class</td>");
            add("<td class = \"starTableData\">" + s.stellarClass + s.stellarSubclass + " " + s.luminosityRating + "</td>");
            add("<td class = \"starTableHead\">Temperature</td>");
            addLine("<td class = \"starTableData\">" + s.temperature + "K</td><td  class = \"starTableData\"/><td  class = \"starTableData\"/></tr>");

            add("<tr class = \"starTable\"><td class = \"starTableHead\">Mass</td>");
            // 1.98855e30 kg per M☉ per the paired label, so a mass of 1 shows as 1.98855E+030 kg.
            add("<td class = \"starTableData\">" + (s.mass * 1.98855e30).ToString("E5") + " kg</td>");
            addLine("<td class = \"starTableData\">" + (s.mass).ToString("F4") + " M☉</td><td  class = \"starTableData\"/><td  class = \"starTableData\"/><td  class = \"starTableData\"/></tr>");

            add("<tr class = \"starTable\"><td class = \"starTableHead\">Radius</td>");
            add("<td class = \"starTableData\">" + s.radius.ToString("F0") + " km</td>");
            addLine("<td class = \"starTableData\">" + (s.radius/696342).ToString("F4") + " R☉</td><td  class = \"starTableData\"/><td  class = \"starTableData\"/><td  class = \"starTableData\"/></tr>");

            add("<tr class = \"starTable\"><td class = \"starTableHead\">Visual Luminosity</td>");
            add("<td class = \"starTableData\">" + s.luminosity.ToString("F3") + " L☉</td>");
            add("<td class = \"starTableHead\">Total Flux</td>");
            add("<td class = \"starTableData\">" + s.totalFlux.ToString("E5") + " W</td>");
            // The same flux ratio used for magnitude, shown as a multiple of the solar value.
            addLine("<td class = \"starTableData\" colspan = 2>" + (s.totalFlux / 4.06451090057926e+26).ToString("F4") + " x☉</td></tr>");
            if (s.period > 0)
            {
                add("<tr class = \"starTable\"><td class = \"starTableHead\">Semi-Major Axis</td>");
                add("<td class = \"starTableData\">" + s.semiMajorAxis.ToString("F3") + " AU</td>");

                add("<td class = \"starTableHead\">Period</td>");
                addLine("<td class = \"starTableData\" colspan = \"3\">" + getTimeString(Helper.getOrbitalPeriodSeconds(s.period)) + "</td></tr>");
            }

            addLine("</table>");
            // menu and content are separate buffers, so adding the entry after the box affects
            // only the order within the menu.
            addToMenu(s);
        }

        /// <summary>
        /// Writes an asteroid belt's box in three parts. First come the totals and extremes, then a
        /// dwarf-planet table when minorP is not empty, then a table of members whose radius is at
        /// least 50 km.
        /// </summary>
        void printBelt(AsteroidBelt ab)
        {
            addToMenu(ab);
            addLine("<table class = \"general\"><tr class = \"beltTable\">");
            // The name is anchored so that the menu link added at the start of this method reaches
            // the box.
            add("<tr class = \"baryTable\"><td colspan = 4 class = \"beltTableTop\">" + getName(ab.id, ab.name) + " Belt</td>");
            addLine("<td colspan = 2 class = \"beltTableTopEnd\">Asteroid Belt</td></tr>");

            add("<tr class = \"baryTable\">");
            // The edge positions come from the semi-major axes of innerEdge and outerEdge. The
            // largest, smallest, most and least massive and densest members are all read without
            // null checks, so the belt must have them set.
            addBeltCell("Total Objects", ab.objects.Count.ToString());
            
            addBeltCell("Inner Edge", ab.innerEdge.semiMajorAxis.ToString("F3") + " AU");

            addBeltCell("Outer Edge", ab.outerEdge.semiMajorAxis.ToString("F3") + " AU");

            addLine("</tr><tr class = \"baryTable\">");
            addBeltCell("Total Mass", (ab.totalMass * Helper.EARTH_MASS).ToString("E3") + " kg");
            // Ten decimals keep small Earth-mass totals from rounding to zero.
            addBeltDataCell(ab.totalMass.ToString("F10") + " M⊕", 4);
            
            addLine("</tr><tr class = \"baryTable\">");
            addBeltCell("Maximum Possible Radius", ab.maxRadius.ToString("F2") + " km", 5);

            addLine("</tr><tr class = \"baryTable\">");
            addBeltCell("Average Density", ab.density.ToString("F3") + " g/cm3", 5);

            addLine("</tr><tr class = \"baryTable\">");
            addBeltCell("Largest Asteroid", ab.largestObject.name);
            addBeltDataCell(ab.largestObject.radius.ToString("F3") + " km", 4);

            addLine("</tr><tr class = \"baryTable\">");
            addBeltCell("Smallest Asteroid", ab.smallestObject.name);
            addBeltDataCell(ab.smallestObject.radius.ToString("F6") + " km", 4);

            addLine("</tr><tr class = \"baryTable\">");
            addBeltCell("Most Massive Asteroid", ab.massiveObject.name);
            addBeltDataCell((ab.massiveObject.mass * Helper.EARTH_MASS).ToString("E6") + " kg");
            addBeltDataCell((ab.massiveObject.mass / 0.012302).ToString("F6") + " M☽", 3);


            addLine("</tr><tr class = \"baryTable\">");
            addBeltCell("Least Massive Asteroid", ab.leastMassiveObject.name);
            // N0 prints the least massive member's kilogram mass as a whole, grouped number rather
            // than in scientific notation.
            addBeltDataCell((ab.leastMassiveObject.mass * Helper.EARTH_MASS).ToString("N0") + " kg");
            addBeltDataCell((ab.leastMassiveObject.mass / 0.012302).ToString("F6") + " M☽", 3);

            addLine("</tr><tr class = \"baryTable\">");
            addBeltCell("Most Dense Asteroid", ab.densestObject.name);
            addBeltDataCell(ab.densestObject.density.ToString("N3") + " g/cm3", 4);

            addLine("</tr><tr class = \"baryTable\">");
            addBeltCell("Least Dense Asteroid", ab.leastDenseObject.name);
            addBeltDataCell(ab.leastDenseObject.density.ToString("N3") + " g/cm3", 4);


            // Dwarf planets in the belt use the same twelve-column layout as the moon table, but
            // with SMA in AU.
            if (ab.minorP.Count > 0)
            {
                addLine("</tr><tr class = \"baryTable\"><td class = \"beltTableSectionHeader\" colspan = 6>Contains Dwarf Planets</td></tr>");
                addLine("<tr class = \"baryTable\">");
                addLine("<td colspan = 6><table class = \"tempTable\"><tr class = \"planetTable\">");
                addBeltSubTop("");
                addBeltSubTop("Type");
                addBeltSubTop("Class");
                addBeltSubTop("M☽");
                addBeltSubTop("Radius (km)");
                addBeltSubTop("Density");
                addBeltSubTop("Gravity");
                addBeltSubTop("SMA (AU)");
                addBeltSubTop("Period");
                addBeltSubTop("Mining");
                addBeltSubTop("Deposits");
                addBeltSubTop("HabClass");
                add("</tr>");


                for (int i = 0; i < ab.minorP.Count; i++)
                {
                    Planet p = ab.minorP[i];
                    addLine("<tr class = \"moonTable\">");
                    addPlanetDataCell(getLink(p.id, p.getShortName(1)));
                    addPlanetDataCell(getPrettyClass(p));
                    addPlanetDataCell(p.fluff.getShortClass());
                    double mass = p.mass / 0.012302;
                    if (mass > 0.0001)
                    {
                        addPlanetDataCell(mass.ToString("F4"));
                    }
                    else
                    {
                        addPlanetDataCell("<0.0001");
                    }
                    addPlanetDataCell(p.radius.ToString("F2"));
                    addPlanetDataCell(p.density.ToString("F3"));
                    addPlanetDataCell(p.gravity.ToString("F4"));
                    // A dwarf planet that is the first child of a non-star barycenter takes the
                    // barycenter's orbit, as in printPlanet.
                    if (p.parent.type == 1 && !p.parent.hasStarChildren)
                    {
                        addPlanetDataCell(p.parent.semiMajorAxis.ToString("F4"));
                        addPlanetDataCell(getShortTimeString(Helper.getOrbitalPeriodSeconds(p.parent.period)));
                    }
                    else
                    {
                        addPlanetDataCell(p.semiMajorAxis.ToString("F4"));
                        addPlanetDataCell(getShortTimeString(Helper.getOrbitalPeriodSeconds(p.period)));
                    }

                    if (p.fluff.mining != null)
                    {
                        addPlanetDataCell(p.fluff.mining.getQualityString());
                        String output = "";
                        for (int j = 0; j < p.fluff.mining.noteworthyContents.Count; j++)
                        {
                            if (j != 0)
                            {
                                output += ", ";
                            }
                            output += p.fluff.mining.noteworthyContents[j];
                        }
                        addPlanetDataCell(output);
                        addPlanetDataCell(p.fluff.habClass);
                    }
                    else
                    {
                        addPlanetDataCell("N/A");
                        addPlanetDataCell("N/A");
                        addPlanetDataCell("N/A");
                    }
                    addLine("</tr>");
                }
                addLine("</table></td>");
            }
            // The heading and column row for large members are written on the first qualifying
            // object, so a belt with none gets no empty table.
            bool inWrote = false;
            for (int i = 0; i < ab.objects.Count; i++)
            {
                // Members below 50 km radius are left out of this list; they still count toward
                // Total Objects.
                if (ab.objects[i].radius < 50)
                {
                    continue;
                }
                if (!inWrote)
                {
                    addLine("</tr><tr class = \"baryTable\"><td class = \"beltTableSectionHeader\" colspan = 6>Asteroids over 50km in radius</td></tr>");
                    addLine("<tr class = \"baryTable\">");
                    addLine("<td colspan = 6><table class = \"tempTable\"><tr class = \"planetTable\">");
                    addBeltSubTop("");
                    addBeltSubTop("M☽");
                    addBeltSubTop("Radius (km)");
                    addBeltSubTop("Density");
                    addBeltSubTop("Gravity");
                    addBeltSubTop("SMA (AU)");
                    addBeltSubTop("Period");
                    addBeltSubTop("Mining");
                    addBeltSubTop("Deposits");
                    add("</tr>");
                    inWrote = true;
                }
                Planet o = ab.objects[i];
                addLine("<tr class = \"moonTable\">");
                addPlanetDataCell(o.name);
                // A finer cut-off than the moon table: masses at or below 1e-8 M☽ show as
                // "<0.00000001".
                double mass = o.mass / 0.012302;
                if (mass > 0.00000001)
                {
                    addPlanetDataCell(mass.ToString("F8"));
                }
                else
                {
                    addPlanetDataCell("<0.00000001");
                }
                addPlanetDataCell(o.radius.ToString("F2"));
                addPlanetDataCell(o.density.ToString("F3"));
                addPlanetDataCell(o.gravity.ToString("F4"));

                if (o.parent.type == 1 && !o.parent.hasStarChildren)
                {
                    addPlanetDataCell(o.parent.semiMajorAxis.ToString("F4"));
                    addPlanetDataCell(getShortTimeString(Helper.getOrbitalPeriodSeconds(o.parent.period)));
                }
                else
                {
                    addPlanetDataCell(o.semiMajorAxis.ToString("F4"));
                    addPlanetDataCell(getShortTimeString(Helper.getOrbitalPeriodSeconds(o.period)));
                }

                if (o.fluff.mining != null)
                {
                    addPlanetDataCell(o.fluff.mining.getQualityString());
                    String output = "";
                    for (int j = 0; j < o.fluff.mining.noteworthyContents.Count; j++)
                    {
                        if (j != 0)
                        {
                            output += ", ";
                        }
                        output += o.fluff.mining.noteworthyContents[j];
                    }
                    addPlanetDataCell(output);
                }
                else
                {
                    addPlanetDataCell("N/A");
                    addPlanetDataCell("N/A");
                }
                addLine("</tr>");
            }
            // The nested table is closed only if it was opened.
            if (inWrote)
                addLine("</table></td>");
            add("</tr></table>");
        }

        /// <summary>
        /// Builds a short description from the spectral class and luminosity rating. "X", "Q" and
        /// classes starting with "D" return a fixed name. Otherwise a colour word is chosen by the
        /// first letter, and a size word is added for the rating. So G with V gives "Yellow Main
        /// Sequence Star", K with III gives "Orange Giant", and L with V at 0.09 solar masses gives
        /// "Brown Dwarf (Stellar)".
        /// </summary>
        String getStarDescription(Star s)
        {
            String output = "";
            // Exact matches, tested before any prefix check.
            if (s.stellarClass == "X")
                return "Black Hole";

            if (s.stellarClass == "Q")
                return "Neutron Star";

            // Prefix test: any class beginning with D returns White Dwarf, whatever its rating.
            if (s.stellarClass.StartsWith("D"))
            {
                return "White Dwarf";
            }

            // An unrecognised first letter adds no colour, so the result then begins with the size
            // word's leading space; an unrecognised rating adds nothing, leaving only the colour.
            if (s.stellarClass.StartsWith("W"))
            {
                output += "Wolf-Rayet";
            }
            else if (s.stellarClass.StartsWith("M"))
            {
                output += "Red";
            }
            else if (s.stellarClass.StartsWith("K"))
            {
                output += "Orange";
            }
            else if (s.stellarClass.StartsWith("G"))
            {
                output += "Yellow";
            }
            else if (s.stellarClass.StartsWith("F"))
            {
                output += "Yellow-White";
            }
            else if (s.stellarClass.StartsWith("A"))
            {
                output += "White";
            }
            else if (s.stellarClass.StartsWith("B"))
            {
                output += "Blue-White";
            }
            else if (s.stellarClass.StartsWith("O"))
            {
                output += "Blue";
            }
            else if (s.stellarClass.StartsWith("C"))
            {
                output += "Carbon";
            }
            else if (s.stellarClass.StartsWith("S"))
            {
                output += "Zirconium";
            }
            else if (s.stellarClass.StartsWith("L"))
            {
                output += "Brown";
            }
            else if (s.stellarClass.StartsWith("T"))
            {
                output += "Brown";
            }
            else if (s.stellarClass.StartsWith("Y"))
            {
                output += "Brown";
            }

            // Inside V the class tests are exact matches: M, K, L and T give Dwarf, and any other
            // class gives Main Sequence Star; the mass tests repeat the rule from introAndStars.
            if (s.luminosityRating == "V")
            {
                if (s.stellarClass == "L" && s.mass >= 0.08)
                {
                    output += " Dwarf (Stellar)";
                }
                else if (s.stellarClass == "M" && s.mass < 0.08)
                {
                    output += " Dwarf (Sub-stellar)";
                }
                else if (s.stellarClass == "M" || s.stellarClass == "K" ||
                        s.stellarClass == "L" || s.stellarClass == "T")
                {
                    output += " Dwarf";
                }
                else
                {
                    output += " Main Sequence Star";
                }
            }
            else if (s.luminosityRating == "VI")
            {
                output += " Subdwarf";
            }
            else if (s.luminosityRating == "IV")
            {
                output += " Sub-Giant";
            }
            else if (s.luminosityRating == "III")
            {
                output += " Giant";
            }
            else if (s.luminosityRating == "II")
            {
                output += " Bright Giant";
            }
            else if (s.luminosityRating == "Ib")
            {
                output += " Supergiant";
            }
            else if (s.luminosityRating == "Ia")
            {
                output += " Bright Supergiant";
            }
            else if (s.luminosityRating == "0")
            {
                output += " Hypergiant";
            }
            return output;
        }

        /// <summary>
        /// Appends one menu line. It has two non-breaking spaces per level and "BYC " for type 1
        /// objects, then a link to the object's anchor, then a suffix by kind: " Belt", the star
        /// description, or the planet's pretty and short classes.
        /// </summary>
        void addToMenu(SpaceObject o)
        {
            String output = "";
            for (int i = 0; i < level; i++)
            {
                output += "&nbsp&nbsp";
            }
            if(o.type == 1)
            {
                output += "BYC ";
            }
            output += getLink(o.id, o.getShortName(1));
            if (o is AsteroidBelt)
            {
                output += " Belt";
            }
            if (o is Star)
            {
                output += " - " + getStarDescription((Star)o);
            }
            if (o is Planet)
            {
                // The planet suffix reads fluff, so every planet added to the menu needs fluff
                // set.
                output += " - " + getPrettyClass((Planet)o) + " / " + "" + ((Planet)o).fluff.getShortClass() + "";
            }
            output += "<br />";
            menu.Append(output);
        }

        /// <summary>
        /// Builds a same-page link to "#o&lt;id&gt;", the anchor getName emits, so both must be
        /// given the same id.
        /// </summary>
        String getLink(int id, String text)
        {
            return "<a href = #o" + id + ">" + text + "</a>";
        }

        /// <summary>
        /// Writes the anchor that getLink targets; each object's section calls this once, for its
        /// heading.
        /// </summary>
        String getName(int id, String text)
        {
            return "<a name = \"o" + id + "\">" + text + "</a>";
        }

        /// <summary>
        /// All three writers append only to content: addLineBR adds a visible line break and a
        /// CRLF, addLine only the CRLF, and add nothing.
        /// </summary>
        void addLineBR(String s = "")
        {
            content.Append(s + "<br />\r\n");
        }

        void addLine(String s = "")
        {
            content.Append(s + "\r\n");
        }

        void add(String s = "")
        {
            content.Append(s);
        }

        /// <summary>
        /// Writes the head element to whichever file o has open, linking styles.css relative to
        /// that file and titling it with the system name.
        /// </summary>
        void writeCSS()
        {
            o.WriteLine("<head>");
            o.WriteLine("<link rel=\"stylesheet\" type=\"text/css\" href=\"styles.css\" />");
            o.WriteLine("<meta charset=\"UTF-8\" />");
            o.WriteLine("<title>" + ss.name + "</title>");
            o.WriteLine("</head>");
        }

        /// <summary>
        /// Formats seconds as "Ny Nd Nh Nm " with a trailing space, using 365.25-day years. Once a
        /// unit is written, every smaller unit follows even if zero, and seconds are never shown,
        /// so anything under 60 seconds returns an empty string. 100000 seconds gives "1d 3h 46m ".
        /// </summary>
        String getTimeString(double secs)
        {
            String toRet = "";
            bool wrote = false;
            // 31557600 is 365.25 × 86400.
            if (secs >= 31557600)
            {
                double year = Math.Floor(secs / 31557600);
                toRet += year + "y ";
                wrote = true;
                // year × 365.25 × 86400 equals year × 31557600, the same year length as the test.
                secs -= year * 365.25 * 24 * 60 * 60;
            }
            // The "|| wrote" clause forces the day count once years are written, so 1 year plus
            // 3600 seconds prints "1y 0d 1h 0m ".
            if (secs >= 86400 || wrote)
            {
                double day = Math.Floor(secs / 86400);
                toRet += day + "d ";
                wrote = true;
                secs -= day * 86400;
            }
            if (secs >= 3600 || wrote)
            {
                double hour = Math.Floor(secs / 3600);
                toRet += hour + "h ";
                wrote = true;
                secs -= hour * 3600;
            }
            if (secs >= 60 || wrote)
            {
                double min = Math.Floor(secs / 60);
                toRet += min + "m ";
                wrote = true;
                secs -= min * 60;
            }
            return toRet;
        }

        /// <summary>
        /// Shorter form that stops after two units when it starts at years or days, giving "1y 97d
        /// " for 40000000 seconds and "1d 3h " for 100000; starting at hours it gives hours and
        /// minutes.
        /// </summary>
        String getShortTimeString(double secs)
        {
            String toRet = "";
            bool wrote = false;
            // 0 means nothing written yet, 1 started at years, 2 started at days; it decides where
            // the early returns fire.
            int types = 0;
            if (secs >= 31557600)
            {
                double year = Math.Floor(secs / 31557600);
                toRet += year + "y ";
                wrote = true;
                secs -= year * 365.25 * 24 * 60 * 60;
                types = 1;

            }
            if (secs >= 86400 || wrote)
            {
                double day = Math.Floor(secs / 86400);
                toRet += day + "d ";
                wrote = true;
                // After years and days, returns with just those two units.
                if (types == 1)
                {
                    return toRet;
                }
                secs -= day * 86400;
                if(types == 0)
                    types = 2;
            }
            if (secs >= 3600 || wrote)
            {
                double hour = Math.Floor(secs / 3600);
                toRet += hour + "h ";
                wrote = true;
                secs -= hour * 3600;
                // Started at days, so it returns after hours.
                if (types == 2)
                {
                    return toRet;
                }
            }
            if (secs >= 60 || wrote)
            {
                double min = Math.Floor(secs / 60);
                toRet += min + "m ";
                wrote = true;
                secs -= min * 60;
            }
            return toRet;
        }

        /// <summary>
        /// Adds spaces to the three compound class names; any other class string is returned
        /// unchanged.
        /// </summary>
        String getPrettyClass(Planet p)
        {
            if (p.planetClass == "IceGiant")
            {
                return "Ice Giant";
            }
            else if (p.planetClass == "GasGiant")
            {
                return "Gas Giant";
            }
            else if (p.planetClass == "IceWorld")
            {
                return "Ice World";
            }
            else return p.planetClass;
        }

        /// <summary>
        /// Data cell with an explicit colspan, default 1; rows count these toward their six
        /// columns.
        /// </summary>
        void addPlanetDataCell(String data, int colspan = 1)
        {
            add("<td class = \"planetTableData\" colspan = " + colspan + ">" + data + "</td>");
        }
        void addPlanetHeadCell(String head, int colspan = 1)
        {
            add("<td class = \"planetTableHead\" colspan = " + colspan + " >" + head + "</td>");
        }

        /// <summary>
        /// The label cell always spans one column and colspan applies only to the data cell, so
        /// colspan 5 makes a full six-column row.
        /// </summary>
        void addPlanetCell(String head, String data, int colspan = 1)
        {
            addPlanetHeadCell(head);
            addPlanetDataCell(data, colspan);
        }
        /// <summary>
        /// Like addPlanetCell, but the label uses the planetTableTime style, for timeline dates.
        /// </summary>
        void addPlanetTimeCell(String head, String data, int colspan = 1)
        {
            add("<td class = \"planetTableTime\">" + head + "</td>");
            addPlanetDataCell(data, colspan);
        }

        /// <summary>
        /// Belt counterparts of the planet cell helpers, differing only in their CSS class names.
        /// </summary>
        void addBeltDataCell(String data, int colspan = 1)
        {
            add("<td class = \"beltTableData\" colspan = " + colspan + ">" + data + "</td>");
        }
        void addBeltHeadCell(String head, int colspan = 1)
        {
            add("<td class = \"beltTableHead\" colspan = " + colspan + " >" + head + "</td>");
        }

        void addBeltCell(String head, String data, int colspan = 1)
        {
            addBeltHeadCell(head);
            addBeltDataCell(data, colspan);
        }
        /// <summary>
        /// Column-heading cells for the nested tables, without a colspan.
        /// </summary>
        void addPlanetSubTop(String head)
        {
            add("<td class = \"planetTableSubHead\">" + head + "</td>");
        }
        void addBeltSubTop(String head)
        {
            add("<td class = \"beltTableSubHead\">" + head + "</td>");
        }
    }
}
