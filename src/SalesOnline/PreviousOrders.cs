/*
 * Holds cart headers and cart lines as two separate lists, both starting empty rather than null.
 */
using System.Collections.Generic;

namespace SMART.WiSDoM.BI.Model.SalesOnline
{
    public class PreviousOrders
    {
        public List<F_Cart_Header> cartHeaders { get; set; } = new List<F_Cart_Header>();
        public List<F_Cart_Line> cartLines { get; set; } = new List<F_Cart_Line>();
    }
}
