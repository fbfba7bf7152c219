// Stand-in for the AdmobVNTIS ad plugin, which cannot be had here: it shows no ad and only says that an
// interstitial was shown.
using UnityEngine;

public class AdmobVNTIS_Interstitial : MonoBehaviour {
	public void showInterstitial () { System.Console.WriteLine ("interstitial shown"); }
}
