/*
 * Carries menu rows as a flat list inside a _General-derived wrapper, and the list starts empty.
 * Each Menu row stores its own key, a parent key, a root key, a level, an order and path strings,
 * so the hierarchy is expressed through key references rather than nested objects.
 */
using SMART.WiSDoM.BI.Model._Util;
using System.Collections.Generic;

namespace SMART.WiSDoM.BI.Model.Core
{
    public class MenuList:_General
    {
        public List<Menu> MenuItems { get; set; } = new List<Menu>();
    }

    public class Menu
    {
        public int _company { get; set; } // used only for FE (column has default)
        public int wm_pk { get; set; }
        public string wm_Name { get; set; }
        public string wm_Description { get; set; }
        public string wm_IconPath { get; set; }
        /// <summary>
        /// This is a non-nullable int, so an unset parent reads as 0 rather than null.
        /// </summary>
        public int wm_wm_Parent_fk { get; set; }
        public string wm_PkPath { get; set; }
        public string wm_NamePath { get; set; }
        public int wm_Level { get; set; }
        public int wm_Order { get; set; }
        public int wm_wm_Root_fk { get; set; }
        public int wm_wc_ControllerType_fk { get; set; }
        public string wm_Controller { get; set; }
        public string wm_ExtraParameters { get; set; }
        public int wm_wc_Dataset_fk { get; set; }
        public string wm_NameParent { get; set; }
        public string wm_NameRoot { get; set; }
        public string wm_ConnectionStringName { get; set; }
        public int wm_wc_License_fk { get; set; }
        public int wm_wc_PeriodicType_fk { get; set; }
        public int wm_wc_LocationType_fk { get; set; }
        /// <summary>
        /// Holds whole seconds only, so a sub-second interval cannot be expressed.
        /// </summary>
        public int wm_RefreshTimerInSeconds { get; set; }
        public string wm_CSS_FilePathURL { get; set; }
        public string wm_JS_FilePathURL { get; set; }
    }
}
