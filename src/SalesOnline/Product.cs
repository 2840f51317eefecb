/*
 * Holds a product catalogue: menu items plus the allergen reference list, both starting empty.
 * Each MenuItem stores its allergens as a bit mask, and dmi_Allergens unpacks that mask into
 * 1-based bit positions.
 */
using System.Collections.Generic;
using System.Linq;

namespace SMART.WiSDoM.BI.Model.SalesOnline
{
    public class Product: SMART.WiSDoM.BI.Model._Util._General
    {
        public List<MenuItem> Menu { get; set; } = new List<MenuItem>();
        public List<C_Allergen> Allergens { get; set; } = new List<C_Allergen>();
    }

    public class MenuItem
    {
        public int dmi_pk { get; set; }
        public int dmi_dm_fk { get; set; }
        public string dmi_Code { get; set; }
        public System.Guid dmi_GUID { get; set; }
        public string dmi_BERef { get; set; }
        public string dmi_Name { get; set; }
        public string dmi_ShortDescription { get; set; }
        public string dmi_LongDescription { get; set; }
        public decimal dmi_Price { get; set; }
        public string dmi_URL_1 { get; set; }
        public string dmi_URL_2 { get; set; }
        public string dmi_URL_3 { get; set; }
        public int dmi_Order { get; set; }
        /// <summary>
        /// Defaults to 1, so a newly built item counts as a single unit.
        /// </summary>
        public int dmi_ItemQty { get; set; } = 1;
        public bool dmi_HasCustomize { get; set; }
        public int dmi_wc_CustomizeType_fk { get; set; }
        public bool dmi_IsInStock { get; set; }
        public long dmi_AllergenBitMask { get; set; }

        /// <summary>
        /// Writes the mask in binary and reverses it so that index 0 is the lowest bit, then turns
        /// each digit into its bit value. Each non-zero value is mapped to its 1-based position
        /// through IndexOf, which finds the right slot because every set bit has a distinct
        /// power-of-two value. Example: mask 5 gives "101", then [1,0,4], then [1,0,3], and the
        /// result is [1,3]. Mask 0 yields an empty list. The list is recomputed on every read.
        /// </summary>
        public List<int> dmi_Allergens
        {
            get
            {
                var binary = System.Convert.ToString(dmi_AllergenBitMask, 2);

                List<int> i_list = binary.Reverse().Select((c, i) => (c - '0') * (1 << i)).ToList();

                i_list = i_list.Select((s) => (s > 0) ? i_list.IndexOf(s) + 1 : 0)
                               .Where((x) => (x > 0)).ToList();

                return i_list;
            }
        }

        public bool _allergenfail { get; set; }
        public bool _favorite { get; set; } // only used for FE
    }

    public class C_Allergen
    {
        public long calg_pk { get; set; }
        public string calg_AllergenName { get; set; }
        public string calg_ImageName { get; set; }
        public string calg_BERef { get; set; }
    }

    /// <summary>
    /// Reports success plus either a check number or an error code and message.
    /// </summary>
    public class TS_Result
    {
        public bool IsSuccess { get; set; }
        public string CheckNum { get; set; }
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }
}
