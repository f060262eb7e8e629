/*
 * Simulates the orbits of a star system's bodies over time and records how much stellar flux each
 * non-star body receives. OrbitSim.doSim wraps the system's primary and its descendants in an
 * OrbitalObject tree, flattens it into allObjects and stars, and picks a tick length and total
 * time from the orbital periods. It then loops: positions are computed top-down through the tree,
 * flux from every star is summed for each non-star, and every mean anomaly is advanced. Each
 * OrbitalObject keeps running min, max, total and a thinned sample list of its flux, which
 * FluxInfo later turns into an average and quartiles. Progress and elapsed time go to static
 * fields on TemperatureCalc.
 */
using System;
using System.Collections.Generic;

namespace SystemReport {

/// <summary>
/// Snapshot of one object's flux history after a run, taken from the OrbitalObject's accumulated
/// statistics.
/// </summary>
public class FluxInfo
{
	public double nowFlux;
	public double minimumFlux;
	public double averageFlux;
	public double maximumFlux;
	public double firstQuartile;
	public double median;
	public double thirdQuartile;
	public List<float> sortedFlux;

	public List<float> unsortedFlux; 
	
	/// <summary>
	/// ticks should be the number of simulated ticks, since the average is the running total
	/// divided by it. unsortedFlux refers to the object's own sample list, while sortedFlux is a
	/// separate list sorted ascending.
	/// </summary>
	public FluxInfo (OrbitalObject o,ulong ticks) {
		minimumFlux = o.minFlux;
		maximumFlux = o.maxFlux;
		averageFlux = o.runningFlux / ticks;
		unsortedFlux = o.flux;
		nowFlux = o.fluxNow;
		
		sortedFlux = new List<float>(o.flux);
		sortedFlux.Sort();
		
		calculateStats();
	}
	
	/// <summary>
	/// Quartiles are picked by index with integer division and no interpolation; with 10 samples Q1
	/// is index 2, the median index 5 and Q3 index (10/4)*3 = 6. An empty list throws here, and a
	/// star's list stays empty because flux is never recorded for stars.
	/// </summary>
	public void calculateStats() {
		firstQuartile = sortedFlux[sortedFlux.Count/4];
		thirdQuartile = sortedFlux[(sortedFlux.Count/4) * 3];
		median = sortedFlux[sortedFlux.Count/2];
	}
	
}
	
	/// <summary>
	/// Wraps a SpaceObject with the mutable state the simulation needs: mean anomaly, tree links,
	/// positions and flux statistics.
	/// </summary>
	public class OrbitalObject
	{
		//Planet's position simulation stuff
		public SpaceObject rootObject;
	
		/// <summary>
		/// Held in degrees; starts from the source object's value and is moved forward by
		/// advanceOrbit.
		/// </summary>
		public double meanAnomaly;
		
		//flux tracking stuff
		//We only track min/max for ease
		public double minimumFlux ;
		public double runningFlux; 
		public double maximumFlux ;
		public double fluxNow;
		
		//Orbital objects under it
		public List<OrbitalObject> children;
		public OrbitalObject parent;
		
		//calculated in the heliocentric orbital calculations
		//[0] = x, [1] = y, [2] = z
		public Coordinates relative;
		public Coordinates absolute;
		/// <summary>
		/// Thinned samples of the flux, one kept out of every 11 calls to addFlux.
		/// </summary>
		public List<float> flux;
		
		/// <summary>
		/// Number of addFlux calls since the last sample was kept.
		/// </summary>
		public int lastAdd;
		
		public OrbitalObject(SpaceObject s) {
			rootObject = s;
		    meanAnomaly = s.meanAnomaly;
			
			minimumFlux = double.MaxValue;
			maximumFlux = 0;
			runningFlux = 0;
			fluxNow = 0;
			parent = null;
			children = new List<OrbitalObject>();
			flux = new List<float>();
			
			lastAdd = 0;
			
			resetCoords();
		}
		
		/// <summary>
		/// The first call always stores a sample; after that lastAdd must exceed 10, so samples
		/// land on calls 1, 12, 23 and so on. Min, max and the running total still see every value.
		/// </summary>
		public void addFlux (double f) {
			if (lastAdd > 10 || flux.Count == 0) {
				flux.Add((float) f);
				lastAdd = 0;
			}
			minFlux = f;
			maxFlux = f;
			runningFlux += f;
			lastAdd++;
		}
		
		/// <summary>
		/// t is in days: the rate is 360/period degrees per day, so a 365-day period moved by 1 day
		/// gains about 0.986 degrees. Zero-period objects never move, and the angle is wrapped only
		/// once it goes above 360.
		/// </summary>
		public void advanceOrbit (double t) {
			if (period == 0) return;
			//because it's a star or something
			double n = 360.0 / period;
			//advance by t days
			double delta = n * t;
			meanAnomaly += delta;
			if (meanAnomaly > 360) {
				meanAnomaly %= 360;
			}
		}
		
		public void resetCoords() {
			relative = new Coordinates();
			absolute = new Coordinates();
			
		}

		/// <summary>
		/// The setter keeps only a smaller value, so assigning to it records a candidate rather
		/// than overwriting.
		/// </summary>
		public double minFlux
		{
			set
			{
				if (value < this.minimumFlux)
				{
					this.minimumFlux = value;
				}
			}
			get
			{
				return this.minimumFlux;
			}
		}

		/// <summary>
		/// Mirror of minFlux: only a larger value replaces the stored maximum, which starts at 0.
		/// </summary>
		public double maxFlux
		{
			set
			{
				if (value > this.maximumFlux)
				{
					this.maximumFlux = value;
				}
			}
			get
			{
				return this.maximumFlux;
			}
		}

		public Double eccentricity {
			get {
				return rootObject.eccentricity;
			}
		}
		
		public Double semiMajorAxis {
			get {
				return rootObject.semiMajorAxis;
			}
		}
		
		public Double period {
			get {
				return rootObject.period;
			}
		}
		
		/// <summary>
		/// The three orientation angles are converted to radians here for the trigonometry in
		/// calculatePosition; eccentricity, axis and period are passed through unchanged.
		/// </summary>
		public Double inclination {
			get {
				return piConvert(rootObject.inclination);
			}
		}
		
		public Double ascendingNode {
			get {
				return piConvert(rootObject.ascendingNode);
			}
		}
		
		public Double argOfPericenter {
			get {
				return piConvert(rootObject.argOfPericenter);
			}
		}
		
		public double meanAnomalyPied() {
			return Helper.toRadians(this.meanAnomaly);
		}
		
		public double piConvert (double d) {
			return Helper.toRadians(d);
		}
		
		
		/// <summary>
		/// Unlike children, this returns the source object's own list, asteroids included.
		/// </summary>
		public List<SpaceObject> allChildren {
			get {
				return rootObject.children;
			}
		}
		
		//adds child to the list of children
		//As if you didn't figure that out already.
		public void addChild (OrbitalObject o) {
			children.Add(o);
			o.parent = this;
		}
	}
	
	public class OrbitSim
	{
		/// <summary>
		/// Kepler solver tolerance, scaled by |1 - e| before use.
		/// </summary>
		public const double THRESH = 1e-8;
		
		public StarSystem starSystem;
		public OrbitalObject primary = null;
		
		public List<OrbitalObject> stars;
		public List<OrbitalObject> allObjects;
		
		public ulong ticks = 0;
		public ulong passes = 0;
		public ulong calls = 0;
		/// <summary>
		/// Starts at the largest value so the first nonzero period found by calculateTimes replaces
		/// it.
		/// </summary>
		private double tickTime = double.MaxValue;
		public System.IO.StreamWriter oo;
		
		//used to determine tick interval & max simulation time
		private double maxTime = 0;
		
		//whether it emulates SE temperatures
		//Only affects the flux output values
		private bool spaceEngineTempMode = true;  
			
		public OrbitSim (StarSystem ss,bool seMode)
		{
			starSystem = ss;
			stars = new List<OrbitalObject>();
			allObjects = new List<OrbitalObject>();
			spaceEngineTempMode = seMode;
		}
		
		/// <summary>
		/// Order matters: the tree and lists must exist before calculateTimes reads periods, and
		/// times must be set before the loop.
		/// </summary>
		public void doSim () {	
			
			primary = new OrbitalObject(starSystem.primary);
			populateTree(this.primary);
            putObjectsInLists(primary);
			calculateTimes();

			// The tick is the shortest period divided by 5.2, but never below 1/365 day; a 10-day
			// shortest period gives about 1.92 days, while 0.005 days falls to 1/365.
			if (this.tickTime/5.20D > (1.0)/(365.0)) {
				this.tickTime /= 5.2D;
			} else {
				this.tickTime = (1.0)/(365.0);
			}

			
			//runs two star systems at 2x time to compensate for both stars orbiting each other.
			if (stars.Count != 1) {
				maxTime *= stars.Count;
			}
			
			double t = 0;
			double h = maxTime / tickTime;
			// Caps the run at 100000 ticks; maxTime 36500 with tick 0.01 would be 3.65 million
			// ticks, so the tick becomes 0.365.
			if (h > 100000) {
				tickTime = maxTime / 100000;
				h = maxTime / tickTime;
			}
			
			TemperatureCalc.totalTicks = h;
			System.DateTime start = System.DateTime.Now;
			
			//at least one tick, so that a system of static orbits gets its flux too
			do
			{
				// Positions must be computed before flux, since flux uses absolute distances;
				// orbits advance only afterwards, for the next tick.
				calculatePosition(primary);
				for (int i = 0;i < allObjects.Count;i++) {
					calculateFlux(allObjects[i]);
				}
				
				//advancing all orbits by tickTime days
				//finished all stages. Advance by one unit and repeat
				for (int i = 0;i < allObjects.Count;i++) {
					allObjects[i].advanceOrbit(tickTime);
				}
				t += tickTime;
				ticks++;
				// Progress is published only every 5000 ticks.
				if (ticks % 5000 == 0) {
					TemperatureCalc.ticks = ticks;
				}
			} while (t < maxTime);
			System.DateTime end = System.DateTime.Now;
			TemperatureCalc.simulationTime = end - start;
		}
		
		/// <summary>
		/// The longest nonzero period sets maxTime and the shortest sets tickTime; zero periods are
		/// skipped.
		/// </summary>
		private void calculateTimes () {
			for (int i = 0;i < allObjects.Count;i++) {
				if (allObjects[i].period == 0) continue;
				if (allObjects[i].period > maxTime) maxTime = allObjects[i].period;
				if (allObjects[i].period < tickTime) tickTime = allObjects[i].period;
			}
			
		}
		
		/// <summary>
		/// Sums the flux from every star, adds the deep-space constant, optionally converts it,
		/// then records it. fluxNow is set only on the first tick, so it reflects the starting
		/// positions.
		/// </summary>
		private void calculateFlux (OrbitalObject p) {
			//stars don't orbit
            if (p.rootObject is Star) {
				return ;
			}
			double baseFlux = 0;
			for (int i = 0;i < stars.Count;i++) {
				baseFlux += calculateFlux(p,stars[i]);
			}
			//Calculate the flux contribution from deep space.
			baseFlux += 3.12665326615e-06;
			
			//convert to SE-equivalent perception
			if (spaceEngineTempMode) {
				baseFlux = TemperatureCalc.getFluxFromTemp(baseFlux);
            }
			
			p.addFlux(baseFlux);
			if (ticks == 0) {
				p.fluxNow = baseFlux;
			}
		}
		
		/// <summary>
		/// Distances are in AU between absolute positions and converted to meters before the
		/// stellar constant is computed. The cast relies on stars holding only STAR-type objects,
		/// which putObjectsInLists ensures.
		/// </summary>
		public double calculateFlux (OrbitalObject planet,OrbitalObject star) {
			
			
			//get distance in meters
			double distance = Helper.AUtoMeters(
				Coordinates.getDistance(planet.absolute,star.absolute));

			Star s = (Star)star.rootObject;
			double flux = TemperatureCalc.getStellarConstant(s.totalFlux,distance);
			
			if (spaceEngineTempMode) {	
				flux = TemperatureCalc.getPlanetTemp(flux,0,0);
			}
			
			return flux;
		}
		
		/// <summary>
		/// Asteroid planets are skipped. A new child is only expanded further when its parent p has
		/// hasStarChildren set; the child's own flag is not checked.
		/// </summary>
		private void populateTree (OrbitalObject p) {
			if (p.rootObject.children.Count <= 0) return;
				for (int i = 0;i < p.rootObject.children.Count;i++)
				{
					if (p.rootObject.children[i].type == SpaceObjectType.PLANET) {
						Planet c = (Planet)p.rootObject.children[i];
						if (c.isAsteroid) continue; // don't bother w/ asteroids
					}
					
					OrbitalObject o = new OrbitalObject(p.rootObject.children[i]);
					p.addChild(o);
					
					if (p.rootObject.hasStarChildren)
					{
						populateTree(o);
					}
				}
		}
		
		//used to work out position in heliocentric space
		//for things that aren't stars
        public void calculatePosition(OrbitalObject p)
        {
            
            // The root has no parent and keeps the zero position set by resetCoords, so every
            // other position is measured from it.
            if (p.parent != null)
            {
                double trueAnomaly = getTrueAnomaly(p);
                double numer = p.semiMajorAxis * (1 - p.eccentricity * p.eccentricity);
                double denom = 1 + p.eccentricity * Math.Cos(trueAnomaly); // Orbit Equation
                // Orbit equation r = a(1 - e²)/(1 + e cos v); for a = 1, e = 0.5 and v = 0 this
                // gives 0.75/1.5 = 0.5.
                double r = numer / denom;
                // Rotates the in-plane point by the ascending node, the argument of pericenter
                // plus true anomaly, and the inclination.
                double x = r * (Math.Cos(p.ascendingNode) * Math.Cos(p.argOfPericenter + trueAnomaly) - Math.Sin(p.ascendingNode) * Math.Sin(p.argOfPericenter + trueAnomaly) * Math.Cos(p.inclination));
                double y = r * (Math.Sin(p.ascendingNode) * Math.Cos(p.argOfPericenter + trueAnomaly) + Math.Cos(p.ascendingNode) * Math.Sin(p.argOfPericenter + trueAnomaly) * Math.Cos(p.inclination));
                double z = r * (Math.Sin(p.inclination) * Math.Sin(p.argOfPericenter + trueAnomaly));
                p.relative.set(new double[] { x, y, z });
                // The recursion is top-down, so the parent's absolute position is already set for
                // this tick.
                p.absolute = p.relative + p.parent.absolute;
            }

            //Goes through all planets that orbit the object
            if (p.children.Count > 0)
            {
                for (int i = 0; i < p.children.Count; i++)
                {
                    calculatePosition(p.children[i]);
                }
            }
        }

        /// <summary>
        /// Depth-first flattening; an asteroid returns before its children are visited.
        /// </summary>
        private void putObjectsInLists(OrbitalObject p)
        {
            if (p.rootObject is Planet)
            {
                Planet po = (Planet)p.rootObject;
                if (po.isAsteroid) return;
            }

            allObjects.Add(p);
            if (p.rootObject.type == SpaceObjectType.STAR)
            {
                stars.Add(p);
            }

            if (p.children.Count > 0)
            {
                for (int i = 0; i < p.children.Count; i++)
                {
                    putObjectsInLists(p.children[i]);
                }

            }
        }

        /// <summary>
        /// Acos only returns 0 to π, so for the second half of the orbit (M above π, e.g. 270°) the
        /// result is mirrored to 2π - v.
        /// </summary>
        public double getTrueAnomaly(OrbitalObject p) {
			//get the mean anomaly and eccentricity
			double E = kepler(p);
			double e = p.eccentricity;
			double M = p.meanAnomalyPied();
			
			//calculate v (true anomaly)
			double v = Math.Acos((Math.Cos(E) - e)/(1- e * Math.Cos(E)));
			
			if (M > Math.PI) v = 2*Math.PI - v;
			return v;
		}
		
		//inverse hyperbolic sine function, apparently this doesn't already exist for csharp.
		private static double asinh (double z) {
			return Math.Log(z+Math.Sqrt(z*z+1),Math.E);
		}
		
		/// <summary>
		/// Solves Kepler's equation M = E - e sin E for E in radians. Below e = 0.3 a single Newton
		/// step from an atan2 guess is used; otherwise Newton's method runs up to 1000 times until
		/// the error is within THRESH*|1 - e|.
		/// </summary>
		private static double kepler (OrbitalObject p)
        {
            int j = 0;
            double e = p.eccentricity;
            double M = p.meanAnomalyPied();
            double retVal;
            double err;
            bool negate = false;
            // A zero mean anomaly gives an eccentric anomaly of exactly 0.
            if (M == 0)
            {
                //0 anomaly = 0 distance regardless of everything
                retVal = 0;
            }
            else if (e < 0.3)
            {
                // e<0.3 cases
                retVal = Math.Atan2(Math.Sin(M), Math.Cos(M) - e);
                err = retVal - e * Math.Sin(retVal) - M;
                retVal -= err / (1.0 - e * Math.Cos(retVal));
            }
            else // special elliptical case
            {
                
                if (M < 0)
                { 
                    M = -M;
                    negate = false;
                }
                retVal = M;
                double etol = THRESH * Math.Abs(1 - e);
                // For high eccentricity with small M, or hyperbolic e, the starting guess becomes
                // the cube root of 6M or asinh(M/e) when M/|1-e| is large.
                if (((e > 0.8) && (M < (Math.PI / 3))) || (e > 1.0))
                {
                    double term = M / Math.Abs(1.0 - e);
                    if (term * term > 6.0 * Math.Abs(1 - e))
                    {
                        if (M < Math.PI)
                        {
                            term = Math.Pow(6 * M, 1.0 / 3.0);
                        }
                        else
                        {
                            term = asinh(M / e);
                        }
                    }
                    retVal = term;
                }
                if (e < 1.0)
                { 
                    err = retVal - e * Math.Sin(retVal) - M;
                    while ((Math.Abs(err) > etol) && (j < 1000))
                    {
                        retVal -= err / (1.0 - e * Math.Cos(retVal));
                        err = retVal - e * Math.Sin(retVal) - M;
                        j++;
                    }
                    
                } else
                { 
                    // For e above 1 the hyperbolic form e sinh H - H = M is solved instead.
                    err = e * Math.Sinh(retVal) - retVal - M;
                    while ((Math.Abs(err) > etol) && (j < 1000))
                    {
                        retVal -= err / (e * Math.Cosh(retVal) - 1.0);
                        err = e * Math.Sinh(retVal) - retVal - M;
                        j++;
                    }
                }
                
                retVal = negate ? -retVal: retVal;
            }
            
            return retVal;
        }
	}
	
	/// <summary>
	/// Three-component position vector used for relative and absolute positions.
	/// </summary>
	public class Coordinates {

		public const int X = 0;
		public const int Y = 1;
		public const int Z = 2;

		private double _x;
        private double _y;
        private double _z;

        /// <summary>
        /// Euclidean distance, in whatever unit the coordinates are in; the simulation uses AU.
        /// </summary>
        public double getDistance(Coordinates o) {
        	return Math.Sqrt(Math.Pow(this.x-o.x,2)+Math.Pow(this.y-o.y,2)+Math.Pow(this.z-o.z,2));
        }
        
        public static double getDistance(Coordinates a,Coordinates b) {
        	return a.getDistance(b);
        }
        
		/// <summary>
		/// The array needs at least three entries; extra entries are ignored.
		/// </summary>
		public Coordinates (double[] a) {
			_x = a[0];
			_y = a[1];
			_z = a[2];
		}
		public void set(double[] a) {
			_x = a[0];
			_y = a[1];
			_z = a[2];
		}
		public Coordinates () {
			_x = 0;
			_y = 0;
			_z = 0;
		}
		public double x {
			get {return _x;}
			set {_x = value;}
		}
		public double y {
			get {return _y;}
			set {_y = value;}
		}
		public double z {
			get {return _z;}
			set {_z = value;}
		}
		
		public override string ToString () {
			return x + "," + y + "," + z + "";			
		}

        /// <summary>
        /// Returns a new instance, so each tick's absolute position is a separate object from
        /// relative and from the parent's.
        /// </summary>
        public static Coordinates operator+(Coordinates a, Coordinates b)
        {
            Coordinates t = new Coordinates();
            t._x = a._x + b._x;
            t._y = a._y + b._y;
            t._z = a._z + b._z;
            return t;
        }
        /// <summary>
        /// Indices 0, 1 and 2 map to x, y and z; any other index throws.
        /// </summary>
        public double this[int i]
        {
            get
            {
                switch (i)
                {
                    case X: return _x;
                    case Y: return _y;
                    case Z: return _z;
                    default: throw new IndexOutOfRangeException();
                }
            }
            set
            {
                switch (i)
                {
                    case X: _x = value; break;
                    case Y: _y = value; break;
                    case Z: _z = value; break;
                    default: throw new IndexOutOfRangeException();
                }
            }
        }
	}
}
