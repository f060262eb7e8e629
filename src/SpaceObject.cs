/*
 * The common base of every object in a system's orbit tree: barycenters, stars, planets and
 * asteroid belts. It holds the orbit read from the file, the links of the tree, the names the
 * Renamer gives and the pictures chosen for the report, and walks the tree to find, sort and list
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SystemReport
{
    public class SpaceObject
    {
        public String name;
        public String parentName;
        public int id;
        /// <summary>
        /// 1 barycenter, 2 star, 3 planet; asteroid belts keep 0.
        /// </summary>
        public int type;
        public bool isStatic;

        public double semiMajorAxis;
        public double period;
        public double eccentricity;
        public double inclination;
        public double ascendingNode;
        public double argOfPericenter;
        public double meanAnomaly;
        public double eqAscendNode;

        /// <summary>
        /// Set on every barycenter or object that has a star somewhere below it; a star itself does
        /// not get it for its own sake.
        /// </summary>
        public bool hasStarChildren;
        public List<SpaceObject> children;
        public SpaceObject parent;
        public FluxInfo fluxInfo;

        public String sciFiName;
        public String randomName;

        public bool mapPicture;
        public bool orbitalPicture;
        public bool miscPicture;
        public String miscPictureDesc;

        public SpaceObject()
        {
            children = new List<SpaceObject>();
        }

        public void addChild(SpaceObject o)
        {
            children.Add(o);
            o.parent = this;
        }

        /// <summary>
        /// Depth first: this object, then the first match below it; null when none has the name.
        /// </summary>
        public SpaceObject getNamedObject(String n)
        {
            if (name == n)
                return this;
            for (int i = 0; i < children.Count; i++)
            {
                SpaceObject o = children[i].getNamedObject(n);
                if (o != null)
                    return o;
            }
            return null;
        }

        /// <summary>
        /// Orders every children list below this object by semi-major axis, nearest first; equal
        /// axes keep their order.
        /// </summary>
        public void sort()
        {
            children = children.OrderBy(c => c.semiMajorAxis).ToList();
            for (int i = 0; i < children.Count; i++)
            {
                children[i].sort();
            }
        }

        public void setStar(bool isStar)
        {
            for (SpaceObject p = parent; p != null; p = p.parent)
            {
                p.hasStarChildren = isStar;
            }
        }

        /// <summary>
        /// Adds the objects of type t from this object down to the given number of levels below
        /// it to list, which is created when null.
        /// </summary>
        public List<SpaceObject> getObjectType(int t, int levels, List<SpaceObject> list)
        {
            if (list == null)
                list = new List<SpaceObject>();
            if (type == t)
                list.Add(this);
            if (levels > 0)
            {
                for (int i = 0; i < children.Count; i++)
                {
                    children[i].getObjectType(t, levels - 1, list);
                }
            }
            return list;
        }

        /// <summary>
        /// 0 gives the name from the file; 1 gives the random name, else the designation, else the
        /// name from the file.
        /// </summary>
        public String getShortName(int mode)
        {
            if (mode == 0)
                return name;
            if (randomName != null)
                return randomName;
            if (sciFiName != null)
                return sciFiName;
            return name;
        }

        /// <summary>
        /// Like getShortName, but a designation is given in full: the system's name, then the
        /// designations from the top down, e.g. "Sol A III b". A designation that only repeats its
        /// parent's is written once.
        /// </summary>
        public String getLongName(int mode)
        {
            if (mode == 0 || randomName != null || sciFiName == null)
                return getShortName(mode);
            String s = "";
            SpaceObject root = this;
            for (SpaceObject o = this; o != null; o = o.parent)
            {
                if (o.sciFiName != null && (o.parent == null || o.sciFiName != o.parent.sciFiName))
                    s = " " + o.sciFiName + s;
                root = o;
            }
            if (root.randomName != null)
                return root.randomName + s;
            return root.name + s;
        }

        /// <summary>
        /// The name with each character that a Windows folder name can't hold replaced by a space.
        /// </summary>
        public String getSafeName()
        {
            String s = name;
            foreach (char c in "\\/:*?\"<>|")
            {
                s = s.Replace(c, ' ');
            }
            return s;
        }
    }

    public static class SpaceObjectType
    {
        public const int STAR = 2;
        public const int PLANET = 3;
    }
}
