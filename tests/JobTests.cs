/*
 * Tests UI scripts from the prefabs and scenes the test setup builds. Each test sets a response or
 * property, drives the script by assigning values, sending messages or running frames, then reads
 * back labels, sprites, positions, the requests recorded in GameServer.Requests and the console
 * output. The constructor resets the shared singletons and the request list before every test, so
 * each test starts from the same player state. Adviser and ChatLog are shared setup for the
 * exit-dialog tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using com.think.data.cache.player;
using com.think.manager.chat;
using com.think.messages;
using LitJson;
using UnityEngine;
using Xunit;
using static Program;

/// <summary>
/// A test a job of shared/JOBS.md, then the rules they rest on, on the prefabs the example builds.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Takes over console output so the tests can count the "the game quits" lines the exit paths
    /// print.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        // Rebuilds the shared scenes and singleton state for every test instance. Without the
        // Clear, requests from earlier tests would break the exact-sequence asserts.
        Prefabs.AddScenes();
        GameServer.Requests.Clear();
        Console.SetOut(output);
        GameInfo.instance.UseSdkExitUI = false;
        // Baseline VIP level 4. The radio-button test lowers it to 0 to get the other checkbox
        // mode.
        PlayerManager.instance.SetProperty(Property.vipLvl, 4);
    }

    [Fact]
    public void AnswerSendsItAndClosesTheQuestion()
    {
        AnswerItem[] answers = SceneManager.Instance.loadScene<FightResultOperationScript>(60013).GetComponentsInChildren<AnswerItem>();
        answers[0].Response = new Answer();
        answers[1].QuestionId = 9;
        answers[1].IsLast = true;
        answers[1].Response = new Answer { Answer_id = 2, Answer_content = "b", Answer_icon = 4 };
        // The label and icon come from the response, and the split sprite is hidden on the first
        // answer and shown on the second.
        Assert.Equal("b 4 False True", string.Join(" ", answers[1].labelDesc.text, answers[1].spriteIcon.spriteName, answers[0].spriteSplit.gameObject.activeSelf, answers[1].spriteSplit.gameObject.activeSelf));
        answers[1].gameObject.SendMessage("OnSelection");
        // The recorded request carries QuestionId 9 and Answer_id 2, and selecting an answer also
        // closes the scene.
        Assert.Equal(new[] { "QuestionRequest(1, 9, 2)" }, GameServer.Requests);
        Assert.Null(SceneManager.Instance.getSceneViewer(60013));
    }

    [Fact]
    public void BagShowsTheLastListAndFollowsThePlayerWhileEnabled()
    {
        StuffPackage bag = Prefabs.Open<StuffPackage>(Prefabs.Bag());
        bag.Response = DebrisBag(Debris(1, "old", 1, 1));
        bag.Response = DebrisBag(Debris(2, "a", 1, 5), Debris(3, "b", 2, 6));
        // An empty response keeps the previous cells, so the grid still shows the second list, and
        // nothing from the first list remains.
        bag.Response = new PlayerDebrisBagResponse();
        StuffItem[] cells = bag.mGrid.GetComponentsInChildren<StuffItem>();
        // The two cells sit 200 apart on x, and only the first cell's fragment texture is active.
        Assert.Equal("a 5 True (0, 0, 0)|b 6 False (200, 0, 0)", string.Join("|", Array.ConvertAll(cells,
            c => string.Join(" ", c.mLblName.text, c.mLblNum.text, c.mTexFrag.gameObject.activeSelf, c.transform.localPosition))));
        PlayerManager.instance.SetProperty(Property.money, 7);
        Assert.Equal("7", bag.mLblCoin.text);
        // Once the bag is disabled, money changes no longer reach the coin label.
        bag.enabled = false;
        PlayerManager.instance.SetProperty(Property.money, 8);
        Assert.Equal("7", bag.mLblCoin.text);
    }

    [Fact]
    public void ClickingACellOpensItsDetail()
    {
        StuffPackage bag = Prefabs.Open<StuffPackage>(Prefabs.Bag());
        bag.Response = DebrisBag(Debris(4, "a", 1, 5));
        // Runs a short stretch of frames so the grid has its cells before one is clicked.
        MonoBehaviour.RunFrames(0.02f);
        bag.mGrid.GetComponentsInChildren<StuffItem>()[0].gameObject.SendMessage("OnClick");
        FragItemDetailViewScript detail = (FragItemDetailViewScript)SceneManager.Instance.getSceneViewer(60623);
        Assert.Equal("a 5 a碎片 50 True", string.Join(" ", detail.m_LblName.text, detail.m_LblNum.text, detail.m_LblDesc.text, detail.m_LblPrice.text, detail.mTexFrag.gameObject.activeSelf));
    }

    [Fact]
    public void SellingSendsByTypeThenClosesThePanel()
    {
        // Opens and sells once for each type, expecting the panel to close each time.
        foreach (int type in new[] { 1, 2 })
        {
            SceneManager.Instance.loadScene<FragItemDetailViewScript>(60623).Response = Debris(4, "a", 1, 5);
            SceneManager.Instance.getSceneViewer(60623).gameObject.SendMessage("OnClickToSell", type);
            Assert.Null(SceneManager.Instance.getSceneViewer(60623));
        }
        // Each sale records two requests. The first differs by type (4 for type 1, 5 for type 2),
        // and both are followed by the same request with 3.
        Assert.Equal(new[] { "SpecialEquipmentRequest(4, 0, 4)", "SpecialEquipmentRequest(3, 0, 0)", "SpecialEquipmentRequest(5, 0, 4)", "SpecialEquipmentRequest(3, 0, 0)" }, GameServer.Requests);
    }

    [Fact]
    public void ShopAsksWhenShownAndSlidesTheOffersInByRow()
    {
        SilverIngotShop shop = Prefabs.Open<SilverIngotShop>(Prefabs.Shop());
        // Hiding the shop sends nothing; showing it reactivates the object and later yields the
        // first SyceeStoreRequest.
        shop.IsAtive = false;
        Assert.Empty(GameServer.Requests);
        shop.IsAtive = true;
        Assert.True(shop.gameObject.activeSelf);
        shop.StoreMainResponse = Store(Offer(7, 2, "a", 0, 0));
        shop.StoreMainResponse = Store(Offer(1, 2, "a", 0, 0), Offer(4, 2, "b", 0, 0));
        SilverIngotShopItem[] tiles = shop.mGrid.GetComponentsInChildren<SilverIngotShopItem>();
        // After 0.3 s the second tile is still at x = 1000. After 0.9 s in total both tiles have
        // reached their row positions.
        MonoBehaviour.RunFrames(0.3f);
        Assert.Equal(2, tiles.Length);
        Assert.Equal(1000, tiles[1].transform.localPosition.x);
        MonoBehaviour.RunFrames(0.6f);
        Assert.Equal("(480, 0, 0) (0, -200, 0)", tiles[0].transform.localPosition + " " + tiles[1].transform.localPosition);
        PlayerManager.instance.SetProperty(Property.SilverIngot, 5);
        Assert.Equal("5", shop.mLblSilverIngot.text);
        shop.gameObject.SendMessage("OnClickToRefresh");
        Assert.Equal(new[] { "SyceeStoreRequest(0, 0)", "SyceeStoreRequest(1, 0)" }, GameServer.Requests);
    }

    [Fact]
    public void InfoTipScrollsEveryFourSecondsAndWraps()
    {
        SilverIngotShop shop = Prefabs.Open<SilverIngotShop>(Prefabs.Shop());
        MonoBehaviour.RunFrames(0.02f);
        List<float> ys = new List<float>();
        // The first wait of 5.5 s covers the first four-second step, and each later 4 s wait
        // covers one more step.
        foreach (float seconds in new[] { 5.5f, 4f, 4f, 4f })
        {
            MonoBehaviour.RunFrames(seconds);
            ys.Add(shop.mLblInfo.transform.localPosition.y);
        }
        // The info label moves up by 26 per step to 52, then wraps to 13 and continues to 39.
        Assert.Equal(new float[] { 26, 52, 13, 39 }, ys);
    }

    [Fact]
    public void OfferShowsItsTermsAndBuysByPos()
    {
        SilverIngotShop shop = Prefabs.Open<SilverIngotShop>(Prefabs.Shop());
        shop.StoreMainResponse = Store(Offer(3, 1, "a", 1, 1), Offer(2, 2, "b", 0, 0));
        // The first offer shows a discount, a disabled button and the exchanged text. The second
        // shows a fragment texture and an enabled buy button.
        Assert.Equal("a 60 3 元宝 True False 已兑换 False|b 40 2 银锭 False True 兑换 True", string.Join("|", Array.ConvertAll(shop.mGrid.GetComponentsInChildren<SilverIngotShopItem>(),
            t => string.Join(" ", t.MLblName.text, t.mLblPrice.text, t.mLblNum.text, t.mLblPriceType.text, t.mObjDiscount.activeSelf, t.mTexFrag.gameObject.activeSelf,
                t.mBtnBuy.GetComponentInChildren<UILabel>().text, t.mBtnBuy.collider.enabled))));
        // Buying the second offer sends its pos (2) twice in the request.
        shop.mGrid.GetComponentsInChildren<SilverIngotShopItem>()[1].mBtnBuy.SendMessage("OnClick");
        Assert.Equal(new[] { "SyceeStoreRequest(2, 2)" }, GameServer.Requests);
    }

    [Fact]
    public void ExitDialogsPickTheAdviserAndTextForTheCount()
    {
        // For a count of 13, both dialogs show the second texture and the matching adviser text.
        Assert.Equal("谋士 谋士：再签到两天，我就来投奔主公！ 2", Adviser(13));
    }

    [Fact]
    public void AdviserFallsBackToTheFirstAndTextToTheLast()
    {
        // For a count of 30, the expected name and texture "1" come from the first adviser, while
        // the text renders a negative day count.
        Assert.Equal("军师 军师：再签到-23天，我就来投奔主公！ 1", Adviser(30));
    }

    [Fact]
    public void ExitAwardsShowWithTheVipLimitAndActAsRadioButtonsUnderTwo()
    {
        ExitViewScript exit = Prefabs.Open<ExitViewScript>(Prefabs.ExitDialog());
        exit.Response = Awards(2);
        Assert.Equal("元宝 +50 icon_gold True|体力 +3 701 False|银锭 +20 icon_silver_ingot False", string.Join("|", Array.ConvertAll(exit.Awards,
            a => string.Join(" ", a.labelName.text, a.labelNum.text, a.spriteIcon.spriteName, a.checkbox.isChecked))));
        // At VIP 4 the checkboxes are not grouped as radio buttons.
        Assert.Null(exit.Awards[0].checkbox.radioButtonRoot);
        // At VIP 0 with limit 1, ticking the third award unticks the first, and exiting sends only
        // id 3.
        PlayerManager.instance.SetProperty(Property.vipLvl, 0);
        ExitViewScript radio = Prefabs.Open<ExitViewScript>(Prefabs.ExitDialog());
        radio.Response = Awards(1);
        radio.Awards[2].checkbox.isChecked = true;
        Assert.False(radio.Awards[0].checkbox.isChecked);
        radio.gameObject.SendMessage("OnExit");
        Assert.Equal("ExitGameRequest([3])", GameServer.Requests[0]);
        ExitViewScript unset = Prefabs.Open<ExitViewScript>(Prefabs.ExitDialog());
        unset.Response = new MorrowAwardListResponse();
        // An empty award response hides the award rows.
        Assert.False(unset.Awards[0].gameObject.activeSelf);
    }

    [Fact]
    public void TicksAreTakenUpToTheLimitThenUndoneWithATip()
    {
        ExitViewScript exit = Prefabs.Open<ExitViewScript>(Prefabs.ExitDialog());
        exit.Response = Awards(2);
        // The first award starts ticked, so this fills the limit of two and changes the exit
        // button sprite.
        exit.Awards[1].checkbox.isChecked = true;
        Assert.Equal("20751", exit.spriteExitButtonBackground.spriteName);
        // A third tick over the limit is undone, and a tip label is added as the dialog's last
        // child.
        exit.Awards[2].checkbox.isChecked = true;
        Assert.False(exit.Awards[2].checkbox.isChecked);
        Assert.Equal("请至少放弃一项再继续选择", exit.transform.GetChild(exit.transform.childCount - 1).GetComponent<UILabel>().text);
        // Dropping a tick switches the button sprite back, and exit sends the remaining id 2.
        exit.Awards[0].checkbox.isChecked = false;
        Assert.Equal("20752", exit.spriteExitButtonBackground.spriteName);
        exit.gameObject.SendMessage("OnExit");
        Assert.Equal("ExitGameRequest([2])", GameServer.Requests[0]);
    }

    [Fact]
    public void LeavingSendsTheChoiceThenSavesAndQuitsOrHandsToTheSdk()
    {
        // Deletes the log file and seeds a line, so File.Exists shows the exit path saved the
        // chat.
        string log = ChatLog(5);
        ExitViewScript exit = Prefabs.Open<ExitViewScript>(Prefabs.ExitDialog());
        exit.Response = Awards(2);
        MonoBehaviour.RunFrames(0.02f);
        Assert.True(SceneManager.IsExitDialog);
        exit.gameObject.SendMessage("OnExit");
        Assert.True(File.Exists(log));
        GameInfo.instance.UseSdkExitUI = true;
        int sdkExits = AndroidGameSdk.exitCount;
        // The three exits all send the request, but between them only one reaches the SDK and two
        // print the quit line.
        exit.gameObject.SendMessage("OnExit");
        exit.isChangeUser = true;
        exit.gameObject.SendMessage("OnExit");
        Assert.Equal(sdkExits + 1, AndroidGameSdk.exitCount);
        Assert.Equal(new[] { "ExitGameRequest([1])", "ExitGameRequest([1])", "ExitGameRequest([1])" }, GameServer.Requests);
        Assert.Equal(2, output.ToString().Split("the game quits").Length - 1);
        // OnBack clears the exit-dialog flag that running frames had set.
        exit.OnBack();
        Assert.False(SceneManager.IsExitDialog);
    }

    [Fact]
    public void ExitView3SendsNoIdsExitsTheSdkSavesAndQuits()
    {
        string log = ChatLog(6);
        int sdkExits = AndroidGameSdk.exitCount;
        ExitView3 exit = Prefabs.Open<ExitView3>(Prefabs.ExitView3());
        exit.gameObject.SendMessage("OnExit");
        // ExitView3 sends the exit request without ids, then exits through the SDK, saves the chat
        // and quits.
        Assert.Equal(new[] { "ExitGameRequest(null)" }, GameServer.Requests);
        Assert.Equal(sdkExits + 1, AndroidGameSdk.exitCount);
        Assert.True(File.Exists(log));
        Assert.Contains("the game quits", output.ToString());
        // Sets the flag by hand, because no frames run in this test.
        SceneManager.IsExitDialog = true;
        exit.OnBack();
        Assert.False(SceneManager.IsExitDialog);
    }

    /// <summary>
    /// What both exit dialogs show for that sign-in count, after checking that they agree.
    /// </summary>
    private static string Adviser(int qianDaoCount)
    {
        // Loads the same ExitConfig text that both dialogs are given.
        ExitAdviserTipConfig config = JsonMapper.ToObject<ExitAdviserTipConfig>(SceneManager.Instance.versionController.loadText("ExitConfig"));
        ExitViewScript exit = Prefabs.Open<ExitViewScript>(Prefabs.ExitDialog());
        ExitView3 exit3 = Prefabs.Open<ExitView3>(Prefabs.ExitView3());
        exit.setExitConfig(config, qianDaoCount);
        exit3.setExitConfig(config, qianDaoCount);
        // Both dialogs must give the same name, text and texture for the same count, so one result
        // stands for both.
        Assert.Equal(exit.labelAdviserName.text + exit.labelDesc.text + exit.textureAdviser.material.mainTexture.name,
            exit3.labelAdviserName.text + exit3.labelDesc.text + exit3.textureAdviser.material.mainTexture.name);
        return string.Join(" ", exit.labelAdviserName.text, exit.labelDesc.text, exit.textureAdviser.material.mainTexture.name);
    }

    /// <summary>
    /// The file where a friend's chat log is saved, removed, with a log for that friend.
    /// </summary>
    private static string ChatLog(int friendId)
    {
        // Builds the per-friend log path under persistentDataPath and deletes any copy left by an
        // earlier run.
        string log = Path.Combine(Application.persistentDataPath, "chat_" + friendId + ".txt");
        File.Delete(log);
        ChatManager.instance.friendChatLogs[friendId] = new List<string> { "bye" };
        return log;
    }
}
