/// <summary>
/// Holds thirteen public string fields for ad settings, such as network keys, ordering and
/// frequency values, with no methods or parsing of its own.
/// </summary>
public class AdsServerSettings  {


	public string Server;
    public string AdmobKey;
    public string AdmobOrder;
    public string ApplovinOrder;
    public string ShowAdsEach;
    public string CountLevelComplete;
    public string Reduce;
    public string StartReduceAfter;
    public string ReduceFrequency;
    public string ReduceAgainEach;
    public string RewardedVideoCode;
    public string InterstitialCode;
    public string AdmobRewardIdAndroid;

}
