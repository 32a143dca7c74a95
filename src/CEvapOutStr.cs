/*
 * Holds evaporator results and inputs as text, one public string field per value, so a whole
 * result set can be passed around in string form.
 */
namespace VelleRex
{
    public class CEvapOutStr
    {
        /// <summary>
        /// These string fields start as null until assigned, and the class itself does no
        /// conversion between numbers and text.
        /// </summary>
        public string strResult, strModel, strErrLevel, strMargin, strCFG;
        public string strHTSExtSmooth, strNTubes, strTubeL;
        public string strBaffles, strConn_sTu_IN, strConn_sTu_OUT, strConn_sSh_IN;
        public string strConn_sSh_OUT, strAppType, strErr;
        public string strASMEmodel, strErrMsg, strDelTime;
        public string strFlags, strNC, strNC_ON, strBrineVol;
        public string strTubeLength, strHEXLength;
        public string strRefReserve, strRefVol, strShellIDE, strPEDcategory;
        public string strSeries, strTubeMat, strFlagRTDew, strFlagPhysProp;
        public string strFlowCnf, strNRowsC, strDist, strTeDewCalc;
        public string strBrineFlowRate, strBrineInTemp, strBrineOutTemp;
        public string strBrineDp, strRefDp, strRefDpCondExpV;
        public string strRefMassFlow, strMinRMFRCirc;
        public string strVelRef, strGRef, strHF;
        public string strMaxVFRShell, strMinVFRShell, strBrineFreezP;
        public string strMeanHTC, strLMTD;
        public string strTeDewCalcOHC, strTRefOut, strRefDpNoDist;
        public string strTeStart, strVaporInQuality, strRefDpDist;
        public string strTRefInDist, strXRefInDist, strVRefOut;
        public string strVShellCross, strReShellCross, strVShellWindow, strVShellNozzle;
        /// <summary>
        /// Pass counts are held as text here, while CCondOut keeps its matching pass counts as
        /// double.
        /// </summary>
        public string strRefNPasses, strBrineNPasses, strVRefVapor;
        public string strPsat;
        public string strTotalCapacity;
        public string strBrineCode, strBrineConc;
        public string strBrineMeanTemp, strBrineSpecHeat;
        public string strBrineTherCond, strBrineDens, strBrineDynVisc;
        public string strRefCode;
        public string strNomCapacity;
        public string strTeDewNom, strSuperHeat;
        public string strTcBub, strTcDew, strT_ExpV_In;
        public string strSubC;
        public string strFoulingFactorShell, strFoulingFactorTubes;
        public string strOilMF, strOilDynVisc;

        /// <summary>
        /// Unlike the other fields, strMSG starts as a one-element array, so it is not null on a
        /// new instance and strMSG[0] can be read before any assignment; assigning a different
        /// array changes that length.
        /// </summary>
        public string[] strMSG = new string[] { "" };


    }
}
