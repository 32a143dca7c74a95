/*
 * Carries the condenser results as public double fields, added to whatever the COutputData base
 * class holds.
 */
namespace VelleRex
{
    public class CCondOut : COutputData
    {
        public double BrineOutTemp;
        public double BrineMeanTemp;
        public double BrineVelTube;
        public double BrineDp;

        public double RefInTemp;
        public double TCDew;
        public double PC;
        public double tcBub;
        public double RefMassFlow;
        public double RefDp;

        public double TotalCapacity;

        public double BrineSpecHeat;
        public double BrineThermCond;
        public double BrineDens;
        public double BrineDynVisc;
        /// <summary>
        /// The flag and the pass counts are typed double, like every other field in this class.
        /// </summary>
        public double FlagCalculateResults;
        public double RefNPasses;
        public double BrineNPasses;
        public double TubeFoulingFactor;

    }


}
