/*
 * Bundles what a page needs at startup: menu rows, the current user, breadcrumbs and icons. All
 * four members are created up front, so a fresh instance serializes with empty lists and a user
 * object instead of nulls.
 */
using SMART.WiSDoM.BI.Model._Util;
using System.Collections.Generic;

namespace SMART.WiSDoM.BI.Model.Core
{
    public class PageInit_Core:_General
    {
        public List<Menu> MenuItems { get; set; } = new List<Menu>();
        public W_User User { get; set; } = new W_User();
        public List<Breadcrumbs> Breadcrumbs { get; set; } = new List<Breadcrumbs>();
        public List<Icon> Icons { get; set; } = new List<Icon>();
    }

    public class Breadcrumbs
    {
        public string bc_Name { get; set; }
        /// <summary>
        /// The order value is only stored; nothing here sorts the list by it.
        /// </summary>
        public int bc_Order { get; set; }
    }

    public class Icon
    {
        public string icon_Name { get; set; }
        public string icon_Image { get; set; }
        public string icon_Function { get; set; }
        public int icon_Order { get; set; }
    }
}
