using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;

/// <summary>
/// Captures the result screen and hands it to Android's share sheet, then restores the result
/// screen.
/// </summary>
public class NativeShareScript : MonoBehaviour
{
    public GameObject blocker;
    bool isProcessing;
    bool isFocus;
    public string url;
    public GameObject gameCamera;
    public GameObject shareCamera;

    public void ShareBtnPress(bool win)
    {
        // isProcessing blocks a second share until this one finishes.
        if (!isProcessing)
        {
            ReadyScreenShot();
            blocker.SetActive(true);

            StartCoroutine(ShareScreenshot(win));
        }
    }

    /// <summary>
    /// The result panels are hidden so the capture shows only the share camera's view.
    /// </summary>
    public void ReadyScreenShot()
    {
        gameCamera.SetActive(false);
        shareCamera.SetActive(true);
        GameController.instance.victoryScreen.gameObject.SetActive(false);
        GameController.instance.defeatScreen.gameObject.SetActive(false);
    }

    IEnumerator ShareScreenshot(bool win)
    {
        //Waiting for end of frame and then taking the screenshot
        isProcessing = true;
        // Capturing after the frame ends makes sure the hidden panels are gone from the image.
        yield return new WaitForEndOfFrame();
        // The supersize factor of 2 doubles the resolution. The file name must match the path
        // built below.
        ScreenCapture.CaptureScreenshot("screenshot.png", 2);

        //Creating path to save screenshot
        string destination = Path.Combine(Application.persistentDataPath, "screenshot.png");
        // The capture is written asynchronously, so the code waits a short real-time interval
        // before sharing it.
        yield return new WaitForSecondsRealtime(0.3f);

        if (!Application.isEditor)
        {
            //Building the share message
            string message = string.Empty;
            if (win)
            {
                message = Dictionary.instance.GetText("ShareWin1") + " " + IntersceneData.currentLevel + " " + Dictionary.instance.GetText("ShareWin2");
            }
            else
            {
                message = Dictionary.instance.GetText("ShareLose1") + " " + IntersceneData.currentLevel + " " + Dictionary.instance.GetText("ShareLose2");
            }

            //Creating intent and settings its action to be ACTION_SEND
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            //Android 7 and later refuse a file link in an intent under the default VM policy
            AndroidJavaClass strictMode = new AndroidJavaClass("android.os.StrictMode");
            strictMode.CallStatic("setVmPolicy", new AndroidJavaObject("android.os.StrictMode$VmPolicy$Builder").Call<AndroidJavaObject>("build"));

            //Preparing uri from destination variable
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);

            //Adding the screenshot and the message
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message + " " + url);

            //Setting the type of the content to be shared to image
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            //Accessing the current activity
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            //Creating the chooser window (Android' default sharing menu)
            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share your new score");
            currentActivity.Call("startActivity", chooser);

            // Waiting a second lets focus leave the app before the WaitUntil below checks for its
            // return.
            yield return new WaitForSecondsRealtime(1);
        }
        //waiting until the next time the app gets focused (when friend is done choosing)
        yield return new WaitUntil(() => isFocus);
        blocker.SetActive(false);

        if (win)
        {
            GameController.instance.victoryScreen.gameObject.SetActive(true);
        }
        else
        {
            GameController.instance.defeatScreen.gameObject.SetActive(true);
        }

        gameCamera.SetActive(true);
        shareCamera.SetActive(false);

        isProcessing = false;
    }

    private void OnApplicationFocus(bool focus)
    {
        isFocus = focus;
    }
}
