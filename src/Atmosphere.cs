/*
 * Generates a randomized gas mix for a planet, stored as percentages that sum to 100, and
 * classifies it for human breathing. The constructor fills a pool of rare gases, then builds
 * either an oxygen-bearing mix or an oxygen-free, nitrogen-filled one. It then sorts the result
 * and runs the breathability check. Both builders draw from the shared SystemFluff random source
 * and the system-wide gas list, and subtract each gas from a running 100 percent budget so the
 * last entry takes what is left. The check turns each share into a partial pressure using the
 * planet's surface pressure.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SystemReport
{
    public class Atmosphere
    {
        /// <summary>
        /// Abundance tiers used only as labels inside createOxygenAtmosphere; nitrogen can land in
        /// any of the five, oxygen never in NONE.
        /// </summary>
        private const int NONE = 0;
        private const int WEAK = 1;
        private const int NORMAL = 2;
        private const int HIGH = 3;
        private const int DOMINANT = 4;

        /// <summary>
        /// Gas entries whose amt is a percentage of the whole atmosphere; sorted once, by Gas's own
        /// ordering, after the builder finishes.
        /// </summary>
        public List<Gas> contents;
        /// <summary>
        /// These three flags are set only by checkBreathability; isMarginal is only ever set
        /// together with isBreathable.
        /// </summary>
        public bool isBreathable;
        public bool isPoison;
        public bool isMarginal;
        /// <summary>
        /// Pool of rare gases; either builder may copy at most one of them into contents, with its
        /// own share.
        /// </summary>
        private List<Gas> miscGasList;
        private Planet p;

        /// <summary>
        /// Uses the program-wide random source, so draws here advance the same sequence as the rest
        /// of the generation.
        /// </summary>
        private Random r = SystemFluff.r;

        public Atmosphere(bool isOxygen, bool life, Planet p)
        {
            this.p = p;
            miscGasList = new List<Gas>();
            contents = new List<Gas>();

            //"Weak" Poisons
            miscGasList.Add(new Gas("Chlorine", "Cl2", true));
            miscGasList.Add(new Gas("Sulfur Dioxide", "SO2", true));
            miscGasList.Add(new Gas("Carbon Monooxide", "CO", true));
            miscGasList.Add(new Gas("Hydrogen Cyanide", "HCN", true));
            miscGasList.Add(new Gas("Hydrogen Sulfide", "H2S", true));
            miscGasList.Add(new Gas("Phosgene", "CCl2O", true));
            miscGasList.Add(new Gas("Ammonia", "NH3", true));
            miscGasList.Add(new Gas("Fluorine", "F2", true));

            //"Harmful" Gases
            miscGasList.Add(new Gas("Ozone", "O3", true));
            miscGasList.Add(new Gas("Radon", "Rn", true));
            // contents must be complete before sorting and checking, because the check returns at
            // the first failing gas in sorted order.
            if (!isOxygen)
            {
                createNoOxygenLifeAtmosphere();
            }
            else
            {
                createOxygenAtmosphere();
            }
            contents.Sort();
            checkBreathability();
        }

        /// <summary>
        /// Each step takes its share from amt, which starts at 100 percent: optional weird gas,
        /// helium, Other, then nitrogen and oxygen as fractions of what is left, and finally the
        /// system gases take the remainder.
        /// </summary>
        private void createOxygenAtmosphere()
        {
            double amt = 100.0;

            // r.Next(0, 101) returns 0 to 100, so this passes for 2 of 101 outcomes; the share is
            // 0.010 to 0.999 percent.
            if (r.Next(0, 101) < 2) //chance for the weird gas
            {
                Gas s = miscGasList[r.Next(0, miscGasList.Count)];
                double weirdRand = r.Next(10, 1000) / 1000.0;
                contents.Add(new Gas(s, weirdRand));
                amt -= weirdRand;
            }

            double heRand = 0;
            // Only planets with mass above 1.5 draw helium; the draw spans -5 to 20 and only
            // positive values are kept, so about four in five such planets get 0 to 20 percent
            // helium.
            if (p.mass > 1.5)
            {
                heRand = r.NextDouble() * 25.0 - 5.0;
            }

            if (heRand > 0)
            {
                contents.Add(new Gas("Helium", "He", false, heRand));
                amt -= heRand;
            }

            // A 0.05 to 0.30 percent share lumped as "Other", added the same way in both builders.
            double otherRand = r.NextDouble() * 0.25 + 0.05;
            contents.Add(new Gas("Other", "Other", false, otherRand));
            amt -= otherRand;

            int n2Constant;
            int o2Constant;
            // Nitrogen tier odds out of 101 outcomes: NONE 8, WEAK 12, NORMAL 26, HIGH 50,
            // DOMINANT 5.
            int multCalc = r.Next(0, 101);

            if (multCalc < 8)
            {
                n2Constant = NONE;
            }
            else if (multCalc < 20)
            {
                n2Constant = WEAK;
            }
            else if (multCalc < 46)
            {
                n2Constant = NORMAL;
            }
            else if (multCalc < 96)
            {
                n2Constant = HIGH;
            }
            else
            {
                n2Constant = DOMINANT;
            }

            // Oxygen tier odds out of 101 outcomes: WEAK 10, NORMAL 15, HIGH 25, DOMINANT 51.
            multCalc = r.Next(0, 101);
            if (multCalc < 10)
            {
                o2Constant = WEAK;
            }
            else if (multCalc < 25)
            {
                o2Constant = NORMAL;
            }
            else if (multCalc < 50)
            {
                o2Constant = HIGH;
            }
            else
            {
                o2Constant = DOMINANT;
            }

            double n2Mult = 0;
            if (n2Constant == NONE)
            {
                double result;
                // The draw falls in -0.075 to 0.075; negatives leave n2Mult at 0, so about half of
                // NONE planets get no nitrogen entry at all.
                result = r.NextDouble() * 0.15 - 0.075;
                if (result > 0)
                {
                    n2Mult = result;
                }
            }
            else if (n2Constant == WEAK)
            {
                n2Mult = 0.15 + (r.NextDouble() * 0.25);
            }
            else if (n2Constant == NORMAL)
            {
                n2Mult = 0.35 + (r.NextDouble() * 0.2);
            }
            else if (n2Constant == HIGH)
            {
                n2Mult = 0.55 + (r.NextDouble() * 0.30);
            }
            else
            {
                n2Mult = 0.9 + (r.NextDouble() * 0.05);
            }

            // Multipliers apply to what remains, not to 100. Example: after 0.2 percent Other, amt
            // is 99.8; n2Mult 0.6 gives 59.88 nitrogen and leaves 39.92; o2Mult 0.5 then gives
            // 19.96 oxygen, leaving 19.96 for the system gases.
            double nitroRand = amt * n2Mult;
            amt -= nitroRand;
            if (nitroRand > 0)
            {
                contents.Add(new Gas("Nitrogen", "N2", false, nitroRand));
            }

            double o2Mult = 0;

            if (o2Constant == WEAK)
            {
                o2Mult = 0.2 + (r.NextDouble() * 0.3);
            }

            if (o2Constant == NORMAL)
            {
                o2Mult = 0.4 + (r.NextDouble() * 0.3);
            }

            if (o2Constant == HIGH)
            {
                o2Mult = 0.6 + (r.NextDouble() * 0.3);
            }

            if (o2Constant == DOMINANT)
            {
                o2Mult = 0.9 + (r.NextDouble() * 0.099);
            }

            double oxyRand = amt * o2Mult;
            amt -= oxyRand;
            contents.Add(new Gas("Oxygen", "O2", false, oxyRand));

            // The remainder goes to the system gas list, which must hold at least one entry. With
            // exactly two, the first takes 40 to 90 percent of it and the second the rest; with
            // any other count only the first is used.
            double remainder = amt;
            if (SystemFluff.sFluff.systemGas.Count == 2)
            {
                double econdRand = remainder * (r.NextDouble() * 0.5 + 0.4);
                contents.Add(new Gas(SystemFluff.sFluff.systemGas[0], econdRand));
                contents.Add(new Gas(SystemFluff.sFluff.systemGas[1], remainder - econdRand));
            }
            else
            {
                contents.Add(new Gas(SystemFluff.sFluff.systemGas[0], remainder));
            }
        }

        /// <summary>
        /// Oxygen-free mix: the weird gas is likelier (10 of 101), system gases take under 10
        /// percent of what is left after helium, Other is added as before, and nitrogen absorbs the
        /// whole remainder. No O2 entry exists, so checkBreathability always ends with isBreathable
        /// false.
        /// </summary>
        private void createNoOxygenLifeAtmosphere()
        {
            double amt = 100.0;

            if (r.Next(0, 101) < 10) //chance for the weird gas
            {
                Gas s = miscGasList[r.Next(0, miscGasList.Count)];
                double weirdRand = r.Next(10, 1000) / 1000.0;
                amt -= weirdRand;
                contents.Add(new Gas(s, weirdRand));
            }

            double heRand = 0;
            if (p.mass > 1.5)
            {
                heRand = r.NextDouble() * 25.0 - 5.0;
            }

            if (heRand > 0)
            {
                contents.Add(new Gas("Helium", "He", false, heRand));
                amt -= heRand;
            }

            double econdRand = amt * r.NextDouble() * 0.1;
            if (SystemFluff.sFluff.systemGas.Count == 2)
            {
                double riseRand = econdRand * (r.NextDouble() * 0.5 + 0.4);
                contents.Add(new Gas(SystemFluff.sFluff.systemGas[0], riseRand));
                contents.Add(new Gas(SystemFluff.sFluff.systemGas[1], econdRand - riseRand));
            }
            else
            {
                contents.Add(new Gas(SystemFluff.sFluff.systemGas[0], econdRand));
            }
            amt -= econdRand;

            double otherRand = r.NextDouble() * 0.25 + 0.05;
            contents.Add(new Gas("Other", "Other", false, otherRand));
            amt -= otherRand;

            contents.Add(new Gas("Nitrogen", "N2", false, amt));
        }

        /// <summary>
        /// Scans the sorted gases and stops at the first disqualifying one. Nitrogen over 2330
        /// torr, oxygen over 400, argon, neon, krypton or xenon over their limits, or any gas with
        /// isPoison set mark the air poisonous. Oxygen under 60 torr makes it unbreathable without
        /// poison. Only when the loop finishes does an oxygen entry make the air breathable, and
        /// marginal if that oxygen was under 100 torr.
        /// </summary>
        private void checkBreathability()
        {
            bool hasOxy = false;
            bool hasMarg = false;

            for (int i = 0; i < contents.Count; i++)
            {
                if (contents[i].shortName.Equals("N2"))
                {
                    // Example: 90 percent nitrogen at 1 atm is 684 torr, but at 4 atm it is 2736
                    // torr, which trips this limit.
                    if (getPressureInTorr(contents[i]) > 2330) //min n2 for bad news
                    {
                        isPoison = true;
                        isBreathable = false;
                        return;
                    }
                }
                else if (contents[i].shortName.Equals("O2")) //oxy range: 60-400 torr for breathability, below 100 marginal
                {
                    if (getPressureInTorr(contents[i]) > 400)
                    {
                        isPoison = true;
                        isBreathable = false;
                        return;
                    }
                    else if (getPressureInTorr(contents[i]) < 60)
                    {
                        isBreathable = false;
                        return;
                    }
                    else
                    {
                        hasOxy = true;
                        if (getPressureInTorr(contents[i]) < 100)
                        {
                            hasMarg = true;
                        }
                    }
                }

                if (contents[i].shortName == "Ar") //max 1220 Torr for bad news
                {
                    if (getPressureInTorr(contents[i]) > 1220)
                    {
                        isPoison = true;
                        isBreathable = false;
                        return;
                    }
                }

                if (contents[i].shortName == "Ne") //max 3900 Torr for bad news
                {
                    if (getPressureInTorr(contents[i]) > 3900)
                    {
                        isPoison = true;
                        isBreathable = false;
                        return;
                    }
                }

                if (contents[i].shortName == "Kr") //max 350 Torr for bad news
                {
                    if (getPressureInTorr(contents[i]) > 350)
                    {
                        isPoison = true;
                        isBreathable = false;
                        return;
                    }
                }

                if (contents[i].shortName == "Xe") //max 160 Torr for bad news
                {
                    if (getPressureInTorr(contents[i]) > 160)
                    {
                        isPoison = true;
                        isBreathable = false;
                        return;
                    }
                }

                if (contents[i].isPoison)
                {
                    isPoison = true;
                    isBreathable = false;
                    return;
                }
            }
            isBreathable = false;
            if (hasOxy)
            {
                isBreathable = true;
                if (hasMarg)
                {
                    isMarginal = true;
                }
            }
        }

        /// <summary>
        /// Computes partial pressure: the share over 100, times surface pressure in atmospheres,
        /// times 760. Example: 21 percent oxygen at 1 atm gives 159.6 torr. It also stores the
        /// value in g.torr, so only gases the check reached before returning have torr set.
        /// </summary>
        private double getPressureInTorr(Gas g)
        {
            double rp = (g.amt / 100.0) * p.atmoPressure;
            //now in atmosphere, so convert to torr
            g.torr = rp * 760;
            return rp * 760;
        }
    }
}
