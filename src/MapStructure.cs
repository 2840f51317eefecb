/*
 * Describes how source tables map to target tables and columns. CreateFromDataStructure builds one
 * entry per named DataTable with an identity column mapping and an optional prefixed, bracketed
 * target name, and GetMapEntry finds an entry by source or target name with several fallbacks.
 * Each MapEntry stores raw names and a source-to-destination column map whose values may carry a
 * flag as flag::destination. Clean_ColumnMapping strips that flag, FlaggedColumns extracts it, and
 * SourceColumns and DestinationColumns come from the cleaned map. CheckAgainstTable confirms that
 * an entry's source columns exist in a real table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;

using SMART.WiSDoM.BI.Utility;

namespace SMART.WiSDoM.BI.Model
{
    /// <summary>
    /// Carries no message or data; callers tell the situation apart by exception type alone.
    /// </summary>
    [Serializable()]
    public class MapFileException : Exception
    {
        public MapFileException() : base() { }
    }

    [Serializable()]
    public class MapFileAlreadyExistsException : Exception
    {
        public MapFileAlreadyExistsException() : base() { }
    }

    public class MapStructure
    {
        public MapEntry[] Records;

        /// <summary>
        /// Every dictionary value must be a DataTable, otherwise the cast throws
        /// InvalidCastException. Without a prefix the target name is the key itself. With one, an
        /// underscore is added only when the prefix lacks a trailing one, and the result is
        /// bracketed: prefix "stg" or "stg_" with key "Orders" both give "[stg_Orders]".
        /// </summary>
        public static MapStructure CreateFromDataStructure(Dictionary<string, object> dict, string prefix = null)
        {
            try
            {
                var m = new List<MapEntry>();
                foreach (string table in dict.Keys)
                {
                    string SourceName_ORIG = table;
                    string TargetName_ORIG = string.IsNullOrEmpty(prefix) ? table : string.Format("[{0}{1}{2}]", prefix, prefix.EndsWith("_") ? string.Empty : "_", table);
                    Dictionary<string, string> sourceColumnMapping = new Dictionary<string, string>();
                    DataTable dt = (DataTable)dict[table];
                    // Each column maps to itself, so a fresh map renames nothing and carries no
                    // flags.
                    foreach (DataColumn dc in dt.Columns)
                    {
                        sourceColumnMapping.Add(dc.ColumnName, dc.ColumnName);
                    }
                    m.Add(new MapEntry(SourceName_ORIG
                                            , TargetName_ORIG
                                            , sourceColumnMapping));
                }

                return new MapStructure()
                {
                    Records = m.ToArray()
                };
            }
            catch (Exception ex)
            {

                throw;
            }
        }

        /// <summary>
        /// Tries four passes and stops at the first hit: fixed source or fixed target name, then
        /// fixed source or bracketed fixed target, then the same two with the raw source name.
        /// Fixed names turn spaces into underscores. For source "Sales Data" with target
        /// "[stg_Sales Data]", "Sales_Data" matches in pass one, "stg_Sales_Data" in pass two and
        /// "Sales Data" only in pass three. Returns null when no pass matches.
        /// </summary>
        public MapStructure.MapEntry GetMapEntry(string name)
        {
            try
            {
                var me = (from r in Records where (r.SourceName_FIXED == name || r.TargetName_FIXED == name) select r).FirstOrDefault();
                if (me == null)
                    me = (from r in Records where (r.SourceName_FIXED == name || r.TargetName_FIXED_SQUARED == string.Format("[{0}]", name)) select r).FirstOrDefault();

                if (me == null)
                    me = (from r in Records where (r.SourceName_ORIG == name || r.TargetName_FIXED == name) select r).FirstOrDefault();
                if (me == null)
                    me = (from r in Records where (r.SourceName_ORIG == name || r.TargetName_FIXED_SQUARED == string.Format("[{0}]", name)) select r).FirstOrDefault();

                return me;
            }
            catch (Exception ex)
            {

                throw;
            }
        }

        public class MapEntry
        {
            /// <summary>
            /// Backing fields for the raw names and the column map. The JSON-visible properties
            /// expose them directly, while the derived properties are recomputed on each read.
            /// </summary>
            string sName;
            string tName;

            Dictionary<string, string> maps;

            public string SourceName_ORIG { get { return sName; } set { sName = value; } }
            public string TargetName_ORIG { get { return tName; } set { tName = value; } }

            [JsonIgnore]
            public string SourceName_FIXED { get { return sName.Replace(" ", "_"); } }

            [JsonIgnore]
            public string TargetName_FIXED
            {
                get
                {
                    return tName.Replace(" ", "_");
                }
            }

            /// <summary>
            /// Brackets the fixed target name and collapses doubled brackets, so an already
            /// bracketed "[stg_Orders]" stays "[stg_Orders]" and a bare "Orders" becomes
            /// "[Orders]".
            /// </summary>
            [JsonIgnore]
            public string TargetName_FIXED_SQUARED
            {
                get
                {
                    return string.Format("[{0}]", TargetName_FIXED)
                                    .Replace("[[", "[")
                                    .Replace("]]", "]");
                }
            }

            public Dictionary<string, string> ColumnMapping { get { return maps; } set { maps = value; } }

            /// <summary>
            /// Both lists are rebuilt from Clean_ColumnMapping on each access, so destinations
            /// already have their flag prefixes removed, and editing a returned list does not
            /// change the entry.
            /// </summary>
            [JsonIgnore]
            public List<string> SourceColumns
            {
                get
                {
                    List<string> SourceColumns = new List<string>();

                    foreach (string column in Clean_ColumnMapping.Keys)
                    {
                        SourceColumns.Add(column);
                    }
                    return SourceColumns;
                }
            }

            [JsonIgnore]
            public List<string> DestinationColumns
            {
                get
                {
                    List<string> DestinationColumns = new List<string>();

                    foreach (string column in Clean_ColumnMapping.Keys)
                    {
                        DestinationColumns.Add(Clean_ColumnMapping[column]);
                    }
                    return DestinationColumns;
                }
            }

            private MapEntry()
            {

            }

            /// <summary>
            /// Stores the given dictionary itself, so later changes made by the caller show through
            /// ColumnMapping and every derived property.
            /// </summary>
            public MapEntry(string sname, string tname, Dictionary<string, string> maps)
            {
                this.sName = sname;
                this.tName = tname;
                this.maps = maps;
            }

            /// <summary>
            /// Returns true only when every source column of this entry exists in the table. At the
            /// first missing column it throws ArgumentException naming that column.
            /// </summary>
            public bool CheckAgainstTable(ref DataTable _dt)
            {
                try
                {
                    string[] sc = SourceColumns.ToArray();

                    foreach (string c in sc)
                    {
                        if (!_dt.Columns.Contains(c))
                        {
                            Clean_ColumnMapping.Remove(c);
                            throw new ArgumentException(string.Format("Loaded MapStructure does not match Source Table. Column: [{0}]", c));
                        }
                            
                    }

                    return true;
                }
                catch (Exception ex)
                {

                    throw;
                }
            }

            /// <summary>
            /// Builds a new dictionary on each read in which a flagged value keeps only the part
            /// after "::", so "key::OrderId" becomes "OrderId"; unflagged values pass through
            /// unchanged. Empty pieces are dropped before indexing, so a value like "::OrderId"
            /// leaves one piece and index 1 throws.
            /// </summary>
            [Newtonsoft.Json.JsonIgnore]
            public Dictionary<string, string> Clean_ColumnMapping
            {
                get
                {
                    try
                    {
                        Dictionary<string, string> res_maps = new Dictionary<string, string>();

                        // fix the "destination" (TargetName_FIXED) value for flagged columns
                        foreach (string k in maps.Keys)
                        {
                            string v = maps[k];

                            if (v.Contains("::"))
                                v = v.Split("::", StringSplitOptions.RemoveEmptyEntries)[1];

                            res_maps.Add(k, v);
                        }

                        return res_maps;
                    }
                    catch (Exception ex)
                    {

                        throw;
                    }
                }
            }

            /// <summary>
            /// Collects only flagged columns, mapping each source column to the part before "::",
            /// so "key::OrderId" gives "key". Unflagged columns are skipped, and an entry without
            /// flags yields an empty dictionary.
            /// </summary>
            [Newtonsoft.Json.JsonIgnore]
            public Dictionary<string, string> FlaggedColumns
            {
                get
                {
                    try
                    {
                        Dictionary<string, string> res_maps = new Dictionary<string, string>();

                        foreach (string k in maps.Keys)
                        {
                            string v = maps[k];

                            if (v.Contains("::"))
                            {
                                string[] destination_bits = v.Split("::", StringSplitOptions.RemoveEmptyEntries);
                                res_maps.Add(k, destination_bits[0]);
                            }
                            else
                                continue;
                            
                        }

                        return res_maps;
                    }
                    catch (Exception ex)
                    {

                        throw;
                    }
                }
            }
        }
    }
}
