/*
 * Drives the CSTDLLWrpr wrapper through one whole session in a fixed order: open the session, then
 * the database, then select the matching application type before each rating, because a rating
 * follows whichever application was set last. Every call reports through the shared sError and
 * lngError by ref, so each call overwrites the previous call's error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using VelleRex;

// Rates one condenser, one brine evaporator and one heat-pump evaporator, then the refrigerant
// mean temperatures, on the stand-in engine and its placeholder database.
string sError = "";
long lngError = 0;
int iRTH = -1;
CSTDLLWrpr wrapper = new CSTDLLWrpr();

wrapper.OpenSTCalcSession("1.0", ref sError, ref lngError);
wrapper.OpenSTCalcDB(0, Path.Combine(AppContext.BaseDirectory, "ProductDB.mdb"), ref sError, ref lngError);
// Only the database open is checked here, because a missing file leaves code 3 in lngError instead
// of throwing, unlike the other session calls.
Console.WriteLine($"Database: error {lngError} {sError}");

wrapper.SetApplicationType((int)HeatExchangerType.Condenser, ref sError, ref lngError);
// 12 m3/h × 998 kg/m3 × 4186 J/kg-K over 5 K gives 69.627 kW, a 7.119 % margin over 65 kW, which
// lies inside 0 to 20.
CCondOut cond = wrapper.CalcCond(new CCondIn
{
    Series = "C", Model = "C-100", TubeMat = "Cu", BrineSpecHeat = 4186, BrineDens = 998,
    BrineInTemp = 30, BrineOutTemp = 35, BrineFlowRate = 12, NomCapacity = 65, TC = 40, Superheat = 25,
    MinCapacityMargin = 0, MaxCapacityMargin = 20,
})[0];
// RefInTemp comes out as TC plus Superheat, 40 + 25 = 65.
Console.WriteLine($"Condenser {cond.Model}: capacity {cond.TotalCapacity:0.##} kW, margin {cond.Margin} %, "
    + $"brine mean {cond.BrineMeanTemp} °C, refrigerant in {cond.RefInTemp} °C, level {cond.ErrLevel}");

wrapper.SetApplicationType((int)HeatExchangerType.Evaporator, ref sError, ref lngError);
List<CEvapOutStr> rows = new List<CEvapOutStr>();
// 10/3600 × 1040 × 3900 × 5 / 1000 gives 56.333 kW, and rows receives the same candidate as text.
CEvapOut evap = wrapper.CalcEvap(new CEvapIn
{
    Series = "E", Model = "E-200", TubeMat = "Cu", sMUSystem = "SI", BrineSpecHeat = 3900, BrineDens = 1040,
    BrineInTemp = 12, BrineOutTemp = 7, BrineFlowRate = 10, NomCapacity = 50, TeDew = 2, MinMargin = 0, MaxMargin = 20,
}, ref rows, ref sError, ref lngError, ref iRTH)[0];
Console.WriteLine($"Evaporator {evap.Model}: capacity {evap.TotalCapacity:0.##} kW, brine mean {evap.BrineMeanTemp} °C, "
    + $"text row: capacity '{rows[0].strTotalCapacity}', margin '{rows[0].strMargin}', marker '{rows[0].strErrLevel}'");

wrapper.SetApplicationType((int)HeatExchangerType.HeatPumpEvap, ref sError, ref lngError);
// FlagRTDew 1 makes TC count as the dew temperature, so TCDew reads 1.
CHeatPumpEvapOut hp = wrapper.CalcHeatPumpEvap(new CHeatPumpEvapIn
{
    Series = "H", Model = "H-50", TubeMat = "Cu", BrineSpecHeat = 4186, BrineDens = 1000,
    BrineInTemp = 10, BrineOutTemp = 6, BrineFlowRate = 5, NomCapacity = 25, TC = 1, FlagRTDew = 1,
    MinCapacityMargin = -10, MaxCapacityMargin = 10,
})[0];
Console.WriteLine($"Heat-pump evaporator {hp.Model}: capacity {hp.TotalCapacity:0.##} kW, TCDew {hp.TCDew} °C, "
    + $"level {hp.ErrLevel} {hp.ErrMsg}");

// Needs no application: 38 and 42 give TcMean 40, TeBubble 2 − 4 = −2 and TeMean 0.
CRefTpOutW tMean = wrapper.CalcTMean(new CRefTpInW { RefCode = 1, TCbub = 38, TCdew = 42, TeDew = 2 }, ref sError, ref lngError);
Console.WriteLine($"Mean temperatures: TcMean {tMean.TcMean} °C, TeBubble {tMean.TeBubble} °C, TeMean {tMean.TeMean} °C");

wrapper.CloseSTSession(ref sError, ref lngError);
Console.WriteLine($"Session closed: error {lngError}");
