/*
 * Runs a coroutine that fetches a URL with WWW and writes the bytes into ImageCache under the
 * persistent data path. A failed request only logs a warning and writes nothing. Instance creates
 * the shared object on first use.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fetches pictures in the background and keeps them in a cache folder.
/// </summary>
public class AsyncImageDownload : MonoBehaviour {
    private static AsyncImageDownload instance;

    public static AsyncImageDownload Instance {
        get {
            if (instance == null)
                instance = new GameObject("AsyncImageDownload").AddComponent<AsyncImageDownload>();
            return instance;
        }
    }

    private string CachePath {
        get { return Application.persistentDataPath + "/ImageCache/"; }
    }

    public void downloadImage (string url, Image image, int width, int height) {
        StartCoroutine(download(url));
    }

    IEnumerator download (string url) {
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null) {
            Debug.LogWarning("Download image failed " + url + " Error Is " + www.error);
            yield break;
        }
        Directory.CreateDirectory(CachePath);
        // The file takes the URL's last path segment as its name, so two URLs ending in the same
        // segment overwrite each other.
        File.WriteAllBytes(CachePath + Path.GetFileName(url), www.bytes);
    }
}
