/*
 * A lazily made singleton, not a component. Both methods return the new object, or null for a
 * missing prefab or one that is not a GameObject.
 */
using UnityEngine;

// Makes objects from prefabs; named prefabs are loaded from Resources "Prefabs/<folder>/<name>".
public class csGameObjectManager
{
    private static csGameObjectManager _instance;

    public static csGameObjectManager GetInstance()
    {
        if (_instance == null)
            _instance = new csGameObjectManager();
        return _instance;
    }

    public GameObject GetGameObjectFromPrefab(Object _prefab, Transform _parent = null)
    {
        if (_prefab == null)
            return null;
        GameObject gameObject = Object.Instantiate(_prefab) as GameObject;
        // Passing false keeps the prefab's local position, rotation and scale under the parent.
        if (gameObject != null && _parent != null)
            gameObject.transform.SetParent(_parent, false);
        return gameObject;
    }

    // Null when there is no such prefab.
    public GameObject GetGameObjectFromPrefabString(string _prefabName, string _folder = "", GameObject _parent = null)
    {
        // An empty or null folder drops that level, so "Hero" loads "Prefabs/Hero".
        string path = string.IsNullOrEmpty(_folder) ? "Prefabs/" + _prefabName : "Prefabs/" + _folder + "/" + _prefabName;
        return GetGameObjectFromPrefab(Resources.Load<GameObject>(path), _parent != null ? _parent.transform : null);
    }
}
