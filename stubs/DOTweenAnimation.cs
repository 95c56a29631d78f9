// Stand-in for the tween asset's animation component: it animates nothing and logs each call.
using UnityEngine;

namespace DG.Tweening {

	public class DOTweenAnimation : MonoBehaviour {

		public void DORestart () {
			Debug.Log ("DORestart " + gameObject.name);
		}

		public void DOPlayBackwards () {
			Debug.Log ("DOPlayBackwards " + gameObject.name);
		}

		public void DOKill () {
			Debug.Log ("DOKill " + gameObject.name);
		}
	}
}
