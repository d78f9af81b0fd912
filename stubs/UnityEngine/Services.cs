// Stands in for the Unity engine's service front-ends: Social (handing on to the platform that a
// plug-in makes active), Analytics (printed) and the Unity IAP product types.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}
	public interface IAchievement { }
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void ShowAchievementsUI();
	}
}

namespace UnityEngine
{
	public static class Social
	{
		/// <summary>
		/// Active starts null here, so every Social call throws until a platform is assigned,
		/// unlike Unity, which supplies a default platform when none has been set.
		/// </summary>
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			var parts = new List<string>();
			if (eventData != null) foreach (var kv in eventData) parts.Add(kv.Key + "=" + kv.Value);
			Debug.Log("[Analytics] " + customEventName + " " + string.Join(", ", parts));
			return AnalyticsResult.Ok;
		}
	}
}

namespace UnityEngine.Purchasing
{
	public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, SignatureInvalid, PaymentDeclined }

	public class ProductDefinition
	{
		public ProductDefinition(string id) { this.id = id; }
		public string id { get; private set; }
	}

	public class Product
	{
		public Product(ProductDefinition definition) { this.definition = definition; }
		public ProductDefinition definition { get; private set; }
		public string receipt { get; internal set; }
		public string transactionID { get; internal set; }
		public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
	}
}
