/*
 * Runs the HTTP clients for the Simphony SOAP API and the PayGlobe payment gateway against a
 * StandInServer listening on a free loopback port. xUnit builds a new StandInTests instance for
 * each test, so each test starts its own server with the shared secret, and Dispose stops it.
 * PayGlobe calls sign with a secret and are checked for acceptance, refusal and unknown ids, both
 * in the usual local zone and with TZ switched by InTokyo.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Newtonsoft.Json;
using SMART.WiSDoM.BI.Model.SimphonyObjects;
using StandIns;
using Xunit;
using PG = SMART.WiSDoM.BI.Model.SalesOnline.PaymentGateway_PayGlobe;

namespace SMART.WiSDoM.BI.Model.Tests
{
    // The local time zone is changed in some cases, so these run alone.
    [CollectionDefinition("Local time zone", DisableParallelization = true)]
    public class LocalTimeZone
    {
    }

    [Collection("Local time zone")]
    public class StandInTests : IDisposable
    {
        /// <summary>
        /// The server starts with this value; client calls signed with any other value are answered
        /// 401.
        /// </summary>
        private const string Secret = "merchant-secret";
        private readonly StandInServer _server = new StandInServer();
        private readonly int _port;
        private readonly string _host;
        private readonly string _url;

        public StandInTests()
        {
            // Binding to port 0 lets the system pick a free port, which is read and released
            // before the server takes it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            _port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // _host, without a scheme, and _url, with a trailing slash, are both passed to the
            // PayGlobe calls.
            _host = "127.0.0.1:" + _port;
            _url = "http://" + _host + "/";
            _server.Start(_port, Secret);
        }

        public void Dispose()
        {
            _server.Stop();
        }

        [Fact]
        public void Simphony_api_request_reaches_the_stand_in_and_a_fault_is_rethrown()
        {
            string url = _url + "EGateway/SimphonyPosApiWeb.asmx";
            // The empty Body of XML_ENVELOPE is replaced with a PostTransactionEx call.
            string envelope = SimphonyTransactionServices_basefactory.XML_ENVELOPE.Replace("<soap:Body></soap:Body>",
                "<soap:Body><PostTransactionEx xmlns='http://micros-hosting.com/EGateway/'><vendorCode>V1</vendorCode></PostTransactionEx></soap:Body>");

            // With the SOAPAction header the server answers an empty PostTransactionExResponse
            // envelope.
            string answer = SimphonyTransactionServices_utility.ExecuteApiRequest_SYNC(url, new Dictionary<string, string>
            {
                { "SOAPAction", "http://micros-hosting.com/EGateway/PostTransactionEx" },
                { "Content-Type", "text/xml; charset=utf-8" }
            }, envelope);

            string plain = SimphonyTransactionServices_utility.RemoveAllNamespaces(answer).Replace("\r", "").Replace("\n", "").Replace(" ", "");
            Assert.Equal("<Envelope><Body><PostTransactionExResponse></PostTransactionExResponse></Body></Envelope>", plain);

            // Without headers the server answers 500. The helper surfaces this as a WebException
            // carrying the response, and HandleException rethrows that same instance.
            WebException fault = Assert.Throws<WebException>(() => SimphonyTransactionServices_utility.ExecuteApiRequest_SYNC(url, null, envelope));
            Assert.Equal(HttpStatusCode.InternalServerError, ((HttpWebResponse)fault.Response).StatusCode);
            Assert.Same(fault, Assert.Throws<WebException>(() => SimphonyTransactionServices_utility.HandleException(fault)));
        }

        /// <summary>
        /// Sets TZ and clears TimeZoneInfo's cache so the local zone is read anew. In the finally
        /// block it restores the earlier TZ, even if the call throws, and clears the cache again so
        /// later tests see the usual zone.
        /// </summary>
        private static T InTokyo<T>(Func<T> call)
        {
            string tz = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
            TimeZoneInfo.ClearCachedData();
            try
            {
                return call();
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", tz);
                TimeZoneInfo.ClearCachedData();
            }
        }

        /// <summary>
        /// Asks for an AUTH of 2450 in EUR for merchant M1 and transaction T-1; the email parameter
        /// lets a test try a non-ASCII address.
        /// </summary>
        private HttpResponseMessage Init(string secret, string email = "guest@example.com")
        {
            PG.PayGlobeBody_Init body = new PG.PayGlobeBody_Init
            {
                buyer = new PG.Buyer { email = email },
                txHead = new PG.TxHeadBody { merId = "M1", txId = "T-1" },
                poiInfo = new PG.PoiInfo(),
                txReq = new PG.TxReq { amount = new PG.Amount { currency = "EUR", value = 2450 }, txOp = "AUTH" }
            };
            return PG.PayGlobe_Init(secret, _host, _url, "shop", body, "S1");
        }

        [Fact]
        public void PayGlobe_init_is_signed_and_answered_and_a_wrong_secret_is_refused()
        {
            HttpResponseMessage response = Init(Secret);

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // The answer carries a payment id, echoes the transaction id and gives a redirect
            // under the base URL.
            PG.PayGlobeResult_Init result = JsonConvert.DeserializeObject<PG.PayGlobeResult_Init>(response.Content.ReadAsStringAsync().Result);
            Assert.False(string.IsNullOrEmpty(result.PaymentId));
            Assert.Equal("T-1", result.TxHead.TxId);
            Assert.StartsWith(_url, result.RedirectUrl);

            // A wrong secret is refused, while a non-ASCII buyer email and another local time zone
            // are still accepted.
            Assert.Equal(HttpStatusCode.Unauthorized, Init("other-secret").StatusCode);
            Assert.Equal(HttpStatusCode.OK, Init(Secret, "andré@example.com").StatusCode);
            Assert.Equal(HttpStatusCode.OK, InTokyo(() => Init(Secret)).StatusCode);
        }

        [Fact]
        public void PayGlobe_verify_answers_the_payment_unpaid()
        {
            // Verify needs the payment id that an earlier Init returned.
            PG.PayGlobeResult_Init init = JsonConvert.DeserializeObject<PG.PayGlobeResult_Init>(Init(Secret).Content.ReadAsStringAsync().Result);

            HttpResponseMessage response = PG.PayGlobe_Verify(init.PaymentId, "M1", "T-1", Secret, _host, _url, "shop");

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            PG.PayGlobeVerify verify = JsonConvert.DeserializeObject<PG.PayGlobeVerify>(response.Content.ReadAsStringAsync().Result);
            // A fresh payment is reported UNPAID, with the amount, currency and merchant of the
            // Init request.
            Assert.Equal(init.PaymentId, verify.txRes.paymentId);
            Assert.Equal("UNPAID", verify.txRes.status);
            Assert.Equal(2450, verify.amount.value);
            Assert.Equal("EUR", verify.amount.currency);
            Assert.Equal("M1", verify.txHead.merId);

            // An unknown payment id gives 404, and a wrong secret gives 401.
            Assert.Equal(HttpStatusCode.NotFound, PG.PayGlobe_Verify("nope", "M1", "T-1", Secret, _host, _url, "shop").StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, PG.PayGlobe_Verify(init.PaymentId, "M1", "T-1", "other-secret", _host, _url, "shop").StatusCode);
            Assert.Equal(HttpStatusCode.OK, InTokyo(() => PG.PayGlobe_Verify(init.PaymentId, "M1", "T-1", Secret, _host, _url, "shop")).StatusCode);
        }
    }
}
