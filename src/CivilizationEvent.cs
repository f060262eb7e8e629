/*
 * Holds one civilization timeline entry (a type code, a year, an Age and an optional population)
 * and renders it as text. CIVILIZATION_ADVANCES reads age.name, so that type needs a non-null Age.
 */
namespace SystemReport
{
    public class CivilizationEvent
    {
        public const int CIVILIZATION_ADVANCES = 1;
        public const int POPULATION = 2;

        int eventType;
        long year;
        Age age;

        double population, num2;

        public CivilizationEvent(int what, long when, Age a, double population = 0, double n2 = 0)
        {
            eventType = what;
            year = when;
            age = a;

            this.population = population;
            num2 = n2;
        }

        public string getTimeString()
        {
            return year.ToString("###,###");
        }

        public override string ToString()
        {
            switch(eventType)
            {
                case CIVILIZATION_ADVANCES:
                    return "Civilization enters the " + age.name + ".";
                case POPULATION:
                    // Below 100,000 the whole number is shown; otherwise millions with up to two
                    // decimals, e.g. 2,500,000 gives "2.5 Million". Zero formats as an empty
                    // string.
                    if(population < 100000)
                    {
                        return "Current Population is " + population.ToString("###,###");
                    }
                    else
                    {
                        return "Current Population is " + (population / 1000000).ToString("###,###.##") + " Million";
                    }
                default:
                    return "";
            }
        }
    }
}
