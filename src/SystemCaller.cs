/*
 * Bridges to Android Java code. The constructor fetches the current Unity activity and a second
 * Java class, and each method calls the same-named Java method on one of them. Every call sits in
 * a try/catch, so off Android, or after a failed lookup, calls do nothing and queries return their
 * defaults.
 */
using UnityEngine;

public class SystemCaller : SingletonNoMono<SystemCaller>
{
    private AndroidJavaClass mJavaClass;
    private AndroidJavaObject mJavaObject;
    private AndroidJavaClass mUmengClass;
    /// <summary>
    /// A failure stops at the failing lookup, leaving that handle and later ones null. Calls that
    /// use them then throw inside their own try and fall back to defaults.
    /// </summary>
    public SystemCaller()
    {
        try
        {
            mJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            mJavaObject = mJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
            mUmengClass = new AndroidJavaClass("com.Funny.UMeng_SDK");
        }
        catch
        {
        }
    }

    public int QuitGameCtr()
    {
        int result = 0;
        try
        {
            // Returns 0 when the Java call cannot be made, which callers treat as "don't quit
            // directly".
            result = mJavaObject.Call<int>("QuitGameCtr");
        }
        catch
        {

        }
        return result;
    }

    public void QuitGame()
    {
        try
        {
            mJavaObject.Call("QuitGame");
        }
        catch
        {

        }
    }

    /// <summary>
    /// The level and event methods call the static Java class, not the activity object.
    /// </summary>
    public void StartLevel(string level)
    {
        try
        {
            mUmengClass.CallStatic("StartLevel", level);
        }
        catch
        {

        }
    }
    public void FinishLevel(string level)
    {
        try
        {
            mUmengClass.CallStatic("FinishLevel", level);
        }
        catch
        {

        }
    }
    public void FailLevel(string level)
    {
        try
        {
            mUmengClass.CallStatic("FailLevel", level);
        }
        catch
        {

        }
    }
    public void OnEvent(string eventname, string key, string value)
    {
        try
        {
            mUmengClass.CallStatic("OnEvent", eventname, key, value);
        }
        catch
        {

        }
    }


    //是否显示广告按钮
    public int IsShowAdvBtn()
    {
        // Defaults to 1, unlike the other queries, so the answer is "show" when the Java side is
        // unreachable.
        int result = 1;
        try
        {
            result = mJavaObject.Call<int>("IsShowAdvBtn");
        }
        catch
        {

        }
        return result;
    }

    //是否显示切换广告界面
    public int IsAdvCallBack()
    {
        int result = 0;
        try
        {
            result = mJavaObject.Call<int>("IsAdvCallBack");
        }
        catch
        {

        }
        return result;
    }

    //切换到广告界面
    public void ShowAdvCallBack(string str)
    {
        try
        {
            mJavaObject.Call("ShowAdvCallBack", str);
        }
        catch
        {

        }
    }
    //是否显示自动弹出广告界面
    public int IsAdvTableScreen()
    {
        int result = 0;
        try
        {
            result = mJavaObject.Call<int>("IsAdvTableScreen");
        }
        catch
        {

        }
        return result;
    }
    //切换到广告界面
    public void ShowAdvTableScreen(string str)
    {
        try
        {
            mJavaObject.Call("ShowAdvTableScreen", str);
        }
        catch
        {

        }
    }

    //广告回调
    public void AdvPanelCloseCallBack(string str)
    {
        try
        {
            mJavaObject.Call("AdvPanelCloseCallBack", str);
        }
        catch
        {

        }
    }
}
