/*
 * Carries the outcome of a diagnostic check: status flags, force and save options, call names,
 * intervals, connection settings, a query file and per-query installation references. Callers look
 * up a reference by query name with GetInstallationReference. ReportResult turns the main flags
 * into a one-line summary.
 */
using SMART.WiSDoM.BI.Utility;
using System;
using System.Collections.Generic;

namespace SMART.WiSDoM.BI.Model
{
    public class DiagnosticResult
    {
        // Diagnostic
        public DIAG_ResultType DiagnosticResultType;
        public DIAG_Authorization Authorization;
        public DIAG_FileVersion FileVersion_Flag;
        public DIAG_HashComparison QFHash_Flag;

        public string FileVersion_Latest;
        public bool? ForceFlag_DIAG;
        public bool? ForceFlag_DIM;
        public bool? SaveLocally_REQ;
        public bool? SaveLocally_DIM;

        public string CallName_DIAG_Check;
        public string CallName_DIAG_Full;
        public string CallName_DIM;
        public string CallName_FACTS;

        public int Interval_DIAG;
        public int Interval_DIM;
        public int Interval_FACTS;
        public int Interval_FACTS_SAFETY;
        public string Interval_Allow_FROM;
        public string Interval_Allow_TO;

        public string LRN_FACTS;
        public string LRN_DIMS;
        public string LRN_DIAG;

        public string Connection_ODBC_Name;

        public int LOG_RETENTION_DAYS;


        public QueryFile JSON_QUERYFILE;

        public string COMPANY;

        public string Latest_HarvesterVersion;

        public string ConnectionOverride;

        public string ERROR_MESSAGE;

        public List<InstallationReference> Installation_Query_References;
        /// <summary>
        /// Returns the first reference whose Name_Query exactly equals query_name (ordinal,
        /// case-sensitive), or null when none match; Installation_Query_References must be set
        /// first, since a foreach over a null list throws NullReferenceException.
        /// </summary>
        public InstallationReference GetInstallationReference(string query_name)
        {
            foreach (InstallationReference i in Installation_Query_References)
                if (i.Name_Query == query_name)
                    return i;

            return null;
        }

        /// <summary>
        /// Joins result type, authorization, file-version flag and latest version with " - ",
        /// rendering each enum through CONVERT_TO.String; a null FileVersion_Latest leaves the last
        /// slot empty.
        /// </summary>
        public string ReportResult => string.Format("{0} - {1} - {2} - {3}", CONVERT_TO.String(DiagnosticResultType), CONVERT_TO.String(Authorization), CONVERT_TO.String(FileVersion_Flag), FileVersion_Latest); 
    }
}
