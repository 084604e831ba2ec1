// Stand-in of the Fortumo Android SDK for Unity (FortumoPay.Fortumo, MessageStatus, PaymentResponse).
// Billing answers unpaid: no payment message is ever billed, unless a test sets TestPurchaseSucceeds.
using System;
using UnityEngine;

namespace FortumoPay
{
    public enum MessageStatus { NotSent = 0, Pending = 1, Billed = 2, Failed = 3 }

    public class PaymentResponse
    {
        public MessageStatus billingStatus { get; set; }
        public long messageId { get; set; }
        public string creditAmount { get; set; }
        public string creditName { get; set; }
        public string paymentCode { get; set; }
        public string priceAmount { get; set; }
        public string priceCurrency { get; set; }
        public string productName { get; set; }
        public string serviceId { get; set; }
        public string userId { get; set; }
    }

    public static class Fortumo
    {
        // For tests only: when set, one billed payment message is broadcast (pulled by PullBroadcastMessageId).
        public static bool TestPurchaseSucceeds;

        static long sLastId;
        static long sBilledId;

        public static void EnablePaymentBroadcast(string permission) { Debug.Log("Fortumo.EnablePaymentBroadcast " + permission); }

        public static void SetLoggingEnabled(bool enabled) { Debug.Log("Fortumo.SetLoggingEnabled " + enabled); }

        // The id of the next payment message broadcast to the game, 0 if there is none.
        public static long PullBroadcastMessageId()
        {
            if (!TestPurchaseSucceeds) return 0;
            TestPurchaseSucceeds = false;
            return sBilledId = ++sLastId;
        }

        public static void QueryPaymentResponse(long messageId, Action<PaymentResponse> callback)
        {
            Debug.Log("Fortumo.QueryPaymentResponse " + messageId);
            PaymentResponse aResponse = new PaymentResponse { messageId = messageId,
                billingStatus = messageId != 0 && messageId == sBilledId ? MessageStatus.Billed : MessageStatus.NotSent };
            PluginQueue.Run(() => callback(aResponse));
        }
    }
}
