/*
 * Requires a string-keyed bag of untyped values, so readers must cast each entry.
 */
using System.Collections.Generic;

namespace SMART.WiSDoM.BI.Model
{
    public interface IQueryModel
    {
        Dictionary<string, object> DataStructures { get; set; }
    }
}
