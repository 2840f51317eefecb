/*
 * A data record of a reported error. It does not derive from System.Exception, so it can be stored
 * or sent but never thrown.
 */
using SMART.WiSDoM.BI.Model._Util;
using System;

namespace SMART.WiSDoM.BI.Model.Core
{
    public class UserException
    {
        public int Company { get; set; }
        public Guid Installation { get; set; }
        public DateTime Date { get; set; }
        public string Message { get; set; }
        public string StackTrace { get; set; }
        public string URL { get; set; }
    }
}
