// Stand-in for the ad service: shows nothing and logs what was asked for.
using UnityEngine;

namespace GameManager.Ads
{
    public class GoogleAdmobBanner
    {
        private static GoogleAdmobBanner _instance;

        public static GoogleAdmobBanner Instance()
        {
            return _instance ?? (_instance = new GoogleAdmobBanner());
        }

        public void ShowbannerNormal()
        {
            Debug.Log("Ad: banner asked for");
        }
    }

    public class GoogleAdmobInterstitial
    {
        private static GoogleAdmobInterstitial _instance;

        public static GoogleAdmobInterstitial Instance()
        {
            return _instance ?? (_instance = new GoogleAdmobInterstitial());
        }

        public void ShowInterstitial()
        {
            Debug.Log("Ad: interstitial asked for");
        }
    }
}
