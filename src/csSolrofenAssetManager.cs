using System.IO;
using UnityEngine;

// Loads the game's art and prefabs by bundle and name from Resources: art under a folder per
// bundle ("commonuinew.assetBundle" -> "commonuinew/<name>", "" = the root), prefabs as csGameObjectManager does.
public static class csSolrofenAssetManager
{
    public static T LoadResourcesSolrofen<T>(string _bundleName, string _assetName) where T : Object
    {
        return Resources.Load<T>(GetResourcePath(_bundleName, _assetName));
    }

    // Instantiates the prefab "Prefabs/<bundle>/<name>" under _parent; null when there is none.
    public static GameObject CreateGameObjectForLoadedPrefab(string _bundleName, string _prefabName, GameObject _parent)
    {
        return csGameObjectManager.GetInstance().GetGameObjectFromPrefabString(_prefabName, _bundleName, _parent);
    }

    private static string GetResourcePath(string _bundleName, string _assetName)
    {
        if (string.IsNullOrEmpty(_bundleName))
            return _assetName;
        return Path.GetFileNameWithoutExtension(_bundleName) + "/" + _assetName;
    }
}
