/*
 * Lists the player's fragment bag. When a bag response is assigned, StuffPackage builds one
 * StuffItem per entry under a grid, and each StuffItem opens the fragment detail viewer with its
 * own entry when clicked. StuffPackage also mirrors the gold, money and silver ingot values into
 * labels while it is enabled.
 */
using System;
using System.Collections.Generic;
using com.think.data.cache.player;
using com.think.data.mgr;
using com.think.manager;
using com.think.messages;
using UnityEngine;

public class StuffItem : MonoBehaviour
{
    public UITexture mTexIcon;
    public UITexture mTexFrag;
    public UILabel mLblName;//名称
    public UILabel mLblNum;

    private DebrisBagResponse response;
    public DebrisBagResponse Response
    {
        get { return response; }
        set
        {
            response = value;
            InitItem();
        }
    }

    void Start()
    {
        // The click handler is wired in Start, so it reads whatever response the item holds at the
        // time of the click.
        UIEventListener.Get(this.gameObject).onClick = OnClickDetails;
    }

    private void InitItem()
    {
        if (response == null)
        {
            return;
        }
        mLblName.text = response.DebrisDetail.Debris_name;
        mLblNum.text = response.Amount + "";
        // The icon is replaced only when the material is found.
        Material material = Utils.GetMaterial("Ui/" + response.DebrisDetail.Icon_id);
        if (material)
        {
            mTexIcon.material = material;
        }
        mTexFrag.gameObject.SetActive(response.DebrisDetail.Type == 1);
    }

    private void OnClickDetails(GameObject go)
    {
        // The detail viewer receives the entry only when loadScene returns a live component.
        FragItemDetailViewScript viewer = SceneManager.Instance.loadScene<FragItemDetailViewScript>(60623);
        if (viewer)
        {
            viewer.Response = response;
        }
    }
}

public class StuffPackage : MonoBehaviour, PlayerPropertyUpdater
{
    public GameObject mCailiaoItem;

    private PlayerDebrisBagResponse response;
    public PlayerDebrisBagResponse Response
    {
        get { return response; }
        set
        {
            response = value;
            // The bag list is taken from the response before InitBag runs, because InitBag reads
            // only mDebrisBagList.
            mDebrisBagList = response.PlayerDebrisBag;
            InitBag();
        }
    }

    public UILabel mLblCoin;
    public UILabel mLblGold;
    public UILabel mLblSliver;

    private List<DebrisBagResponse> mDebrisBagList;

    private List<GameObject> itemList = new List<GameObject>();
    public UIGrid mGrid;
    public UIDraggablePanel mDragPanel;

    private void InitBag()
    {
        if (mDebrisBagList == null)
        {
            return;
        }
        // Previous entries are destroyed first, so assigning Response twice replaces the list
        // rather than adding to it.
        for (int i = 0; i < itemList.Count; i++ )
        {
            DestroyImmediate(itemList[i]);
        }
        itemList.Clear();
        for (int i = 0, len = mDebrisBagList.Count; i < len; i++)
        {
            GameObject go = Utils.getInst(mGrid.gameObject, mCailiaoItem);
            itemList.Add(go);
            StuffItem item = go.GetComponent<StuffItem>();
            item.Response = mDebrisBagList[i];
        }

        // Reposition is called once after all children exist, so the grid lays out the full list.
        mGrid.Reposition();
    }
    void OnEnable()
    {
        // Registration here and unregistration in OnDisable are paired, so a disabled package gets
        // no property updates.
        PlayerManager.instance.Regist(Property.SilverIngot, this, true);
        PlayerManager.instance.Regist(Property.money, this, true);
        PlayerManager.instance.Regist(Property.gold, this, true);
    }

    void OnDisable()
    {
        PlayerManager.instance.Unregist(Property.gold, this);
        PlayerManager.instance.Unregist(Property.money, this);
        PlayerManager.instance.Unregist(Property.SilverIngot, this);
    }

    /// <summary>
    /// Each property goes to its own label; any other property is ignored.
    /// </summary>
    public void UpdatePlayerProperty(Property p, object value)
    {
        switch (p)
        {
            case Property.gold:
                mLblGold.text = Convert.ToString(value);
                break;
            case Property.money:
                mLblCoin.text = Convert.ToString(value);
                break;
            case Property.SilverIngot:
                mLblSliver.text = Convert.ToString(value);
                break;
        }
    }
}
