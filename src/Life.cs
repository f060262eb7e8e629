/*
 * Models one lifeform as a node in a prerequisite graph that evolves by collecting random points.
 * A Life stays inactive until every requiredAnd entry is done and at least one requiredOr entry is
 * done, and empty lists count as met. Once it is active, each tick adds a point with probability
 * rate, and the thousandth point marks it done. Biosphere builds the graph, ticks each Life once
 * per step and calls reset after a catastrophe.
 */
using System;
using System.Collections.Generic;

namespace SystemReport
{
    public class Life
    {
        Random r;

        public string name;
        public List<Life> requiredAnd;
        public List<Life> requiredOr;
        public List<Life> disableWhenDone;

        public int evoPoints;
        public double friendlyness;
        public double rate;
        public bool active;
        public bool done;
        public bool disabled;

        public double rTime;
        public double eTime;

        public double disable;

        public Life(string name, long eTime, double disable = 0.0)
        {
            r = SystemFluff.r;

            this.eTime = eTime;
            this.name = name;
            this.disable = disable;

            // friendlyness is in [0.6, 1.8). With eTime 430 and friendlyness 1, rate is 1000 /
            // 4300, about 0.23, so finishing takes about 4,300 ticks; a rate above 1 still adds
            // only one point per tick.
            friendlyness = (0.5 + r.NextDouble()) * 1.2;
            rTime = (eTime* friendlyness)*10.0;

            rate = 1000.0 / rTime;

            active = false;
            done = false;
            disabled = false;

            requiredAnd = new List<Life>();
            requiredOr = new List<Life>();
            disableWhenDone = new List<Life>();

            // disable is the probability that this Life never progresses; a disabled Life also
            // blocks any Life that needs it through requiredAnd.
            if(r.NextDouble() < disable)
            {
                disabled = true;
            }
        }

        /// <summary>
        /// Repeats the constructor's random rolls, so each renewal gets fresh rates and a new
        /// disabled draw.
        /// </summary>
        public void reset()
        {
            evoPoints = 0;
            friendlyness = (0.5 + r.NextDouble()) * 1.2;
            rTime = (eTime * friendlyness) * 10.0;
            rate = 1000.0 / rTime;

            active = false;
            done = false;
            disabled = false;

            if (r.NextDouble() < disable)
            {
                disabled = true;
            }
        }

        public void tick()
        {
            if (done)
                return;

            if (disabled)
                return;

            bool reqAnd = false;
            bool reqOr = false;

            if(!active)
            {
                if (requiredAnd.Count == 0)
                {
                    reqAnd = true;
                }
                else
                {
                    int numMet = 0;
                    int numTotal = 0;

                    for (int i = 0; i < requiredAnd.Count; i++)
                    {
                        if (requiredAnd[i].done)
                        {
                            numMet++;
                        }

                        numTotal++;
                    }

                    if (numMet == numTotal)
                        reqAnd = true;
                }
                

                if(requiredOr.Count == 0)
                {
                    reqOr = true;
                }
                else
                {
                    for (int i = 0; i < requiredOr.Count; i++)
                    {
                        if (requiredOr[i].done)
                        {
                            reqOr = true;
                            break;
                        }
                    }
                }
                

                

                if (reqAnd && reqOr)
                {
                    active = true;
                    // Activation ticks again at once, so the step that activates a Life also rolls
                    // for its first point.
                    tick();
                    return;
                }
                else
                    return;
            }

            double chance = r.NextDouble();

            if(chance < rate)
            {
                evoPoints+=1;
                // Points grow by one, so an exact comparison is enough; done stops further ticks.
                if(evoPoints == 1000)
                {
                    done = true;
                }
            }
        }

        public void addAnd(Life a)
        {
            requiredAnd.Add(a);
        }

        public void addOr(Life a)
        {
            requiredOr.Add(a);
        }

        public void addDisable(Life a)
        {
            disableWhenDone.Add(a);
        }
    }
}
