// Stand-in for the store's billing (UnityEngine.Purchasing): the purchase button that a scene puts
// beside a Button, not a store. Every purchase answers unpaid and invokes nothing; only a test's own
// call may make the store answer paid.
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing {
    public class IAPButton : MonoBehaviour {
        public string productId;
        public UnityEvent onPurchaseComplete = new UnityEvent();

        static bool storeAnswersPaid;

        /// <summary>For tests alone: how the store answers the next purchases.</summary>
        public static void SetStoreAnswerForTest(bool paid) { storeAnswersPaid = paid; }

        void Awake() {
            GetComponent<Button>().onClick.AddListener(purchase);
        }

        void purchase() {
            if (!storeAnswersPaid) {
                Debug.Log("Purchase of " + productId + ": the store answers unpaid");
                return;
            }
            Debug.Log("Purchase of " + productId + ": paid");
            onPurchaseComplete.Invoke();
        }
    }
}
