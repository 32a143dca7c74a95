/*
 * Holds the general condenser inputs as public fields with no behaviour: text selectors, brine
 * properties, refrigerant code, operating temperatures and flow rate, and the capacity margin
 * limits.
 */
namespace VelleRex
{
    /// <summary>
    /// Condenser general inputs.
    /// </summary>
    public class CCondIn
    {
        public string Config;
        public string Series;
        public string Model;
        public string TubeMat;

        public double BrineCode;
        public double BrineConc;
        public double BrineSpecHeat;
        public double BrineTherCond;
        public double BrineDens;
        public double BrineDynVisc;
        public double BrineFreezP;

        public double RefCode;
        public double NomCapacity;

        public double BrineInTemp;
        public double BrineOutTemp;
        public double BrineFlowRate;
        public double FoulingFactorTube;

        public double TC;
        public double Superheat;
        public double SubC;

        /// <summary>
        /// The flags and the circuit count are typed double, like the other numeric inputs, rather
        /// than as integers or booleans.
        /// </summary>
        public double FlagRTDew;
        public double NCircuits;
        public double FlagPhysProp;

        /// <summary>
        /// The lower and upper capacity margin bounds are kept together as a pair.
        /// </summary>
        public double MinCapacityMargin;
        public double MaxCapacityMargin;

    }
}
