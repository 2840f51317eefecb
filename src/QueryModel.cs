/*
 * Request models exchanged with clients. A common base carries client, installation and query-call
 * metadata, a generic model adds data structures and column enumerations, and a second model adds
 * run-status fields. That second model combines the status fields with installation keys into a
 * positional parameter array. Members marked with Newtonsoft's JsonIgnore, such as ClientIP and
 * the attached installation, are left out of its JSON output.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

using SMART.WiSDoM.BI.Utility;

namespace SMART.WiSDoM.BI.Model
{
    public abstract class Abstract_QueryModel
    {
        /// <summary>
        /// Internal, so only types in this assembly can create a model without a client IP.
        /// </summary>
        internal Abstract_QueryModel() { }
        public Abstract_QueryModel(string clientIP)
        {
            this.ClientIP = clientIP;
        }

        public string ClientType { get; set; }
        public string ClientVersion { get; set; }
        public string InstallationName { get; set; }
        public long LastRunNumber { get; set; }
        public DateTime QueryTime { get; set; }
        public string QueryFileVersion { get; set; }
        public string QueryCallName { get; set; }
        public string QueryCallType { get; set; }
        public bool? IsFirstOfMultiPart { get; set; }

        // Transient columns where we do not need metadata, but still need to send back error data.
        public string EnumeratedColumns { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public string ClientIP { get; set; }

        /// <summary>
        /// Parses InstallationName as a GUID, throwing FormatException if it is not one. When the
        /// name is null or empty it returns a new random GUID on every read, so two reads differ.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public Guid InstallationGUID
        {
            get
            {
                return
                    string.IsNullOrEmpty(InstallationName) ?
                        Guid.NewGuid() :
                        new Guid(InstallationName);
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public Generic_QueryModel GenericModel { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public InstallationObject CurrentInstallation { get; set; }

    }

    public class Generic_QueryModel : Abstract_QueryModel, IQueryModel
    {
        /// <summary>
        /// Defaults the client IP to the loopback address.
        /// </summary>
        public Generic_QueryModel() : base("127.0.0.1") { }
        public Generic_QueryModel(string clientIP) : base(clientIP) { }
        public Dictionary<string, object> DataStructures { get; set; }
        public Dictionary<string, string[]> ColumnEnumerations { get; set; }
    }

    public class Grim_QueryModel : Abstract_QueryModel
    {
        public Grim_QueryModel(string clientIP) : base(clientIP) { }

        public string hrs_RunType;
        public string hrs_Status;
        public DateTime hrs_Timestamp;
        public string hrs_Message;

        [Newtonsoft.Json.JsonIgnore]
        public InstallationObject io = null;

        /// <summary>
        /// Order is positional: company key, installation key, run number, then run type, status,
        /// timestamp and message. io must be set first, or reading this throws
        /// NullReferenceException.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public object[] SP_Parameters
        {
            get
            {
                return new object[] { io.CompanyPK, io.InstallationPK, LastRunNumber, hrs_RunType, hrs_Status, hrs_Timestamp, hrs_Message };
            }
        }
    }
}
