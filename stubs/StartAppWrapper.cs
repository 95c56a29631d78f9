// Stand-in for the ad service: it shows no ad and logs each call.
using UnityEngine;

namespace StartApp {

	public static class StartAppWrapper {

		public static void init () {
			Debug.Log ("StartApp init");
		}

		public static void loadAd () {
			Debug.Log ("StartApp loadAd");
		}

		public static void showAd () {
			Debug.Log ("StartApp showAd");
		}
	}
}
