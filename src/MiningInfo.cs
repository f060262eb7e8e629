/*
 * Rates a planet's mining prospects and picks which elements count as noteworthy deposits. The
 * constructor gives ocean worlds NO_MINING outright. Otherwise it rolls a base score of 0 to 5,
 * adjusts it for icy classes and density, clamps it to -1 through 6 and stores it as quality; the
 * score also fixes how many deposits are drawn. Deposits come from the MiningGoal table with
 * probability proportional to commonness, without repeats, and getQualityString maps quality back
 * to a label.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SystemReport
{
    public class MiningInfo
    {
        public const int NO_MINING = -1;
        public const int VERY_POOR = 0;
        public const int POOR = 1;
        public const int AVERAGE = 2;
        public const int GOOD = 3;
        public const int VERY_GOOD = 4;
        public const int EXCELLENT = 5;
        public const int WONDERLAND = 6;

        public List<string> noteworthyContents;

        List<MiningGoal> goals;

        public int quality;

        public MiningInfo(Planet p)
        {
            noteworthyContents = new List<string>();

            // Class names are matched by substring after lowercasing; any class containing "ocean"
            // returns before goals are created.
            if (p.planetClass.ToLower().Contains("ocean"))
            {
                quality = NO_MINING;
                noteworthyContents.Add("None");
                return;
            }

            Random r = SystemFluff.r;
            
            createGoals();

            // This roll favours 2 and 3 over 0 and 5.
            int score = Biosphere.getNormalizedNumber(0, 5);

            int minorMod = 0;

            if (p.planetClass.ToLower().Contains("iceworld") || p.planetClass.ToLower().Contains("titan"))
            {
                minorMod -= 3;
            }

            
            // Density penalties stack: 2.0 gives -2 and 1.2 gives -4. Only a density above 6.5
            // adds a point, so the adjusted score is at most 6.
            if(p.density < 3)
                minorMod--;
            if (p.density < 2.25)
                minorMod--;
            if (p.density < 1.5)
                minorMod -= 2;
            if (p.density > 6.5)
                minorMod++;


            score += minorMod;
            
            int depositCount = 0;

            // Any negative score becomes -1, the NO_MINING value; the only score above 5 is 6,
            // which becomes WONDERLAND with 5 to 10 deposits.
            if (score <= -1)
            {
                depositCount = 0;
                score = -1;
            }
            else if(score == 0)
            {
                depositCount = 0;
            }
            else if (score == 1)
            {
                // Random.Next excludes its upper bound, so score 1 gives 0 or 1 deposits, score 2
                // gives 1 or 2, and score 3 gives 2 to 4.
                depositCount = r.Next(0, 2);
            }
            else if (score == 2)
            {
                depositCount = r.Next(1, 3);
            }
            else if (score == 3)
            {
                depositCount = r.Next(2, 5);
            }
            else if(score == 4)
            {
                depositCount = r.Next(3, 6);
            }
            else if (score == 5)
            {
                depositCount = r.Next(4, 7);
            }
            else if(score > 5)
            {
                depositCount = r.Next(5, 11);
                score = 6;
            }
            
            quality = score;

            // Score 0, or score 1 rolling zero, lists "None" while quality keeps its score.
            if(depositCount == 0)
            {
                noteworthyContents.Add("None");
            }
            else
            {
                //goals
                int totalCommon = 0;

                for(int i = 0; i < goals.Count; i++)
                {
                    totalCommon += goals[i].commonness;
                }

                for (int i = 0; i < depositCount; i++)
                {
                    // Weighted pick: mr falls in [0, totalCommon), and the cumulative walk stops
                    // at the first goal whose running total exceeds it. For example, with Li at
                    // 1000 then Be at 150, mr 1000 skips Li and picks Be.
                    int mr = r.Next(0, totalCommon);

                    int cr = 0;

                    for(int k = 0; k < goals.Count; k++)
                    {
                        cr += goals[k].commonness;

                        if(mr < cr)
                        {
                            string n = goals[k].name;

                            // A repeat is discarded and retried by stepping i back, so the list
                            // ends with depositCount distinct names.
                            if (noteworthyContents.Contains(n))
                            {
                                i--;
                            }
                            else
                            {
                                noteworthyContents.Add(n);
                            }

                            break;
                        }
                    }
                }
            }
        }

        public string getQualityString()
        {
            switch(quality)
            {
                case VERY_POOR:
                    return "Very Poor";
                case POOR:
                    return "Poor";
                case AVERAGE:
                    return "Average";
                case GOOD:
                    return "Good";
                case VERY_GOOD:
                    return "Very Good";
                case EXCELLENT:
                    return "Excellent";
                case WONDERLAND:
                    return "Motherlode";
                case NO_MINING:
                    return "None";
                default:
                    // The constructor stores only -1 to 6, so this label appears only if quality
                    // is changed elsewhere.
                    return "Huh?";
            }
        }

        /// <summary>
        /// Commonness values are relative weights, not percentages; their sum is the range of each
        /// draw.
        /// </summary>
        private void createGoals()
        {
            goals = new List<MiningGoal>();

            goals.Add(new MiningGoal("Li", 1000));
            goals.Add(new MiningGoal("Be", 150));
            goals.Add(new MiningGoal("B", 800));
            goals.Add(new MiningGoal("Na", 45000));
            goals.Add(new MiningGoal("Mg", 100000));
            goals.Add(new MiningGoal("Al", 47500));
            goals.Add(new MiningGoal("Si", 100000));
            goals.Add(new MiningGoal("K", 8500));
            goals.Add(new MiningGoal("Ca", 65000));
            goals.Add(new MiningGoal("Sc", 950));
            goals.Add(new MiningGoal("Ti", 8500));
            goals.Add(new MiningGoal("V", 2500));
            goals.Add(new MiningGoal("Cr", 9500));
            goals.Add(new MiningGoal("Mn", 9000));
            goals.Add(new MiningGoal("Fe", 100000));
            goals.Add(new MiningGoal("Co", 8500));
            goals.Add(new MiningGoal("Ni", 50000));
            goals.Add(new MiningGoal("Cu", 7000));
            goals.Add(new MiningGoal("Zn", 8000));
            goals.Add(new MiningGoal("Ge", 1500));

            goals.Add(new MiningGoal("Rb", 475));
            goals.Add(new MiningGoal("Sr", 800));
            goals.Add(new MiningGoal("Y", 400));
            goals.Add(new MiningGoal("Zr", 700));
            goals.Add(new MiningGoal("Nb", 150));
            goals.Add(new MiningGoal("Mo", 450));
            goals.Add(new MiningGoal("Tc", 1));
            goals.Add(new MiningGoal("Ru", 400));
            goals.Add(new MiningGoal("Rh", 100));
            goals.Add(new MiningGoal("Pd", 375));
            goals.Add(new MiningGoal("Ag", 80));
            goals.Add(new MiningGoal("Cd", 350));
            goals.Add(new MiningGoal("In", 45));
            goals.Add(new MiningGoal("Sn", 550));
            goals.Add(new MiningGoal("Sb", 80));
            goals.Add(new MiningGoal("Rh", 100));
            goals.Add(new MiningGoal("Te", 600));

            goals.Add(new MiningGoal("Ba", 600));

            goals.Add(new MiningGoal("La", 350));
            goals.Add(new MiningGoal("Ce", 500));
            goals.Add(new MiningGoal("Pr", 45));
            goals.Add(new MiningGoal("Nd", 450));
            goals.Add(new MiningGoal("Sm", 350));
            goals.Add(new MiningGoal("Eu", 40));
            goals.Add(new MiningGoal("Gd", 400));
            goals.Add(new MiningGoal("Tb", 40));
            goals.Add(new MiningGoal("Dy", 375));
            goals.Add(new MiningGoal("Ho", 40));
            goals.Add(new MiningGoal("Er", 350));
            goals.Add(new MiningGoal("Tm", 40));
            goals.Add(new MiningGoal("Yb", 325));
            goals.Add(new MiningGoal("Lu", 38));
            goals.Add(new MiningGoal("Hf", 315));
            goals.Add(new MiningGoal("Ta", 36));
            goals.Add(new MiningGoal("W", 300));
            goals.Add(new MiningGoal("Re", 55));
            goals.Add(new MiningGoal("Os", 500));
            goals.Add(new MiningGoal("Ir", 450));
            goals.Add(new MiningGoal("Pt", 650));
            goals.Add(new MiningGoal("Au", 300));
            goals.Add(new MiningGoal("Tl", 300));
            goals.Add(new MiningGoal("Pb", 850));
            goals.Add(new MiningGoal("Bi", 250));

            goals.Add(new MiningGoal("Th", 150));
            goals.Add(new MiningGoal("U", 50));
        }
    }

    /// <summary>
    /// Pairs an element symbol with its draw weight.
    /// </summary>
    public class MiningGoal
    {
        public string name;
        public int commonness;

        public MiningGoal(string n, int common)
        {
            this.name = n;
            this.commonness = common;
        }
    }
}
