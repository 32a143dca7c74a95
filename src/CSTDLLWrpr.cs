/*
 * Wraps one stDLLMain object so callers can run shell-and-tube condenser, evaporator and heat-pump
 * evaporator calculations with their own input and output classes. Each Calc method first resets
 * and fills the shared DataIn record, which holds named strings plus a float array addressed by
 * fixed positions. It then runs CalcSTHEx, which calls CalculateSTHEX and then FormatSTEvapOutput
 * to refill DataOut and sDataOut. Last, it copies those arrays into wrapper objects, one per
 * DataOut element. DataIn, DataOut, sDataOut and the private error fields are overwritten by every
 * calculation, so each result must be mapped before the next run starts. CalcTMean does not touch
 * that state, and the session, database and application-type methods forward to the same library
 * object, most of them turning a nonzero error code into an exception.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using sTcsIDLL;

namespace VelleRex
{
    public class CSTDLLWrpr
    {
        /// <summary>
        /// Length that InitSTCalcInput gives flCalcIn before every calculation. The highest slot
        /// any input mapper writes is 65 (evaporator FlagFDP), so positions 66 to 69 always stay at
        /// flUNDEF.
        /// </summary>
        const int STInDataArraySize = 70;

        /// <summary>
        /// One library instance serves every calculation and every open, close and application-type
        /// call on this wrapper, so all of them act on the same object.
        /// </summary>
        private readonly stDLLMain oSTpgm = new stDLLMain();
        /// <summary>
        /// Input record reused for every calculation. InitSTCalcInput blanks it before each
        /// Pass...In method fills it, so values from an earlier run cannot carry into the next.
        /// </summary>
        private cDLL_Inputs DataIn = new cDLL_Inputs();
        /// <summary>
        /// Starts as a one-element array holding a fresh output object, so the mappers find an
        /// element even before any calculation. CalculateSTHEX receives it by ref, and the length
        /// it leaves decides how many results each mapper returns.
        /// </summary>
        private cDLL_Outputs[] DataOut = new cDLL_Outputs[1] { new cDLL_Outputs() };
        /// <summary>
        /// Formatted strings written by FormatSTEvapOutput after each calculation.
        /// PassSTEvapOutputToOutputString reads entry i alongside DataOut[i], so the two must line
        /// up by index.
        /// </summary>
        private List<CDLL_OutStr> sDataOut = new List<CDLL_OutStr>();
        /// <summary>
        /// Error text and code used by CalcCond and CalcHeatPumpEvap, which keep the library's
        /// error results here instead of handing them back. CalcEvap takes its own ref parameters
        /// with the same names, which hide these fields.
        /// </summary>
        private string sError = "";
        private long lngError;
        /// <summary>
        /// Passed by ref into CalculateSTHEX, starting at -1. Whatever value the library leaves is
        /// carried into later calls that use the field.
        /// </summary>
        private int iRTH = -1;

        /// <summary>
        /// Marker written into every flCalcIn slot before inputs are copied in, so slots a
        /// calculation does not set reach the library as -1E+35 rather than 0 or a previous value.
        /// </summary>
        public readonly float flUNDEF = -1E+35F;
        public int iErr;

        public const int piDLLsystem = 0;
        /// <summary>
        /// Unit-system text handed to ConvertSTEvapInput. CalcEvap sets it from sMUSystem before
        /// building the input, and it keeps its last value between calls.
        /// </summary>
        public string sUnitGlobal;

        /// <summary>
        /// Runs a condenser calculation: fills DataIn, runs the library and maps every DataOut
        /// element to CCondOut. Library error text and code go only to the private fields, so this
        /// returns whatever DataOut holds even after an error. Callers must read ErrLevel and Err
        /// on each result.
        /// </summary>
        public List<CCondOut> CalcCond(CCondIn inputData)
        {
            PassCondInToSTCalcIn(inputData);

            CalcSTHEx(ref iRTH, ref sError, ref lngError);

            return PassSTCondOutputToWrapperOutput();
        }
        public List<CEvapOut> CalcEvap(CEvapIn inData, ref List<CEvapOutStr> outStrList, ref string sError, ref long lngError, ref int iRTH)
        {
            // Must be set before PassEvapInToSTCalcIn, which hands sUnitGlobal to
            // ConvertSTEvapInput while building the input.
            sUnitGlobal = inData.sMUSystem;
            PassEvapInToSTCalcIn(inData);

            // Errors from this run go to the caller's ref arguments, because the parameters hide
            // the private fields of the same names.
            CalcSTHEx(ref iRTH, ref sError, ref lngError);

            List<CEvapOut> outList = PassSTEvapOutputToWrapperOutput();
            // Built from the same DataOut and sDataOut as outList, so both lists have the same
            // length and order, and both are empty when DataOut has no usable first element.
            outStrList = PassSTEvapOutputToOutputString();

            return outList;
        }

        /// <summary>
        /// Same flow as CalcCond but with the heat-pump input layout. The field DataOut is passed
        /// explicitly to a mapper whose parameter has the same name.
        /// </summary>
        public List<CHeatPumpEvapOut> CalcHeatPumpEvap(CHeatPumpEvapIn inData)
        {
            PassHeatPumpEvapInToSTCalcIn(inData);

            CalcSTHEx(ref iRTH, ref sError, ref lngError);

            return PassSTHeatPumpEvapOutputToWrapperOutput(DataOut);
        }

        /// <summary>
        /// Mean-temperature calculation that bypasses DataIn and DataOut. The wrapper input is
        /// copied into the library's CRefTpIn, oSTpgm.CalcTMean runs, and its result is copied
        /// back. Errors stay in the caller's ref arguments, with no exception raised here.
        /// </summary>
        public CRefTpOutW CalcTMean(CRefTpInW inDataW, ref string sError, ref long lngError)
        {
            sTcsIDLL.CRefTpIn inData = PassCalcTMeanInput(ref inDataW);

            sTcsIDLL.CRefTpOut outData = oSTpgm.CalcTMean(inData, ref sError, ref lngError);

            return PassCalcTMeanOutput(ref outData);
        }

        /// <summary>
        /// Condenser layout of flCalcIn: position 0 holds BrineCode and 7 holds RefCode, whereas
        /// the evaporator layout puts them at 1 and 8. Indices must therefore be kept per
        /// application, not copied between mappers. Positions not written here, such as 8, 9 and 15
        /// to 18, stay at flUNDEF.
        /// </summary>
        private void PassCondInToSTCalcIn(CCondIn input)
        {
            // Must run first: it clears every string and refills the array. Without it, the sNC,
            // sShell and other fields left by an earlier evaporator run would still be sent with a
            // condenser calculation.
            InitSTCalcInput();

            // Pass inputs which are identical to the ST inputs:
            DataIn.sCfg_C = input.Config;
            DataIn.sSeries = input.Series;
            DataIn.sModel = input.Model;
            DataIn.sTubeMat = input.TubeMat;

            DataIn.flCalcIn[0] = Convert.ToSingle(input.BrineCode);
            DataIn.flCalcIn[1] = Convert.ToSingle(input.BrineConc);
            DataIn.flCalcIn[2] = Convert.ToSingle(input.BrineSpecHeat);
            DataIn.flCalcIn[3] = Convert.ToSingle(input.BrineTherCond);
            DataIn.flCalcIn[4] = Convert.ToSingle(input.BrineDens);
            DataIn.flCalcIn[5] = Convert.ToSingle(input.BrineDynVisc);
            DataIn.flCalcIn[6] = Convert.ToSingle(input.BrineFreezP);
            DataIn.flCalcIn[7] = Convert.ToSingle(input.RefCode);
            DataIn.flCalcIn[10] = Convert.ToSingle(input.NomCapacity);
            DataIn.flCalcIn[11] = Convert.ToSingle(input.BrineInTemp);
            DataIn.flCalcIn[12] = Convert.ToSingle(input.BrineOutTemp); 
            DataIn.flCalcIn[13] = Convert.ToSingle(input.BrineFlowRate);
            DataIn.flCalcIn[14] = Convert.ToSingle(input.FoulingFactorTube);
            DataIn.flCalcIn[19] = Convert.ToSingle(input.TC);
            DataIn.flCalcIn[20] = Convert.ToSingle(input.Superheat); 
            DataIn.flCalcIn[21] = Convert.ToSingle(input.SubC); 
            DataIn.flCalcIn[24] = Convert.ToSingle(input.FlagRTDew); 
            DataIn.flCalcIn[26] = Convert.ToSingle(input.FlagPhysProp);
            DataIn.flCalcIn[47] = Convert.ToSingle(input.MinCapacityMargin);
            DataIn.flCalcIn[48] = Convert.ToSingle(input.MaxCapacityMargin);
        }
        /// <summary>
        /// Evaporator layout: inputs sit at positions 1 to 65 with gaps, position 0 is left at
        /// flUNDEF, and slot 60 holds a derived value rather than a caller value.
        /// </summary>
        private void PassEvapInToSTCalcIn(CEvapIn input)
        {
            InitSTCalcInput();

            // Pass inputs which are identical to the ST inputs:
            DataIn.sSeries = input.Series;
            DataIn.sModel = input.Model;
            DataIn.sTubeMat = input.TubeMat;
            DataIn.sNC = input.sNCircuits;
            DataIn.sNC_ON = input.sNCircuitsON;
            DataIn.sShell = input.sShell;
            DataIn.sTLength = input.sTLength;
            DataIn.sNRowsC = input.sNRowsC;
            DataIn.sBaffles = input.sBaffles;
            DataIn.sDist = input.sDist;

            DataIn.flCalcIn[1] = Convert.ToSingle(input.BrineCode);
            DataIn.flCalcIn[2] = Convert.ToSingle(input.BrineConc);
            DataIn.flCalcIn[3] = Convert.ToSingle(input.BrineSpecHeat);
            DataIn.flCalcIn[4] = Convert.ToSingle(input.BrineTherCond);
            DataIn.flCalcIn[5] = Convert.ToSingle(input.BrineDens);
            DataIn.flCalcIn[6] = Convert.ToSingle(input.BrineDynVisc);
            DataIn.flCalcIn[7] = Convert.ToSingle(input.BrineFreezP);
            DataIn.flCalcIn[8] = Convert.ToSingle(input.RefCode);
            DataIn.flCalcIn[9] = Convert.ToSingle(input.OilMF);
            DataIn.flCalcIn[10] = Convert.ToSingle(input.OilDynVisc);
            DataIn.flCalcIn[11] = Convert.ToSingle(input.NomCapacity);
            DataIn.flCalcIn[12] = Convert.ToSingle(input.BrineInTemp);
            DataIn.flCalcIn[13] = Convert.ToSingle(input.BrineOutTemp);
            DataIn.flCalcIn[14] = Convert.ToSingle(input.BrineFlowRate);
            DataIn.flCalcIn[15] = Convert.ToSingle(input.FoulingFactorShell);
            DataIn.flCalcIn[18] = Convert.ToSingle(input.TeDew);
            DataIn.flCalcIn[19] = Convert.ToSingle(input.Superheat);
            DataIn.flCalcIn[20] = Convert.ToSingle(input.TCbub);
            DataIn.flCalcIn[21] = Convert.ToSingle(input.SubC);
            DataIn.flCalcIn[23] = Convert.ToSingle(input.FoulingFactorTube);
            DataIn.flCalcIn[26] = Convert.ToSingle(input.FlowCnf);
            DataIn.flCalcIn[44] = Convert.ToSingle(input.NPRef);
            DataIn.flCalcIn[49] = Convert.ToSingle(input.MinMargin);
            DataIn.flCalcIn[50] = Convert.ToSingle(input.MaxMargin);
            DataIn.flCalcIn[52] = Convert.ToSingle(input.MaxDpShell);
            DataIn.flCalcIn[53] = Convert.ToSingle(input.MaxDpRef);
            DataIn.flCalcIn[55] = Convert.ToSingle(input.RefMassFlowRate);
            DataIn.flCalcIn[57] = Convert.ToSingle(input.TCdew);
            DataIn.flCalcIn[59] = Convert.ToSingle(input.RangeTeDEW);
            // Slot 60 gets MaxDpShell minus MinDpShell, not a raw input. For example, 50 and 20
            // give 30, while MaxDpShell itself also goes to slot 52.
            DataIn.flCalcIn[60] = Convert.ToSingle(input.MaxDpShell) - Convert.ToSingle(input.MinDpShell);
            DataIn.flCalcIn[62] = Convert.ToSingle(input.MaxShell);
            DataIn.flCalcIn[63] = Convert.ToSingle(input.MaxTLength);
            DataIn.flCalcIn[65] = Convert.ToSingle(input.FlagFDP);

            // Runs only after every slot is filled, because the whole array is passed by ref with
            // sUnitGlobal and the library may rewrite or replace it. Errors here land in the
            // private fields, not in CalcEvap's ref parameters.
            oSTpgm.ConvertSTEvapInput(ref DataIn.flCalcIn, sUnitGlobal, ref sError, ref lngError);
        }

        /// <summary>
        /// Heat-pump layout matches the condenser layout in positions 0 to 13. Slot 14 takes
        /// FoulingFactorShell instead of FoulingFactorTube, TC and Superheat move from 19 and 20 to
        /// 17 and 18, and NCircuits is added at 39.
        /// </summary>
        private void PassHeatPumpEvapInToSTCalcIn(CHeatPumpEvapIn input)
        {
            InitSTCalcInput();

            //Pass input variables to ST:
            DataIn.sSeries = input.Series;
            DataIn.sModel = input.Model;
            DataIn.sTubeMat = input.TubeMat;
            DataIn.flCalcIn[0] = Convert.ToSingle(input.BrineCode);
            DataIn.flCalcIn[1] = Convert.ToSingle(input.BrineConc);
            DataIn.flCalcIn[2] = Convert.ToSingle(input.BrineSpecHeat);
            DataIn.flCalcIn[3] = Convert.ToSingle(input.BrineTherCond);
            DataIn.flCalcIn[4] = Convert.ToSingle(input.BrineDens);
            DataIn.flCalcIn[5] = Convert.ToSingle(input.BrineDynVisc);
            DataIn.flCalcIn[6] = Convert.ToSingle(input.BrineFreezP);
            DataIn.flCalcIn[7] = Convert.ToSingle(input.RefCode);
            DataIn.flCalcIn[10] = Convert.ToSingle(input.NomCapacity);
            DataIn.flCalcIn[11] = Convert.ToSingle(input.BrineInTemp);
            DataIn.flCalcIn[12] = Convert.ToSingle(input.BrineOutTemp);
            DataIn.flCalcIn[13] = Convert.ToSingle(input.BrineFlowRate);
            DataIn.flCalcIn[14] = Convert.ToSingle(input.FoulingFactorShell);
            DataIn.flCalcIn[17] = Convert.ToSingle(input.TC);
            DataIn.flCalcIn[18] = Convert.ToSingle(input.Superheat);
            DataIn.flCalcIn[24] = Convert.ToSingle(input.FlagRTDew);
            DataIn.flCalcIn[39] = Convert.ToSingle(input.NCircuits);
            DataIn.flCalcIn[47] = Convert.ToSingle(input.MinCapacityMargin);
            DataIn.flCalcIn[48] = Convert.ToSingle(input.MaxCapacityMargin);
        }

        /// <summary>
        /// Copies the six fields one to one into the library's type. The ref modifier would allow
        /// reassigning the caller's variable, but the body only reads it.
        /// </summary>
        private sTcsIDLL.CRefTpIn PassCalcTMeanInput(ref CRefTpInW inDataW)
        {
            return new sTcsIDLL.CRefTpIn()
            {
                sCfg = inDataW.sCfg,
                RefCode = inDataW.RefCode,
                TCbub = inDataW.TCbub,
                TCdew = inDataW.TCdew,
                SubC = inDataW.SubC,
                TeDew = inDataW.TeDew,
            };

        }
        /// <summary>
        /// Returns the six fields the library echoes back plus TeStart, TeMean, TeBubble and
        /// TcMean, copied one to one.
        /// </summary>
        private CRefTpOutW PassCalcTMeanOutput(ref sTcsIDLL.CRefTpOut outData)
        {
            return new CRefTpOutW()
            {
                sCfg = outData.sCfg,
                RefCode = outData.RefCode,
                TCbub = outData.TCbub,
                TCdew = outData.TCdew,
                SubC = outData.SubC,
                TeDew = outData.TeDew,
                TeStart = outData.TeStart,
                TeMean = outData.TeMean,
                TeBubble = outData.TeBubble,
                TcMean = outData.TcMean,
            };
        }

        private void InitSTCalcInput()
        {
            DataIn.sCfg_C = "";
            DataIn.sTubeMat = "";
            DataIn.sSeries = "";
            DataIn.sModel = "";
            DataIn.sNC = "";
            DataIn.sNC_ON = "";
            DataIn.sShell = "";
            DataIn.sTLength = "";
            DataIn.sNRowsC = "";
            DataIn.sBaffles = "";
            DataIn.sDist = "";

            // Array.Resize creates a 70-slot array when flCalcIn is null and otherwise keeps
            // existing values in the first 70 slots. That is why the loop below overwrites every
            // slot.
            System.Array.Resize(ref DataIn.flCalcIn, STInDataArraySize);
            for (long i = 0; i < DataIn.flCalcIn.Length; i++)
            {
                DataIn.flCalcIn[i] = flUNDEF;
            }
        }

        /// <summary>
        /// Forwards the application type to the library and throws through CheckError when the
        /// library reports a nonzero code. The caller's sError and lngError already hold the
        /// library values when the exception is thrown.
        /// </summary>
        public void SetApplicationType(int appType, ref string sError, ref long lngError)
        {
            oSTpgm.SetApplication(appType, ref sError, ref lngError);
            CheckError(sError, lngError);
        }
        
        /// <summary>
        /// Both steps run for every calculation type, so sDataOut is refreshed even for condenser
        /// and heat-pump runs. FormatSTEvapOutput reads the DataOut that CalculateSTHEX has just
        /// left, so the order matters. The second call receives the same ref error variables, so it
        /// may overwrite what the first reported.
        /// </summary>
        private void CalcSTHEx(ref int iRTH, ref string sError, ref long lngError)
        {
            oSTpgm.CalculateSTHEX(DataIn, ref DataOut, ref sError, ref lngError, ref iRTH);

            oSTpgm.FormatSTEvapOutput(DataOut, ref sDataOut, ref sError, ref lngError);
        }

        /// <summary>
        /// Makes one CCondOut per DataOut element with no null test, so every element must be
        /// non-null. The tube connection fields take the library's shell values and the shell
        /// fields take the tube values, the reverse of the other mappers. Here flROUT 88 feeds
        /// BrineOutTemp, whereas the evaporator mapper reads BrineSpecHeat from 88.
        /// </summary>
        private List<CCondOut> PassSTCondOutputToWrapperOutput()
        {
            List<CCondOut> outList = new List<CCondOut>();

            for (long i = 0; i < DataOut.Length; i++)
            {
                CCondOut outData = new CCondOut()
                {
                    Conn_sTu_IN = DataOut[i].Conn_sSh_IN,
                    Conn_sTu_OUT = DataOut[i].Conn_sSh_OUT,
                    Conn_sSh_IN = DataOut[i].Conn_sTu_IN,
                    Conn_sSh_OUT = DataOut[i].Conn_sTu_OUT,
                    AppType = DataOut[i].iApp,
                    ErrLevel = DataOut[i].iErrLevel,
                    Err = DataOut[i].lngErr,
                    ASMEmodel = DataOut[i].sASMEmodel,
                    CFG = DataOut[i].sCFG,
                    ErrMsg = DataOut[i].sErrMsg,
                    Flags = DataOut[i].sFlags,
                    Margin = DataOut[i].sMargin,
                    Model = DataOut[i].sModel,
                    MSG = DataOut[i].sMSG,
                    NC = DataOut[i].sNC,
                    TubeLength = DataOut[i].flLength,
                    RefReserve = DataOut[i].flRefReserve,
                    RefVol = DataOut[i].flRefVolume,
                    PEDcategory = DataOut[i].sPEDcategory,
                    Series = DataOut[i].sSeries,
                    ShellIDE = DataOut[i].flShellDE,
                    TubeMat = DataOut[i].sTubeMaterial,
                    BrineOutTemp = DataOut[i].flROUT[88],
                    BrineMeanTemp = DataOut[i].flROUT[89],
                    BrineVelTube = DataOut[i].flROUT[94],
                    BrineDp = DataOut[i].flROUT[106],
                    RefInTemp = DataOut[i].flROUT[109],
                    TCDew = DataOut[i].flROUT[110],
                    PC = DataOut[i].flROUT[111],
                    tcBub = DataOut[i].flROUT[112],
                    RefMassFlow = DataOut[i].flROUT[115],
                    RefDp = DataOut[i].flROUT[123],
                    TotalCapacity = DataOut[i].flROUT[133],
                    BrineSpecHeat = DataOut[i].flROUT[137],
                    BrineThermCond = DataOut[i].flROUT[138],
                    BrineDens = DataOut[i].flROUT[139],
                    BrineDynVisc = DataOut[i].flROUT[140],
                    FlagCalculateResults = DataOut[i].flROUT[142],
                    RefNPasses = DataOut[i].flROUT[152],
                    BrineNPasses = DataOut[i].flROUT[153],
                    TubeFoulingFactor = DataOut[i].flROUT[190],
                };

                outList.Add(outData);
            }

            return outList;
        }

        private List<CEvapOut> PassSTEvapOutputToWrapperOutput()
        {
            List<CEvapOut> outList = new List<CEvapOut>();

            // Returns an empty list when DataOut is null, empty or starts with a null element.
            // Only the first element is tested, so any later elements must be non-null.
            if (DataOut != null && DataOut.Length != 0 && DataOut[0] != null)
            {
                int iResult;
                for (long i = 0; i < DataOut.Length; i++)
                {
                    // boResult becomes Result 1 for true and 0 for false.
                    if (DataOut[i].boResult)
                    {
                        iResult = 1;
                    }
                    else
                    {
                        iResult = 0;
                    }

                    // Evaporator flROUT layout. RefVel and RefVaporVel both read position 58.
                    // sBaffles is the float at 185 turned into text with Convert.ToString under
                    // the current culture, so 4 gives "4" and 2.5 may give "2,5".
                    CEvapOut outData = new CEvapOut()
                    {
                        Result = iResult,
                        Conn_sTu_IN = DataOut[i].Conn_sTu_IN,
                        Conn_sTu_OUT = DataOut[i].Conn_sTu_OUT,
                        Conn_sSh_IN = DataOut[i].Conn_sSh_IN,
                        Conn_sSh_OUT = DataOut[i].Conn_sSh_OUT,
                        AppType = DataOut[i].iApp,
                        ErrLevel = DataOut[i].iErrLevel,
                        Err = DataOut[i].lngErr,
                        ASMEmodel = DataOut[i].sASMEmodel,
                        DelTime = DataOut[i].sDelTime,
                        CFG = DataOut[i].sCFG,
                        ErrMsg = DataOut[i].sErrMsg,
                        Flags = DataOut[i].sFlags,
                        Margin = DataOut[i].sMargin,
                        Model = DataOut[i].sModel,
                        NC = DataOut[i].sNC,
                        sNC_ON = DataOut[i].sNC_ON,
                        BrineVol = DataOut[i].flShellVolume,
                        TubeLength = DataOut[i].flLength,
                        RefReserve = DataOut[i].flRefReserve,
                        RefVol = DataOut[i].flRefVolume,
                        PEDcategory = DataOut[i].sPEDcategory,
                        Series = DataOut[i].sSeries,
                        ShellIDE = DataOut[i].flShellDE,
                        sNRowsC = DataOut[i].sNRowsC,
                        sDist = DataOut[i].sDistr,
                        TubeMat = DataOut[i].sTubeMaterial,
                        BrineFlowRate = DataOut[i].flROUT[5],
                        BrineInTemp = DataOut[i].flROUT[6],
                        BrineOutTemp = DataOut[i].flROUT[22],
                        BrineMeanTemp = DataOut[i].flROUT[23],
                        BrineDp = DataOut[i].flROUT[45],
                        RefDp = DataOut[i].flROUT[64],
                        RefDpCondExpV = DataOut[i].flROUT[65],
                        VaporInQuality = DataOut[i].flROUT[72],
                        TeStart = DataOut[i].flROUT[73],
                        TeDewCalc = DataOut[i].flROUT[74],
                        TotalCapacity = DataOut[i].flROUT[75],
                        BrineSpecHeat = DataOut[i].flROUT[88],
                        BrineTherCond = DataOut[i].flROUT[89],
                        BrineDens = DataOut[i].flROUT[90],
                        BrineDynVisc = DataOut[i].flROUT[91],
                        RefMassFlow = DataOut[i].flROUT[92],
                        BrineFreezP = DataOut[i].flROUT[223],
                        RefVel = DataOut[i].flROUT[58],
                        GRef = DataOut[i].flROUT[94],
                        HF = DataOut[i].flROUT[99],
                        MeanHTC = DataOut[i].flROUT[232],
                        LMTD = DataOut[i].flROUT[77],
                        TeDewCalcOHC = DataOut[i].flROUT[80],
                        TRefOut = DataOut[i].flROUT[81],
                        RefDpNoDist = DataOut[i].flROUT[57],
                        RefDpDist = DataOut[i].flROUT[59],
                        TRefInDist = DataOut[i].flROUT[111],
                        xRefInDist = DataOut[i].flROUT[60],
                        vShellCross = DataOut[i].flROUT[28],
                        ReShellCross = DataOut[i].flROUT[29],
                        vWindow = DataOut[i].flROUT[36],
                        vShellNozzle = DataOut[i].flROUT[32],
                        MinRMFRCirc = DataOut[i].flROUT[100],
                        MaxVFRShell = DataOut[i].flROUT[108],
                        MinVFRShell = DataOut[i].flROUT[230], 
                        RefNPasses = DataOut[i].flROUT[149],
                        BrineNPasses = DataOut[i].flROUT[150],
                        RefVaporVel = DataOut[i].flROUT[58],
                        vRefOut = DataOut[i].flROUT[50],
                        Psat = DataOut[i].flROUT[84],
                        sBaffles = Convert.ToString(DataOut[i].flROUT[185]),
                        NTubes = DataOut[i].flROUT[194], 
                        HTSExtSmooth = DataOut[i].flROUT[221], 
                        NomCapacity = DataOut[i].flROUT[4],
                        teDewNom = DataOut[i].flROUT[229],
                        BrineCode = DataOut[i].flROUT[1],
                        BrineConc = DataOut[i].flROUT[2],
                        FoulingFactorShell = DataOut[i].flROUT[12],
                        FoulingFactorTubes = DataOut[i].flROUT[13],
                        RefCode = DataOut[i].flROUT[3],
                        TCbub = DataOut[i].flROUT[9],
                        TCdew = DataOut[i].flROUT[228],
                        SubC = DataOut[i].flROUT[10],
                        T_ExpV_In = DataOut[i].flROUT[234],
                        Superheat = DataOut[i].flROUT[8],
                        OilMF = DataOut[i].flROUT[105], 
                        OilDynVisc = DataOut[i].flROUT[106], 
                    };
                    outList.Add(outData);
                }
            }

            return outList;
        }

        /// <summary>
        /// Builds display rows parallel to DataOut for CalcEvap. Rows with iErrLevel -1 or 0 take
        /// identification text from DataOut and numeric text from sDataOut at the same index. Any
        /// other level gets a placeholder row of "-" with only the level and message filled. In
        /// every row, Series, TubeMat and Model are then set from DataOut and strErrLevel is
        /// replaced by a marker.
        /// </summary>
        private List<CEvapOutStr> PassSTEvapOutputToOutputString()
        {
            List<CEvapOutStr> outStrlist = new List<CEvapOutStr>();
            CEvapOutStr auxData;
            int i;

            string sErrLevel = "";

            if (DataOut != null && DataOut.Length != 0 && DataOut[0] != null)
            {

                for (i = 0; i < DataOut.Length; i++)
                {
                    // Reading sDataOut[i] requires FormatSTEvapOutput to have produced at least as
                    // many entries as DataOut whenever these levels occur.
                    if (DataOut[i].iErrLevel == -1 || DataOut[i].iErrLevel == 0)
                    {
                        auxData = new CEvapOutStr()
                        {
                            strSeries = DataOut[i].sSeries,
                            strTubeMat = DataOut[i].sTubeMaterial,
                            strConn_sTu_IN = DataOut[i].Conn_sTu_IN,
                            strConn_sTu_OUT = DataOut[i].Conn_sTu_OUT,
                            strConn_sSh_IN = DataOut[i].Conn_sSh_IN,
                            strConn_sSh_OUT = DataOut[i].Conn_sSh_OUT,
                            strASMEmodel = DataOut[i].sASMEmodel,
                            strDelTime = DataOut[i].sDelTime,
                            strCFG = DataOut[i].sCFG,
                            strErrMsg = DataOut[i].sErrMsg,
                            strFlags = DataOut[i].sFlags,
                            strMargin = DataOut[i].sMargin,
                            strNC = DataOut[i].sNC,
                            strNRowsC = DataOut[i].sNRowsC,
                            strNC_ON = DataOut[i].sNC_ON,
                            strDist = DataOut[i].sDistr,
                            strPEDcategory = DataOut[i].sPEDcategory,
                            strBrineFlowRate = sDataOut[i].strBrineFlowRate,
                            strBrineInTemp = sDataOut[i].strBrineInTemp,
                            strBrineOutTemp = sDataOut[i].strBrineOutTemp,
                            strBrineMeanTemp = sDataOut[i].strBrineMeanTemp,
                            strBrineDp = sDataOut[i].strBrineDp,
                            strRefDp = sDataOut[i].strRefDp,
                            strRefDpCondExpV = sDataOut[i].strRefDpCondExpV,
                            strVaporInQuality = sDataOut[i].strVaporInQuality,
                            strTeStart = sDataOut[i].strTeStart,
                            strTeDewCalc = sDataOut[i].strTeDewCalc,
                            strTotalCapacity = sDataOut[i].strTotalCapacity,
                            strBrineSpecHeat = sDataOut[i].strBrineSpecHeat,
                            strBrineTherCond = sDataOut[i].strBrineTherCond,
                            strBrineDens = sDataOut[i].strBrineDens,
                            strBrineDynVisc = sDataOut[i].strBrineDynVisc,
                            strRefMassFlow = sDataOut[i].strRefMassFlow,
                            strBrineFreezP = sDataOut[i].strBrineFreezP,
                            strVelRef = sDataOut[i].strVelRef,
                            strGRef = sDataOut[i].strGRef,
                            strHF = sDataOut[i].strHF,
                            strMeanHTC = sDataOut[i].strMeanHTC,
                            strLMTD = sDataOut[i].strLMTD,
                            strTeDewCalcOHC = sDataOut[i].strTeDewCalcOHC,
                            strTRefOut = sDataOut[i].strTRefOut,
                            strRefDpNoDist = sDataOut[i].strRefDpNoDist,
                            strRefDpDist = sDataOut[i].strRefDpDist,
                            strTRefInDist = sDataOut[i].strTRefInDist,
                            strXRefInDist = sDataOut[i].strXRefInDist,
                            strVShellCross = sDataOut[i].strVShellCross,
                            strReShellCross = sDataOut[i].strReShellCross,
                            strVShellWindow = sDataOut[i].strVShellWindow,
                            strVShellNozzle = sDataOut[i].strVShellNozzle,
                            strMinRMFRCirc = sDataOut[i].strMinRMFRCirc,
                            strMaxVFRShell = sDataOut[i].strMaxVFRShell,
                            strMinVFRShell = sDataOut[i].strMinVFRShell, 
                            strVRefVapor = sDataOut[i].strVRefVapor,
                            strVRefOut = sDataOut[i].strVRefOut,
                            strPsat = sDataOut[i].strPsat,
                            strHTSExtSmooth = sDataOut[i].strHTSExtSmooth,
                            strNomCapacity = sDataOut[i].strNomCapacity,
                            strTeDewNom = sDataOut[i].strTeDewNom,
                            strFoulingFactorShell = sDataOut[i].strFoulingFactorShell,
                            strFoulingFactorTubes = sDataOut[i].strFoulingFactorTubes,
                            strTcBub = sDataOut[i].strTcBub,
                            strTcDew = sDataOut[i].strTcDew,
                            strSubC = sDataOut[i].strSubC,
                            strT_ExpV_In = sDataOut[i].strT_ExpV_In,
                            strSuperHeat = sDataOut[i].strSuperHeat,
                            strOilMF = sDataOut[i].strOilMF,
                            strOilDynVisc = sDataOut[i].strOilDynVisc,
                            strBrineCode = sDataOut[i].strBrineCode,
                            strBrineConc = sDataOut[i].strBrineConc,
                            strRefCode = sDataOut[i].strRefCode,
                            strRefNPasses = sDataOut[i].strRefNPasses,
                            strBrineNPasses = sDataOut[i].strBrineNPasses,
                            strBaffles = sDataOut[i].strBaffles,
                            strNTubes = sDataOut[i].strNTubes,
                            strResult = sDataOut[i].strResult,
                            strAppType = sDataOut[i].strAppType,
                            strErrLevel = sDataOut[i].strErrLevel,
                            strErr = sDataOut[i].strErr,
                            strBrineVol = sDataOut[i].strBrineVol,
                            strTubeLength = sDataOut[i].strTubeLength,
                            strRefReserve = sDataOut[i].strRefReserve,
                            strRefVol = sDataOut[i].strRefVol,
                            strShellIDE = sDataOut[i].strShellIDE,
                        };

                    }
                    else
                    {
                        // Example: iErrLevel 3 gives a row of "-" with strErrMsg taken from
                        // DataOut. The level text "3" set next is later replaced by "?".
                        auxData = InitEvapOutputString();
                        auxData.strErrLevel = Convert.ToString(DataOut[i].iErrLevel);
                        auxData.strErrMsg = DataOut[i].sErrMsg;
                    }

                    // Applied after either branch because InitEvapOutputString leaves these three
                    // fields unset and the copy branch never sets strModel.
                    auxData.strSeries = DataOut[i].sSeries;
                    auxData.strTubeMat = DataOut[i].sTubeMaterial;
                    auxData.strModel = DataOut[i].sModel;

                    // The marker replaces any strErrLevel set earlier: -1 gives a single blank, 0
                    // gives "!!", and any other level gives "?".
                    switch (DataOut[i].iErrLevel)
                    {
                        case -1:
                            sErrLevel = " ";
                            break;
                        case 0:
                            sErrLevel = "!!";
                            break;
                        default:
                            sErrLevel = "?";
                            break;
                    }
                    auxData.strErrLevel = sErrLevel;
                    outStrlist.Add(auxData);
                }
            }
            return outStrlist;
        }

        /// <summary>
        /// Placeholder for rows whose error level is neither -1 nor 0. Every field gets "-" except
        /// strSeries, strTubeMat and strModel, which the caller fills.
        /// </summary>
        private CEvapOutStr InitEvapOutputString()
        {
            string s = "-";

            return new CEvapOutStr()
            {
                strConn_sTu_IN = s, strConn_sTu_OUT = s, strConn_sSh_IN = s, strConn_sSh_OUT = s, strASMEmodel = s, strDelTime = s, strCFG = s, strErrMsg = s, strFlags = s, strMargin = s, strNC = s, strNRowsC = s, strNC_ON = s, strDist = s, strPEDcategory = s, strResult = s, strBaffles = s, strAppType = s, strErrLevel = s, strErr = s, strBrineVol = s, strTubeLength = s, strRefReserve = s, strRefVol = s, strShellIDE = s,
                strBrineFlowRate = s,
                strBrineInTemp = s,
                strBrineOutTemp = s,
                strBrineMeanTemp = s,
                strBrineDp = s,
                strRefDp = s,
                strRefDpCondExpV = s,
                strVaporInQuality = s,
                strTeStart = s,
                strTeDewCalc = s,
                strTotalCapacity = s,
                strBrineSpecHeat = s,
                strBrineTherCond = s,
                strBrineDens = s,
                strBrineDynVisc = s,
                strRefMassFlow = s,
                strBrineFreezP = s,
                strVelRef = s,
                strGRef = s,
                strHF = s,
                strMeanHTC = s,
                strLMTD = s,
                strTeDewCalcOHC = s,
                strTRefOut = s,
                strRefDpNoDist = s,
                strRefDpDist = s,
                strTRefInDist = s,
                strXRefInDist = s,
                strVShellCross = s,
                strReShellCross = s,
                strVShellWindow = s,
                strVShellNozzle = s,
                strMinRMFRCirc = s,
                strMaxVFRShell = s,
                strMinVFRShell = s,
                strRefNPasses = s,
                strBrineNPasses = s,
                strVRefVapor = s,
                strVRefOut = s,
                strPsat = s,
                strNTubes = s,
                strHTSExtSmooth = s,
                strNomCapacity = s,
                strTeDewNom = s,
                strBrineCode = s,
                strBrineConc = s,
                strFoulingFactorShell = s,
                strFoulingFactorTubes = s,
                strRefCode = s,
                strTcBub = s,
                strTcDew = s,
                strSubC = s,
                strT_ExpV_In = s,
                strSuperHeat = s,
                strOilMF = s,
                strOilDynVisc = s,
            };
        }

        /// <summary>
        /// Maps a reduced CEvapOut per DataOut element: identification, connection and volume
        /// fields plus three results from flROUT 74, 75 and 92. Those are the same positions the
        /// full evaporator mapper uses for TeDewCalc, TotalCapacity and RefMassFlow. It also copies
        /// sMSG, which the full mapper does not.
        /// </summary>
        private List<CEvapOut> PassSQDOutputToWrapperOutput()
        {
            List<CEvapOut> outData = new List<CEvapOut>();

            for (long i = 0; i < DataOut.Length; i++)
            {
                CEvapOut auxData = new CEvapOut()
                {
                    Conn_sTu_IN = DataOut[i].Conn_sTu_IN,
                    Conn_sTu_OUT = DataOut[i].Conn_sTu_OUT,
                    Conn_sSh_IN = DataOut[i].Conn_sSh_IN,
                    Conn_sSh_OUT = DataOut[i].Conn_sSh_OUT,
                    AppType = DataOut[i].iApp,
                    ErrLevel = DataOut[i].iErrLevel,
                    Err = DataOut[i].lngErr,
                    ASMEmodel = DataOut[i].sASMEmodel,
                    DelTime = DataOut[i].sDelTime,
                    CFG = DataOut[i].sCFG,
                    ErrMsg = DataOut[i].sErrMsg,
                    Flags = DataOut[i].sFlags,
                    Margin = DataOut[i].sMargin,
                    Model = DataOut[i].sModel,
                    MSG = DataOut[i].sMSG,
                    NC = DataOut[i].sNC,
                    BrineVol = DataOut[i].flShellVolume,
                    TubeLength = DataOut[i].flLength,
                    RefReserve = DataOut[i].flRefReserve,
                    RefVol = DataOut[i].flRefVolume,
                    PEDcategory = DataOut[i].sPEDcategory,
                    Series = DataOut[i].sSeries,
                    ShellIDE = DataOut[i].flShellDE,
                    TubeMat = DataOut[i].sTubeMaterial,
                    TeDewCalc = DataOut[i].flROUT[74],
                    TotalCapacity = DataOut[i].flROUT[75],
                    RefMassFlow = DataOut[i].flROUT[92],
                };
                outData.Add(auxData);
            }

            return outData;
        }

        /// <summary>
        /// The parameter hides the field of the same name, and CalcHeatPumpEvap passes that field.
        /// In the heat-pump flROUT layout, 121 feeds TotalCapacity, where the evaporator mapper
        /// reads 75 and the condenser mapper 133. Every element must be non-null.
        /// </summary>
        private List<CHeatPumpEvapOut> PassSTHeatPumpEvapOutputToWrapperOutput(cDLL_Outputs[] DataOut)
        {
            List<CHeatPumpEvapOut> outData = new List<CHeatPumpEvapOut>();

            for (long i = 0; i < DataOut.Length; i++)
            {
                CHeatPumpEvapOut auxData = new CHeatPumpEvapOut()
                {
                    Conn_sTu_IN = DataOut[i].Conn_sTu_IN,
                    Conn_sTu_OUT = DataOut[i].Conn_sTu_OUT,
                    Conn_sSh_IN = DataOut[i].Conn_sSh_IN,
                    Conn_sSh_OUT = DataOut[i].Conn_sSh_OUT,
                    AppType = DataOut[i].iApp,
                    ErrLevel = DataOut[i].iErrLevel,
                    Err = DataOut[i].lngErr,
                    ASMEmodel = DataOut[i].sASMEmodel,
                    CFG = DataOut[i].sCFG,
                    ErrMsg = DataOut[i].sErrMsg,
                    Flags = DataOut[i].sFlags,
                    Margin = DataOut[i].sMargin,
                    Model = DataOut[i].sModel,
                    MSG = DataOut[i].sMSG,
                    NC = DataOut[i].sNC,
                    BrineVol = DataOut[i].flShellVolume,
                    TubeLength = DataOut[i].flLength,
                    RefReserve = DataOut[i].flRefReserve,
                    RefVol = DataOut[i].flRefVolume,
                    PEDcategory = DataOut[i].sPEDcategory,
                    Series = DataOut[i].sSeries,
                    ShellIDE = DataOut[i].flShellDE,
                    TubeMat = DataOut[i].sTubeMaterial,
                    BrineOutTemp = DataOut[i].flROUT[81],
                    BrineMeanTemp = DataOut[i].flROUT[82],
                    BrineDp = DataOut[i].flROUT[97],
                    RefDp = DataOut[i].flROUT[111],
                    TCEnd = DataOut[i].flROUT[119],
                    TCDew = DataOut[i].flROUT[120],
                    TotalCapacity = DataOut[i].flROUT[121],
                    BrineSpecHeat = DataOut[i].flROUT[125],
                    BrineThermCond = DataOut[i].flROUT[126],
                    BrineDens = DataOut[i].flROUT[127],
                    BrineDynVisc = DataOut[i].flROUT[128],
                    RefMassFlow = DataOut[i].flROUT[129],
                    RefVel = DataOut[i].flROUT[130],
                    RefNPasses = DataOut[i].flROUT[149],
                    BrineNPasses = DataOut[i].flROUT[150],
                    NCircuits = DataOut[i].flROUT[197],
                    RefVaporVel = DataOut[i].flROUT[209],
                    Psat = DataOut[i].flROUT[211],
                };
                outData.Add(auxData);
            }

            return outData;
        }

        /// <summary>
        /// Passes sSWVers to the library's OpenSession and throws through CheckError on a nonzero
        /// code.
        /// </summary>
        public void OpenSTCalcSession(string sSWVers, ref string sError, ref long lngError)
        {
            oSTpgm.OpenSession(sSWVers, ref sError, ref lngError);
            CheckError(sError, lngError);
        }

        /// <summary>
        /// Unlike the other session methods, this does not call CheckError. A database error is
        /// therefore visible only in the caller's lngError and sError, which the caller must
        /// inspect.
        /// </summary>
        public void OpenSTCalcDB(int iPVER, string sDBPath, ref string sError, ref long lngError)
        {
            oSTpgm.OpenDB(iPVER, sDBPath, ref sError, ref lngError);
        }
        
        /// <summary>
        /// Only the numeric code decides: lngError 0 never throws, even when sError holds text.
        /// Example: code 12 with text "x" throws System.Exception with the message "Errorcode: 12.
        /// Message: x".
        /// </summary>
        private void CheckError(string sError, long lngError)
        {
            if (lngError != 0)
            {
                throw new Exception("Errorcode: " + lngError.ToString() + ". Message: " + sError);
            }
        }

        /// <summary>
        /// cn is forwarded unchanged and defaults to null. The error check runs only after
        /// CloseSession returns.
        /// </summary>
        public void CloseSTSession(ref string sError, ref long lngError, OleDbConnection cn = null)
        {
            oSTpgm.CloseSession(ref sError, ref lngError, cn);
            CheckError(sError, lngError);
        }
    }
}
