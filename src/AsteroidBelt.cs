/*
 * One asteroid belt: a run of asteroids around a star or a stellar barycenter, which the reports
 * show as one object. It is built from its asteroids in orbit order and the dwarf planets that lie
 * among them, and works out the edges, the totals and the extremes that the printers show. Its
 * name is that of its largest asteroid.
 */
using System;
using System.Collections.Generic;

namespace SystemReport
{
    public class AsteroidBelt : SpaceObject
    {
        public List<Planet> objects;
        public List<Planet> minorP;
        public Planet innerEdge;
        public Planet outerEdge;

        /// <summary>
        /// In Earth masses.
        /// </summary>
        public double totalMass;
        /// <summary>
        /// Total mass over total volume, in g/cm³ like Planet.density.
        /// </summary>
        public double density;
        /// <summary>
        /// Radius in km of one body with the whole mass at the belt's density.
        /// </summary>
        public double maxRadius;

        public Planet largestObject;
        public Planet smallestObject;
        public Planet massiveObject;
        public Planet leastMassiveObject;
        public Planet densestObject;
        public Planet leastDenseObject;

        public AsteroidBelt(List<Planet> objects, List<Planet> minorP)
        {
            this.objects = objects;
            this.minorP = minorP;
            innerEdge = objects[0];
            outerEdge = objects[objects.Count - 1];
            largestObject = smallestObject = massiveObject = objects[0];
            leastMassiveObject = densestObject = leastDenseObject = objects[0];

            double kgMass = 0;
            double volume = 0;
            for (int i = 0; i < objects.Count; i++)
            {
                Planet p = objects[i];
                totalMass += p.mass;
                kgMass += p.kgMass;
                volume += p.volume;
                if (p.radius > largestObject.radius)
                    largestObject = p;
                if (p.radius < smallestObject.radius)
                    smallestObject = p;
                if (p.mass > massiveObject.mass)
                    massiveObject = p;
                if (p.mass < leastMassiveObject.mass)
                    leastMassiveObject = p;
                if (p.density > densestObject.density)
                    densestObject = p;
                if (p.density < leastDenseObject.density)
                    leastDenseObject = p;
            }
            density = kgMass / volume / 1000.0;
            maxRadius = Math.Pow(volume * 3.0 / (4.0 * Math.PI), 1.0 / 3.0) / 1000.0;
            name = largestObject.name;
        }
    }
}
