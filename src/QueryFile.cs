/*
 * Models a versioned set of query entries. QueryFile splits its queries by the type codes "D" and
 * "F" and can return a plain base copy. NA_QueryFile overrides these to return null lists and a
 * fixed "N/A" version with an empty GUID. QueryEntry holds one query's text and table, and its
 * DataTable constructor generates a SELECT of typed literals from a table's columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;
using System.Linq;
using System.Text;
using SMART.WiSDoM.BI.Utility;

namespace SMART.WiSDoM.BI.Model
{
    public class Abstract_QueryFile
    {
        public Guid File_Version;
        public string File_Version_Name;
        public DateTime File_Version_Date;
        public List<QueryEntry> Queries;
    }

    public class QueryFile : Abstract_QueryFile
    {
        /// <summary>
        /// Filters by exact, case-sensitive Type "D" into a new list on each read; a null Queries
        /// list throws NullReferenceException.
        /// </summary>
        public virtual List<QueryEntry> Queries_OfType_Dimensions
        {
            get
            {
                List<QueryEntry> dimensions = new List<QueryEntry>();
                foreach (QueryEntry qe in Queries)
                {
                    if (qe.Type == "D")
                        dimensions.Add(qe);
                }
                return dimensions;
            }
        }

        /// <summary>
        /// Same filter for Type "F"; entries of any other type appear in neither list.
        /// </summary>
        public virtual List<QueryEntry> Queries_OfType_Facts
        {
            get
            {
                List<QueryEntry> facts = new List<QueryEntry>();
                foreach (QueryEntry qe in Queries)
                {
                    if (qe.Type == "F")
                        facts.Add(qe);
                }
                return facts;
            }
        }

        /// <summary>
        /// Returns a new base object whose Queries is the same list instance, not a copy, so edits
        /// to it show in this file.
        /// </summary>
        public virtual Abstract_QueryFile Get_Raw()
        {
            return new Abstract_QueryFile()
            {
                File_Version = this.File_Version,
                File_Version_Date = File_Version_Date,
                File_Version_Name = File_Version_Name,
                Queries = Queries
            };
        }

    }

    public class NA_QueryFile : QueryFile
    {
        /// <summary>
        /// Returns null rather than an empty list, so callers must check before iterating.
        /// </summary>
        public override List<QueryEntry> Queries_OfType_Dimensions
        {
            get
            {
                return null;
            }
        }

        public override List<QueryEntry> Queries_OfType_Facts
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Reports an empty GUID, DateTime.MinValue and the name "N/A" with no queries, whatever
        /// this instance's own fields hold.
        /// </summary>
        public override Abstract_QueryFile Get_Raw()
        {
            return new Abstract_QueryFile()
            {
                File_Version = Guid.Empty,
                File_Version_Date = DateTime.MinValue,
                File_Version_Name = "N/A",
                Queries = null
            };
        }
    }

    public class QueryEntry
    {
        public string Name;
        public string Command;
        public string Type;
        public string TableName;
        /// <summary>
        /// Excluded from JSON, so a deserialized entry always starts with CanMap true.
        /// </summary>
        [JsonIgnore]
        public bool CanMap = true;
        public string BeRef;

        /// <summary>
        /// Marked as the constructor Newtonsoft.Json uses when deserializing an entry.
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        public QueryEntry(string name, string cmd, string type, string tname, string beref)
        {
            this.Name = name;
            this.Command = cmd;
            this.Type = type;
            this.TableName = tname;
            this.BeRef = beref;
        }

        /// <summary>
        /// Used in place of a query template with a datatable we already have; this will create a query command with the columns from
        /// the datatable
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="type"></param>
        public QueryEntry(DataTable dt, string type)
        {
            // Builds Command as a SELECT of constant literals, one per column, led by a zero
            // be_ref column. String and string-array columns get '' and every other type gets 0.
            // For columns Name (string) and Qty (int) it yields "SELECT 0 AS [be_ref], '' AS
            // [Name], 0 AS [Qty]".
            try
            {
                Name = dt.TableName;
                TableName = dt.TableName;
                Type = type;
                BeRef = "be_ref";

                StringBuilder sb = new StringBuilder();

                sb.Append("SELECT 0 AS [be_ref],");

                foreach (DataColumn dc in dt.Columns)
                {
                    string ct = string.Empty;
                    switch (dc.DataType.Name.ToUpper())
                    {
                        case "STRING":
                            ct = "''";
                            break;

                        case "STRING[]":
                            // Changes the caller's table: each string-array cell becomes one
                            // comma-joined element, or an empty array when the join is empty, so
                            // {"a","b"} becomes {"a,b"}. A DBNull cell fails the cast.
                            foreach (DataRow dr in dt.Rows)
                            {
                                string[] arr = (string[])dr[dc];
                                string jarr = string.Join(",", arr);
                                dr[dc] = string.IsNullOrEmpty(jarr) ? new string[] { } : new string[] { jarr };
                            }
                            ct = "''";
                            break;

                        default:
                            ct = "0";
                            break;
                    }

                    // Closing brackets are doubled, so a name like "a]b" becomes [a]]b] inside the
                    // bracketed identifier.
                    string cn = dc.ColumnName.Replace("]", "]]");
                    sb.Append(string.Format(" {0} AS [{1}],", ct, cn));
                }

                // Drops the trailing comma. With no columns it removes the one after [be_ref],
                // leaving "SELECT 0 AS [be_ref]".
                sb.Remove(sb.Length - 1, 1);
                Command = CONVERT_TO.String(sb);
            }
            catch (Exception ex)
            {

                throw;
            }
        }
    }
}
