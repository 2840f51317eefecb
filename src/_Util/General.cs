/*
 * Result code and description default to 0 and a success message until set.
 */
namespace SMART.WiSDoM.BI.Model._Util
{
    public class _General
    {
        public int ResultCode { get; set; } = 0;
        public string ResultDescription { get; set; } = "API CALL SUCCESS";
    }
}
