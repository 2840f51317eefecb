/*
 * Plain data holders for the sales frontend: a store's identity and contact details, and a time
 * plan made of dates with display text and times with time text. They contain no logic and create
 * none of their lists.
 */
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;

namespace wbi_salesonline_frontend.Shared
{
    public class StoreDetail
    {
        public long StorePK { get; set; }
        public string StoreName { get; set; }
        public string StoreCode { get; set; }

        public string Address { get; set; }
        public string Telephone { get; set; }
        public string Email { get; set; }
    }
    /// <summary>
    /// Both lists stay null until a caller or deserializer assigns them.
    /// </summary>
    public class TimePlanList
    {
        public List<StoreDate> StoreDates { get; set; }
        public List<StoreTime> StoreTimes { get; set; }
    }
    public class StoreDate
    {

        public DateTime date { get; set; }

        public string display { get; set; }

    }
    public class StoreTime
    {

        public DateTime date { get; set; }

        public string time { get; set; }

    }
}
