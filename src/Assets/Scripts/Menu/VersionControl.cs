/*
 * Checks connectivity and the game version by downloading a text file. Any non-empty reply without
 * an error sets the static IS_INTERNET_OK, and a reply that differs from currentVersion makes
 * MainMenu show its update prompt.
 */
using UnityEngine;
using System.Collections;

public class VersionControl : MonoBehaviour {

    private const string currentVersion = "1.5";
    public string url = "https://updates.example/WorldOfPirateShipsVersion.txt";
    public static bool IS_INTERNET_OK = false;

    IEnumerator Start() {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.text != string.Empty) {
            IS_INTERNET_OK = true;
            if (www.text != currentVersion) {
                GetComponent<MainMenu>().CallUpdateYourGame();
            }
        }
        www.Dispose();
    }
    public void CheckInternetAndVersion() {
        // Reruns the same check; IS_INTERNET_OK is never set back to false here.
        StartCoroutine(Start());
    }

}
