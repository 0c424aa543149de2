using UnityEngine;

public static class Utils
{
    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }

    /// <summary>
    /// An active copy of prefab under parent, at local position zero and scale one.
    /// </summary>
    public static GameObject getInst(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        go.SetActive(true);
        go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(0, 0, 0);
        go.transform.localScale = new Vector3(1, 1, 1);
        return go;
    }

    /// <summary>
    /// A material on the texture at that resource path, or null when there is no texture.
    /// </summary>
    public static Material GetMaterial(string path)
    {
        Texture texture = LoadTextureAsResource(path) as Texture;
        if (texture == null)
        {
            return null;
        }
        Material material = new Material(Shader.Find("Unlit/Transparent Colored"));
        material.mainTexture = texture;
        return material;
    }

    public static Object LoadTextureAsResource(string path)
    {
        return Resources.Load(path);
    }
}

public class GameInfo
{
    public static readonly GameInfo instance = new GameInfo();

    /// <summary>
    /// Whether the channel SDK shows its own exit UI.
    /// </summary>
    public bool UseSdkExitUI;
}

public static class Param
{
    /// <summary>
    /// The resource types' names and sprites, indexed by type - 1: money, gold, silver ingot.
    /// </summary>
    public static readonly string[] SOURCE_NAME = { "铜钱:", "元宝:", "银锭:" };
    public static readonly string[] SOURCE_ICON = { "icon_money", "icon_gold", "icon_silver_ingot" };
    public const string OTHER_Tip2 = "Prefabs/Tip2";
}
