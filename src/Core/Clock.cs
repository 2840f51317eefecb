/*
 * Wraps a list of per-installation import results. Unlike MenuList, ClockItemList is not
 * initialized and stays null until it is assigned.
 */
using SMART.WiSDoM.BI.Model._Util;
using System;
using System.Collections.Generic;

namespace SMART.WiSDoM.BI.Model.Core
{
    public class Clock: _General
    {
        public List<ClockItem> ClockItemList { get; set; }
    }

    public class ClockItem
    {
        public int Result { get; set; }
        public string Installation { get; set; }
        public DateTime LastValidImport { get; set; }
    }
}
