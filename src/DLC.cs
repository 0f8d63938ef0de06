/*
 * Downloads an asset bundle through Unity's cache, keyed by URL and version, as soon as the object
 * wakes, and keeps the object alive across scene loads. GetAsset then loads named assets from that
 * bundle asynchronously and hands each one to the caller's callback. Until the download succeeds
 * the bundle is null, and requests are refused.
 */
using UnityEngine;
using System;
using System.Collections;

public class DLC : MonoBehaviour {
    public string BundleURL;
    public int version;

    public delegate void OnDownloadComplete();
    public OnDownloadComplete onDownloaded;

    AssetBundle bundle;
    WWW www;

    void Awake() {
        DontDestroyOnLoad(this);
        StartCoroutine("GetDLC");
    }

    IEnumerator GetDLC() {
        // Wait for Caching system to be ready
        while (!Caching.ready) {
            yield return null;
        }

        // Start download of the Asset Bundle
        www = WWW.LoadFromCacheOrDownload(BundleURL, version);
        yield return www;
        if (www.error != null) {
            string error = www.error;
            www.Dispose();
            // Throwing inside the coroutine ends it, so bundle stays null and onDownloaded never
            // fires.
            throw new System.Exception("WWW download had an error:" + error);
        }

        bundle = www.assetBundle;
        www.Dispose();
        if (onDownloaded != null) {
            onDownloaded();
        }
    }

    IEnumerator GetAssetRoutine(object[] param) {
        string assetName = param[0] as string;
        Action<object> callback = param[1] as Action<object>;
        if (bundle != null && bundle.Contains(assetName)) {

            AssetBundleRequest request = bundle.LoadAssetAsync(assetName);

            yield return request;

            callback(request.asset);
        }
        else {
            // When the asset is missing, the callback is never called.
            Debug.LogError(assetName + " not found in the DLC");
        }

    }

    public void GetAsset(string assetName, System.Action<object> callback) {
        if(bundle == null) {
            Debug.LogError("DLC Not Available");
            return;
        }

        object[] param = new object[] { assetName, callback };
        // Starting a coroutine by name passes only one argument, so the name and the callback are
        // packed into one array.
        StartCoroutine("GetAssetRoutine", param);
    }

}
