/*
 * On click, opens the Android store page for androidBundleID. The URL is built once in Awake, so
 * later changes to the ID are ignored.
 */
using UnityEngine;

public class AppDetailsButton : MonoBehaviour
{
    public string iOSAppID = "123456";
    public string androidBundleID = "com.companyname.productname";
    private string mRateURL;
    
    void Awake()
    {
        mRateURL = "market://details?id=" + androidBundleID;
    }
    
    void OnClick()
    {
        if (!string.IsNullOrEmpty(mRateURL))
        {
            Application.OpenURL(mRateURL);
        }
    }
}
