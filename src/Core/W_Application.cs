/*
 * A plain application entry with an integer key, a display name, a URL and an image name, and no
 * defaults.
 */
namespace SMART.WiSDoM.BI.Model.Core
{
    public class W_Application
    {
        public int wapp_pk { get; set; }
        public string wapp_Name { get; set; }
        public string wapp_Url { get; set; }
        public string wapp_ImageName { get; set; }
    }
}
