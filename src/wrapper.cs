/*
 * Plain data classes carry the inputs and results of an evaporator, a heat-pump evaporator and a
 * condenser calculation. The evaporator and heat-pump evaporator each get an input class and an
 * output class. Both output classes derive from COutputData, which holds the fields the two share:
 * model, series, tube material, connections, error codes and messages. Numeric codes and flags are
 * stored as double beside the measured quantities, so flags are compared as 1.0 or 0.0. The
 * HeatExchangerType enum names the three exchanger kinds.
 */
using System;
using sTcsIDLL;

//
// CLDLLWrapper is a library intended to wrap complex Coolselector2® windll specifically for:
// x Condenser
// x HP evaporator
// x Brine evaporator
// In order to make code more readable and less prone to errors, CLDLLWrapper implements a C# class to represent and
// handle the input and output fields of w32dll_london Coolselector2® dll.
//

namespace VelleRex
{
    /// <summary>
    /// Evaporator input record. Every double field starts at a sentinel, while the string fields
    /// start as null and the int fields as 0.
    /// </summary>
    public class CEvapIn
    {
        /// <summary>
        /// The sentinel is a float literal widened to double. It holds the float-rounded value,
        /// about -9.9999997E+34, so a test for an unset field must compare with -1E+35F, because
        /// the double literal -1E+35 is a different value and would not match.
        /// </summary>
        public double RefCode = -1E+35F;
        public double BrineCode = -1E+35F;
        public double BrineConc = -1E+35F;
        public double BrineSpecHeat = -1E+35F; // [J/kg-K]
        public double BrineTherCond = -1E+35F; // [W/m-K]

        public double BrineDens = -1E+35F;     // [kg/m^3]
        public double BrineDynVisc = -1E+35F;  // [Pa s]
        public double BrineFreezP = -1E+35F;
        public double NomCapacity = -1E+35F;
        public double BrineFlowRate = -1E+35F;

        public double RefMassFlowRate = -1E+35F;
        public double BrineInTemp = -1E+35F;
        public double BrineOutTemp = -1E+35F;
        public double FoulingFactorShell = -1E+35F;
        public double MaxDpShell = -1E+35F;

        public double MinDpShell = -1E+35F;
        public double TCbub = -1E+35F;
        public double TCdew = -1E+35F;
        public double SubC = -1E+35F;
        public double TeDew = -1E+35F;

        public double Superheat = -1E+35F;
        public double MaxDpRef = -1E+35F;
        public double FoulingFactorTube = -1E+35F;
        public double OilMF = -1E+35F;
        public double OilDynVisc = -1E+35F;

        public double NPRef = -1E+35F;
        /// <summary>
        /// Kept as double like the other flags here, so its setting is a value such as 1.0 or 0.0
        /// rather than a bool.
        /// </summary>
        public double FlagRTDew = -1E+35F;
        public double NCircuits = -1E+35F;
        public double NCircuitsON = -1E+35F;
        public double FlagPhysProp = -1E+35F;

        public double MinMargin = -1E+35F;
        public double MaxMargin = -1E+35F;
        public double RangeTeDEW = -1E+35F;
        public double RangeDpShell = -1E+35F;
        public double FlagFDP = -1E+35F;

        /// <summary>
        /// These strings start as null, not empty, so code reading them before assignment must
        /// handle null.
        /// </summary>
        public string sCfg;
        public string Series;
        public string Model;
        public string TubeMat;
        public string sNCircuits;
        public string sNCircuitsON;
        public string sShell;
        /// <summary>
        /// Unlike the double fields, the ints have no sentinel, so an unassigned limit reads as 0
        /// and cannot be told apart from a real 0.
        /// </summary>
        public int MaxShell;
        public string sTLength;
        public int MaxTLength;

        public string sNRowsC;
        public string sBaffles;

        public string sDist;
        public int FlowCnf;
        public string sMUSystem;
    }

    /// <summary>
    /// Evaporator result record. It adds its own quantities to the shared fields inherited from
    /// COutputData.
    /// </summary>
    public class CEvapOut : COutputData
    {
        /// <summary>
        /// The fields here have no initializers, so any value the caller never fills stays 0.0.
        /// </summary>
        public double TeDewCalc;
        public double BrineFlowRate;
        public double BrineInTemp;
        public double BrineOutTemp;
        public double BrineDp;
        public double RefDp;
    
        public double RefDpCondExpV;
        public double RefMassFlow;
        public double MinRMFRCirc;
        public double RefVel;
        public double GRef;
        public double HF;
        public double MaxVFRShell;
        public double MinVFRShell;
        public double BrineFreezP;
        public double MeanHTC;
        public double LMTD;
        public double TeDewCalcOHC;
        public double TRefOut;
        public double RefDpNoDist;
        public double TeStart;
        public double VaporInQuality;

        public double RefDpDist;
        public double TRefInDist;
        public double xRefInDist;
        public double vRefOut;
        public double vShellCross;
        public double ReShellCross;
        public double vWindow;
        public double vShellNozzle; //Shell Side Nozzle velocity		
        public double RefNPasses;
        public double BrineNPasses;

        public double RefVaporVel;
        public double Psat;
        public double TotalCapacity;
        public double BrineCode;
        public double BrineConc;

        public double BrineMeanTemp;
        public double BrineSpecHeat;
        public double BrineTherCond;
        public double BrineDens;
        public double BrineDynVisc;

        public double RefCode;
        public double NomCapacity;
        public double teDewNom;
        public double Superheat;
        public double TCbub;

        public double TCdew;
        public double T_ExpV_In;
        public double SubC;
        public double FoulingFactorShell;
        public double FoulingFactorTubes;

        public double OilMF;
        /// <summary>
        /// Together with OilMF above, this echoes the oil inputs alongside the other echoed inputs
        /// such as RefCode and NomCapacity.
        /// </summary>
        public double OilDynVisc; // oil mass fraction, oil dynamic viscosity
    };

	/// <summary>
	/// Heat-pump evaporator input. Unlike CEvapIn, it gives no field a sentinel, so unset doubles
	/// read as 0.0 and the strings as null.
	/// </summary>
	public class CHeatPumpEvapIn
	{
		/// <summary>
		/// All three strings share one declaration and all start as null.
		/// </summary>
		public string Series, Model, TubeMat;
		public double BrineCode;  //see ACpropDLL.h
		public double BrineConc;   //see ACpropDLL.h
		public double BrineSpecHeat;     // [J/kg-K]
		public double BrineTherCond;      // [W/m-K]
		public double BrineDens; 	     // [kg/m^3]
		public double BrineDynVisc;      // [Pa s]
		public double BrineFreezP;   //see ACpropDLL.h
		public double RefCode;       //see ACfluidDLL.h
		public double NomCapacity;
		public double BrineInTemp;     // [°C]
		public double BrineOutTemp;
		public double BrineFlowRate;   // [m^3/h]
		public double FoulingFactorShell;
		public double TC;
		public double Superheat;    // [K]
		public double FlagRTDew;    //Flag that defines if TeDew [K]//(1) or TCEnd[K] (0)
		public double NCircuits;
		public double FlagPhysProp; //Flag that defines if re-calculate the physical properties of the brine (1); OTHERWISE NO (0)
		/// <summary>
		/// With no initializer, both margins start at 0.0 unless the caller sets them.
		/// </summary>
		public double MinCapacityMargin, MaxCapacityMargin;
	} //class CHeatPumpEvapIn

	/// <summary>
	/// Heat-pump evaporator result. It inherits Model, Series and the error fields from
	/// COutputData.
	/// </summary>
	public class CHeatPumpEvapOut : COutputData
	{
		public double BrineOutTemp;
		public double BrineMeanTemp;
		public double BrineDp;
		public double RefDp;
		public double TCEnd;
		public double TCBub;
		public double TCDew;
		public double TotalCapacity;
		public double BrineSpecHeat;
		public double BrineThermCond;
		public double BrineDens;
		public double BrineDynVisc;
		public double RefMassFlow;
		public double RefVel;
		public double RefNPasses;     //Evaporator NPass
		public double BrineNPasses;   //Evaporator NPass
		public double NCircuits;
		public double NCircuitsON;
		public double RefVaporVel;
		public double Psat;
	} //class CHeatPumpEvapOut


    /// <summary>
    /// Base record for both evaporator result classes. Fields such as Series, TubeMat, FlowCnf and
    /// sNRowsC also appear on the input side, so one result object carries the identifying data as
    /// well as the results.
    /// </summary>
    public class COutputData
    {
        /// <summary>
        /// Starts as a one-element array holding an empty string, so MSG[0] can be read before
        /// anything assigns MSG without a null or index error.
        /// </summary>
        public string[] MSG = { "" };
        public int Result;
        public string Model;
        public int ErrLevel;
        public string Margin;
        public string CFG;

        public double HTSExtSmooth;

        public double NTubes;
        public double TubeL;
        public string sBaffles;
        public string Conn_sTu_IN;

        public string Conn_sTu_OUT;
        public string Conn_sSh_IN;
        public string Conn_sSh_OUT;
        public int AppType;
        /// <summary>
        /// Declared as long, while ErrLevel and Result above are int, so code copying Err into an
        /// int needs an explicit cast.
        /// </summary>
        public long Err;

        public string ASMEmodel;
        public string ErrMsg;
        public string DelTime;
        public string Flags;
        public string NC;
        public string sNC_ON;

        public double BrineVol;
        public double TubeLength;
        public double HEXLength;
        public double RefReserve;
        public double RefVol;
        public double ShellIDE;

        public string PEDcategory;
        public string Series;
        public string TubeMat;
        /// <summary>
        /// Double-valued flag, like its counterpart on the input classes.
        /// </summary>
        public double FlagRTDew;
        public double FlagPhysProp; // 0 = no, 1 = yes

        public int FlowCnf;
        public string sNRowsC;
        public string sDist;
    };

    /// <summary>
    /// Three kinds of exchanger, numbered 0, 1 and 2 in declaration order since no values are given
    /// explicitly.
    /// </summary>
    public enum HeatExchangerType { Condenser, Evaporator, HeatPumpEvap }
}
