/*
 * Holds one installation's settings, loaded from the first row of a data set's first table, plus
 * helpers that interpret them. LoadInstallationObject checks the data set and copies each column
 * into fields. It turns the active and forced-diagnostic columns into both nullable booleans and
 * enum flags, and attaches the supplied reference list. FileVersion_Check compares local and
 * server file versions and records the result in FileVersion. VerticalCode and InstallationAppType
 * translate the stored vertical key and connection type into codes, and InstallationVersion shares
 * the same reference-lookup base.
 */
using System;
using System.Collections.Generic;
using System.Data;

using SMART.WiSDoM.BI.Utility;
using System.Linq;

using System.Text.Json.Serialization;

namespace SMART.WiSDoM.BI.Model
{
    /// <summary>
    /// Field-based model. InstallationFlag stays false on a new instance and is set true only at
    /// the end of a successful LoadInstallationObject, so a loaded object can be told from a
    /// default one.
    /// </summary>
    public class InstallationObject : Abstract_InstallationObject
    {
        /// <summary>
        /// Represents whether the installation was loaded successfully
        /// </summary>
        public bool InstallationFlag;
        /// <summary>
        /// Primary key value which company a particular installation belongs to
        /// </summary>
        public int CompanyPK;
        /// <summary>
        /// Text form of CompanyPK from the shared converter; it is computed on each read, so it
        /// always follows the current field value.
        /// </summary>
        public string CompanyPKString
        {
            get
            {
                return CONVERT_TO.String(CompanyPK);
            }
        }
        /// <summary>
        /// The company code which installation belongs to
        /// </summary>
        public string CompanyCode;
        /// <summary>
        /// Primary key value of the installation
        /// </summary>
        public int InstallationPK;
        /// <summary>
        /// Name of the installation (may be empty)
        /// </summary>
        public string InstallationName;
        /// <summary>
        /// The system GUID representing the current installation
        /// </summary>
        public string InstallationGUID;
        /// <summary>
        /// The version number FROM the query file
        /// </summary>
        public string QueryFileVersion;
        /// <summary>
        /// The version number FROM the CRG map file
        /// </summary>
        public string MapFileVersion;
        /// <summary>
        /// The last valid diagnostic timestamp on the server
        /// </summary>
        public string LRN_Date_Diagnostic;
        /// <summary>
        /// The last valid dimension timestamp on the server
        /// </summary>
        public string LRN_Date_Dimension;
        /// <summary>
        /// The last valid fact timestamp on the server
        /// </summary>
        public string LRN_Date_Facts;
        /// <summary>
        /// Nullable forms of the database flags. Each holds the raw cell only when that cell is
        /// stored as a boolean, and null for DBNull or any other stored type.
        /// </summary>
        public bool? bDiagnosticOverride_Flag;
        public bool? bDimensionOverride_Flag;
        public bool? bAuthorization_Flag;

        /// <summary>
        /// Enum forms come from parsing the cell text, so a text cell such as "True" gives
        /// Authorized here while bAuthorization_Flag stays null.
        /// </summary>
        public DIAG_FlagOverride DiagnosticOverride_Flag;
        public DIAG_Authorization Authorization_Flag;

        public string CallName_DIAG_Check;
        public string CallName_DIAG_Full;
        public string CallName_DIM;
        public string CallName_FACTS;
        /// <summary>
        /// Loaded as-is from the interval columns with no range checks, so zero or negative values
        /// pass through.
        /// </summary>
        public int Interval_DIAG;
        public int Interval_DIM;
        public int Interval_FACTS;
        public int Interval_FACTS_SAFETY;
        public string Interval_Allow_FROM;
        public string Interval_Allow_TO;
        public bool? bSaveRequestLocally_Flag;
        public bool? bSaveDimensionLocally_Flag;

        public string ConnectionType;

        /// <summary>
        /// Maps the numeric vertical key to a short code: null when VerticalFK is null or empty,
        /// one of ten fixed codes for listed keys, and "UNKNOWN" for any other number. For example
        /// "20002" gives "S" and "20003" gives "UNKNOWN".
        /// </summary>
        public string VerticalCode
        {
            get
            {
                if (string.IsNullOrEmpty(VerticalFK))
                    return null;
                else
                {
                    // Parsing is left to the shared converter, which decides how non-numeric text
                    // is treated; any int it returns that is not listed falls to the default case.
                    var iVFK = CONVERT_TO.Int(VerticalFK);
                    switch (iVFK)
                    {
                        case 20001:
                            return "FB";
                        case 20002:
                            return "S";
                        case 20009:
                            return "SF";
                        case 20012:
                            return "XML";
                        case 20005:
                            return "FBO";
                        case 20008:
                            return "MC";
                        case 20010:
                            return "W";
                        case 20011:
                            return "E";
                        case 20014:
                            return "BOB";
                        case 20013:
                            return "L";
                        default:
                            return "UNKNOWN";
                    }
                }
            }
        }
        /// <summary>
        /// Kept as text exactly as read from wi_wc_Vertical_fk; VerticalCode converts it on every
        /// read.
        /// </summary>
        public string VerticalFK;
        /// <summary>
        /// Set only when the source table has a wi_locb_fk column; otherwise it stays 0.
        /// </summary>
        public long LocationFK { get; set; }

        /// <summary>
        /// The version of the file the user already has locally
        /// </summary>
        public DIAG_FileVersion FileVersion;
        /// <summary>
        /// Represents whether the query file can be sent instead of the entire file
        /// </summary>
        public DIAG_HashComparison QFHash;

        /// <summary>
        /// Not assigned by LoadInstallationObject, which fills DiagnosticOverride_Flag instead.
        /// </summary>
        public DIAG_FlagOverride DiagFlagOverride;

        /// <summary>
        /// Converts the cell to text and runs bool.TryParse on it, which accepts "true" or "false"
        /// in any case with surrounding whitespace. Any other text, including numbers such as "1",
        /// leaves false.
        /// </summary>
        private static bool BooleanFlag(Object flagValue)
        {
            try
            {
                bool returnValue = false;
                bool.TryParse(CONVERT_TO.String(flagValue), out returnValue);
                return returnValue;
            }
            catch (Exception ex)
            {

                throw;
            }
        }

        /// <summary>
        /// Test if this installation needs a query file update
        /// </summary>
        /// <param name="fileVersion"></param>
        /// <returns></returns>
        public DIAG_FileVersion FileVersion_Check(object fileVersion, string apiFileVersion)
        {
            // Stores its verdict in FileVersion as well as returning it. Equal versions, or either
            // side being "NO_FILE", count as SameFileVersion; anything else is
            // FileVersionOutDated, e.g. local "4" against server "5". The comparison is ordinal
            // and case-sensitive. apiFileVersion must be non-null once the first test fails,
            // because the second test calls Equals on it.
            try
            {
                //local file version (my file) is the same as the API file version (server file)
                if (fileVersion != null && CONVERT_TO.String(fileVersion).Equals(apiFileVersion))
                    return FileVersion = DIAG_FileVersion.SameFileVersion;
                else if (CONVERT_TO.String(fileVersion).Equals("NO_FILE") || apiFileVersion.Equals("NO_FILE"))
                    return FileVersion = DIAG_FileVersion.SameFileVersion;
                else
                    return FileVersion = DIAG_FileVersion.FileVersionOutDated;
            }
            catch (Exception ex)
            {

                throw;
            }
        }

        /// <summary>
        /// Builds an installation from the first row of the first table only; further rows and
        /// tables are ignored. A null data set, no tables or an empty first table raise
        /// ArgumentException. Any column failure is rethrown, so a caller never gets a half-filled
        /// object. The supplied reference list is attached by reference, not copied.
        /// </summary>
        public static InstallationObject LoadInstallationObject(DataSet ds, List<InstallationReference> _irefs)
        {
            var return_object = new InstallationObject();
            try
            {
                if (ds == null)
                    throw new ArgumentException("DataSet object is NULL");
                if (ds.Tables.Count <= 0)
                    throw new ArgumentException("DataSet object is Empty");
                if (ds.Tables.Count > 0)
                {
                    DataTable dt = ds.Tables[0];
                    if (dt.Rows.Count == 0)
                        throw new ArgumentException("DataTable object is Empty");

                    DataRow dr = dt.Rows[0];

                    // load in all values from the datatable to the object
                    return_object.CompanyPK = CONVERT_TO.Int(dr["_company"]);
                    // Columns read without a Contains check are required: the DataRow indexer
                    // throws ArgumentException for a missing column, which aborts the whole load.
                    return_object.CompanyCode = CONVERT_TO.String(dr["wi_Company_code"]);
                    return_object.InstallationPK = CONVERT_TO.Int(dr["wi_pk"]);
                    return_object.InstallationName = CONVERT_TO.String(dr["wi_InstallationName"]);
                    return_object.InstallationGUID = CONVERT_TO.String(dr["wi_InstallationGUID"]);
                    return_object.QueryFileVersion = CONVERT_TO.String(dr["wi_QueryFileVersion"]);
                    // wi_MapFileVersion is optional; a table without it yields an empty string
                    // rather than null.
                    if (dt.Columns.Contains("wi_MapFileVersion"))
                        return_object.MapFileVersion = CONVERT_TO.String(dr["wi_MapFileVersion"]);
                    else
                        return_object.MapFileVersion = string.Empty;


                    // Each last-run timestamp falls back to 2018/01/01 when the cell is DBNull. It
                    // is then converted to a DateTime and passed to the converter with the format
                    // yyyy-MM-ddTHH:mm:ss, so all three fields share one text layout.
                    object _dobj = dr["wi_LastRunTime_Diag"];

                    return_object.LRN_Date_Diagnostic = CONVERT_TO.String(CONVERT_TO.DateTime(_dobj==DBNull.Value?"2018/01/01":_dobj)
                        , "yyyy-MM-ddTHH:mm:ss");
                    _dobj = dr["wi_LastRunTime_Dim"];
                    return_object.LRN_Date_Dimension = CONVERT_TO.String(CONVERT_TO.DateTime(_dobj == DBNull.Value ? "2018/01/01" : _dobj)
                        , "yyyy-MM-ddTHH:mm:ss");
                    _dobj = dr["wi_LastRunTime_Facts"];
                    return_object.LRN_Date_Facts = CONVERT_TO.String(CONVERT_TO.DateTime(_dobj == DBNull.Value ? "2018/01/01" : _dobj)
                        , "yyyy-MM-ddTHH:mm:ss");

                    // The same wi_Active cell feeds both forms: the as-cast keeps a stored boolean
                    // or gives null, while BooleanFlag parses its text for the enum.
                    return_object.bAuthorization_Flag = dr["wi_Active"] as bool?;
                    return_object.Authorization_Flag = BooleanFlag(dr["wi_Active"]) ?
                                            DIAG_Authorization.Authorized :
                                            DIAG_Authorization.NotAuthorized;
                    // Only the diagnostic override also gets an enum form; the dimension override
                    // is kept only as a nullable boolean.
                    return_object.bDimensionOverride_Flag = dr["wi_Force_DimRun"] as bool?;
                    return_object.bDiagnosticOverride_Flag = dr["wi_Force_DiagRun"] as bool?;
                    return_object.DiagnosticOverride_Flag = BooleanFlag(dr["wi_Force_DiagRun"]) ?
                                                DIAG_FlagOverride.ON :
                                                DIAG_FlagOverride.OFF;
                    return_object.bSaveRequestLocally_Flag = dr["wi_SaveRequestLocally"] as bool?;
                    return_object.bSaveDimensionLocally_Flag = dr["wi_SaveDimensionLocally"] as bool?;

                    return_object.CallName_DIAG_Check = CONVERT_TO.String(dr["wi_CallNameDiagCheck"]);
                    return_object.CallName_DIAG_Full = CONVERT_TO.String(dr["wi_CallNameDiagFull"]);
                    return_object.CallName_DIM = CONVERT_TO.String(dr["wi_CallNameDim"]);
                    return_object.CallName_FACTS = CONVERT_TO.String(dr["wi_CallNameFacts"]);
                    return_object.Interval_DIAG = CONVERT_TO.Int(dr["wi_IntervalDiagDays"]);
                    return_object.Interval_DIM = CONVERT_TO.Int(dr["wi_IntervalDimMinutes"]);
                    return_object.Interval_FACTS = CONVERT_TO.Int(dr["wi_IntervalFactsMinutes"]);
                    return_object.Interval_FACTS_SAFETY = CONVERT_TO.Int(dr["wi_IntervalFactsSafteyOHSeconds"]);
                    return_object.Interval_Allow_FROM = CONVERT_TO.String(dr["wi_AllowFromTime"]);
                    return_object.Interval_Allow_TO = CONVERT_TO.String(dr["wi_AllowFromTo"]);
                    return_object.VerticalFK = CONVERT_TO.String(dr["wi_wc_Vertical_fk"]);
                    return_object.ConnectionType = CONVERT_TO.String(dr["wi_ConnectionType"]);

                    // wi_locb_fk is optional; without it LocationFK keeps its default of 0.
                    if (dt.Columns.Contains("wi_locb_fk"))
                        return_object.LocationFK = CONVERT_TO.Long(dr["wi_locb_fk"]);

                    return_object.InstallationREFs = _irefs;
                    // Set last, only after every read above has succeeded.
                    return_object.InstallationFlag = true;
                }
            }
            catch (Exception ex)
            {

                throw;
            }

            return return_object;
        }

        /// <summary>
        /// Classifies ConnectionType, accepting two spellings per type: a _V1 name and a C_ name.
        /// Null, empty or unlisted values give INVALID. Matching is exact and case-sensitive, so
        /// "c_micros" gives INVALID. JsonIgnore keeps this property out of System.Text.Json output.
        /// </summary>
        [JsonIgnore]
        public VERTICAL_TYPE InstallationAppType
        {
            get
            {
                if (string.IsNullOrEmpty(ConnectionType))
                    return VERTICAL_TYPE.INVALID;

                switch (this.ConnectionType)
                {
                    case "MICROSRES3700_V1":
                    case "C_MICROS":
                        return VERTICAL_TYPE.MICROS;

                    case "SIMS_V1":
                    case "C_SIMS":
                        return VERTICAL_TYPE.SIMS;

                    case "SIMPHONY_V1":
                    case "C_SIMPHONY":
                        return VERTICAL_TYPE.SIMP;

                    case "SIMPHONYSERVICE_V1":
                    case "C_SIMPHONYSERVICE":
                        return VERTICAL_TYPE.SIMPS;

                    case "SALESFORCE_V1":
                    case "C_SALESFORCE":
                        return VERTICAL_TYPE.SALESFORCE;

                    default:
                        return VERTICAL_TYPE.INVALID;
                }
            }
        }
    }

    /// <summary>
    /// Carries a version string, a connection type and source and destination column lists,
    /// alongside the inherited reference list; it has no logic of its own.
    /// </summary>
    public class InstallationVersion : Abstract_InstallationObject
    {
        public string IVersion;
        public string ConnType;
        public List<string> SourceColumns;
        public List<string> DestinationColumns;
    }
}
