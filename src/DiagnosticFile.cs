/*
 * Holds one diagnostic file as a name paired with its raw bytes.
 */
namespace SMART.WiSDoM.BI.Model
{
    public class DiagnosticFile
    {
        public string FileName { get; set; }
        public byte[] FileContents { get; set; }
    }
}
