/*
 * Describes one atmospheric gas by name, short name, poison flag, amount and pressure; the copy
 * constructor reuses another gas's identity with a new amount.
 */
using System;

namespace SystemReport
{
    public class Gas : IComparable<Gas>
    {
        public string name;
        public string shortName;
        public bool isPoison;

        public double amt;
        public double torr;

        public Gas(string name, string shortName, bool isPoison)
        {
            this.name = name;
            this.shortName = shortName;
            this.isPoison = isPoison;
        }

        public Gas(string name, string shortName, bool isPoison, double amt)
        {
            this.name = name;
            this.shortName = shortName;
            this.isPoison = isPoison;
            this.amt = amt;
        }

        public Gas(Gas g, double amt)
        {
            this.name = g.name;
            this.shortName = g.shortName;
            this.isPoison = g.isPoison;
            this.amt = amt;
        }

        public int CompareTo(Gas other)
        {
            // Negating the comparison makes a sort put the largest amount first.
            return -1*this.amt.CompareTo(other.amt);
        }
    }
}
