/*
 * Holds a token's credentials, its company and application codes and ids, and its lifetime.
 * IsExpired compares the local clock with Expiry.
 */
using System;

namespace SMART.WiSDoM.BI.Model.Core
{
    public class BearerToken
    {
        private int? company = null;
        private int? application = null;

        public int ID { get; set; }
        public string CompanyCode { get; set; } = "";
        public string ApplicationCode { get; set; } = "";
        public DateTime Created { get; set; } = System.DateTime.Now;
        /// <summary>
        /// The default lifetime is 24 hours and is fixed when the object is built, so a later
        /// change to Created does not move it.
        /// </summary>
        public DateTime Expiry { get; set; } = System.DateTime.Now.AddHours(24);
        public string Email { get; set; }
        public string Password { get; set; }
        public int? Company { get => company; set => company = value; }
        public int? Application { get => application; set => application = value; }
        public bool IsExpired
        {
            get
            {
                // The comparison is strictly greater-than, so the token still counts as valid at
                // the exact Expiry instant.
                return (System.DateTime.Now > this.Expiry);
            }

        }
    }
}
