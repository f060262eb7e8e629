/*
 * Models one planet as a SpaceObject with physical, climate, life and ring data, and turns its raw
 * mass, radius and obliquity into derived values. A planet is built from a parsed generic
 * SpaceObject by copying its orbit and identity fields, then its physical fields are filled, and
 * finalize is run last to compute kgMass, volume, density, escape velocity and surface gravity and
 * to normalise the axial tilt.
 */
using System;
using System.Collections.Generic;
using SystemReport;
using System.Security.Cryptography;

namespace SystemReport
{
    public class Planet : SpaceObject
    {
        public String planetClass;
        public String surveyClass;
        public double mass;
        public double radius;
        public double atmoPressure;
        public String atmoType;

        public bool hasLife;
        public String lifeClass;
        public String lifeType;
        public String lifeBiome;

        public double obliquity, albedo, rotationPeriod;

        public bool hasRings;
        public double innerRings, outerRings;

        public bool isDwarf;
        public bool isAsteroid;
        public double lowTemp;
        public double firstQuartileTemp;
        public double medianTemp;
        public double avgTemp;
        public double thirdQuartileTemp;
        public double highTemp;
        public double nowTemp;
        public List<double> allTemps;
        public double greenhouseEffect;

        public PlanetFluff fluff;
        public double gravity;
        public double escapeVel;
        public double kgMass;
        public double density;
        public double volume;
        /// <summary>
        /// Set by TableWriter once the planet has its row, so it is written only once.
        /// </summary>
        public bool tabled;

        /// <summary>
        /// Gives every field a neutral default and always creates an empty allTemps list, so
        /// temperature data can be appended without a null check.
        /// </summary>
        public Planet() {
            planetClass = "";
            surveyClass = "";
            mass = 0;
            radius = 0;
            atmoPressure = 0;
            atmoType = "";
            hasLife = false;
            isDwarf = false;
            isAsteroid = false;
            eqAscendNode = 0;
            obliquity = 0;
            albedo = 0;
            rotationPeriod = 0;
            hasRings = false;
            innerRings = 0;
            outerRings = 0;
            greenhouseEffect = 0;
            allTemps = new List<double>();
            firstQuartileTemp = thirdQuartileTemp = medianTemp = nowTemp = 0;
        }

        /// <summary>
        /// Runs this() first for the defaults, then copies only the listed orbital and identity
        /// fields; planet-specific physical fields stay zero or empty until filled.
        /// </summary>
        public Planet(SpaceObject o) : this() {
            name = o.name;
            semiMajorAxis = o.semiMajorAxis;
            period = o.period;
            eccentricity = o.eccentricity;
            inclination = o.inclination;
            ascendingNode = o.ascendingNode;
            argOfPericenter = o.argOfPericenter;
            meanAnomaly = o.meanAnomaly;
            parentName = o.parentName;
            hasStarChildren = o.hasStarChildren;
            eqAscendNode = o.eqAscendNode;
            id = o.id;
            
        }

        // do this after parsing!
        public void finalize()
        {
            // volume
            double d = Math.Pow(radius * 1000.0, 3.0);
            // Radius is treated as kilometres (radius * 1000 is metres), so volume is in cubic
            // metres and kgMass / volume is kg/m³; dividing by 1000 stores density in g/cm³. A
            // zero radius makes volume zero, so density becomes infinite, or NaN if mass is also
            // zero.
            kgMass = mass * Helper.EARTH_MASS;
            volume = Math.PI * 4.0 / 3.0 * d;
            density = kgMass / volume / 1000.0;
            // Density is scaled back to kg/m³ under the square root, and the result is divided by
            // 1000.
            escapeVel = 2.364 * Math.Pow(10, -5) * (radius * 1000.0) * Math.Sqrt(density * 1000.0) / 1000.0;
            double acceleration = 6.673 * Math.Pow(10, -11) * kgMass / Math.Pow(radius * 1000, 2);
            // Newton's gravitational constant gives surface acceleration in m/s², and dividing by
            // standard gravity 9.80665 expresses it in multiples of g.
            gravity = acceleration / 9.80665;
            // An axial tilt above 1080 or below -1080 is set to zero.
            if (obliquity > 1080 || obliquity < -1080) {
                obliquity = 0;
            }
            // Keeps the sign and reduces the magnitude below 360; for example -725 becomes 365,
            // then 5, and is stored as -5.
            if (Math.Abs(obliquity) >= 360) {
                double t = Math.Abs(obliquity);
                while (t >= 360) {
                    t -= 360;
                }
                if (obliquity < 0) {
                    obliquity = -t;
                } else {
                    obliquity = t;
                }
            }
        }
    }
}
