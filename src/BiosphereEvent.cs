/*
 * Records one timeline entry and turns it into report text. Each entry holds an event code from
 * the constants and a time in years before the present; for LIFEFORM_EVOLVES it also holds the
 * life name. getEventString picks a fixed sentence per code and returns an empty string for
 * unknown codes, and ToString delegates to it.
 */
using System;

namespace SystemReport
{
    public class BiosphereEvent
    {
        public const int ABIOGENESIS = 1;
        public const int SYSTEM_FORMS = 2;
        public const int CRUST_FORMS = 3;
        public const int OXYGEN_CATASTROPHE = 4;
        public const int EUKARYOTES_EVOLVE = 5;
        public const int LIFEFORM_EVOLVES = 6;
        public const int END_OF_LIFE = 7;
        public const int RENEWAL = 8;
        public const int SAPIENCE = 9;

        public int what;
        public long when;
        public string lifeString;

        public string originString;

        
        public BiosphereEvent(int whatCode, long time)
        {
            what = whatCode;
            when = time;
            if(what != SAPIENCE)
            {
                // Times are rounded to the nearest thousand years, e.g. 1,234,567 becomes
                // 1,235,000; Math.Round sends halves to even, so 2,500 gives 2,000. SAPIENCE keeps
                // its exact time.
                when = (long)Math.Round(time / 1000.0) * 1000;
            }
        }

        public BiosphereEvent(int whatCode, string str, long time)
        {
            lifeString = str;
            what = whatCode;
            when = (long)Math.Round(time / 1000.0) * 1000;
        }

        public string getTimeString()
        {
            // The custom # format groups digits with the current culture's separator and prints an
            // empty string for zero.
            return when.ToString("###,###,###,###,###");
        }

       

        public string getEventString()
        {
            string s = "";
            switch(what)
            {
                case ABIOGENESIS:
                    s = "Abiogenesis - the thread of life beings. Prokaryotes appear.";
                    break;
                case SYSTEM_FORMS:
                    s = "The star system forms.";
                    break;
                case CRUST_FORMS:
                    s = "The crust cools and the oceans form.";
                    break;
                case OXYGEN_CATASTROPHE:
                    s = "Life causes oxygen to build up in the atmosphere.";
                    break;
                case EUKARYOTES_EVOLVE:
                    s = "Eukaryotes - complex cells - evolve.";
                    break;
                case LIFEFORM_EVOLVES:
                    // lifeString is set only by the three-argument constructor, so other entries
                    // leave it null.
                    s = lifeString + " evolve.";
                    break;
                case END_OF_LIFE:
                    s = "A catastrophe renders the planet to be unable to support life - the thread of life ends.";
                    break;
                case RENEWAL:
                    s = "Life springs anew - the thread of life begins again. Prokaryotes reappear.";
                    break;
                case SAPIENCE:
                    return "Civilization arises!";
            }

            return s;
        }

        public override string ToString()
        {
            return getEventString();
        }
    }
}
