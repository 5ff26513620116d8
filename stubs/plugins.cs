// Stand-ins for the analytics plug-in (GoogleAnalyticsV3, EventHitBuilder) and for the ads and achievements
// service on the GoogleMobileAdsObj object (ads_manager). They only print what they were asked to send:
// no ad is shown, no service is reached.
using System;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour {

	public void LogScreen (string title) {
		Console.WriteLine ("analytics: screen " + title);
	}

	public void LogEvent (EventHitBuilder builder) {
		Console.WriteLine ("analytics: event " + builder.category + "/" + builder.action);
	}
}

public class EventHitBuilder {
	public string category;
	public string action;

	public EventHitBuilder SetEventCategory (string category) {
		this.category = category;
		return this;
	}

	public EventHitBuilder SetEventAction (string action) {
		this.action = action;
		return this;
	}
}

public class ads_manager : MonoBehaviour {

	void HideBanner () {
		Console.WriteLine ("ads: HideBanner");
	}

	void show_start_app_ads () {
		Console.WriteLine ("ads: show_start_app_ads");
	}

	void ShowInterstitial () {
		Console.WriteLine ("ads: ShowInterstitial");
	}

	void unlock_ach (int id) {
		Console.WriteLine ("achievements: unlock_ach " + id);
	}
}
