using System;
using System.Collections.Generic;
using System.Linq;

namespace SystemReport
{
    public class Civilization
    {
        public List<Age> ages;
        public List<CivilizationEvent> timeLine;
        public long yearsToGo;
        public string species;

        
        public double arableLand;

        
        public double popluation;
        public double researchPoints;
        public double basePopGrowth = 0.04;

        public int currentAge;

        
        public int intelligence;
                                
        public int creativity;    
                                
        public int violence;      
                                
        public int hardiness;     
                                
        public int growth;        
                                
        public int greenThumb;    
                                
        public int industralAbility;

        
        public double maxCap;
        public double industrialCapacity;

        Random r;


        public Civilization(long y, bool primates, bool lizards, bool bird)
        {
            yearsToGo = y;
            r = SystemFluff.r;

            createRace(primates, lizards, bird);
            createAgeList();

            currentAge = 0;

            timeLine = new List<CivilizationEvent>();

            while(yearsToGo > 0)
            {
                popluation *= 1 + calculatePopGrowth();
                researchPoints += (popluation / 1000000) * (intelligence / 100.0);

                if(researchPoints > ages[currentAge].rpToNextLevel && ages[currentAge].rpToNextLevel != -1)
                {
                    currentAge++;
                    researchPoints = 0;

                    timeLine.Add(new CivilizationEvent(CivilizationEvent.CIVILIZATION_ADVANCES, yearsToGo, ages[currentAge]));
                }

                yearsToGo--;
            }


        }

        private double calculatePopGrowth()
        {
            /*
             * Determing the max cap of the planet.
             * The cap is determined by the ability to farm or other suck natural ability to obtain food - other pleanetary resources aren't counted at this level.
             * Two values are calculated - what the benefit the race gets from arable land, and the soley natural force of what the food supply is.
             */
            double pop = popluation;
            double langAccess = arableLand * ages[currentAge].farmingAccessability;
            if (pop > langAccess)
            {
                pop = langAccess;
            }

            double fY = ages[currentAge].farmingYield;

            if(greenThumb > 100)
            {
                fY += (fY - 1) * (greenThumb / 100.0);
            }
            else if(greenThumb < 100)
            {
                fY -= (fY - 1) * ((100 - greenThumb) / 100.0);
            }

            maxCap = langAccess * fY;
            double maxCap2 = pop * fY;


            /*
             * To account for people overworking the arable land (for the export of cash crops or the like),
             * the popluation is capped at 1.1 x the natural carrying capactity of the planet.
             * Perhaps you can overwork your low tech farms by 10%, but no more than that without some serious effects.
             */
            if (popluation > maxCap2 * 1.1)
            {
                popluation = maxCap2 * 1.1;
            }

            //Medicine is determined by the race's growth stats, scaled against a base value
            //The tech age modifies the natural growth rate as well.

            double popGrowth = basePopGrowth * ages[currentAge].medicine * (growth / 100.0);
            
            /*
             * So the population's natural food growth - above a certain point - but still sustainable, lowers the growth rate.
             * So you can have a comfortable population, and grow faster, perhaps at the expense of your enviornment.
             */
            if (popluation > maxCap2 / 2)
            {
                popGrowth *= 1.0 - ((popluation / maxCap2 - 0.5) * 2);
            }
            
            
            /*
             * Somewhat arbitrarily, just for the purpose of a civilization simulator, the population is split 1/2 for farming, and 1/2 for "industry"
             * the ability of the race to create goods from industry or farming is modified by the ages, and then by the race stats.
             */

            double safePop = popluation / fY;
            double laborPop = popluation - safePop;

            double ind = laborPop * ages[currentAge].industryYield * (industralAbility / 100.0);

            industrialCapacity = ind;
            /*
             * If industry produces more goods than the population, the growth rate is lowered.
             */
            if(ind > popluation)
            {
                popGrowth -= ((ind / popluation) - 1) * (popGrowth / 2);
            }

            if(popGrowth <= 0)
            {
                popGrowth = r.NextDouble() *0.002 - 0.001;
            }

            return popGrowth;
        }

        public void createRace(bool primates, bool lizards, bool bird)
        {
            arableLand = 4000000000 + (r.NextDouble() * 7000000000) / 1.75;

            intelligence = r.Next(35, 136);

            creativity = r.Next(35, 136);

            violence = r.Next(35, 136);

            hardiness = r.Next(35, 136);

            growth = r.Next(35, 136);

            greenThumb = r.Next(35, 136);

            industralAbility = r.Next(35, 136);

            popluation = r.Next(400, 700);

            string race = "";

            while(race == "")
            {
                int n = r.Next(0, 101);
                string[] arr = null;

                if(n < 60 && primates)
                {
                    arr = new string[] { "Primate", "Feline", "Canine", "Bear", "Equine", "Rodent", "Lagomorph", "Bat" };
                }
                else if (n >= 60 && n < 90 && lizards)
                {
                    arr = new string[] { "Alligator", "Iguana", "Gecko", "Snake", "Frog", "Dinosaur", "Lizard", "Turtle" };
                }
                else if (n >= 90 && bird)
                {
                    arr = new string[] { "Eagle", "Hawk", "Raven", "Sparrow", "Parrot", "Robin", "Seagull" };
                }


                if(arr != null)
                {
                    race = arr[r.Next(0, arr.Length)];
                }
            }

            species =  race;
        }

        public void createAgeList()
        {
            ages = new List<Age>();

            ages.Add(new Age("Hunter-Gatherer Age", 1500, 0.7, 1.01, 0.0001, 0.01));
            ages.Add(new Age("Agricultural Age", 10000, 0.72, 1.05, 0.0006, 0.012));
            ages.Add(new Age("Bronze Age", 18000, 0.75, 1.07, 0.055, 0.02));
            ages.Add(new Age("Iron Age", 68000, 0.78, 1.15, 0.07, 0.025));
            ages.Add(new Age("High Iron Age", 318000, 0.83, 1.18, 0.19, 0.12));
            ages.Add(new Age("Industrial Age", 755000, 0.86, 1.35, 0.5, 1));
            ages.Add(new Age("Atomic Age", 770000, 0.9, 1.55, 0.8, 1.6));
            ages.Add(new Age("Infomation Age", 1500000, 0.92, 1.75, 1, 2.1));
            ages.Add(new Age("Fusion Age", 2800000, 0.935, 1.95, 1, 2.25));
            ages.Add(new Age("Nanotech Age", 26800000, 0.95, 1.9, 1, 2.5));
            ages.Add(new Age("Interstellar Age", 128000000, 0.96, 2, 1, 2.75));
            ages.Add(new Age("Quantum Age", 428000000, 0.98, 2.05, 1, 3));
            ages.Add(new Age("String Age", 1268000000, 0.99, 2.10, 1, 5));
            ages.Add(new Age("Creation Age", 8686800000, 0.999, 2.15, 1, 8));

            ages.Add(new Age("Transcendant Age", -1, 1, 2.20, 1, 11));
        }
    }
}
