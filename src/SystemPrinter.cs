/*
 * Writes a star system to an HTML report, named after the system with slashes turned to spaces and
 * "old.html" appended. printSystem stores the system and opens the writer in two fields that every
 * other method writes through, so it must run first. It then emits a star table, one section per
 * top-level planet and one section per asteroid belt. Units are converted inline, and durations
 * are split into years, days, hours, minutes and seconds by getTimeString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace SystemReport
{
    class SystemPrinter
    {
        StarSystem ss;

        /// <summary>
        /// The shared output writer is opened and closed only inside printSystem, so the helpers
        /// may write to it only during that call.
        /// </summary>
        StreamWriter o;

        public void printSystem(StarSystem ss)
        {
            this.ss = ss;

            // Slashes are replaced because the system name becomes a file name, where '/' would be
            // read as a directory separator.
            o = new StreamWriter(ss.name.Replace('/',' ')+"old.html");

            o.WriteLine("<html><body>");

            o.WriteLine("<font size = +3><b>" + ss.name + " System</b></font><br />");

            printStars();

            o.WriteLine("<hr />");

            printAllPlanets();

            o.WriteLine("</body></html>");

            o.Close();
        }

        private void printStars()
        {
            // Stars are collected in allObjects order, and that order fixes the column order of
            // the table.
            List<Star> sList = new List<Star>();

            for (int i = 0; i < ss.allObjects.Count; i++)
            {
                if (ss.allObjects[i] is Star)
                {
                    sList.Add((Star)ss.allObjects[i]);
                }
            }

            o.Write("<table border = 1 cellpadding = 2><tr><td />");

            for (int i = 0; i < sList.Count; i++)
            {
                o.Write("<td><center><b>" + sList[i].getShortName(1) + "</b></center></td>");
            }

            o.WriteLine("</tr>");

            // pList is column-major: entry 0 holds the row labels and each later entry holds one
            // star's values, so the rows below read pList[j][i] across the columns.
            List<List<String>> pList = new List<List<String>>();

            List<String> category = new List<String>();
            category.Add("<b>Spectral Class</b>");
            category.Add("<b>Absolute magnitude</b>");
            category.Add("<b>Mass (x Sol)</b>");
            category.Add("<b>Radius (x Sol)</b>");
            category.Add("<b>Visual Luminosity</b>");
            category.Add("<b>Bolometric Luminosity</b>");
            category.Add("<b>Temperature</b>");
            category.Add("<b>Age</b>");

            pList.Add(category);

            for (int i = 0; i < sList.Count; i++)
            {
                Star s = sList[i];
                List<String> attrList = new List<String>();
                String temp = s.stellarClass + s.stellarSubclass + " " + s.luminosityRating;

                // A mass of 0.08 marks L stars above it as stellar and M stars below it as
                // sub-stellar; for example, an L star with subclass 2, rating V and mass 0.09
                // reads "L2 V (Stellar)".
                if (s.stellarClass == "L" && s.mass > 0.08)
                    temp += " (Stellar)";
                else if (s.stellarClass == "M" && s.mass < 0.08)
                    temp += " (Sub-Stellar)";

                attrList.Add(temp);
                // Absolute magnitude is computed from totalFlux scaled by the same divisor as the
                // bolometric row. A ratio of 1 gives 4.80, and each factor of 10 above that
                // subtracts 2.5.
                attrList.Add("" + (4.8 - Math.Log10(s.totalFlux / 4.06451090057926e+26) / 0.4).ToString("F2"));
                attrList.Add(""+s.mass.ToString("F2")); 
                // radius is divided by 696342 to give the x Sol value named in the row label.
                attrList.Add(""+(s.radius/696342.0).ToString("F2"));
                attrList.Add(""+(s.luminosity).ToString("F3"));
                attrList.Add("" + (s.totalFlux / 4.06451090057926e+26).ToString("F3"));
                attrList.Add("" + s.temperature + "K");
                // age is multiplied by 1e9 to print years, but the loop below never writes this
                // row.
                attrList.Add("" + (s.age * 1000000000).ToString() + " years");
                pList.Add(attrList);
            }

            // Count-1 stops before the last label, Age, which is written instead as one spanning
            // row using only the first star's age, so sList must hold at least one star.
            for (int i = 0; i < pList[0].Count-1; i++)
            {
                o.Write("<tr>");

                for (int j = 0; j < pList.Count; j++)
                {
                    o.Write("<td><center>" + pList[j][i] + "</center></td>");
                }

                o.WriteLine("</tr>");
            }

            // The format groups digits with commas, so an age of 4.6 prints as 4,600,000,000
            // years.
            o.WriteLine("<tr><td><center><b>Age</b></center></td><td colspan = " + sList.Count + "> <center>" + (sList[0].age * 1000000000).ToString("###,###,###,###") + " years</center></td></tr></table>");
        }

        private void printAllPlanets()
        {
            for (int i = 0; i < ss.allObjects.Count; i++)
            {
                if (ss.allObjects[i] is Planet)
                {
                    Planet p = (Planet)ss.allObjects[i];

                    // Moons of planets are skipped here; printPlanet lists them in their parent's
                    // moon table.
                    if (p.parent is Planet)
                        continue;

                    // Asteroids are covered by the belt sections instead.
                    if (p.isAsteroid)
                        continue;

                    // When the parent has type 1 and no star children, only its first child gets a
                    // section, and printPlanet lists the other children as that child's moons.
                    if (p.parent.type == 1 && !p.parent.hasStarChildren && p.parent.children.Count > 0 && p.parent.children[0] != ss.allObjects[i])
                        continue;

                    printPlanet(p);

                    o.WriteLine("<br /><hr /><br />");
                }
            }

            // Belts come from the shared SystemFluff.sFluff instance, not from ss.
            if (SystemFluff.sFluff.belts.Count > 0)
            {
                for (int i = 0; i < SystemFluff.sFluff.belts.Count; i++)
                {
                    printAsteroidBelt(SystemFluff.sFluff.belts[i]);

                    o.WriteLine("<br /><hr /><br />");
                }
            }
        }

        /// <summary>
        /// Writes one planet's section: orbit, physical data, temperatures, rings, atmosphere,
        /// biosphere and civilization, moon table and other prospects. Each optional part appears
        /// only when its data is present.
        /// </summary>
        private void printPlanet(Planet p)
        {
            // o1 is the body whose orbit is reported and whose children are listed as moons;
            // normally it is p itself.
            SpaceObject o1 = p;

            // When the parent has type 1 and no star children, p's orbit and moon list come from
            // that parent instead.
            if (p.parent.type == 1 && !p.parent.hasStarChildren)
            {
                o1 = p.parent;
            }

            this.o.WriteLine("<b><font size = +2>" + p.getLongName(1) + " - " + p.planetClass + "</font></b><br />");

            o.WriteLine("<b><font size = +1>" + p.fluff.getShortClass() + " - " + p.fluff.getLongClass() + "</font></b><br />");

            o.WriteLine("<b><font size = +1>Orbital Data</font></b><br />");

            double apo = o1.semiMajorAxis * (1 + o1.eccentricity);
            double peri = o1.semiMajorAxis * (1 - o1.eccentricity);

            // The apoapsis picks the units: above 0.1 AU all three distances print in AU,
            // otherwise in km. With a = 1 and e = 0.5, apo is 1.5 and peri is 0.5, so AU is used.
            if (apo > .1)
            {
                o.WriteLine("<b>Semi-Major Axis:</b> " + o1.semiMajorAxis.ToString("F4") + " AU<br />");
                o.WriteLine("<b>Periapsis:</b> " + peri.ToString("F4") + " AU<br />");
                o.WriteLine("<b>Apoapsis:</b> " + apo.ToString("F4") + " AU<br />");
            }
            else
            {
                // Multiplying by 1.49597870691e+08 converts AU to the km shown.
                o.WriteLine("<b>Semi-Major Axis:</b> " + (o1.semiMajorAxis * 1.49597870691e+08).ToString("F1") + " km<br />");
                o.WriteLine("<b>Periapsis:</b> " + (peri * 1.49597870691e+08).ToString("F1") + " km<br />");
                o.WriteLine("<b>Apoapsis:</b> " + (apo * 1.49597870691e+08).ToString("F1") + " km<br />");

            }

            // period is in years and rotationPeriod is in hours, so the ratio of their seconds
            // gives local days; for example, 1 year over a 24 h day is 31557600 / 86400 = 365.25.
            o.WriteLine("<b>Orbital Period:</b> " + getTimeString(getOrbitalPeriodSeconds(o1.period)) + " - " + (getOrbitalPeriodSeconds(o1.period) / getHoursSeconds(p.rotationPeriod)).ToString("F2") + " local days <br>");

            o.WriteLine("<b>Eccentricity: </b>" + o1.eccentricity + "</br>");
            o.WriteLine("<b>Inclination: </b>" + o1.inclination + "</br>");

            o.WriteLine("<br /><b><font size = +1>Physical Characteristics</font></b><br />");
            o.WriteLine("<b>Diameter:</b> " + p.radius*2 + " km, " + (p.radius / 6378.14).ToString("F4") + " x Earth<br />");
            o.Write("<b>Mass:</b> " + p.kgMass.ToString("E6") + " kg, " + p.mass+" x Earth");

            // The divisor is 317.83 Earth masses in kg, and the Jupiter figure is printed only
            // when the ratio exceeds 0.1.
            if ((p.kgMass / (317.83 * Helper.EARTH_MASS)) > 0.1)
                o.WriteLine(", " + string.Format("{0:F3}", p.kgMass / (317.83 * Helper.EARTH_MASS)) + " x Jupiter");
            
            o.WriteLine("<br />");

            o.WriteLine("<b>Density:</b> " + string.Format("{0:F3}", p.density) + " g/cm3<br />");
            // gravity is in g, so multiplying by 9.80665 gives the m/s2 figure.
            o.WriteLine("<b>Gravity:</b> " + string.Format("{0:F3}", p.gravity) + "g  (" + (p.gravity * 9.80665).ToString("F3") + " m/s2)<br />");
            // escapeVel is in km/s, so multiplying by 3600 gives km/h.
            o.WriteLine("<b>Escape Velocity:</b> " + string.Format("{0:F3}", p.escapeVel) + " km/s, " + string.Format("{0:F1}", p.escapeVel * 60 * 60) + " km/h <br />");
            o.WriteLine("<b>Day Length: </b>" + getTimeString(getHoursSeconds(p.rotationPeriod))+"<br />");
            o.WriteLine("<b>Axial Tilt:</b> " + p.obliquity.ToString("F2") + "&deg;<br />");
            o.WriteLine("<b>Abledo:</b> " + p.albedo.ToString("F2") + "<br />");

            o.WriteLine("<b>Temperatures in Kelvin:</b><br />" +
                "<table border = 1><tr><td><b>Low</b></td><td><b>1Q</b></td><td><b>Median</b></td><td><b>Mean</b></td><td><b>3Q</b></td><td><b>High</b></td></tr><tr>");
            o.WriteLine("<td>" + p.lowTemp.ToString("F2") + "</td><td>" + p.firstQuartileTemp.ToString("F2") + "</td><td>" + p.medianTemp.ToString("F2") + "</td><td>" + p.avgTemp.ToString("F2") + "</td><td>" + p.thirdQuartileTemp.ToString("F2") + "</td><td>" + p.highTemp.ToString("F2") + "</td></tr></table>");

            // Rings are shown only when innerRings is positive, and both edges are in km.
            if (p.innerRings > 0)
            {
                o.WriteLine("<b>Rings:</b> " + p.innerRings.ToString("F1") + " km to " + p.outerRings.ToString("F1") + " km<br />");
            }

            // This test is case-sensitive on "Giant", unlike the lowercase "giant" test for the
            // Other section.
            if(p.planetClass.Contains("Giant") == false && p.atmoPressure > 0)
            {
                o.WriteLine("<br /><b><font size = +1>Atmosphere</font></b><br />");
                o.WriteLine("<b>Atmospheric Pressure: </b>" + p.atmoPressure + " atm<br />");
                o.WriteLine("<b>Greenhouse Effect: </b>" + p.greenhouseEffect + "K <br />");

                if (p.fluff.atmo != null)
                {
                    o.WriteLine("<b>Contents:</b> ");

                    for (int i = 0; i < p.fluff.atmo.contents.Count; i++)
                    {
                        if (i != 0)
                            o.Write(", ");

                        // The "###.00" format drops a leading zero, so 0.5 prints as .50%.
                        o.Write(p.fluff.atmo.contents[i].amt.ToString("###.00") + "% " + p.fluff.atmo.contents[i].shortName);
                    }

                    // Marginal is tested first, so an atmosphere flagged both marginal and
                    // breathable reads as marginal, and poison is reported only for atmospheres
                    // that are neither.
                    if (p.fluff.atmo.isMarginal)
                        o.Write(" - Breathable (Marginal)");
                    else if (p.fluff.atmo.isBreathable)
                        o.Write(" - Breathable!");
                    else if(p.fluff.atmo.isPoison)
                        o.Write(" - Poisonous");
                    else
                        o.Write(" - Unbreathable");

                    o.WriteLine("<br />");
                }
            }

            if (p.hasLife)
            {
                o.WriteLine("<br /><b><font size = +1>Biosphere</font></b><br />");

                // Only classes containing "terra", in any case, get a timeline and civilization;
                // other living worlds get a placeholder.
                if (p.planetClass.ToLower().Contains("terra"))
                {
                    for (int i = 0; i < p.fluff.bs.timeLine.Count; i++)
                    {
                        o.WriteLine(p.fluff.bs.timeLine[i].ToString() + "<br />");
                    }

                    if (p.fluff.civ != null)
                    {
                        o.WriteLine("<br /><b><font size = +1>Civilization</font></b><br />");

                        o.WriteLine("<b>Species Type: </b>" + p.fluff.civ.species + "<br />");
                        o.WriteLine("<b>Population: </b>" + p.fluff.civ.popluation.ToString("###,###,###,###,###"));
                        o.WriteLine("<br /><b>Estimated Maximum Planet Capacity: </b> " + p.fluff.civ.maxCap.ToString("###,###,###,###,###") + " (" + (p.fluff.civ.popluation / p.fluff.civ.maxCap).ToString("P2") + ") <br />");
                        // currentAge indexes ages, and progress is researchPoints divided by that
                        // age's rpToNextLevel, shown as a percentage.
                        o.WriteLine("<b>Technology: </b> Currently in the " + p.fluff.civ.ages[p.fluff.civ.currentAge].name + ", ");
                        o.WriteLine("and is approximately " + (p.fluff.civ.researchPoints / p.fluff.civ.ages[p.fluff.civ.currentAge].rpToNextLevel).ToString("P2") + " to the next age.<br />");

                        o.WriteLine("<b>Industrial Capacity: </b>" + p.fluff.civ.industrialCapacity.ToString("###,###,###,###,###,###,###.00") + " metric tons.");
                        o.WriteLine("<table border = 1><tr><td>Intellgence</td><td>Creativity</td><td>Violence</td><td>Growth</td><td>Hardiness</td><td>Farming Ability</td><td>Industrial Ability</td></tr><tr>");
                        o.WriteLine("<td>" + p.fluff.civ.intelligence + "</td>");
                        o.WriteLine("<td>" + p.fluff.civ.creativity + "</td>");
                        o.WriteLine("<td>" + p.fluff.civ.violence + "</td>");
                        o.WriteLine("<td>" + p.fluff.civ.growth + "</td>");
                        o.WriteLine("<td>" + p.fluff.civ.hardiness + "</td>");
                        o.WriteLine("<td>" + p.fluff.civ.greenThumb + "</td>");
                        o.WriteLine("<td>" + p.fluff.civ.industralAbility + "</td>");

                        o.WriteLine("</tr></table><br /><b>History:</b> <br />");

                        for (int i = 0; i < p.fluff.civ.timeLine.Count; i++)
                        {
                            o.WriteLine(p.fluff.civ.timeLine[i].ToString() + "<br />");
                        }
                    }
                }
                else
                {
                    o.WriteLine("<i>Not ready yet! </i><br />");
                }
            }

            // m and j select the moon list: either p's children from index 0, or o1's children
            // from index 1, skipping o1's first child, which printAllPlanets passes in as p.
            List<SpaceObject> m = p.children;
            int j = 0;

            if (o1 != p)
            {
                m = o1.children;
                j++;
            }

            bool wroteLabel = false;

            for (; j < m.Count; j++ )
            {
                // Every entry is cast to Planet, so the moon list is expected to hold only Planet
                // objects.
                Planet p1 = (Planet)m[j];

                // The header and moon count m.Count - j are written once, and only if at least one
                // moon exists; for example, 4 children with j = 1 gives Moons (3).
                if (!wroteLabel)
                {
                    int moons = m.Count - j;
                    o.WriteLine("<br /><b><font size = +1>Moons (" + moons + ")</font></b><br />");
                    o.WriteLine("<table border = 1><tr><td /><td><b><center>Class</center></b></td><td><b><center>D Class</center></b></td><td><b><center>Diameter (km)</center></b></td><td><b><center>Mass x Earth</center></b><td><b><center>Denisity</center></b></td><td><b><center>Gravity</center></b><td><b><center>Semi-Major Axis (km)</center></b></td><td><b><center>Orbital Period (d)</center></b><td><b><center>Mining</center></b></td><td><b><center>Deposits</center></b></td><td><b><center>Hab Class</center></b></td></tr>");
                    wroteLabel = true;
                }

                o.Write("<tr><td><b><center>" + p1.getShortName(1) + "</center></b>");

                o.Write("<td><center>" + p1.planetClass + "</center>");
                o.Write("<td><center>" + p1.fluff.getShortClass() + "</center>");
                o.Write("<td><center>" + (p1.radius * 2).ToString("F1") + "</center>");
                o.Write("<td><center>" + p1.mass.ToString("F8") + "</center>");
                o.Write("<td><center>" + p1.density.ToString("F3") + "</center>");
                o.Write("<td><center>" + p1.gravity.ToString("F3") + "</center>");
                // Moon semi-major axis prints in km, and the period prints in days as years times
                // 365.25.
                o.Write("<td><center>" + (p1.semiMajorAxis * 1.49597870691e+08).ToString("F0") + "</center>");
                o.Write("<td><center>" + (p1.period * 365.25).ToString("F3") + "</center>");

                // Without mining data, both the Mining and Deposits cells get --- so the row keeps
                // its column count.
                if (p1.fluff.mining != null)
                {
                    o.Write("<td><center>" + p1.fluff.mining.getQualityString()+"</center></td>");

                    o.Write("<td><center>");

                    for (int i = 0; i < p1.fluff.mining.noteworthyContents.Count; i++)
                    {
                        if (i != 0)
                            o.Write(", ");

                        o.Write(p1.fluff.mining.noteworthyContents[i]);
                    }

                    o.Write("</center></td>");
                }
                else
                {
                    o.Write("<td><center>---</center></td><td><center>---</center></td>");
                }

                o.Write("<td><center>" + p1.fluff.habClass+"</center></td>");

                o.WriteLine("</tr>");
            }

            // The table is closed only when a header opened it.
            if (wroteLabel)
                o.WriteLine("</table>");

            // Giants skip the Other section, and this test lowercases the class first.
            if (p.planetClass.ToLower().Contains("giant") == false)
            {
                o.WriteLine("<br /><b><font size = +1>Other</font></b><br />");

                if (p.fluff.mining != null)
                {
                    o.WriteLine("<b>Mining Prospects:</b> " + p.fluff.mining.getQualityString()+"<br />");

                    o.Write("<b>Notable Deposits: </b>");

                    for (int i = 0; i < p.fluff.mining.noteworthyContents.Count; i++)
                    {
                        if (i != 0)
                            o.Write(", ");

                        o.Write(p.fluff.mining.noteworthyContents[i]);
                    }

                    o.WriteLine("<br />");

                }


                o.WriteLine("<b>ESI: </b>" + p.fluff.esi.ToString("F3")+"<br />");
                o.WriteLine("<b>ESIA: </b>" + p.fluff.esia.ToString("F3") +"<br />");
                o.WriteLine("<b>Habitability Class:</b> " + p.fluff.habClass + ". " + p.fluff.habDesc + "<br />");
            }
        }

        /// <summary>
        /// Writes one belt's summary. largestObject, massiveObject, densestObject and
        /// smallestObject are all dereferenced, so each must be set.
        /// </summary>
        private void printAsteroidBelt(AsteroidBelt ab)
        {
            o.WriteLine("<b><font size = +2>" + ab.name + " Belt (" + ab.objects.Count+" Objects)</font></b><br />");
            o.WriteLine("<b>Inner Edge</b>: " + ab.innerEdge.semiMajorAxis.ToString("F2") + " AU<br />");
            o.WriteLine("<b>Outer Edge</b>: " + ab.outerEdge.semiMajorAxis.ToString("F2") + " AU<br />");
            // totalMass is in Earth masses, so multiplying by Helper.EARTH_MASS gives kg.
            o.WriteLine("<b>Total Mass</b>: " + ab.totalMass*Helper.EARTH_MASS + " kg, " + ab.totalMass.ToString("F8") + " x Earth<br />");
            o.WriteLine("<b>Average Density:</b> " + ab.density + " g/cm3 <br />");
            o.WriteLine("<b>Maximum Possible Planet Size:</b> " + ab.maxRadius.ToString("F1") + " km<br /><br />");
            o.WriteLine("<b>Largest Asteroid:</b> " + ab.largestObject.getLongName(0) + ", " + (ab.largestObject.radius * 2).ToString("F2") + " km<br />");
            o.WriteLine("<b>Most Massive Asteroid:</b> " + ab.massiveObject.getLongName(0) + ", " + ab.massiveObject.kgMass + " kg, " + ab.massiveObject.mass.ToString("F12") + " x Earth Mass<br />");
            o.WriteLine("<b>Densest Asteroid:</b> " + ab.densestObject.getLongName(0) + ", " + ab.densestObject.density.ToString("F2") + "  g/cm3<br />");
            o.WriteLine("<b>Smallest Asteroid:</b> " + ab.smallestObject.getLongName(0) + ", " + (ab.smallestObject.radius * 2).ToString("F4") + " km<br />");

            // Dwarf planets are listed comma-separated, with diameters rounded to whole km.
            if(ab.minorP.Count > 0)
            {
                o.WriteLine("<b>Contains Dwarf Planets: </b>");

                for (int j = 0; j < ab.minorP.Count; j++)
                {
                    if (j != 0)
                        o.Write(", ");

                    o.Write(ab.minorP[j].getLongName(1) + " (" + (ab.minorP[j].radius * 2).ToString("F0") + " km)");
                }

                o.WriteLine("<br />");
            }
        }

        /// <summary>
        /// Converts years to seconds using a 365.25-day year.
        /// </summary>
        private double getOrbitalPeriodSeconds(double p)
        {
            return p * 365.25 * 24 * 60 * 60;
        }

        /// <summary>
        /// Converts hours to seconds.
        /// </summary>
        public double getHoursSeconds(double p)
        {
            return p * 60 * 60;
        }

        public double getDaySeconds(double p)
        {
            return p * 24 * 60 * 60;
        }

        /// <summary>
        /// Splits seconds into years, days, hours, minutes and seconds. Once a unit is written,
        /// every smaller unit follows even at zero, so 90061 gives 1 days, 1 hours, 1 minutes, 1.0
        /// seconds, and 3600 gives 1 hours, 0 minutes, 0.0 seconds.
        /// </summary>
        private String getTimeString(double secs)
        {
            String temp = "";
            bool wrote = false;

            // 31557600 equals 365.25 × 86400, the same year length that is subtracted below.
            if (secs >= 31557600)
            {
                double years = Math.Floor(secs / 31557600);
                temp += years + " years, ";
                wrote = true;
                secs -= years * 365.25 * 24 * 60 * 60;
            }

            if (secs >= 86400 || wrote)
            {
                double days = Math.Floor(secs / 86400);
                temp += days + " days, ";
                wrote = true;
                secs -= days * 86400;
            }

            if (secs >= 3600 || wrote)
            {
                double hours = Math.Floor(secs / 3600);
                temp += hours + " hours, ";
                wrote = true;
                secs -= hours * 3600;
            }

            if (secs >= 60 || wrote)
            {
                double mins = Math.Floor(secs / 60);
                temp += mins + " minutes, ";
                wrote = true;
                secs -= mins * 60;
            }

            temp += secs.ToString("F1") + " seconds";

            return temp;
        }
    }
}
