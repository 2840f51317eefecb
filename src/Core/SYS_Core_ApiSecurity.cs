using System.Security.Cryptography;

namespace SMART.WiSDoM.BI.Model.Core
{
    public class _ApiSecurity
    {
        public int _company { get; set; } // used only for FE (column has default)
        public int _installation { get; set; } // used only for FE (column has default)
        /// <summary>
        /// This is an int, so an unset vertical reads as 0 rather than null.
        /// </summary>
        public int apifu_wc_Vertical_fk { get; set; }
        public string apifu_ServerName { get; set; }
        public string apifu_DatabaseName { get; set; }
    }
}
