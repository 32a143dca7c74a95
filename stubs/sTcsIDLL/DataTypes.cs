// Stand-in for the engine library sTcsIDLL, which is its maker's and can't be had here.
// These are the engine's input and result records, with only the members that the wrapper uses.

namespace sTcsIDLL
{
    public class cDLL_Inputs
    {
        public string sCfg_C, sSeries, sModel, sTubeMat, sNC, sNC_ON, sShell, sTLength, sNRowsC, sBaffles, sDist;
        public float[] flCalcIn;
    }

    /// <summary>
    /// One rated candidate. Every number starts undefined.
    /// </summary>
    public class cDLL_Outputs
    {
        public bool boResult;
        public int iApp;
        public int iErrLevel;
        public long lngErr;
        public string sErrMsg, sMargin, sCFG, sModel, sSeries, sTubeMaterial, sNC, sNC_ON, sNRowsC, sDistr;
        public string sASMEmodel, sFlags, sPEDcategory, sDelTime;
        public string Conn_sTu_IN, Conn_sTu_OUT, Conn_sSh_IN, Conn_sSh_OUT;
        public string[] sMSG = { "" };
        public float flLength = stDLLMain.UNDEF, flRefReserve = stDLLMain.UNDEF, flRefVolume = stDLLMain.UNDEF;
        public float flShellDE = stDLLMain.UNDEF, flShellVolume = stDLLMain.UNDEF;
        public float[] flROUT = NewUndefined(235);

        private static float[] NewUndefined(int length)
        {
            float[] values = new float[length];
            System.Array.Fill(values, stDLLMain.UNDEF);
            return values;
        }
    }

    /// <summary>
    /// One candidate's results as text.
    /// </summary>
    public class CDLL_OutStr
    {
        public string strResult, strAppType, strErrLevel, strErr, strBrineVol, strTubeLength, strRefReserve, strRefVol, strShellIDE;
        public string strBrineFlowRate, strBrineInTemp, strBrineOutTemp, strBrineMeanTemp, strBrineDp, strRefDp, strRefDpCondExpV;
        public string strVaporInQuality, strTeStart, strTeDewCalc, strTotalCapacity, strBrineSpecHeat, strBrineTherCond;
        public string strBrineDens, strBrineDynVisc, strRefMassFlow, strBrineFreezP, strVelRef, strGRef, strHF, strMeanHTC;
        public string strLMTD, strTeDewCalcOHC, strTRefOut, strRefDpNoDist, strRefDpDist, strTRefInDist, strXRefInDist;
        public string strVShellCross, strReShellCross, strVShellWindow, strVShellNozzle, strMinRMFRCirc, strMaxVFRShell;
        public string strMinVFRShell, strVRefVapor, strVRefOut, strPsat, strHTSExtSmooth, strNomCapacity, strTeDewNom;
        public string strFoulingFactorShell, strFoulingFactorTubes, strTcBub, strTcDew, strSubC, strT_ExpV_In, strSuperHeat;
        public string strOilMF, strOilDynVisc, strBrineCode, strBrineConc, strRefCode, strRefNPasses, strBrineNPasses;
        public string strBaffles, strNTubes;
    }

    public class CRefTpIn
    {
        public string sCfg;
        public long RefCode;
        public float TCbub, TCdew, SubC, TeDew;
    }

    public class CRefTpOut : CRefTpIn
    {
        public float TeStart, TeMean, TeBubble, TcMean;
    }
}
