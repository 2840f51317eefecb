/*
 * Exercises the harvester model classes: building and searching a MapStructure, splitting flagged
 * column mappings, sorting and serializing query files, and generating a placeholder query from a
 * DataTable. It also covers loading an InstallationObject from its database row, mapping vertical
 * and connection codes, and the small result and query-model types. Two helpers build the inputs:
 * Table makes empty tables with named columns, and InstallationDataSet makes a one-row
 * installation table. Each test builds its own objects, so no state is shared between them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;
using SMART.WiSDoM.BI.Model;
using Xunit;

namespace SMART.WiSDoM.BI.Model.Tests
{
    public class HarvesterTests
    {
        /// <summary>
        /// Columns.Add with only a name makes string columns; the table has no rows, which is
        /// enough for the map and column checks.
        /// </summary>
        private static DataTable Table(string name, params string[] columns)
        {
            DataTable dt = new DataTable(name);
            foreach (string c in columns)
                dt.Columns.Add(c);
            return dt;
        }

        [Fact]
        public void Map_structure_is_built_per_table_and_found_by_source_or_target_name()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>
            {
                { "sales table", Table("sales table", "id", "amount") },
                { "items", Table("items", "code") }
            };

            // With prefix wbi each table maps to a bracketed target name, with prefix and table
            // name joined by an underscore and the space kept: sales table gives [wbi_sales
            // table].
            MapStructure map = MapStructure.CreateFromDataStructure(dict, "wbi");

            Assert.Equal("[wbi_sales table]", map.Records[0].TargetName_ORIG);
            Assert.Equal(new[] { "id", "amount" }, map.Records[0].SourceColumns);
            // Lookup accepts the source name with its space written as an underscore, the plain
            // source name, or the target name with or without brackets.
            Assert.Same(map.Records[0], map.GetMapEntry("sales_table"));
            Assert.Same(map.Records[0], map.GetMapEntry("sales table"));
            Assert.Same(map.Records[1], map.GetMapEntry("[wbi_items]"));
            Assert.Same(map.Records[1], map.GetMapEntry("wbi_items"));
            Assert.Null(map.GetMapEntry("unknown"));
            // A prefix that already ends in an underscore is not doubled, and with no prefix the
            // target is the bare table name without brackets.
            Assert.Equal("[wbi_items]", MapStructure.CreateFromDataStructure(dict, "wbi_").Records[1].TargetName_ORIG);
            Assert.Equal("items", MapStructure.CreateFromDataStructure(dict).Records[1].TargetName_ORIG);
        }

        [Fact]
        public void Map_entry_splits_flagged_columns_and_checks_the_source_table()
        {
            MapStructure.MapEntry entry = new MapStructure.MapEntry("sales", "[wbi_sales]", new Dictionary<string, string>
            {
                { "id", "sale_id" },
                { "amount", "SUM::total" }
            });

            // A mapping value of the form FLAG::column is split: the clean mapping keeps only the
            // column after ::, and the flag is recorded under the source column.
            Assert.Equal(new Dictionary<string, string> { { "id", "sale_id" }, { "amount", "total" } }, entry.Clean_ColumnMapping);
            Assert.Equal(new Dictionary<string, string> { { "amount", "SUM" } }, entry.FlaggedColumns);
            Assert.Equal(new[] { "sale_id", "total" }, entry.DestinationColumns);

            DataTable full = Table("sales", "id", "amount");
            Assert.True(entry.CheckAgainstTable(ref full));
            DataTable partial = Table("sales", "id");
            // When a source column is missing from the table, the check throws ArgumentException
            // naming that column in brackets instead of returning false.
            ArgumentException ex = Assert.Throws<ArgumentException>(() => entry.CheckAgainstTable(ref partial));
            Assert.Contains("[amount]", ex.Message);
        }

        [Fact]
        public void Query_file_sorts_queries_and_builds_one_from_a_table()
        {
            QueryFile qf = new QueryFile
            {
                File_Version = Guid.NewGuid(),
                File_Version_Name = "v2",
                Queries = new List<QueryEntry>
                {
                    new QueryEntry("dim", "SELECT 1", "D", "t_dim", "be"),
                    new QueryEntry("fact", "SELECT 2", "F", "t_fact", "be")
                }
            };

            // Queries are split by their type argument: D to dimensions, F to facts.
            Assert.Equal("dim", Assert.Single(qf.Queries_OfType_Dimensions).Name);
            Assert.Equal("fact", Assert.Single(qf.Queries_OfType_Facts).Name);
            Assert.Equal("v2", qf.Get_Raw().File_Version_Name);
            // Get_Raw hands back the same Queries list, not a copy, so changes to either are seen
            // through both.
            Assert.Same(qf.Queries, qf.Get_Raw().Queries);

            // A JSON round trip keeps the version Guid, the commands and table names, and the
            // type-based split.
            QueryFile loaded = JsonConvert.DeserializeObject<QueryFile>(JsonConvert.SerializeObject(qf));
            Assert.Equal(qf.File_Version, loaded.File_Version);
            Assert.Equal("SELECT 2", Assert.Single(loaded.Queries_OfType_Facts).Command);
            Assert.Equal("t_fact", loaded.Queries[1].TableName);

            NA_QueryFile na = new NA_QueryFile();
            Assert.Equal("N/A", na.Get_Raw().File_Version_Name);
            Assert.Null(na.Get_Raw().Queries);
            // The N/A file has no query list, and its dimension and fact filters give null rather
            // than empty lists.
            Assert.Null(na.Queries_OfType_Dimensions);
            QueryFile naAsQueryFile = na;
            // The same N/A answers come through a QueryFile-typed reference, so code holding the
            // base type sees them too.
            Assert.Null(naAsQueryFile.Queries_OfType_Dimensions);
            Assert.Null(naAsQueryFile.Queries_OfType_Facts);
            Assert.Equal("N/A", naAsQueryFile.Get_Raw().File_Version_Name);

            DataTable dt = new DataTable("stock");
            dt.Columns.Add("name", typeof(string));
            dt.Columns.Add("qty", typeof(int));
            dt.Columns.Add("tags]x", typeof(string[]));
            dt.Rows.Add("a", 1, new[] { "x", "y" });
            // Built from a table with type D, the query selects a placeholder per column: 0 AS
            // [be_ref] first, then '' for string and string[] columns and 0 for int. A ] inside a
            // column name is doubled, so tags]x becomes [tags]]x].
            QueryEntry entry = new QueryEntry(dt, "D");
            Assert.Equal("SELECT 0 AS [be_ref], '' AS [name], 0 AS [qty], '' AS [tags]]x]", entry.Command);
            // The constructor also rewrites string[] cells of the source table in place, joining
            // them with commas: x and y become the single value x,y.
            Assert.Equal(new[] { "x,y" }, (string[])dt.Rows[0]["tags]x"]);
            Assert.Equal("stock", entry.TableName);
            Assert.Equal("be_ref", entry.BeRef);
        }

        /// <summary>
        /// Builds the one-row wi table that LoadInstallationObject reads. Columns not assigned
        /// below, such as the installation name, the dimension run time and the safety interval,
        /// stay DBNull, and the tests use them to check fallbacks; withOptional adds the map file
        /// version and location columns.
        /// </summary>
        private static DataSet InstallationDataSet(bool withOptional)
        {
            DataTable dt = new DataTable("wi");
            foreach (string c in new[] { "_company", "wi_pk", "wi_IntervalDiagDays", "wi_IntervalDimMinutes", "wi_IntervalFactsMinutes", "wi_IntervalFactsSafteyOHSeconds" })
                dt.Columns.Add(c, typeof(int));
            foreach (string c in new[] { "wi_Company_code", "wi_InstallationName", "wi_InstallationGUID", "wi_QueryFileVersion", "wi_CallNameDiagCheck",
                                         "wi_CallNameDiagFull", "wi_CallNameDim", "wi_CallNameFacts", "wi_AllowFromTime", "wi_AllowFromTo", "wi_wc_Vertical_fk", "wi_ConnectionType" })
                dt.Columns.Add(c, typeof(string));
            foreach (string c in new[] { "wi_LastRunTime_Diag", "wi_LastRunTime_Dim", "wi_LastRunTime_Facts" })
                dt.Columns.Add(c, typeof(DateTime));
            foreach (string c in new[] { "wi_Active", "wi_Force_DimRun", "wi_Force_DiagRun", "wi_SaveRequestLocally", "wi_SaveDimensionLocally" })
                dt.Columns.Add(c, typeof(bool));
            if (withOptional)
            {
                dt.Columns.Add("wi_MapFileVersion", typeof(string));
                dt.Columns.Add("wi_locb_fk", typeof(long));
            }

            DataRow dr = dt.NewRow();
            dr["_company"] = 3;
            dr["wi_pk"] = 11;
            dr["wi_IntervalDiagDays"] = 1;
            dr["wi_IntervalDimMinutes"] = 60;
            dr["wi_IntervalFactsMinutes"] = 15;
            dr["wi_Company_code"] = "ACME";
            dr["wi_InstallationGUID"] = "9f0c4c1e-6a1b-4f5e-9a53-0a4f2f7d9b11";
            dr["wi_QueryFileVersion"] = "1.0.3";
            dr["wi_CallNameDim"] = "DIM";
            dr["wi_AllowFromTime"] = "06:00";
            // Vertical key 20005 and connection type C_SIMPHONY are expected to load as vertical
            // code FBO and app type SIMP.
            dr["wi_wc_Vertical_fk"] = "20005";
            dr["wi_ConnectionType"] = "C_SIMPHONY";
            dr["wi_LastRunTime_Diag"] = new DateTime(2024, 5, 6, 7, 8, 9);
            dr["wi_Active"] = true;
            dr["wi_Force_DimRun"] = false;
            dr["wi_Force_DiagRun"] = true;
            dr["wi_SaveRequestLocally"] = false;
            dr["wi_SaveDimensionLocally"] = true;
            if (withOptional)
            {
                dr["wi_MapFileVersion"] = "7";
                dr["wi_locb_fk"] = 900L;
            }
            dt.Rows.Add(dr);

            DataSet ds = new DataSet();
            ds.Tables.Add(dt);
            return ds;
        }

        [Fact]
        public void Installation_object_is_loaded_from_its_row()
        {
            List<InstallationReference> refs = new List<InstallationReference>
            {
                new InstallationReference { Name_Query = "q_sales", Name_Table = "t_sales" },
                new InstallationReference { Name_Query = "q_items", Name_Table = "t_items" }
            };

            InstallationObject io = InstallationObject.LoadInstallationObject(InstallationDataSet(true), refs);

            Assert.True(io.InstallationFlag);
            Assert.Equal(3, io.CompanyPK);
            Assert.Equal("3", io.CompanyPKString);
            Assert.Equal("ACME", io.CompanyCode);
            Assert.Equal(11, io.InstallationPK);
            Assert.Equal("", io.InstallationName);
            Assert.Equal("1.0.3", io.QueryFileVersion);
            Assert.Equal("7", io.MapFileVersion);
            Assert.Equal(900, io.LocationFK);
            // Run times come out as yyyy-MM-ddTHH:mm:ss text; a null dimension run time falls back
            // to 2018-01-01T00:00:00.
            Assert.Equal("2024-05-06T07:08:09", io.LRN_Date_Diagnostic);
            Assert.Equal("2018-01-01T00:00:00", io.LRN_Date_Dimension);
            // wi_Active true gives Authorized and wi_Force_DiagRun true gives the diagnostic
            // override ON.
            Assert.Equal(DIAG_Authorization.Authorized, io.Authorization_Flag);
            Assert.Equal(DIAG_FlagOverride.ON, io.DiagnosticOverride_Flag);
            Assert.False(io.bDimensionOverride_Flag);
            Assert.True(io.bSaveDimensionLocally_Flag);
            Assert.Equal(60, io.Interval_DIM);
            // A null safety interval loads as 0.
            Assert.Equal(0, io.Interval_FACTS_SAFETY);
            Assert.Equal("DIM", io.CallName_DIM);
            Assert.Equal("06:00", io.Interval_Allow_FROM);
            Assert.Equal("FBO", io.VerticalCode);
            Assert.Equal(VERTICAL_TYPE.SIMP, io.InstallationAppType);
            Assert.Same(refs[1], io.GetInstallationReference_QueryName("q_items"));
            Assert.Same(refs[0], io.GetInstallationReference_TableName("t_sales"));
            Assert.Null(io.GetInstallationReference_QueryName("none"));

            // FileVersion_Check compares the installed version with the latest: equal gives
            // SameFileVersion, different gives FileVersionOutDated, and the result of the call
            // just made is also held in FileVersion.
            Assert.Equal(DIAG_FileVersion.SameFileVersion, io.FileVersion_Check("1.0.3", "1.0.3"));
            Assert.Equal(DIAG_FileVersion.FileVersionOutDated, io.FileVersion_Check("1.0.2", "1.0.3"));
            Assert.Equal(DIAG_FileVersion.FileVersionOutDated, io.FileVersion);
            // NO_FILE as the installed version, or a null installed version against a latest of
            // NO_FILE, counts as the same version rather than outdated.
            Assert.Equal(DIAG_FileVersion.SameFileVersion, io.FileVersion_Check("NO_FILE", "1.0.3"));
            Assert.Equal(DIAG_FileVersion.SameFileVersion, io.FileVersion_Check(null, "NO_FILE"));

            // Without the optional columns the loader gives an empty map file version and location
            // 0 instead of failing.
            DataSet plain = InstallationDataSet(false);
            plain.Tables[0].Rows[0]["wi_Active"] = false;
            plain.Tables[0].Rows[0]["wi_Force_DiagRun"] = false;
            io = InstallationObject.LoadInstallationObject(plain, refs);
            Assert.Equal("", io.MapFileVersion);
            Assert.Equal(0, io.LocationFK);
            Assert.Equal(DIAG_Authorization.NotAuthorized, io.Authorization_Flag);
            Assert.Equal(DIAG_FlagOverride.OFF, io.DiagnosticOverride_Flag);

            // With every flag column null, the nullable bool flags stay null and authorization
            // falls back to NotAuthorized.
            foreach (string c in new[] { "wi_Active", "wi_Force_DimRun", "wi_Force_DiagRun", "wi_SaveRequestLocally", "wi_SaveDimensionLocally" })
                plain.Tables[0].Rows[0][c] = DBNull.Value;
            io = InstallationObject.LoadInstallationObject(plain, refs);
            Assert.Null(io.bAuthorization_Flag);
            Assert.Null(io.bSaveDimensionLocally_Flag);
            Assert.Equal(DIAG_Authorization.NotAuthorized, io.Authorization_Flag);
        }

        [Fact]
        public void Installation_load_refuses_a_missing_or_empty_data_set()
        {
            // A null data set, one with no tables and one whose table has no rows are each refused
            // with ArgumentException.
            Assert.Throws<ArgumentException>(() => InstallationObject.LoadInstallationObject(null, null));
            Assert.Throws<ArgumentException>(() => InstallationObject.LoadInstallationObject(new DataSet(), null));
            DataSet noRows = InstallationDataSet(false);
            noRows.Tables[0].Rows.Clear();
            Assert.Throws<ArgumentException>(() => InstallationObject.LoadInstallationObject(noRows, null));
        }

        [Theory]
        [InlineData(null, null, null, VERTICAL_TYPE.INVALID)]
        [InlineData("20001", "FB", "MICROSRES3700_V1", VERTICAL_TYPE.MICROS)]
        [InlineData("20002", "S", "SIMS_V1", VERTICAL_TYPE.SIMS)]
        [InlineData("20014", "BOB", "SIMPHONYSERVICE_V1", VERTICAL_TYPE.SIMPS)]
        [InlineData("20013", "L", "C_SALESFORCE", VERTICAL_TYPE.SALESFORCE)]
        [InlineData("12345", "UNKNOWN", "OTHER", VERTICAL_TYPE.INVALID)]
        public void Installation_vertical_and_app_type_come_from_their_codes(string verticalFK, string verticalCode, string connectionType, VERTICAL_TYPE appType)
        {
            // VerticalCode and InstallationAppType follow from VerticalFK and ConnectionType set
            // directly, without loading a row; a null or unknown pair gives a null code and
            // INVALID.
            InstallationObject io = new InstallationObject { VerticalFK = verticalFK, ConnectionType = connectionType };

            Assert.Equal(verticalCode, io.VerticalCode);
            Assert.Equal(appType, io.InstallationAppType);
        }

        [Fact]
        public void Installation_exception_carries_the_installation_guid()
        {
            Guid guid = Guid.NewGuid();
            InvalidOperationException inner = new InvalidOperationException("db down");

            InstallationException ex = new InstallationException(guid, inner);

            // The installation Guid's text becomes the message, and the cause is kept as inner
            // exception.
            Assert.Equal(guid.ToString(), ex.Message);
            Assert.Same(inner, ex.InnerException);
        }

        [Fact]
        public void Diagnostic_result_reports_and_finds_its_references()
        {
            InstallationReference sales = new InstallationReference { Name_Query = "q_sales" };
            DiagnosticResult result = new DiagnosticResult
            {
                DiagnosticResultType = DIAG_ResultType.OK,
                Authorization = DIAG_Authorization.Authorized,
                FileVersion_Flag = DIAG_FileVersion.SameFileVersion,
                FileVersion_Latest = "1.0.3",
                Installation_Query_References = new List<InstallationReference> { new InstallationReference { Name_Query = "q_other" }, sales }
            };

            // The report joins result type, authorization, file version flag and latest version
            // with " - ".
            Assert.Equal("OK - Authorized - SameFileVersion - 1.0.3", result.ReportResult);
            // References are found by Name_Query, past a non-matching first entry; no match gives
            // null.
            Assert.Same(sales, result.GetInstallationReference("q_sales"));
            Assert.Null(result.GetInstallationReference("none"));
        }

        [Fact]
        public void Query_models_give_the_installation_guid_and_grim_parameters()
        {
            Guid guid = Guid.NewGuid();
            Generic_QueryModel generic = new Generic_QueryModel { InstallationName = guid.ToString() };
            Assert.Equal(guid, generic.InstallationGUID);
            generic.InstallationName = "";
            Assert.NotEqual(Guid.Empty, generic.InstallationGUID);
            // With an empty name each read yields a new non-empty Guid, so two reads differ.
            Assert.NotEqual(generic.InstallationGUID, generic.InstallationGUID);

            DateTime stamp = new DateTime(2024, 1, 2);
            Grim_QueryModel grim = new Grim_QueryModel("127.0.0.1")
            {
                io = new InstallationObject { CompanyPK = 3, InstallationPK = 11 },
                LastRunNumber = 42,
                hrs_RunType = "DIM",
                hrs_Status = "OK",
                hrs_Timestamp = stamp,
                hrs_Message = "done"
            };
            // SP_Parameters lists company PK, installation PK, last run number, run type, status,
            // timestamp and message in that order; the run number must come out as a long, since
            // 42L would not equal a boxed int 42.
            Assert.Equal(new object[] { 3, 11, 42L, "DIM", "OK", stamp, "done" }, grim.SP_Parameters);
        }
    }
}
