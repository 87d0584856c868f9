// Stand-in for the phone's side of the game: the Android activity behind UnityPlayer.currentActivity, with
// the store's billing plug-in and the full-screen SDK hook. The store answers unpaid: a purchase fails,
// unless a test's own call approves the next one. Answers reach the game as UnitySendMessage does.
using System.Collections.Generic;

namespace UnityEngine
{
    public class UnityPlayerActivity : AndroidJavaObject
    {
        public static UnityPlayerActivity current = new UnityPlayerActivity();
        public Dictionary<string, string> storePrices = new Dictionary<string, string>();
        string listener;
        string[] itemCodes = new string[0];
        bool approveNext;
        readonly Queue<string> owed = new Queue<string>();

        public override void Call(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "SetEventListenerObjectName":
                    listener = (string)args[0];
                    break;
                case "Initilaize":
                    itemCodes = ((string)args[3]).Split(',');
                    Answer("onSetupFinished", "0");
                    break;
                case "RequestSKUPrices":
                    var prices = new List<string>();
                    foreach (string code in itemCodes)
                    {
                        prices.Add(storePrices.TryGetValue(code, out string price) ? price : "");
                    }
                    Answer("onRecivedSKUPrice", string.Join("@", prices));
                    break;
                case "PurchaseItem":
                    if (approveNext)
                    {
                        approveNext = false;
                        Answer("onPurchaseStart", (string)args[0]);
                        Answer("onPurchaseFinished", (string)args[0]);
                    }
                    else
                    {
                        Answer("onError", VelrovoGoogleIAB.BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE.ToString());
                    }
                    break;
                case "CheckRecoveryPurchase":
                    Answer("onRecoveryPurchaseStart", owed.Count > 0 ? owed.Dequeue() : "");
                    break;
                case "gameOverAndSF":
                    EngineHost.Broadcast((string)args[0], "");
                    break;
            }
        }

        void Answer(string method, string value)
        {
            EngineHost.SendMessage(listener, method, value);
        }

        // For a test only: the store takes the payment for the next purchase.
        public void ApproveNextPurchase()
        {
            approveNext = true;
        }

        // For a test only: a paid purchase that was never delivered, found by the next recovery check.
        public void QueueOwedPurchase(string itemCode)
        {
            owed.Enqueue(itemCode);
        }
    }
}
