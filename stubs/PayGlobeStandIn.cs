// Stand-in for the PayGlobe payment gateway (a billing service that can't be had here). It checks the digest
// and the HMAC-SHA256 signature that PaymentGateway_PayGlobe builds, remembers each payment it is asked to
// init, and answers verify for it. Like the gateway, it refuses a signed date more than five minutes off the
// UTC clock. It never takes a payment: every payment stays UNPAID.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace StandIns
{
    public class PayGlobeStandIn
    {
        private class Payment
        {
            public string MerId;
            public string TxId;
            public long Amount;
            public string Currency;
        }

        private readonly int _port;
        private readonly byte[] _secret;
        private readonly ConcurrentDictionary<string, Payment> _payments = new ConcurrentDictionary<string, Payment>();

        public PayGlobeStandIn(int port, string secret)
        {
            _port = port;
            _secret = Encoding.ASCII.GetBytes(secret);
        }

        public string Handle(HttpListenerRequest request, string body, out int status, out string contentType)
        {
            contentType = "application/json";
            string path = request.Url.AbsolutePath;
            string toSign = string.Format("host: {0}\ndate: {1}\n(request-target): {2} {3}",
                request.Headers["Host"], request.Headers["date"], request.HttpMethod.ToLowerInvariant(), request.RawUrl);
            DateTime signedDate;
            if (!DateTime.TryParseExact(request.Headers["date"], "r", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out signedDate)
                || Math.Abs((DateTime.UtcNow - signedDate).TotalMinutes) > 5)
                return Refuse(out status, "date is not the gateway's UTC time");

            if (request.HttpMethod == "POST" && path.EndsWith("/pgw/payment/init"))
            {
                string digest = "SHA-256=" + Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(body)));
                if (request.Headers["digest"] != digest)
                    return Refuse(out status, "digest does not match the body");
                if (!SignatureMatches(request, toSign + "\ndigest: " + digest))
                    return Refuse(out status, "signature does not match");

                JsonNode init = JsonNode.Parse(body);
                Payment payment = new Payment
                {
                    MerId = (string)init["txHead"]["merId"],
                    TxId = (string)init["txHead"]["txId"],
                    Amount = (long)init["txReq"]["amount"]["value"],
                    Currency = (string)init["txReq"]["amount"]["currency"]
                };
                string paymentId = Guid.NewGuid().ToString("N");
                _payments[paymentId] = payment;

                status = 200;
                return new JsonObject
                {
                    ["txHead"] = new JsonObject { ["txId"] = payment.TxId, ["resultCode"] = "OK" },
                    ["paymentId"] = paymentId,
                    ["redirectUrl"] = string.Format("http://127.0.0.1:{0}{1}?paymentId={2}", _port, path.Replace("/init", "/pay"), paymentId)
                }.ToJsonString();
            }

            if (request.HttpMethod == "GET" && path.EndsWith("/pgw/payment/verify"))
            {
                if (!SignatureMatches(request, toSign))
                    return Refuse(out status, "signature does not match");

                Payment payment;
                if (!_payments.TryGetValue(request.QueryString["paymentId"] ?? string.Empty, out payment))
                    return Answer(out status, 404, "NOT_FOUND", "unknown paymentId");

                status = 200;
                return new JsonObject
                {
                    ["txHead"] = new JsonObject { ["merId"] = payment.MerId, ["txId"] = payment.TxId, ["resultCode"] = "OK" },
                    ["txRes"] = new JsonObject { ["paymentId"] = request.QueryString["paymentId"], ["status"] = "UNPAID" },
                    ["amount"] = new JsonObject { ["value"] = payment.Amount, ["currency"] = payment.Currency }
                }.ToJsonString();
            }

            return Answer(out status, 404, "NOT_FOUND", "no such PayGlobe operation");
        }

        private bool SignatureMatches(HttpListenerRequest request, string toSign)
        {
            Match m = Regex.Match(request.Headers["Authorization"] ?? string.Empty, "signature=\"([^\"]*)\"");
            string expected = Convert.ToBase64String(HMACSHA256.HashData(_secret, Encoding.ASCII.GetBytes(toSign)));
            return m.Success && m.Groups[1].Value == expected;
        }

        private static string Refuse(out int status, string why)
        {
            return Answer(out status, 401, "UNAUTHORIZED", why);
        }

        private static string Answer(out int status, int code, string resultCode, string why)
        {
            status = code;
            return new JsonObject
            {
                ["txHead"] = new JsonObject { ["resultCode"] = resultCode, ["errDescription"] = why }
            }.ToJsonString();
        }
    }
}
