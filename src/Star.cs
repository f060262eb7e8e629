/*
 * Holds a star's spectral classification and physical values on top of the common SpaceObject
 * data. The copy constructor turns a generic object whose orbit is already read into a Star, and
 * setClass splits a class string such as 'G2 V' into class letter, subclass and luminosity rating.
 */
using System;
using System.Linq;

namespace SystemReport
{
    class Star : SpaceObject
    {
        public string stellarClass;
        /// <summary>
        /// -1 means no subclass was read; 9 is set when the class had a rating but no digit.
        /// </summary>
        public int stellarSubclass;
        public string luminosityRating;

        public int temperature;
        public double luminosity, mass, radius, age, rotationPeriod, obliquity;
        public double totalFlux;
        public Star()
            : base()
        {
            stellarClass = "";
            stellarSubclass = -1;
            luminosityRating = "";
            luminosity = 0;
            mass = 0;
            radius = 0;
            eqAscendNode = 0;
            age = 0;
            rotationPeriod = 0;
            obliquity = 0;
            temperature = 0;
            totalFlux = 0;
        }

        /// <summary>
        /// Copies identity and orbit fields only; every other SpaceObject field, including type, is
        /// left as base() set it, so callers set type afterwards.
        /// </summary>
        public Star(SpaceObject o) : this()
        {
            this.isStatic = o.isStatic;
            this.name = o.name;
            this.semiMajorAxis = o.semiMajorAxis;
            this.period = o.period;
            this.eccentricity = o.eccentricity;
            this.inclination = o.inclination;
            this.parentName = o.parentName;
            this.ascendingNode = o.ascendingNode;
            this.argOfPericenter = o.argOfPericenter;
            this.meanAnomaly = o.meanAnomaly;
            this.hasStarChildren = o.hasStarChildren;
            this.eqAscendNode = o.eqAscendNode;
            this.id = o.id;
        }

        /// <summary>
        /// Finds the first digit: the text before it is the class, the digit is the subclass, and
        /// the text from two places after it is the rating.
        /// </summary>
        public void setClass(string s)
        {
            int i = 0;
            for (; i < s.Length; i++)
            {
                if (char.IsDigit(s[i]))
                    break;
            }
            // With no digit, 'G V' gives class 'G', rating 'V' and subclass 9, while a string with
            // no space such as 'WD' stays whole as the class.
            if (i == s.Length) 
            {
                stellarClass = s;
                if (stellarClass.Contains(" "))
                {
                    stellarClass = "" + s[0];
                    luminosityRating = s.Substring(2);
                    stellarSubclass = 9;
                }
                return;
            }
            stellarClass = s.Substring(0, i); //Will always be O,B,Fetc - single char
            if (char.IsDigit(s[i]))
                stellarSubclass = int.Parse("" + s[i]);
            // With the digit last, as in 'G2' or 'DA2', there is no rating to read.
            if (i + 1 == s.Length)
                return;
            // 'G2V' returns here with subclass 2 and no rating, while 'G2 V' goes on: the space at
            // i+1 is skipped and the rating is 'V'.
            if (i + 2 == s.Length)
                return;
            luminosityRating = s.Substring(i + 2).Trim();


        }
    }
}
