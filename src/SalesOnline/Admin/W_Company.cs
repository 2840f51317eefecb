/*
 * A company row that pairs its key and vertical reference with a display name, an icon path and a
 * per-company connection string.
 */
using System;

namespace SMART.WiSDoM.BI.Model.SalesOnline.Admin
{
    public class W_Company
    {
        public DateTime _dateCreated { get; set; } // used only for FE (column has default)
        public int wco_Company_pk { get; set; }
        public int wco_wc_Vertical_fk { get; set; }
        public string wco_ConnectionString { get; set; }
        public string wco_CompanyName { get; set; }
        public string wco_IconPath { get; set; }
    }
}
