/*
 * Plain holder for a type name, a list flag and result text, with no behaviour.
 */
namespace SMART.WiSDoM.BI.Model._Util
{
    public class _Dynamic
    {
        public string Type { get; set; }
        public bool IsList { get; set; }
        public string Result { get; set; }
    }
}
