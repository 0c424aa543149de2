using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds in code the prefabs that the game's scenes would hold. Prefabs sit under an inactive
/// holder, as assets outside the scene do.
/// </summary>
public static class Prefabs
{
    private static GameObject holder;

    /// <summary>
    /// Adds scenes 60623 and 60013 and the tip prefab to Resources, where the game loads them.
    /// </summary>
    public static void AddScenes()
    {
        Resources.AddAsset("Scene/60623", Fill(Prefab<FragItemDetailViewScript>("FragItemDetail")).gameObject);
        GameObject question = Prefab<FightResultOperationScript>("Question").gameObject;
        for (int i = 0; i < 3; i++)
        {
            Fill(Child<AnswerItem>("Answer" + i, question)).spriteSplit.gameObject.SetActive(false);
        }
        Resources.AddAsset("Scene/60013", question);
        Resources.AddAsset(Param.OTHER_Tip2, Prefab<UILabel>("Tip").gameObject);
    }

    public static GameObject Shop()
    {
        SilverIngotShopItem item = Prefab<SilverIngotShopItem>("ShopItem");
        item.mBtnBuy = Child<Collider>("mBtnBuy", item.gameObject).gameObject;
        Child<UISprite>("Background", item.mBtnBuy);
        Child<UILabel>("Label", item.mBtnBuy).text = "兑换";
        SilverIngotShop shop = Prefab<SilverIngotShop>("SilverIngotShop");
        shop.mItemPre = Fill(item).gameObject;
        return Fill(shop).gameObject;
    }

    public static GameObject Bag()
    {
        StuffPackage bag = Prefab<StuffPackage>("StuffPackage");
        bag.mCailiaoItem = Fill(Prefab<StuffItem>("StuffItem")).gameObject;
        Fill(bag).mGrid.maxPerLine = 4;
        return bag.gameObject;
    }

    public static GameObject ExitDialog()
    {
        ExitViewScript exit = Prefab<ExitViewScript>("ExitView");
        exit.Awards = new ExitAwardItem[3];
        for (int i = 0; i < exit.Awards.Length; i++)
        {
            ExitAwardItem award = Child<ExitAwardItem>("Award" + i, exit.gameObject);
            award.checkbox = award.gameObject.AddComponent<UICheckbox>();
            award.tweenSelection = Child<TweenAlpha>("Selection", award.gameObject);
            award.tweenSelectionS = award.tweenSelection.gameObject.AddComponent<TweenScale>();
            award.tweenSelection.gameObject.AddComponent<UISprite>();
            award.MParnt = exit;
            exit.Awards[i] = Fill(award);
        }
        return Fill(exit).gameObject;
    }

    public static GameObject ExitView3()
    {
        return Fill(Prefab<ExitView3>("ExitView3")).gameObject;
    }

    /// <summary>
    /// An active copy of the prefab in the scene, and its T.
    /// </summary>
    public static T Open<T>(GameObject prefab) where T : Component
    {
        return ((GameObject)Object.Instantiate(prefab)).GetComponent<T>();
    }

    /// <summary>
    /// Gives each unset GameObject or widget field of the script a child of that name holding it.
    /// </summary>
    private static T Fill<T>(T script) where T : Component
    {
        foreach (FieldInfo field in script.GetType().GetFields())
        {
            if (field.GetValue(script) == null && (field.FieldType == typeof(GameObject) || field.FieldType.IsSubclassOf(typeof(Component))))
            {
                GameObject node = Node(field.Name, script.gameObject);
                field.SetValue(script, field.FieldType == typeof(GameObject) ? node : (object)node.AddComponent(field.FieldType));
            }
        }
        return script;
    }

    private static T Prefab<T>(string name) where T : Component
    {
        if (holder == null)
        {
            holder = new GameObject("Prefabs");
            holder.SetActive(false);
        }
        return Child<T>(name, holder);
    }

    private static T Child<T>(string name, GameObject parent) where T : Component
    {
        return Node(name, parent).AddComponent<T>();
    }

    private static GameObject Node(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }
}
