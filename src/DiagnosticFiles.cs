/*
 * Collects diagnostic files for an installation with an error flag; the constructor starts the
 * file list empty, not null.
 */
using System.Collections.Generic;

namespace SMART.WiSDoM.BI.Model
{
    public class DiagnosticFiles
    {
        public DiagnosticFiles()
        {
            Files = new List<DiagnosticFile>();
        }
        public List<DiagnosticFile> Files { get; set; }

        public bool HAS_ERROR = false;

        public string InstallationGUID;
    }
}
