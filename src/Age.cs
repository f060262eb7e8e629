/*
 * Holds one technology age's tuning numbers: the research points needed to leave it and
 * multipliers for medicine, farming yield, farming access and industry. The constructor takes
 * farming access before industry.
 */
namespace SystemReport
{
    public class Age
    {
        public string name;
        public double rpToNextLevel;

        //Foods, general Enviornment and Medicine.
        public double medicine;
        public double farmingYield;
        public double farmingAccessability;

        //industry and resources
        public double industryYield;

        public Age(string n, double rp, double medi, double farm, double fa, double ind)
        {
            name = n;
            rpToNextLevel = rp;
            medicine = medi;
            farmingYield =farm;
            industryYield = ind;
            farmingAccessability = fa;
        }
    }
}
