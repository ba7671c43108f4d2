using UnityEngine;
using System.Collections;
using UnionAssets.FLE;

public class WPN_TextureLoader : EventDispatcher {


    string _url;
    public static WPN_TextureLoader Create() {
        return new GameObject ("WPN_TextureLoader").AddComponent<WPN_TextureLoader>();
    }


    public void  LoadTexture(string url) {
        _url = url;
        StartCoroutine (LoadCoroutin());
    }

    IEnumerator LoadCoroutin() {
        WWW www  = new WWW(_url);

        // Suspends until the download finishes; listeners then get the texture with the "loaded"
        // event, unless the download failed.
        yield return www;

        if (www.error == null)
            dispatch ("loaded", www.texture);
        www.Dispose();


    }
}
