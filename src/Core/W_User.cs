/*
 * Carries only the user's first name and serves as the type of PageInit_Core.User.
 */
namespace SMART.WiSDoM.BI.Model.Core
{
    public class W_User
    {
        public string wusr_FirstName { get; set; }
    }
}
