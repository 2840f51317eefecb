/*
 * Pairs an installation's call name and parameters with a success flag and the returned DataSet.
 */
namespace SMART.WiSDoM.BI.Model
{
    public class ExecutionResult
    {
        public string InsallationName;
        public string Call_Name;
        public string[] Parameters;

        public bool Result_Flag;
        public System.Data.DataSet Result_Data;

    }
}
