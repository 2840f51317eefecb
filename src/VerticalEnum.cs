/*
 * Installation app types; INVALID (-1) marks an unrecognized connection type.
 */
namespace SMART.WiSDoM.BI.Model
{
    public enum VERTICAL_TYPE
    {
        INVALID = -1,
        MICROS = 1,
        SIMS = 2,
        SIMP = 3,
        SIMPS = 4,
        SALESFORCE = 5
    }
}
