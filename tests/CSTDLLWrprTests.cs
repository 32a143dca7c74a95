using System;
using System.Collections.Generic;
using System.IO;
using VelleRex;
using Xunit;

public class CSTDLLWrprTests
{
    /// <summary>
    /// The database open fails with code 3 when this file does not exist, so it has to be copied to
    /// the output folder.
    /// </summary>
    private static readonly string DbPath = Path.Combine(AppContext.BaseDirectory, "ProductDB.mdb");
    /// <summary>
    /// Kept as the float value widened to double, so it equals an undefined float result converted
    /// to double; the double literal -1E+35 would not be equal to it.
    /// </summary>
    private static readonly double Undefined = -1E+35F;

    /// <summary>
    /// Errors from the three setup calls are ignored here, so a missing database only shows up
    /// later, as a failed rating.
    /// </summary>
    private static CSTDLLWrpr OpenFor(HeatExchangerType app)
    {
        string sError = "";
        long lngError = 0;
        CSTDLLWrpr wrapper = new CSTDLLWrpr();
        wrapper.OpenSTCalcSession("1.0", ref sError, ref lngError);
        wrapper.OpenSTCalcDB(0, DbPath, ref sError, ref lngError);
        wrapper.SetApplicationType((int)app, ref sError, ref lngError);
        return wrapper;
    }

    // 10 m3/h of brine at 1040 kg/m3 and 3900 J/kg-K cooled from 12 to 7 °C: 56.333 kW.
    private static CEvapIn EvapInput()
    {
        return new CEvapIn
        {
            Series = "E", Model = "E-200", TubeMat = "Cu", sMUSystem = "SI", BrineSpecHeat = 3900, BrineDens = 1040,
            BrineInTemp = 12, BrineOutTemp = 7, BrineFlowRate = 10, NomCapacity = 50, MinMargin = 0, MaxMargin = 20,
        };
    }

    /// <summary>
    /// Assert.Single fails the test unless the wrapper returns exactly one candidate and exactly
    /// one text row.
    /// </summary>
    private static CEvapOut CalcEvap(CSTDLLWrpr wrapper, CEvapIn input, out CEvapOutStr row)
    {
        string sError = "";
        long lngError = 0;
        int iRTH = -1;
        List<CEvapOutStr> rows = new List<CEvapOutStr>();
        List<CEvapOut> results = wrapper.CalcEvap(input, ref rows, ref sError, ref lngError, ref iRTH);
        row = Assert.Single(rows);
        return Assert.Single(results);
    }

    [Fact]
    public void SessionOpensDatabaseSetsApplicationAndCloses()
    {
        // Non-default starting values prove that the calls below really overwrite both outputs.
        string sError = "x";
        long lngError = -1;
        CSTDLLWrpr wrapper = new CSTDLLWrpr();

        wrapper.OpenSTCalcSession("1.0", ref sError, ref lngError);
        wrapper.OpenSTCalcDB(0, DbPath, ref sError, ref lngError);
        Assert.Equal(0, lngError);
        Assert.Equal("", sError);
        wrapper.SetApplicationType((int)HeatExchangerType.Condenser, ref sError, ref lngError);
        wrapper.CloseSTSession(ref sError, ref lngError);
        Assert.Equal(0, lngError);

        // After closing, a rating does not throw; it returns one candidate with level 1 and the
        // engine's message.
        CCondOut closed = Assert.Single(wrapper.CalcCond(new CCondIn()));
        Assert.Equal(1, closed.ErrLevel);
        Assert.Equal("No session is open", closed.ErrMsg);
    }

    [Fact]
    public void CalcCondRatesTheBrineSide()
    {
        CSTDLLWrpr wrapper = OpenFor(HeatExchangerType.Condenser);

        CCondOut result = Assert.Single(wrapper.CalcCond(new CCondIn
        {
            Model = "C-100", BrineSpecHeat = 4186, BrineDens = 998, BrineInTemp = 30, BrineOutTemp = 35,
            BrineFlowRate = 12, NomCapacity = 65, TC = 40, Superheat = 25, MinCapacityMargin = 0, MaxCapacityMargin = 20,
        }));

        Assert.Equal(-1, result.ErrLevel);
        Assert.Equal("C-100", result.Model);
        // 12/3600 × 998 × 4186 × 5 / 1000 = 69.627 kW; (69.627 − 65) / 65 × 100 = 7.119 %, written
        // with at most three decimals.
        Assert.Equal(69.627, result.TotalCapacity, 3);
        Assert.Equal("7.119", result.Margin);
        Assert.Equal(35, result.BrineOutTemp);
        Assert.Equal(32.5, result.BrineMeanTemp);
        Assert.Equal(998, result.BrineDens);
        // TCDew repeats TC, and RefInTemp is TC + Superheat = 40 + 25.
        Assert.Equal(40, result.TCDew);
        Assert.Equal(65, result.RefInTemp);
    }

    [Fact]
    public void CalcEvapReturnsNumbersAndTextRow()
    {
        CSTDLLWrpr wrapper = OpenFor(HeatExchangerType.Evaporator);

        CEvapOut result = CalcEvap(wrapper, EvapInput(), out CEvapOutStr row);

        Assert.Equal(1, result.Result);
        Assert.Equal(-1, result.ErrLevel);
        Assert.Equal(56.333, result.TotalCapacity, 3);
        Assert.Equal(9.5, result.BrineMeanTemp);
        Assert.Equal(10, result.BrineFlowRate);
        // Level -1 (no warning) appears in the text row as a single space; level 0 appears as "!!"
        // and level 1 as "?".
        Assert.Equal(" ", row.strErrLevel);
        Assert.Equal("1", row.strResult);
        Assert.Equal("E-200", row.strModel);
        Assert.Equal("56.333", row.strTotalCapacity);
        Assert.Equal("9.5", row.strBrineMeanTemp);
        Assert.Equal("12", row.strBrineInTemp);
    }

    [Fact]
    public void CalcHeatPumpEvapRatesTheBrineSide()
    {
        CSTDLLWrpr wrapper = OpenFor(HeatExchangerType.HeatPumpEvap);

        CHeatPumpEvapOut result = Assert.Single(wrapper.CalcHeatPumpEvap(new CHeatPumpEvapIn
        {
            Model = "H-50", BrineSpecHeat = 4186, BrineDens = 1000, BrineInTemp = 10, BrineOutTemp = 6,
            BrineFlowRate = 5, NomCapacity = 25, TC = 1, FlagRTDew = 1, NCircuits = 2,
            MinCapacityMargin = -10, MaxCapacityMargin = 10,
        }));

        Assert.Equal(-1, result.ErrLevel);
        // 5/3600 × 1000 × 4186 × 4 / 1000 = 23.256 kW, a margin of about −7 %, inside −10 to 10,
        // so the level stays -1.
        Assert.Equal(23.256, result.TotalCapacity, 3);
        Assert.Equal(8, result.BrineMeanTemp);
        Assert.Equal(1, result.TCDew);
        // With FlagRTDew 1, TC fills only the dew slot, so TCEnd keeps the undefined marker.
        Assert.Equal(Undefined, result.TCEnd);
        Assert.Equal(2, result.NCircuits);
    }

    [Fact]
    public void CalcTMeanReturnsMeanTemperatures()
    {
        string sError = "x";
        long lngError = -1;
        CSTDLLWrpr wrapper = new CSTDLLWrpr();

        // No session is opened: the mean-temperature calculation works without one. TeBubble = 2 −
        // (42 − 38) = −2, TeStart equals it, and TeMean = (−2 + 2) / 2 = 0.
        CRefTpOutW result = wrapper.CalcTMean(new CRefTpInW { sCfg = "A", RefCode = 7, TCbub = 38, TCdew = 42, TeDew = 2 }, ref sError, ref lngError);

        Assert.Equal(0, lngError);
        Assert.Equal(7, result.RefCode);
        Assert.Equal(42, result.TCdew);
        Assert.Equal(40, result.TcMean);
        Assert.Equal(-2, result.TeBubble);
        Assert.Equal(-2, result.TeStart);
        Assert.Equal(0, result.TeMean);
    }

    [Fact]
    public void SessionErrorsThrowExceptDatabaseOpen()
    {
        string sError = "";
        long lngError = 0;
        CSTDLLWrpr wrapper = new CSTDLLWrpr();

        // Errors from session calls are raised as Exception, with the code and the engine message
        // in the text.
        Exception close = Assert.Throws<Exception>(() => wrapper.CloseSTSession(ref sError, ref lngError));
        Assert.Contains("Errorcode: 2", close.Message);
        Assert.Contains("No session is open", close.Message);

        wrapper.OpenSTCalcSession("1.0", ref sError, ref lngError);
        // Only application types 0 to 2 are accepted, so 7 gives code 4.
        Exception app = Assert.Throws<Exception>(() => wrapper.SetApplicationType(7, ref sError, ref lngError));
        Assert.Contains("Errorcode: 4", app.Message);
        Assert.Contains("Unknown application type 7", app.Message);

        string missing = Path.Combine(AppContext.BaseDirectory, "missing.mdb");
        // Opening the database is the exception to the throwing rule: the code and a message
        // naming the path stay in the ref outputs.
        wrapper.OpenSTCalcDB(0, missing, ref sError, ref lngError);
        Assert.Equal(3, lngError);
        Assert.Contains(missing, sError);
    }

    [Fact]
    public void CalcEvapTextRowsMarkMarginAndFailedCandidates()
    {
        CSTDLLWrpr wrapper = OpenFor(HeatExchangerType.Evaporator);

        CEvapIn overMargin = EvapInput();
        // (56.333 − 40) / 40 × 100 = 40.833 % is above the maximum of 20, so the candidate is
        // warned at level 0 but still counts as a result.
        overMargin.NomCapacity = 40;
        CEvapOut warned = CalcEvap(wrapper, overMargin, out CEvapOutStr warnedRow);
        Assert.Equal(0, warned.ErrLevel);
        Assert.Equal(1, warned.Result);
        Assert.Equal("!!", warnedRow.strErrLevel);
        Assert.Equal("40.833", warnedRow.strMargin);
        Assert.Equal("56.333", warnedRow.strTotalCapacity);
        Assert.Contains("above the maximum", warnedRow.strErrMsg);

        CEvapIn noFlow = EvapInput();
        // Uses the flow of a fresh CEvapIn, which fails the engine's check that the flow is above
        // zero, so the rating fails at level 1.
        noFlow.BrineFlowRate = new CEvapIn().BrineFlowRate;
        CEvapOut failed = CalcEvap(wrapper, noFlow, out CEvapOutStr failedRow);
        Assert.Equal(1, failed.ErrLevel);
        Assert.Equal(0, failed.Result);
        Assert.Equal("?", failedRow.strErrLevel);
        // Numbers of a failed candidate, and its result flag, show as "-", while series, tube
        // material and model still come from the input.
        Assert.Equal("-", failedRow.strTotalCapacity);
        Assert.Equal("-", failedRow.strBrineInTemp);
        Assert.Equal("-", failedRow.strResult);
        Assert.Equal(failed.ErrMsg, failedRow.strErrMsg);
        Assert.Contains("Brine flow", failedRow.strErrMsg);
        Assert.Equal("E", failedRow.strSeries);
        Assert.Equal("Cu", failedRow.strTubeMat);
        Assert.Equal("E-200", failedRow.strModel);
    }

    [Fact]
    public void LaterRatingsDoNotKeepInputsOfEarlierOnes()
    {
        string sError = "";
        long lngError = 0;
        CSTDLLWrpr wrapper = OpenFor(HeatExchangerType.Evaporator);
        CEvapIn first = EvapInput();
        // OilMF and sNCircuits are set only on the first rating, so that later ratings can show
        // they were not kept.
        first.OilMF = 0.5;
        first.sNCircuits = "4";

        Assert.Equal(0.5, CalcEvap(wrapper, first, out _).OilMF);
        CEvapOut second = CalcEvap(wrapper, EvapInput(), out CEvapOutStr row);
        Assert.Equal(Undefined, second.OilMF);
        Assert.Equal("", row.strOilMF);

        CalcEvap(wrapper, first, out _);
        wrapper.SetApplicationType((int)HeatExchangerType.Condenser, ref sError, ref lngError);
        // Even after a rating with four circuits, a default condenser rating reports an empty NC.
        Assert.Equal("", Assert.Single(wrapper.CalcCond(new CCondIn())).NC);
    }

    [Fact]
    public void RatingBeforeSetupCarriesTheEngineError()
    {
        string sError = "";
        long lngError = 0;
        CSTDLLWrpr wrapper = new CSTDLLWrpr();
        wrapper.OpenSTCalcSession("1.0", ref sError, ref lngError);
        // The session is open but no database is, so the rating returns engine error 6 instead of
        // a capacity.
        wrapper.SetApplicationType((int)HeatExchangerType.HeatPumpEvap, ref sError, ref lngError);

        CHeatPumpEvapOut result = Assert.Single(wrapper.CalcHeatPumpEvap(new CHeatPumpEvapIn()));

        Assert.Equal(1, result.ErrLevel);
        Assert.Equal(6, result.Err);
        Assert.Equal("No database is open", result.ErrMsg);
        Assert.Equal(Undefined, result.TotalCapacity);
    }

    [Fact]
    public void CalcTMeanReportsDewBelowBubble()
    {
        string sError = "";
        long lngError = 0;
        CSTDLLWrpr wrapper = new CSTDLLWrpr();

        // Dew below bubble gives code 8, and every mean temperature stays at the undefined marker.
        CRefTpOutW result = wrapper.CalcTMean(new CRefTpInW { TCbub = 42, TCdew = 38, TeDew = 2 }, ref sError, ref lngError);

        Assert.Equal(8, lngError);
        Assert.Contains("TCdew is below TCbub", sError);
        Assert.Equal(-1E+35F, result.TcMean);
    }
}
