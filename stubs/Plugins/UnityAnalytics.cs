// Stand-in for the Unity Analytics plugin (UnityEngine.Cloud.Analytics): each event and its values
// are written to the log.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Cloud.Analytics
{
	public static class UnityAnalytics
	{
		public static void StartSDK(string projectId) { Debug.Log("Analytics: started " + projectId); }

		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string values = eventData == null ? "" : " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
			Debug.Log("Analytics: " + customEventName + values);
		}

		public static void CustomEvent(string customEventName) { CustomEvent(customEventName, null); }

		public static void Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
		{
			// Receipt and signature go unused here; Unity Analytics sends them for receipt
			// verification.
			Debug.Log("Analytics: transaction " + productId + " " + amount + " " + currency);
		}
	}
}
