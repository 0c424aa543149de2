/*
 * Runs a shop panel that lists store items in a two-column grid that slides in from the side,
 * keeps the gold and silver ingot labels in step with player properties, and scrolls a multi-line
 * info text upward every four seconds. Server data arrives through StoreMainResponse, which
 * rebuilds the item list, and showing the panel through IsAtive sends the opening request.
 * Property callbacks are registered in OnEnable and removed in OnDisable.
 */
using System;
using System.Collections.Generic;
using com.think.data;
using com.think.data.MixedRule;
using com.think.data.cache.player;
using com.think.messages;
using UnityEngine;

public class SilverIngotShop : MonoBehaviour, PlayerPropertyUpdater
{
    public GameObject mItemPre;
    public GameObject mBtnRefresh;
    public UIGrid mGrid;
    public UILabel mLblGold;
    public UILabel mLblSilverIngot;
    public UILabel mLblFreeNum;
    public UILabel mLblInfo;
    private List<SilverIngotShopItem> itemList = new List<SilverIngotShopItem>();
    private string[] times = new string[] {"12:00:00 PM", "18:00:00 PM", "21:00:00 PM"};
    private int infoLen = 1;
    private int infoIndex = 0;
    private SyceeStoreMainResponse mainResponse;
    private static Action<SilverIngotShopItem> cb;

	void OnEnable()
	{
        PlayerManager.instance.Regist(Property.SilverIngot, this, true);
        PlayerManager.instance.Regist(Property.gold, this, true);
	}

	void Start()
	{
        SetInfoTip(MixedRuleManager.instance.GetContentById(6));
    }

	void OnDisable()
	{
        PlayerManager.instance.Unregist(Property.gold, this);
        PlayerManager.instance.Unregist(Property.SilverIngot, this);
	}

    public void UpdatePlayerProperty(Property p, object value)
    {
        switch (p)
        {
            case Property.gold:
                mLblGold.text = Convert.ToString(value);
                break;
            case Property.SilverIngot:
                mLblSilverIngot.text = Convert.ToString(value);
                break;
        }
    }

    private void OnClickToRefresh()
    {
        RequestFactory.SendSyceeStoreRequest(1, 0);
    }

    private void SetInfoTip(string tip)
    {
        if (string.IsNullOrEmpty(tip))
        {
            return;
        }
        // infoLen counts the tip's lines, which sets how many upward steps run before the text
        // wraps back.
        infoLen = tip.Split('\n').Length;
        mLblInfo.text = tip;

        // The first scroll happens 4 seconds after Start, then every 4 seconds after that.
        InvokeRepeating("MoveInfoTip", 4f, 4f);
    }

    private void MoveInfoTip()
    {
        // Each tick lifts the label 26 units from where it is; once infoIndex reaches infoLen, it
        // resets and tweens from the origin to 13 instead. With 3 lines, ticks 1 and 2 move it up
        // and tick 3 starts over.
        infoIndex++;
        TweenPosition tp = mLblInfo.gameObject.GetComponent<TweenPosition>();
        if (tp == null)
        {
            tp = mLblInfo.gameObject.AddComponent<TweenPosition>();
        }
        Vector3 from = mLblInfo.transform.localPosition;
        Vector3 to = new Vector3(from.x, from.y + 26, from.z);
        tp.Reset();

        if (infoIndex >= infoLen)
        {
            infoIndex = 0;
            from = new Vector3(0, 0, 0);
            to = new Vector3(0, 13, 0);
        }
        tp.from = from;
        tp.to = to;
        tp.Play(true);
    }

    public SyceeStoreResponse StoreResponse
    {
        set { }
    }

    public SyceeStoreMainResponse StoreMainResponse
    {
        set
        {
            mainResponse = value;
            InitShopItemList();
        }
    }

    private void InitShopItemList()
    {
        if (mainResponse == null)
        {
            return;
        }
        // Old items are destroyed before rebuilding, so repeated responses do not stack
        // duplicates.
        itemList.ForEach((o) =>
        {
            DestroyImmediate(o.gameObject);
        });
        itemList.Clear();
        for (int i = 0, len = mainResponse.SyceeStoreList.Count; i < len; i++)
        {
            SyceeStoreResponse resp = mainResponse.SyceeStoreList[i];
            GameObject go = Utils.getInst(mGrid.gameObject, mItemPre);
            SilverIngotShopItem item = go.GetComponent<SilverIngotShopItem>();
            item.Response = resp;
            int pos = resp.Pos - 1;
            // Pos is 1-based: pos = Pos-1, an even pos goes to x 480 and an odd one to x 0, and
            // each pair shares a row 200 units lower. Pos 3 gives pos 2, x 480, y -200 and a 0.3 s
            // delay.
            Vector3 from = new Vector3(pos % 2 == 0 ? 480 : 0, pos / 2 * -200, 0);
    
            // The item is first placed 1000 units to the right of its slot, so it waits there
            // until its delayed 0.5 s tween slides it in.
            item.transform.localPosition = from + new Vector3(1000, 0, 0);
            TweenPosition tp = item.gameObject.AddComponent<TweenPosition>();
            tp.from = from + new Vector3(1000, 0, 0);
            tp.to = from;
            tp.delay = (pos / 2) * 0.3f;
            tp.duration = 0.5f;
            itemList.Add(item);

        }
    }

    public bool IsAtive
    {
        set
        {
            Utils.SetActive(this.gameObject, value);
            if (value)
            {
                RequestFactory.SendSyceeStoreRequest(0, 0);
            }
        }
    }
}
