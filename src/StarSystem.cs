/*
 * Holds one star system as an orbit tree rooted at the primary object, plus a flat list of every
 * object added. setPrimary must be called first, because it names the system, creates the list and
 * derives rSeed from the name. addObject then places each object under its named parent, falling
 * back to the primary when the parent is not found, and sort reorders the tree through the
 * primary. testPrint walks the tree depth first and writes a plain HTML outline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace SystemReport
{
    public class StarSystem
    {
        /// <summary>
        /// Name of the system.
        /// </summary>
        public String name;
        /// <summary>
        /// Name of the system as it appears in the original file. Needed for calculations,
        /// but sometimes is different from the name.
        /// </summary>
        public String seName;
        /// <summary>
        /// Root of the orbit tree; every object added later hangs below it.
        /// </summary>
        public SpaceObject primary;
        /// <summary>
        /// Flat list that includes the primary itself, in order of addition.
        /// </summary>
        public List<SpaceObject> allObjects;

        public String miscFilename;

        /// <summary>
        /// Derived only from the system name, so the same name always gives the same seed and
        /// repeatable extras.
        /// </summary>
        public int rSeed;

        public void setPrimary(SpaceObject o)
        {
            name = o.name;
            seName = name;
            primary = o;
            // Replaces the list, so calling setPrimary again drops every object added before.
            allObjects = new List<SpaceObject>();
            allObjects.Add(o);
            // Gets the MD5 hash of the name, for rSeed.
            Byte[] hashee = Encoding.ASCII.GetBytes(name);
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            Byte[] hashed = md5.ComputeHash(hashee);
            // Uses the first four of the sixteen digest bytes; the seed can be negative.
            rSeed = BitConverter.ToInt32(hashed, 0);
        }

        public SpaceObject getObject(String o) {
            return primary.getNamedObject(o);
        }

        public void sort()
        {
            primary.sort();
        }

        /// <summary>
        /// A parent must be added before its children; otherwise the name lookup fails and the
        /// child is attached to the primary.
        /// </summary>
        public void addObject(SpaceObject o)
        {
            allObjects.Add(o);

            SpaceObject p = getObject(o.parentName);
            if(p == null)
                p = primary;

            p.addChild(o);

            // if the object is a star, then set it to be a star.
            if (o.type == SpaceObjectType.STAR)
            {
                o.setStar(true);
            }
        }

        public void testPrint() {
            // Writes test.html in the current working directory and overwrites any existing file.
            StreamWriter f = new StreamWriter("test.html");
            f.WriteLine("<html><body>");
            printChildren(primary, 0, f);
            f.WriteLine("</body></html>");
            f.Close();
        }

        /// <summary>
        /// Pre-order traversal: a parent line comes before its children, each level one step
        /// deeper.
        /// </summary>
        public void printChildren(SpaceObject o, int indent, StreamWriter f)
        {
            printObject(o, indent, f);
            if (o.children.Count > 0)
            {
                for (int i = 0; i < o.children.Count; i++)
                {
                    printChildren(o.children[i], indent + 1, f);
                }
            }
        }

        /// <summary>
        /// Each indent level writes "--", so a grandchild of the primary gets "----". Only types 1,
        /// 2 and 3 produce output, and radius * 2 is printed as the diameter.
        /// </summary>
        public void printObject(SpaceObject o, int indent, StreamWriter f)
        {
            if (o.type == 1)
            {
                for (int i = 0; i < indent; i++)
                {
                    f.Write("--");
                }
                f.Write("Barycenter " + o.name);
                f.Write("<br />");

            }
            else if (o.type == SpaceObjectType.STAR)
            {
                for (int i = 0; i < indent; i++)
                {
                    f.Write("--");
                }
                Star s = (Star)o;
                f.Write("Star " + o.name + ", " + s.stellarClass + s.stellarSubclass + " " + s.luminosityRating +
                    ". (" + s.temperature + "K, " + s.totalFlux + "W ) " + s.radius * 2 + " km, " + s.mass + " solar Masses");
                f.Write("<br />");
            }
            else if (o.type == SpaceObjectType.PLANET)
            {
                Planet p = (Planet)o;
                // Asteroids print no line of their own, but printChildren still visits their
                // children.
                if (!p.isAsteroid)
                {
                    for (int i = 0; i < indent; i++)
                    {
                        f.Write("--");
                    }
                    f.Write("Planet " + o.name + ", " + p.planetClass + ". " + p.radius * 2 +
                        " km, " + p.mass + " earth Masses. " +
                        "Life: " + p.hasLife + ". Temps: " +p.lowTemp.ToString("F2") + "/" + 
                        p.avgTemp.ToString("F2") + "/" + p.highTemp.ToString("F2"));
                    f.Write("<br />");
                }
            }
        }

    }
}
