/*
 * Simulates a planet's biological history by counting yearsToGo down from the system age to zero
 * and logging BiosphereEvent entries, so event times read as years before the present.
 * GenerateBiosphere records formation and crust cooling, builds the Life graph with setupLife,
 * then repeats primodalEra, doEarlyTimes and beginEvolution while time remains; the three phases
 * share yearsToGo, timeLine, lifeList and oxygen. An END_OF_LIFE in beginEvolution returns early,
 * so the loop restarts at primodalEra, which then logs RENEWAL. A last roll may add SAPIENCE.
 */
using System;
using System.Collections.Generic;

namespace SystemReport
{
    public class Biosphere
    {
        private Planet p;
        public List<BiosphereEvent> timeLine;
        public long yearsToGo;
        private List<Life> lifeList;
        /// <summary>
        /// Kept as fields because GenerateBiosphere reads the three primate kinds' done flags when
        /// deciding on sapience.
        /// </summary>
        public Life primateReptiles;
        public Life primates;
        public Life primateBirds;
        public Life cetaceans;
        public bool oxygen;

        public Biosphere(Planet p, double systemAge)
        {
            this.p = p;
            yearsToGo = (long)systemAge;
            timeLine = new List<BiosphereEvent>();
            oxygen = false;
        }

        public void GenerateBiosphere()
        {
            Random rand = SystemFluff.r;

            //Add the birth
            timeLine.Add(new BiosphereEvent(BiosphereEvent.SYSTEM_FORMS, yearsToGo));

            int difference = 0;

            setupLife();

            // For systems under 400 million years the crust forms 2 million years to two thirds of
            // the age later, e.g. age 300 million gives up to 200 million; older systems take 200
            // to 500 million.
            if (yearsToGo < 400000000)
            {
                difference = rand.Next(2000000, (int)(yearsToGo/1.5));
            }
            else
            {
                difference = rand.Next(200000000, 500000000);
            }

            timeLine.Add(new BiosphereEvent(BiosphereEvent.CRUST_FORMS, yearsToGo - difference));
            yearsToGo -= difference + 1000000;

            // The loop repeats only when beginEvolution ends life with time left; otherwise the
            // phases use up yearsToGo on the first pass.
            while (yearsToGo > 0)
            {
                if(yearsToGo > 0)
                {
                    primodalEra();
                }

                if (yearsToGo > 0)
                {
                    doEarlyTimes();
                }

                if(yearsToGo > 0)
                {
                    beginEvolution();
                }
                
            }

            //25% chance of species arising if things are happening

            if(rand.NextDouble() <= 0.25)
            {
                // END_OF_LIFE resets every Life, so only primate kinds that evolved after the last
                // catastrophe count here.
                if (primateReptiles.done || primates.done || primateBirds.done)
                {
                    // The roll gives 40 to 135, so sapience lands 10,000 to 33,750 years ago;
                    // yearsToGo is overwritten to hold that time.
                    double lifeIn100M = getNormalizedNumber(40, 135) / 4.0;
                    yearsToGo = (long)(lifeIn100M * 1000);
                    timeLine.Add(new BiosphereEvent(BiosphereEvent.SAPIENCE, yearsToGo));
                }
            }
            


        }

        /// <summary>
        /// Returns an integer in [min, max] as the sum of two uniform draws over the halves of the
        /// range, so middle values are likeliest. For (0, 5), Next(0, 3) gives 0 to 2 and Next(0,
        /// 4) gives 0 to 3, summing to 0 to 5 with 2 and 3 most common.
        /// </summary>
        public static int getNormalizedNumber(int min, int max)
        {
            int r1min = (int)Math.Floor(min / 2.0);
            int r1max = (int)Math.Ceiling(min / 2.0);
            int r2min = (int)Math.Floor(max / 2.0);
            int r2max = (int)Math.Ceiling(max / 2.0);



            return SystemFluff.r.Next(r1min, r2min+1) + SystemFluff.r.Next(r1max, r2max+1);
        }

        public void primodalEra()
        {
            Random rand = SystemFluff.r;
            // After scaling the multiplier is in [0.9, 2.1), so chanceAbio, the chance per
            // million-year step, lies between 1/630 and 1/270.
            double chanceMultDich = 0.75 + rand.NextDouble();

            chanceMultDich *= 1.2;


            double avgTime = 300 * chanceMultDich;
            double chanceAbio = 1 / avgTime;

            bool foundAbio = false;
            long originalTime = yearsToGo;

            while(yearsToGo > 0)
            {
                if(rand.NextDouble() < chanceAbio)
                {
                    // The event is dated up to about 10 million years later; if that would reach
                    // zero, the offset is negated so the date stays positive. The other phases use
                    // the same flip.
                    int diff = rand.Next(1, 10000000);

                    if(!(yearsToGo > diff))
                    {
                        diff *= -1;
                    }

                    yearsToGo -= diff;

                    // A count of two means only SYSTEM_FORMS and CRUST_FORMS exist, so this is the
                    // first abiogenesis; after an END_OF_LIFE the same step logs RENEWAL.
                    if (timeLine.Count == 2)
                    {
                        timeLine.Add(new BiosphereEvent(BiosphereEvent.ABIOGENESIS, yearsToGo));
                    }
                    else
                    {
                        timeLine.Add(new BiosphereEvent(BiosphereEvent.RENEWAL, yearsToGo));
                    }

                    foundAbio = true;
                    break;
                }

                yearsToGo -= 1000000;
            }

            // Without a hit the event is still logged at a random time up to where this phase
            // began, and yearsToGo stays at or below zero, ending the run.
            if(!foundAbio)
            {
                if (timeLine.Count == 2)
                {
                    timeLine.Add(new BiosphereEvent(BiosphereEvent.ABIOGENESIS, (long)((originalTime * rand.NextDouble()) + 0.5)));
                }
                else
                {
                    timeLine.Add(new BiosphereEvent(BiosphereEvent.RENEWAL, (long)((originalTime * rand.NextDouble()) + 0.5)));
                }
            }
        }

        public void doEarlyTimes()
        {
            Random rand = SystemFluff.r;

            double oxyCount = 0;
            // These are per-step probabilities, not times: about 0.04 to 0.14 for oxygen and 0.035
            // to 0.125 for eukaryotes. Each event needs 100 successes, so oxygen at 1/14 takes
            // about 1,400 million-year steps.
            double oxyAvgTime = 1.0 / 14 / (rand.NextDouble() * 1.3 + 0.5);
            double eukeAvgTime = 0.5 / 8 / (rand.NextDouble() * 1.3 + 0.5);

            double eukeCount = 0;

            bool didEuke = false;
            bool didOxy = false;

            while(yearsToGo > 0)
            {
                int diff;
                
                if(rand.NextDouble() < oxyAvgTime && !didOxy)
                {
                    oxyCount++;

                    if(oxyCount == 100)
                    {
                        diff = rand.Next(1, 10000000);

                        if (!(yearsToGo > diff))
                        {
                            diff *= -1;
                        }

                        yearsToGo -= diff;
                        timeLine.Add(new BiosphereEvent(BiosphereEvent.OXYGEN_CATASTROPHE, yearsToGo));
                        oxygen = true;
                        didOxy = true;
                    }
                }

                if (rand.NextDouble() < eukeAvgTime && !didEuke)
                {
                    eukeCount++;

                    if (eukeCount == 100)
                    {
                        diff = rand.Next(1, 10000000);

                        if (!(yearsToGo > diff))
                        {
                            diff *= -1;
                        }

                        yearsToGo -= diff;
                        timeLine.Add(new BiosphereEvent(BiosphereEvent.EUKARYOTES_EVOLVE, yearsToGo));
                        didEuke = true;
                    }
                }


                yearsToGo -= 1000000;

                // Returns once both events happened; if time runs out first, one or both are
                // missing and beginEvolution is skipped.
                if (didEuke && didOxy)
                    return;
            }
        }

        public void beginEvolution()
        {
            while(yearsToGo > 0)
            {
                // A one-in-a-million chance per 100,000-year step ends all life.
                if(SystemFluff.r.NextDouble() < (1.0/1000000.0))
                {
                    timeLine.Add(new BiosphereEvent(BiosphereEvent.END_OF_LIFE, yearsToGo));

                    for (int i = 0; i < lifeList.Count; i++)
                    {
                        lifeList[i].reset();
                    }

                    oxygen = false;

                    // Barren time is 100 million to 1 billion years; if that exceeds the time
                    // left, it shrinks to 20% to 80% of it, leaving room for a renewal.
                    double timeMod = 100000000 + (SystemFluff.r.NextDouble() * 900000000);

                    if (timeMod > yearsToGo)
                    {
                        timeMod = yearsToGo * (0.2 + SystemFluff.r.NextDouble() * 0.6);
                    }

                    yearsToGo -=(long) timeMod;
                    return;
                }
                else
                {
                    // setupLife adds every prerequisite before the Life needing it, so one pass
                    // lets a Life activate in the step its last prerequisite finishes.
                    for (int i = 0; i < lifeList.Count; i++)
                    {
                        Life l = lifeList[i];



                        if(!l.done)
                        {
                            l.tick();

                            if(l.done)
                            {
                                int diff = SystemFluff.r.Next(1, 100000);

                                if (!(yearsToGo > diff))
                                {
                                    diff *= -1;
                                }

                                yearsToGo -= diff;

                                timeLine.Add(new BiosphereEvent(BiosphereEvent.LIFEFORM_EVOLVES, l.name, yearsToGo));
                            }
                        }
                    }
                }

                yearsToGo -= 100000;
            }
        }

        public void setupLife()
        {
            lifeList = new List<Life>();

            // With friendlyness 1 an active Life needs about eTime million years; the third
            // argument is the chance it never evolves, so Energy Beings and Machine Life can
            // evolve in only 1% of runs.
            Life simple = new Life("Simple multicellar life", 1000);
            lifeList.Add(simple);
            
            Life arth = new Life("Arthropods", 430, 0.0125);
            Life moll = new Life("Molluscs", 540, 0.0125);
            Life fish = new Life("Fish", 500, 0.05);
            Life plants = new Life("The invasion of land beings - Land Plants", 525, 0.015);

            arth.addAnd(simple);
            moll.addAnd(simple);
            fish.addAnd(simple);
            plants.addAnd(simple);

            lifeList.Add(arth);
            lifeList.Add(moll);
            lifeList.Add(fish);
            lifeList.Add(plants);

            Life insects = new Life("Insects", 75, 0.05);
            Life amphib = new Life("Amphibians", 115, 0.05);

            insects.addAnd(plants);
            insects.addAnd(arth);

            amphib.addAnd(plants);
            // Amphibians need land plants and either fish or molluscs.
            amphib.addOr(fish);
            amphib.addOr(moll);

            lifeList.Add(insects);
            lifeList.Add(amphib);

            Life reptile = new Life("Reptiles", 60, 0.05);
            Life mammals = new Life("Mammals", 160, 0.05);
            Life flowers = new Life("Flowers", 345, 0.3);
            cetaceans = new Life("Cetaceans", 145, 0.5);
            Life birds = new Life("Birds", 150, 0.05);

            mammals.addAnd(amphib);
            reptile.addAnd(amphib);

            flowers.addAnd(plants);

            cetaceans.addAnd(mammals);
            cetaceans.addAnd(fish);

            birds.addAnd(reptile);

            lifeList.Add(flowers);
            lifeList.Add(reptile);
            lifeList.Add(mammals);
            lifeList.Add(cetaceans);
            lifeList.Add(birds);

            Life compReptile = new Life("Complex Reptiles / Dinosaurs", 220, 0.25);
            primateReptiles = new Life("Primate Reptiles", 500, 0.65);
            primates = new Life("Primate Mammals", 155, 0.5);
            primateBirds = new Life("Primate Birds", 250, 0.5);
            Life neoreptile = new Life("Neo-Reptiles", 4000, 0.6);
            Life neomammal = new Life("Neo-Mammals", 2500, 0.5);

            Life energyLife = new Life("Energy Beings", 1500, 0.99);
            Life machineLife = new Life("Machine Life", 1500, 0.99);

            compReptile.addAnd(reptile);

            primateReptiles.addAnd(reptile);
            neoreptile.addAnd(compReptile);

            primates.addAnd(mammals);
            neomammal.addAnd(mammals);

            primateBirds.addAnd(birds);


            energyLife.addOr(primateBirds);
            energyLife.addOr(primates);
            energyLife.addOr(primateReptiles);

            machineLife.addOr(primateBirds);
            machineLife.addOr(primates);
            machineLife.addOr(primateReptiles);

            lifeList.Add(compReptile);
            lifeList.Add(primateReptiles);
            lifeList.Add(primates);
            lifeList.Add(primateBirds);
            lifeList.Add(neoreptile);
            lifeList.Add(neomammal);

            lifeList.Add(energyLife);
            lifeList.Add(machineLife);
        }
    }
    
}
