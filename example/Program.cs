using System;
using System.Collections.Generic;
using System.IO;
using com.think.data.cache.player;
using com.think.manager.chat;
using com.think.messages;
using LitJson;
using UnityEngine;

/// <summary>
/// Does the host's part: builds the prefabs, plays the server's replies and the player's clicks, runs
/// the engine's frames, and prints what the screen shows. The server stand-in prints each request.
/// </summary>
public static class Program
{
    static void Main()
    {
        Prefabs.AddScenes();
        PlayerManager.instance.SetProperty(Property.money, 12000);
        PlayerManager.instance.SetProperty(Property.gold, 350);
        PlayerManager.instance.SetProperty(Property.SilverIngot, 80);
        PlayerManager.instance.SetProperty(Property.vipLvl, 4);

        Job("1. Answer a question");
        FightResultOperationScript question = SceneManager.Instance.loadScene<FightResultOperationScript>(60013);
        AnswerItem[] answers = question.GetComponentsInChildren<AnswerItem>();
        for (int i = 0; i < answers.Length; i++)
        {
            answers[i].QuestionId = 101;
            answers[i].IsLast = i == answers.Length - 1;
            answers[i].Response = new Answer { Answer_id = i + 1, Answer_content = "答案" + (i + 1), Answer_icon = 300 + i };
            Show(answers[i].labelDesc.text, "icon " + answers[i].spriteIcon.spriteName, "separator " + answers[i].spriteSplit.gameObject.activeSelf);
        }
        answers[1].gameObject.SendMessage("OnSelection");
        Show("scene 60013 open", SceneManager.Instance.getSceneViewer(60013) != null);

        Job("2. Fragment bag");
        StuffPackage bag = Prefabs.Open<StuffPackage>(Prefabs.Bag());
        bag.Response = DebrisBag(Debris(11, "青龙", 1, 5));
        bag.Response = DebrisBag(Debris(21, "朱雀", 1, 8), Debris(22, "白虎", 2, 2), Debris(23, "玄武", 1, 1));
        bag.Response = new PlayerDebrisBagResponse();
        foreach (StuffItem cell in bag.mGrid.GetComponentsInChildren<StuffItem>())
        {
            Show(cell.mLblName.text, cell.mLblNum.text, "overlay " + cell.mTexFrag.gameObject.activeSelf, "at " + cell.transform.localPosition);
        }
        PlayerManager.instance.SetProperty(Property.gold, 360);
        Show("coin " + bag.mLblCoin.text, "gold " + bag.mLblGold.text, "silver ingot " + bag.mLblSliver.text);
        bag.enabled = false;
        PlayerManager.instance.SetProperty(Property.gold, 370);
        Show("bag disabled, gold 370 set: gold label", bag.mLblGold.text);

        Job("3. Fragment detail");
        MonoBehaviour.RunFrames(0.02f);
        StuffItem[] cells = bag.mGrid.GetComponentsInChildren<StuffItem>();
        cells[0].gameObject.SendMessage("OnClick");
        FragItemDetailViewScript detail = (FragItemDetailViewScript)SceneManager.Instance.getSceneViewer(60623);
        Show(detail.m_LblName.text, detail.m_LblNum.text, detail.m_LblDesc.text, "price " + detail.m_LblPrice.text, "overlay " + detail.mTexFrag.gameObject.activeSelf);

        Job("4. Sell a fragment");
        detail.gameObject.SendMessage("OnClickToSell", 1);
        Show("scene 60623 open", SceneManager.Instance.getSceneViewer(60623) != null);
        cells[1].gameObject.SendMessage("OnClick");
        SceneManager.Instance.getSceneViewer(60623).gameObject.SendMessage("OnClickToSell", 2);

        Job("5. Silver-ingot shop");
        SilverIngotShop shop = Prefabs.Open<SilverIngotShop>(Prefabs.Shop());
        shop.IsAtive = false;
        Show("IsAtive false: shown", shop.gameObject.activeSelf);
        shop.IsAtive = true;
        Show("IsAtive true: shown", shop.gameObject.activeSelf);
        MonoBehaviour.RunFrames(0.02f);
        shop.StoreMainResponse = Store(Offer(1, 2, "铜钱", 0, 0), Offer(2, 1, "体力", 1, 0), Offer(3, 2, "将魂", 0, 1), Offer(4, 1, "宝箱", 0, 0), Offer(5, 2, "经验", 0, 0));
        SilverIngotShopItem[] tiles = shop.mGrid.GetComponentsInChildren<SilverIngotShopItem>();
        MonoBehaviour.RunFrames(0.3f);
        Show("after 0.3 s: Pos 1 at " + tiles[0].transform.localPosition, "Pos 3 at " + tiles[2].transform.localPosition);
        MonoBehaviour.RunFrames(1.2f);
        foreach (SilverIngotShopItem tile in tiles)
        {
            Show("Pos " + tile.Response.Pos, "at " + tile.transform.localPosition);
        }
        Show("info tip", shop.mLblInfo.text.Replace("\n", " / "));
        for (int step = 1; step <= 3; step++)
        {
            MonoBehaviour.RunFrames(4f);
            Show("step " + step + " (" + (step * 4) + " s after the tip) done: info label at", shop.mLblInfo.transform.localPosition);
        }
        PlayerManager.instance.SetProperty(Property.SilverIngot, 90);
        Show("gold " + shop.mLblGold.text, "silver ingot " + shop.mLblSilverIngot.text);
        shop.gameObject.SendMessage("OnClickToRefresh");

        Job("6. Shop offer");
        foreach (SilverIngotShopItem tile in tiles)
        {
            Show(tile.MLblName.text, tile.mLblPrice.text + " " + tile.mLblPriceType.text, "x" + tile.mLblNum.text, "discount " + tile.mObjDiscount.activeSelf,
                "overlay " + tile.mTexFrag.gameObject.activeSelf, "button " + tile.mBtnBuy.GetComponentInChildren<UILabel>().text, "clickable " + tile.mBtnBuy.collider.enabled);
        }
        tiles[3].mBtnBuy.SendMessage("OnClick");

        Job("7. Exit dialog adviser (13 and 25 sign-ins)");
        ExitAdviserTipConfig config = JsonMapper.ToObject<ExitAdviserTipConfig>(SceneManager.Instance.versionController.loadText("ExitConfig"));
        ExitViewScript exit = Prefabs.Open<ExitViewScript>(Prefabs.ExitDialog());
        exit.setExitConfig(config, 13);
        Show(exit.labelAdviserName.text, exit.labelDesc.text, "portrait " + exit.textureAdviser.material.mainTexture.name);
        ExitView3 exit3 = Prefabs.Open<ExitView3>(Prefabs.ExitView3());
        exit3.setExitConfig(config, 25);
        Show(exit3.labelAdviserName.text, exit3.labelDesc.text, "portrait " + exit3.textureAdviser.material.mainTexture.name);

        Job("8. Exit awards (VIP 4)");
        ExitViewScript awardsExit = Prefabs.Open<ExitViewScript>(Prefabs.ExitDialog());
        awardsExit.Response = Awards(2);
        Show("info", awardsExit.labelViewInfo.text);
        foreach (ExitAwardItem award in awardsExit.Awards)
        {
            Show(award.labelName.text, award.labelNum.text, "icon " + award.spriteIcon.spriteName, "checked " + award.checkbox.isChecked, "radio " + (award.checkbox.radioButtonRoot != null));
        }

        Job("9. Choosing awards (two may be kept)");
        awardsExit.Awards[1].checkbox.isChecked = true;
        Show("tick 2: checked", Ticks(awardsExit), "exit button " + awardsExit.spriteExitButtonBackground.spriteName);
        awardsExit.Awards[2].checkbox.isChecked = true;
        Show("tick 3: checked", Ticks(awardsExit), "tip " + awardsExit.transform.GetChild(awardsExit.transform.childCount - 1).GetComponent<UILabel>().text);
        awardsExit.Awards[0].checkbox.isChecked = false;
        Show("untick 1: checked", Ticks(awardsExit), "exit button " + awardsExit.spriteExitButtonBackground.spriteName);
        PlayerManager.instance.SetProperty(Property.vipLvl, 0);
        ExitViewScript radioExit = Prefabs.Open<ExitViewScript>(Prefabs.ExitDialog());
        radioExit.Response = Awards(1);
        radioExit.Awards[1].checkbox.isChecked = true;
        Show("VIP 0, one may be kept; tick 2: checked", Ticks(radioExit));

        Job("10. Leaving the game");
        ChatManager.instance.friendChatLogs[7] = new List<string> { "明天见", "好的" };
        MonoBehaviour.RunFrames(0.02f);
        Show("exit dialog open", SceneManager.IsExitDialog);
        awardsExit.gameObject.SendMessage("OnExit");
        Show("chat log saved", File.ReadAllText(Path.Combine(Application.persistentDataPath, "chat_7.txt")).Trim().Replace("\n", " / "));
        GameInfo.instance.UseSdkExitUI = true;
        radioExit.gameObject.SendMessage("OnExit");
        radioExit.isChangeUser = true;
        radioExit.gameObject.SendMessage("OnExit");
        exit3.gameObject.SendMessage("OnExit");
        exit.OnBack();
        Show("exit dialog open", SceneManager.IsExitDialog);
    }

    static void Job(string title)
    {
        Console.WriteLine();
        Console.WriteLine("== " + title);
    }

    static void Show(params object[] values)
    {
        Console.WriteLine("   " + string.Join(" | ", values));
    }

    static string Ticks(ExitViewScript exit)
    {
        return string.Join(",", Array.ConvertAll(exit.Awards, a => a.checkbox.isChecked ? "x" : "-"));
    }

    public static PlayerDebrisBagResponse DebrisBag(params DebrisBagResponse[] debris)
    {
        return new PlayerDebrisBagResponse { PlayerDebrisBag = new List<DebrisBagResponse>(debris) };
    }

    public static SyceeStoreMainResponse Store(params SyceeStoreResponse[] offers)
    {
        return new SyceeStoreMainResponse { SyceeStoreList = new List<SyceeStoreResponse>(offers) };
    }

    public static DebrisBagResponse Debris(int id, string name, int type, int amount)
    {
        DebrisDetail detail = new DebrisDetail { Debris_name = name, Description = name + "碎片", Icon_id = id, Type = type, Recover = 10 * amount };
        return new DebrisBagResponse { Debris_id = id, Amount = amount, DebrisDetail = detail };
    }

    public static SyceeStoreResponse Offer(int pos, int kind, string name, int icon2, int exchange)
    {
        return new SyceeStoreResponse { Pos = pos, Kind = kind, Icon = pos, Icon2 = icon2, Name = name, TotalPrice = 20 * pos, Amount = pos, Discount = pos % 2, Exchange = exchange };
    }

    /// <summary>
    /// Award 1 (元宝, type 2) comes pre-checked, award 2 is of type 0 with its own name and icon.
    /// </summary>
    public static MorrowAwardListResponse Awards(int checkedNum)
    {
        return new MorrowAwardListResponse
        {
            CheckedNum = checkedNum,
            ResourceList = new List<MorrowAwardResponse>
            {
                new MorrowAwardResponse { Award_id = 1, IsChecked = true, Resource = new ResourceResponse { Type = 2, Num = 50 } },
                new MorrowAwardResponse { Award_id = 2, Resource = new ResourceResponse { Type = 0, Icon = 701, Resource = "体力", Num = 3 } },
                new MorrowAwardResponse { Award_id = 3, Resource = new ResourceResponse { Type = 3, Num = 20 } }
            }
        };
    }
}
