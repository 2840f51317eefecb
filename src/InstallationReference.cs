/*
 * Describes per-installation reference entries, each tied to a query name or table name and
 * carrying a typed column and value. A base class looks entries up in its InstallationREFs list,
 * and InstallationException wraps a failure with the installation GUID as its message.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace SMART.WiSDoM.BI.Model
{
    public class InstallationReference
    {
        #region "Constants"

        /// <summary>
        /// Fixed type names. Reference_Type is a plain string property, so a reference may carry
        /// any text.
        /// </summary>
        public const string InstallationReference_Type_DATETIME = "DATETIME";
        public const string InstallationReference_Type_NUMERIC = "NUMERIC";
        public const string InstallationReference_Type_INT = "INT";
        public const string InstallationReference_Type_LONG = "LONG";

        #endregion

        public int Company { get; set; }
        public Guid InstallationGUID { get; set; }
        public string Name_Query { get; set; }
        public string Name_Table { get; set; }
        public string Reference_Type { get; set; }
        public string Reference_Column { get; set; }
        public string Reference_Value { get; set; }
    }

    public abstract class Abstract_InstallationObject
    {
        public List<InstallationReference> InstallationREFs;

        public InstallationReference GetInstallationReference_QueryName(string name)
        {
            return GetInstallationReference(name, null);
        }

        public InstallationReference GetInstallationReference_TableName(string name)
        {
            return GetInstallationReference(null, name);
        }

        /// <summary>
        /// Searches by query name first and only then by table name, returning the first match in
        /// list order; names compare with ordinal, case-sensitive equality. With both names null or
        /// empty it returns null without touching the list. A non-empty name on a null
        /// InstallationREFs throws NullReferenceException.
        /// </summary>
        private InstallationReference GetInstallationReference(string query_name, string table_name)
        {
            if(!string.IsNullOrEmpty(query_name))
            {
                foreach (InstallationReference ir in InstallationREFs)
                {
                    if (ir.Name_Query == query_name)
                        return ir;
                }
            }

            if(!string.IsNullOrEmpty(table_name))
            {
                foreach (InstallationReference ir in InstallationREFs)
                {
                    if (ir.Name_Table == table_name)
                        return ir;
                }
            }
            
            return null;
        }
    }

    #region "Exceptions"

    [Serializable]
    public class InstallationException : Exception
    {
        /// <summary>
        /// Private so that every instance carries an installation GUID. The GUID text becomes the
        /// message and the original exception is kept as InnerException.
        /// </summary>
        private InstallationException() { }
        public InstallationException(Guid _installation_reference, Exception _exception)
            : base(SMART.WiSDoM.BI.Utility.CONVERT_TO.String(_installation_reference),
                _exception) { }
    }

    #endregion
}
