// Stand-in for the engine library sTcsIDLL, which is its maker's and can't be had here.
// It keeps a session, a database path and an application, and rates one candidate a call from the
// brine side of the inputs alone: mean temperature, capacity and capacity margin. Every other
// input it only echoes into the result slots that the wrapper reads.
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Globalization;
using System.IO;

namespace sTcsIDLL
{
    public class stDLLMain
    {
        public const float UNDEF = -1E+35F;

        // Input slots of each application (condenser, evaporator, heat-pump evaporator): specific
        // heat, density, brine in and out temperatures, brine flow, nominal capacity, minimum and
        // maximum margin; then the result slots of the brine mean temperature and the capacity.
        private static readonly int[][] Slots =
        {
            new[] { 2, 4, 11, 12, 13, 10, 47, 48, 89, 133 },
            new[] { 3, 5, 12, 13, 14, 11, 49, 50, 23, 75 },
            new[] { 2, 4, 11, 12, 13, 10, 47, 48, 82, 121 },
        };

        // Inputs echoed into the results of each application, as pairs of result slot and input slot.
        private static readonly int[][] Echoes =
        {
            new[] { 88, 12, 137, 2, 138, 3, 139, 4, 140, 5, 110, 19, 190, 14 },
            new[] { 1, 1, 2, 2, 3, 8, 4, 11, 5, 14, 6, 12, 8, 19, 9, 20, 10, 21, 12, 15, 13, 23, 22, 13, 74, 18,
                    88, 3, 89, 4, 90, 5, 91, 6, 92, 55, 105, 9, 106, 10, 223, 7, 228, 57, 229, 18 },
            new[] { 81, 12, 125, 2, 126, 3, 127, 4, 128, 5, 197, 39 },
        };

        private bool boSession;
        private string sDBPath;
        private int iApp = -1;

        public void OpenSession(string sSWVers, ref string sError, ref long lngError)
        {
            if (string.IsNullOrEmpty(sSWVers))
            {
                SetError(1, "No software version given", ref sError, ref lngError);
                return;
            }
            boSession = true;
            SetError(0, "", ref sError, ref lngError);
        }

        public void OpenDB(int iPVER, string sDBPath, ref string sError, ref long lngError)
        {
            if (!boSession)
            {
                SetError(2, "No session is open", ref sError, ref lngError);
            }
            else if (!File.Exists(sDBPath))
            {
                SetError(3, "No database at " + sDBPath, ref sError, ref lngError);
            }
            else
            {
                this.sDBPath = sDBPath;
                SetError(0, "", ref sError, ref lngError);
            }
        }

        public void SetApplication(int appType, ref string sError, ref long lngError)
        {
            if (appType < 0 || appType >= Slots.Length)
            {
                SetError(4, "Unknown application type " + appType, ref sError, ref lngError);
                return;
            }
            iApp = appType;
            SetError(0, "", ref sError, ref lngError);
        }

        public void CloseSession(ref string sError, ref long lngError, OleDbConnection cn)
        {
            if (!boSession)
            {
                SetError(2, "No session is open", ref sError, ref lngError);
                return;
            }
            boSession = false;
            sDBPath = null;
            iApp = -1;
            SetError(0, "", ref sError, ref lngError);
        }

        public void ConvertSTEvapInput(ref float[] flCalcIn, string sUnit, ref string sError, ref long lngError)
        {
            if (sUnit != "SI")
            {
                SetError(5, "Unknown unit system " + sUnit, ref sError, ref lngError);
                return;
            }
            SetError(0, "", ref sError, ref lngError);
        }

        public void CalculateSTHEX(cDLL_Inputs DataIn, ref cDLL_Outputs[] DataOut, ref string sError, ref long lngError, ref int iRTH)
        {
            string sCause = !boSession ? "No session is open" : sDBPath == null ? "No database is open" : iApp < 0 ? "No application is set" : null;
            if (sCause != null)
            {
                SetError(6, sCause, ref sError, ref lngError);
                DataOut = new[] { new cDLL_Outputs { boResult = false, iErrLevel = 1, lngErr = lngError, sErrMsg = sError } };
                return;
            }

            float[] flIn = DataIn.flCalcIn;
            int[] s = Slots[iApp];
            cDLL_Outputs o = new cDLL_Outputs
            {
                iApp = iApp,
                sSeries = DataIn.sSeries,
                sModel = DataIn.sModel,
                sTubeMaterial = DataIn.sTubeMat,
                sCFG = DataIn.sCfg_C,
                sNC = DataIn.sNC,
                sNC_ON = DataIn.sNC_ON,
                sNRowsC = DataIn.sNRowsC,
                sDistr = DataIn.sDist,
            };
            int[] echo = Echoes[iApp];
            for (int k = 0; k < echo.Length; k += 2)
            {
                o.flROUT[echo[k]] = flIn[echo[k + 1]];
            }
            if (iApp == 0 && flIn[19] != UNDEF && flIn[20] != UNDEF)
            {
                o.flROUT[109] = flIn[19] + flIn[20];
            }
            if (iApp == 2)
            {
                o.flROUT[flIn[24] == 1 ? 120 : 119] = flIn[17];
            }

            float cp = flIn[s[0]], dens = flIn[s[1]], tIn = flIn[s[2]], tOut = flIn[s[3]], flow = flIn[s[4]], nominal = flIn[s[5]];
            string sMsg = "";
            o.iErrLevel = -1;
            if (cp <= 0 || dens <= 0 || flow <= 0 || tIn == UNDEF || tOut == UNDEF)
            {
                o.iErrLevel = 1;
                sMsg = "Brine flow, density and specific heat must be above zero and both brine temperatures given";
            }
            else
            {
                o.flROUT[s[8]] = (tIn + tOut) / 2;
                float capacity = flow / 3600 * dens * cp * Math.Abs(tIn - tOut) / 1000;
                o.flROUT[s[9]] = capacity;
                if (nominal > 0)
                {
                    float margin = (capacity - nominal) / nominal * 100;
                    o.sMargin = Text(margin);
                    if (flIn[s[6]] != UNDEF && margin < flIn[s[6]])
                    {
                        o.iErrLevel = 0;
                        sMsg = "Capacity margin " + o.sMargin + " % is below the minimum";
                    }
                    else if (flIn[s[7]] != UNDEF && margin > flIn[s[7]])
                    {
                        o.iErrLevel = 0;
                        sMsg = "Capacity margin " + o.sMargin + " % is above the maximum";
                    }
                }
            }
            o.boResult = o.iErrLevel != 1;
            o.sErrMsg = sMsg;
            o.sMSG = new[] { sMsg };
            DataOut = new[] { o };
            SetError(0, "", ref sError, ref lngError);
        }

        public void FormatSTEvapOutput(cDLL_Outputs[] DataOut, ref List<CDLL_OutStr> sDataOut, ref string sError, ref long lngError)
        {
            sDataOut = new List<CDLL_OutStr>();
            foreach (cDLL_Outputs o in DataOut)
            {
                float[] r = o.flROUT;
                sDataOut.Add(new CDLL_OutStr
                {
                    strResult = o.boResult ? "1" : "0",
                    strAppType = o.iApp.ToString(CultureInfo.InvariantCulture),
                    strErrLevel = o.iErrLevel.ToString(CultureInfo.InvariantCulture),
                    strErr = o.lngErr.ToString(CultureInfo.InvariantCulture),
                    strBrineVol = Text(o.flShellVolume),
                    strTubeLength = Text(o.flLength),
                    strRefReserve = Text(o.flRefReserve),
                    strRefVol = Text(o.flRefVolume),
                    strShellIDE = Text(o.flShellDE),
                    strBrineCode = Text(r[1]),
                    strBrineConc = Text(r[2]),
                    strRefCode = Text(r[3]),
                    strNomCapacity = Text(r[4]),
                    strBrineFlowRate = Text(r[5]),
                    strBrineInTemp = Text(r[6]),
                    strSuperHeat = Text(r[8]),
                    strTcBub = Text(r[9]),
                    strSubC = Text(r[10]),
                    strFoulingFactorShell = Text(r[12]),
                    strFoulingFactorTubes = Text(r[13]),
                    strBrineOutTemp = Text(r[22]),
                    strBrineMeanTemp = Text(r[23]),
                    strVShellCross = Text(r[28]),
                    strReShellCross = Text(r[29]),
                    strVShellNozzle = Text(r[32]),
                    strVShellWindow = Text(r[36]),
                    strBrineDp = Text(r[45]),
                    strVRefOut = Text(r[50]),
                    strRefDpNoDist = Text(r[57]),
                    strVelRef = Text(r[58]),
                    strVRefVapor = Text(r[58]),
                    strRefDpDist = Text(r[59]),
                    strXRefInDist = Text(r[60]),
                    strRefDp = Text(r[64]),
                    strRefDpCondExpV = Text(r[65]),
                    strVaporInQuality = Text(r[72]),
                    strTeStart = Text(r[73]),
                    strTeDewCalc = Text(r[74]),
                    strTotalCapacity = Text(r[75]),
                    strLMTD = Text(r[77]),
                    strTeDewCalcOHC = Text(r[80]),
                    strTRefOut = Text(r[81]),
                    strPsat = Text(r[84]),
                    strBrineSpecHeat = Text(r[88]),
                    strBrineTherCond = Text(r[89]),
                    strBrineDens = Text(r[90]),
                    strBrineDynVisc = Text(r[91]),
                    strRefMassFlow = Text(r[92]),
                    strGRef = Text(r[94]),
                    strHF = Text(r[99]),
                    strMinRMFRCirc = Text(r[100]),
                    strOilMF = Text(r[105]),
                    strOilDynVisc = Text(r[106]),
                    strMaxVFRShell = Text(r[108]),
                    strTRefInDist = Text(r[111]),
                    strRefNPasses = Text(r[149]),
                    strBrineNPasses = Text(r[150]),
                    strBaffles = Text(r[185]),
                    strNTubes = Text(r[194]),
                    strHTSExtSmooth = Text(r[221]),
                    strBrineFreezP = Text(r[223]),
                    strTcDew = Text(r[228]),
                    strTeDewNom = Text(r[229]),
                    strMinVFRShell = Text(r[230]),
                    strMeanHTC = Text(r[232]),
                    strT_ExpV_In = Text(r[234]),
                });
            }
            SetError(0, "", ref sError, ref lngError);
        }

        public CRefTpOut CalcTMean(CRefTpIn inData, ref string sError, ref long lngError)
        {
            CRefTpOut outData = new CRefTpOut
            {
                sCfg = inData.sCfg,
                RefCode = inData.RefCode,
                TCbub = inData.TCbub,
                TCdew = inData.TCdew,
                SubC = inData.SubC,
                TeDew = inData.TeDew,
                TeStart = UNDEF,
                TeMean = UNDEF,
                TeBubble = UNDEF,
                TcMean = UNDEF,
            };
            if (inData.TCdew < inData.TCbub)
            {
                SetError(8, "TCdew is below TCbub", ref sError, ref lngError);
                return outData;
            }
            outData.TcMean = (inData.TCbub + inData.TCdew) / 2;
            outData.TeBubble = inData.TeDew - (inData.TCdew - inData.TCbub);
            outData.TeStart = outData.TeBubble;
            outData.TeMean = (outData.TeStart + inData.TeDew) / 2;
            SetError(0, "", ref sError, ref lngError);
            return outData;
        }

        private static string Text(float value)
        {
            return value == UNDEF ? "" : value.ToString("0.###", CultureInfo.InvariantCulture);
        }

        private static void SetError(long code, string message, ref string sError, ref long lngError)
        {
            lngError = code;
            sError = message;
        }
    }
}
