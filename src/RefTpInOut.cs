/*
 * CRefTpOutW extends CRefTpInW, so one object carries the input temperatures plus the computed
 * ones; RefCode is long here, not double.
 */
namespace VelleRex
{
    public class CRefTpInW
    {
        public string sCfg;
        public long RefCode;
        public float TCbub;
        public float TCdew;
        public float SubC;
        public float TeDew;

    }
    public class CRefTpOutW:CRefTpInW
    {
        public float TeStart;
        public float TeMean;
        public float TeBubble;
        public float TcMean;
    }
}
