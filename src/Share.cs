using UnityEngine;

public class Share : MonoBehaviour
{
    string subject = "Wizards Alley";
    string body = "I've been enjoying this game \"Wizards Alley\".  I think you would, too.  https://play.google.com/store/apps/details?id=com.IxvoNia.WizardsAlley";

    /// <summary>
    /// Daikon Forge click handler. Every click shares again and adds the share reward again.
    /// </summary>
    public void OnClick(dfControl control, dfMouseEventArgs mouseEvent)
    {
        shareText();
    }


    public ShopEvents se;
    /// <summary>
    /// Builds a plain-text ACTION_SEND Android intent carrying the subject and body, and starts it
    /// from the current Unity activity.
    /// </summary>
    public void shareText()
    {
        // get the class for the android Intent
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        // create a new Intent object
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        // initialize the action to the "SEND" action
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        // set the type of the Intent, in our case, lets just specify a simple text
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        // now, we can start putting our data into the intent as 'extra' attributes

        // pass the Subject
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        // pass the Text / Body
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);

        // get our Unity Player
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // get the current Activity
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        // start the activity
        currentActivity.Call("startActivity", intentObject);

        // The reward is added right after startActivity returns, whether or not anything is
        // actually sent.
        se.AddShareMoney();

    }

}
