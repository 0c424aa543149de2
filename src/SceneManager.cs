using System.Collections.Generic;
using System.Linq;
using com.think.data.mgr;
using UnityEngine;

/// <summary>
/// Base of the scenes' views: Awake and Start hand on to _OnAwake and _OnStart.
/// </summary>
public class SceneViewer : MonoBehaviour
{
    void Awake()
    {
        _OnAwake();
    }

    void Start()
    {
        _OnStart();
    }

    protected virtual void _OnAwake()
    {
    }

    protected virtual void _OnStart()
    {
    }

    public virtual void OnBack()
    {
        SceneManager.Instance.closeScene(this);
        DestroyImmediate(gameObject);
    }

    public void AddViewTip(string prefabPath, GameObject parent, string tip)
    {
        GameObject go = Utils.getInst(parent, Resources.Load(prefabPath) as GameObject);
        go.GetComponentInChildren<UILabel>().text = tip;
    }
}

public class FightResultOperationScript : SceneViewer
{
}

public class SceneManager
{
    public static readonly SceneManager Instance = new SceneManager();
    public static bool IsExitDialog;

    public VersionController versionController = new VersionController();
    private Dictionary<int, SceneViewer> viewers = new Dictionary<int, SceneViewer>();

    /// <summary>
    /// Puts an active copy of the prefab at Scene/{sceneId} in place; null when there is none.
    /// </summary>
    public T loadScene<T>(int sceneId) where T : SceneViewer
    {
        GameObject prefab = Resources.Load("Scene/" + sceneId) as GameObject;
        if (prefab == null)
        {
            return null;
        }
        GameObject go = (GameObject)Object.Instantiate(prefab);
        go.SetActive(true);
        viewers[sceneId] = go.GetComponent<SceneViewer>();
        return go.GetComponent<T>();
    }

    public SceneViewer getSceneViewer(int sceneId)
    {
        SceneViewer viewer;
        viewers.TryGetValue(sceneId, out viewer);
        return viewer;
    }

    public void closeScene(SceneViewer viewer)
    {
        foreach (int sceneId in viewers.Where(v => ReferenceEquals(v.Value, viewer)).Select(v => v.Key).ToList())
        {
            viewers.Remove(sceneId);
        }
    }
}

namespace com.think.data.mgr
{
    public class VersionController
    {
        public string loadText(string path)
        {
            TextAsset asset = Resources.Load(path) as TextAsset;
            return asset == null ? null : asset.text;
        }
    }
}
