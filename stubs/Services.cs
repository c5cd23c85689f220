// Stand-ins for the online services (Social sign-in with Google Play Games, Unity Analytics, AppsFlyer, Google Play billing): they print what they are asked.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

internal static class ServiceStandIns
{
	internal static void Reset ()
	{
		Social.Active = new Local ();
		PlayGamesPlatform.instance = null;
		GoogleIAB.Reset ();
		GoogleIABManager.Reset ();
		EasyTouch.Reset ();
	}

	internal static void Print (string line)
	{
		Engine.Out.WriteLine (line);
	}

	internal static string Str (object o)
	{
		return o is bool ? ((bool)o ? "true" : "false") : Convert.ToString (o, CultureInfo.InvariantCulture);
	}

	internal static string Fmt<T> (IEnumerable<KeyValuePair<string, T>> pairs)
	{
		List<string> parts = new List<string> ();
		foreach (KeyValuePair<string, T> p in pairs)
			parts.Add (p.Key + ": " + Str (p.Value));
		return "{" + string.Join (", ", parts.ToArray ()) + "}";
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate (Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress (string achievementID, double progress, Action<bool> callback);
		void ReportScore (long score, string board, Action<bool> callback);
		void ShowAchievementsUI ();
		void ShowLeaderboardUI ();
	}

	public class Local : ISocialPlatform, ILocalUser
	{
		readonly bool online;
		bool signedIn;
		readonly Dictionary<string, double> achievements = new Dictionary<string, double> ();
		readonly Dictionary<string, long> scores = new Dictionary<string, long> ();

		public Local () {}
		protected Local (bool online) { this.online = online; }

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return signedIn; } }

		public void Authenticate (Action<bool> callback)
		{
			signedIn = online;
			Answer ("Authenticate", callback);
		}

		public void ReportProgress (string achievementID, double progress, Action<bool> callback)
		{
			if (signedIn)
				achievements [achievementID] = progress;
			Answer ("ReportProgress " + achievementID + " " + ServiceStandIns.Str (progress), callback);
		}

		public void ReportScore (long score, string board, Action<bool> callback)
		{
			long best;
			if (signedIn && (!scores.TryGetValue (board, out best) || score > best))
				scores [board] = score;
			Answer ("ReportScore " + board + " " + score, callback);
		}

		public void ShowAchievementsUI () { ServiceStandIns.Print ("[Social] ShowAchievementsUI " + ServiceStandIns.Fmt (achievements)); }
		public void ShowLeaderboardUI () { ServiceStandIns.Print ("[Social] ShowLeaderboardUI " + ServiceStandIns.Fmt (scores)); }

		void Answer (string request, Action<bool> callback)
		{
			ServiceStandIns.Print ("[Social] " + request + " -> " + ServiceStandIns.Str (signedIn));
			if (callback != null)
				callback (signedIn);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active = new Local ();

		public static ISocialPlatform Active { get { return active; } set { active = value; } }
		public static ILocalUser localUser { get { return active.localUser; } }
		public static void ReportProgress (string achievementID, double progress, Action<bool> callback) { active.ReportProgress (achievementID, progress, callback); }
		public static void ReportScore (long score, string board, Action<bool> callback) { active.ReportScore (score, board, callback); }
		public static void ShowAchievementsUI () { active.ShowAchievementsUI (); }
		public static void ShowLeaderboardUI () { active.ShowLeaderboardUI (); }
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		internal static PlayGamesPlatform instance;

		/// <summary>
		/// Sign-in on this platform always succeeds in this stub, where Google Play Games asks the
		/// player to sign in and can fail.
		/// </summary>
		PlayGamesPlatform () : base (true) {}

		public static PlayGamesPlatform Activate ()
		{
			if (instance == null)
				instance = new PlayGamesPlatform ();
			Social.Active = instance;
			ServiceStandIns.Print ("[Social] PlayGamesPlatform.Activate");
			return instance;
		}
	}
}

namespace UnityEngine.Cloud.Analytics
{
	public static class UnityAnalytics
	{
		public static void StartSDK (string appId) { ServiceStandIns.Print ("[Analytics] StartSDK " + appId); }

		public static void CustomEvent (string customEventName, IDictionary<string, object> eventData)
		{
			ServiceStandIns.Print ("[Analytics] CustomEvent " + customEventName + " " + ServiceStandIns.Fmt (eventData));
		}
	}
}

/// <summary>
/// The calls here only print what they are given; the real AppsFlyer plugin sends the key, app id
/// and launch to its service.
/// </summary>
public static class AppsFlyer
{
	public static void setAppsFlyerKey (string key) { ServiceStandIns.Print ("[AppsFlyer] setAppsFlyerKey " + key); }
	public static void setAppID (string appId) { ServiceStandIns.Print ("[AppsFlyer] setAppID " + appId); }
	public static void setCollectIMEI (bool collect) { ServiceStandIns.Print ("[AppsFlyer] setCollectIMEI " + ServiceStandIns.Str (collect)); }
	public static void setCollectAndroidID (bool collect) { ServiceStandIns.Print ("[AppsFlyer] setCollectAndroidID " + ServiceStandIns.Str (collect)); }
	public static void trackAppLaunch () { ServiceStandIns.Print ("[AppsFlyer] trackAppLaunch"); }
}

public class GooglePurchase
{
	public string productId;
}

public class GoogleSkuInfo
{
	public string productId;
}

public static class GoogleIABManager
{
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;

	internal static void Reset ()
	{
		queryInventorySucceededEvent = null;
		queryInventoryFailedEvent = null;
		purchaseSucceededEvent = null;
		purchaseFailedEvent = null;
	}

	internal static void Inventory (List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null)
			queryInventorySucceededEvent (new List<GooglePurchase> (), skus);
	}

	internal static void InventoryFailed (string error)
	{
		if (queryInventoryFailedEvent != null)
			queryInventoryFailedEvent (error);
	}

	internal static void Purchase (string sku, bool paid)
	{
		if (paid && purchaseSucceededEvent != null) {
			GooglePurchase purchase = new GooglePurchase ();
			purchase.productId = sku;
			purchaseSucceededEvent (purchase);
		} else if (!paid && purchaseFailedEvent != null)
			purchaseFailedEvent ("unpaid", 1);
	}
}

public static class GoogleIAB
{
	static string key;
	static readonly HashSet<string> paid = new HashSet<string> ();

	internal static void Reset ()
	{
		key = null;
		paid.Clear ();
	}

	internal static void payFor (string sku)
	{
		paid.Add (sku);
		ServiceStandIns.Print ("[IAB] payFor " + sku);
	}

	public static void init (string publicKey)
	{
		key = publicKey;
		ServiceStandIns.Print ("[IAB] init " + key);
	}

	/// <summary>
	/// The inventory here always reports no owned purchases and lists every requested product,
	/// where Google Play returns the player's real purchases.
	/// </summary>
	public static void queryInventory (string[] skus)
	{
		if (key == null) {
			ServiceStandIns.Print ("[IAB] queryInventory -> failed (not initialised)");
			GoogleIABManager.InventoryFailed ("not initialised");
			return;
		}
		List<GoogleSkuInfo> info = new List<GoogleSkuInfo> ();
		foreach (string sku in skus) {
			GoogleSkuInfo s = new GoogleSkuInfo ();
			s.productId = sku;
			info.Add (s);
		}
		ServiceStandIns.Print ("[IAB] queryInventory " + string.Join (", ", skus) + " -> 0 owned");
		GoogleIABManager.Inventory (info);
	}

	/// <summary>
	/// A purchase succeeds here only if payFor marked the product first, and each mark is used up
	/// by one purchase; the real plugin opens the Google Play purchase flow instead.
	/// </summary>
	public static void purchaseProduct (string sku)
	{
		bool ok = paid.Remove (sku);
		ServiceStandIns.Print ("[IAB] purchaseProduct " + sku + (ok ? " -> succeeded" : " -> failed (unpaid)"));
		GoogleIABManager.Purchase (sku, ok);
	}

	/// <summary>
	/// Consuming only prints and raises no event here, where the real plugin asks Google Play to
	/// consume the purchase.
	/// </summary>
	public static void consumeProduct (string sku)
	{
		ServiceStandIns.Print ("[IAB] consumeProduct " + sku);
	}
}
