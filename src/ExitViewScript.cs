/*
 * Builds the exit dialog: an adviser portrait with a sign-in countdown message, a set of award
 * cards to choose from, and the exit action. ExitViewScript receives the adviser config through
 * setExitConfig and the award list through Response. Response works out from VIP level how many
 * awards may be picked. Each ExitAwardItem passes checkbox toggles to SelectionAward, which keeps
 * awardIds within that limit, and OnExit sends awardIds with the exit request. ExitView3 shows the
 * same adviser text without awards, and the three config classes give the shape the JSON config is
 * read into.
 */
using System;
using System.Collections.Generic;
using com.think.data.cache.player;
using com.think.messages;
using LitJson;
using UnityEngine;

/// <summary>
/// One award card in the exit dialog; MParnt must point at the owning ExitViewScript, because every
/// toggle is passed there.
/// </summary>
public class ExitAwardItem : MonoBehaviour
{
    public UILabel labelName;
    public UILabel labelNum;
    public UISprite spriteIcon;
    public UICheckbox checkbox;

    public TweenAlpha tweenSelection;
    public TweenScale tweenSelectionS;

    public ExitViewScript MParnt;

    void Awake()
    {
        if (checkbox == null)
        {
            checkbox = GetComponent<UICheckbox>();
        }
    }

    private MorrowAwardResponse response;
    public MorrowAwardResponse Response
    {
        get
        {
            return response;
        }
        set
        {
            response = value;
            // The icon is hidden only for type 0 resources whose icon is 0.
            Utils.SetActive(spriteIcon.gameObject, response.Resource.Type != 0 || (response.Resource.Type == 0 && response.Resource.Icon != 0));
            if (response.Resource.Type == 0)
            {
                labelName.text = response.Resource.Resource;
                spriteIcon.spriteName = response.Resource.Icon + "";
            }
            else
            {
                // Non-zero types index the shared name and icon tables at Type-1, so type 2 reads
                // entry 1; the last character of that name is cut off.
                labelName.text = Param.SOURCE_NAME[response.Resource.Type - 1].Substring(0, Param.SOURCE_NAME[response.Resource.Type - 1].Length - 1);
                spriteIcon.spriteName = Param.SOURCE_ICON[response.Resource.Type - 1];
            }
            labelNum.text = "+" + response.Resource.Num;     

            checkbox.isChecked = response.IsChecked;
        }
    }

    public void SetSelectionState(bool isActivate)
    {
        // Both tweens play forward to highlight the card and backward to clear the highlight.
        tweenSelection.Play(isActivate);
        tweenSelectionS.Play(isActivate);
    }

    void OnActivate(bool isActivate)
    {
        MParnt.SelectionAward(this, isActivate);
    }
}

public class ExitView3 : SceneViewer
{
    public UITexture textureAdviser;
    public UILabel labelAdviserName;
    public UILabel labelDesc;

    protected override void _OnStart()
    {
        base._OnStart();
        SceneManager.IsExitDialog = true;
    }

    public void setExitConfig(ExitAdviserTipConfig exitConfig, int qianDaoCount)
    {
        // Nothing is filled in when the view has no adviser texture.
        if (textureAdviser != null)
        {
            // Any exception inside, such as from an empty adviser or template list, is caught and
            // dropped, and the labels keep whatever was set before it.
            try
            {
                if (exitConfig != null)
                {
                    //寻找等级区间
                    List<ExitAdviserTipConfigItem> adviserConfigs = exitConfig.adviserTipConfigs;
                    //默认选择第一个
                    ExitAdviserTipConfigItem it = adviserConfigs[0];
                    // Picks the first adviser whose sign-in threshold is above qianDaoCount; if
                    // none is, the first entry stays chosen. With thresholds 7, 15, 30 and a count
                    // of 10, the entry with 15 is picked.
                    for (int i = 0, len = adviserConfigs.Count; i < len; i++)
                    {
                        if (qianDaoCount < adviserConfigs[i].adviserQianDaoCount)
                        {
                            it = adviserConfigs[i];
                            break;
                        }
                    }
                    //打印%符号
                    int day = it.adviserQianDaoCount - qianDaoCount;
                    List<ExitAdviserTipTextConfigItem> adviserTextConfigs = exitConfig.adviserTipTextConfigs;
                    string content = null;
                    for (int i = 0, len = adviserTextConfigs.Count; i < len; i++)
                    {
                        if (adviserTextConfigs[i].days == day)
                        {
                            content = adviserTextConfigs[i].templete;
                            break;
                        }
                    }
                    // When no template matches day exactly, the last template is used.
                    if (content == null)
                    {
                        content = adviserTextConfigs[adviserTextConfigs.Count - 1].templete;
                    }
                    // An & in the template becomes the adviser name, and % becomes day.
                    content = content.Replace("&", it.adviserName);
                    if (content.IndexOf('%') != -1)
                    {
                        content = content.Replace("%", Convert.ToString(day));
                    }
                    labelDesc.text = content;
                    labelAdviserName.text = it.adviserName;
                    Material material = new Material(Shader.Find("Unlit/Transparent Colored"));
                    // The portrait texture is loaded from guide/ plus the adviser's image number
                    // into a new material.
                    material.mainTexture = Utils.LoadTextureAsResource("guide/" + it.adviserImage) as Texture2D;
                    textureAdviser.material = material;
                }
            }
            catch (Exception)
            {
            }
        }
    }

    public override void OnBack()
    {
        base.OnBack();
        SceneManager.IsExitDialog = false;
    }

    private void OnExit()
    {
        // This request carries no award ids; chat logs are saved after the SDK exit call and
        // before the application quits.
        RequestFactory.sendExitGameRequest(null);
        AndroidGameSdk.exitSdk();
        com.think.manager.chat.ChatManager.instance.AllFriendChatLogSave();
        Application.Quit();
    }

}
/// <summary>
/// Adviser entry: the name fills the &amp; in the text, the image number picks the portrait, and
/// adviserQianDaoCount is the sign-in threshold.
/// </summary>
public class ExitAdviserTipConfigItem
{
    public string adviserName { get; set; }
    public int adviserImage { get; set; }
    public int adviserQianDaoCount { get; set; }
}
public class ExitAdviserTipTextConfigItem
{
    public int days { get; set; }
    public string templete { get; set; }
}
/// <summary>
/// Root of the ExitConfig JSON read with LitJson; exitAwardVipLv and exitAwardNum are
/// comma-separated lists matched by position, and exitAwardInfo is shown as plain text.
/// </summary>
public class ExitAdviserTipConfig
{
    public string version { get; set; }
    public List<ExitAdviserTipConfigItem> adviserTipConfigs {get;set;}
    public List<ExitAdviserTipTextConfigItem> adviserTipTextConfigs {get;set;}
    public string exitAwardVipLv { get; set; }
    public string exitAwardNum { get; set; }
    public string exitAwardInfo { get; set; }
}

public class ExitViewScript : SceneViewer
{
    public bool isChangeUser;
    public UITexture textureAdviser;
    public UILabel labelAdviserName;
    public UILabel labelDesc;
    public UILabel labelViewInfo;
    public GameObject objQianDao;
    public GameObject objForce;
    public UISprite spriteExitButtonBackground;
    public ExitAwardItem[] Awards;

    /// <summary>
    /// Holds the config from setExitConfig so that Response can skip loading it from text.
    /// </summary>
    private ExitAdviserTipConfig tempExitConfig;
    /// <summary>
    /// The number of awards the player may pick, set from VIP level in Response; it stays 0 until
    /// then.
    /// </summary>
    private int checkedNum;

    protected override void _OnAwake()
    {
        base._OnAwake();
        for (int i = 0, len = Awards.Length; i < len; i++)
        {
            Utils.SetActive(Awards[i].gameObject, false);
        }
        Utils.SetActive(objQianDao, false);
    }

    protected override void _OnStart()
    {
        base._OnStart();
        SceneManager.IsExitDialog = true;
    }

    public void setExitConfig(ExitAdviserTipConfig exitConfig, int qianDaoCount)
    {
        if (objQianDao != null)
        {
	        Utils.SetActive(objQianDao, true);
        }
        
        if (objForce != null)
        {
            Vector3 p = objForce.transform.localPosition;
            p.x = 0;
            objForce.transform.localPosition = p;
        }
        // Stored before the adviser block, so it is kept even when that block is skipped or fails.
        tempExitConfig = exitConfig;
	    if (textureAdviser != null)
	    {
	        try
	        {
	            if (exitConfig != null)
	            {
	                //寻找等级区间
	                List<ExitAdviserTipConfigItem> adviserConfigs = exitConfig.adviserTipConfigs;
	                //默认选择第一个
                    ExitAdviserTipConfigItem it = adviserConfigs[0];
	                // Same adviser choice as in ExitView3: the first threshold above qianDaoCount,
	                // otherwise the first entry.
	                for (int i = 0, len = adviserConfigs.Count; i < len; i++)
	                {
	                    if (qianDaoCount < adviserConfigs[i].adviserQianDaoCount)
	                    {
	                        it = adviserConfigs[i];
	                        break;
	                    }
	                }
	                //打印%符号
	                int day = it.adviserQianDaoCount - qianDaoCount;
	                List<ExitAdviserTipTextConfigItem> adviserTextConfigs = exitConfig.adviserTipTextConfigs;
	                string content = null;
	                for (int i = 0, len = adviserTextConfigs.Count; i < len; i++)
	                {
	                    if (adviserTextConfigs[i].days == day)
	                    {
	                        content = adviserTextConfigs[i].templete;
	                        break;
	                    }
	                }
	                if (content == null)
	                {
	                    content = adviserTextConfigs[adviserTextConfigs.Count-1].templete;
	                }
	                content = content.Replace("&", it.adviserName);
	                if (content.IndexOf('%') != -1)
	                {
	                    content = content.Replace("%", Convert.ToString(day));
	                }
	                labelDesc.text = content;
	                labelAdviserName.text = it.adviserName;
                    Material material = new Material(Shader.Find("Unlit/Transparent Colored"));
                    material.mainTexture = Utils.LoadTextureAsResource("guide/" + it.adviserImage) as Texture2D;
                    textureAdviser.material = material;
	            }
	        }
	        catch (Exception)
	        {
	        }
	    }
    }

    public override void OnBack()
    {
        base.OnBack();
        SceneManager.IsExitDialog = false;
    }

    private List<int> awardIds = new List<int>();

    private MorrowAwardListResponse response;

    public MorrowAwardListResponse Response
    {
        set
        {
            response = value;
            // The selection starts empty with each new award list.
            awardIds.Clear();

	        if (tempExitConfig == null)
	        {
	            // Without an earlier setExitConfig, the config is parsed with LitJson from the
	            // text loaded under the name ExitConfig.
	            tempExitConfig = JsonMapper.ToObject<ExitAdviserTipConfig>(SceneManager.Instance.versionController.loadText("ExitConfig"));
	        }
	        string[] vipLevs = tempExitConfig.exitAwardVipLv.Trim().Split(',');
	        string[] nums = tempExitConfig.exitAwardNum.Trim().Split(',');
	        labelViewInfo.text = tempExitConfig.exitAwardInfo;

	        int vipLvl = Convert.ToInt32(PlayerManager.instance.GetProperty(Property.vipLvl));
            // Walks the VIP thresholds in order and keeps the count paired with the last one the
            // player has reached, so the list must be ascending. With levels 0,3,6, counts 1,2,3
            // and VIP 4, checkedNum ends at 2. Below the first level, checkedNum keeps its earlier
            // value.
            for (int i = 0, len = vipLevs.Length; i < len; i++)
            {
                int vipLev = int.Parse(vipLevs[i]);
                if (vipLvl < vipLev)
                {
                    break;
                }
                checkedNum = int.Parse(nums[i]);
            }

            if (response.__isset.resourceList)
	        {
                // Fills cards up to the shorter of the resource list and the card array; extra
                // resources are not shown.
                for (int i = 0, size = response.ResourceList.Count, len = Awards.Length; i < size && i < len; i++)
                {
                    Utils.SetActive(Awards[i].gameObject, true);
                    Awards[i].Response = response.ResourceList[i];
                    // With at most one pick, the checkboxes share this view as radioButtonRoot, so
                    // checking one unchecks the others.
                    if (checkedNum < 2)
                    {
                        Awards[i].checkbox.radioButtonRoot = this.gameObject.transform;
                    }
                }
            }
        }
    }

    private void OnExit()
    {
        // With the SDK exit UI, a user change quits directly while a normal exit goes through the
        // SDK; only the non-SDK path saves chat logs. Each path sends the chosen awardIds first.
        if (GameInfo.instance.UseSdkExitUI)
        {
            if (isChangeUser)
            {
                RequestFactory.sendExitGameRequest(awardIds);
                Application.Quit();
            }
            else
            {
                RequestFactory.sendExitGameRequest(awardIds);

                AndroidGameSdk.exitSdk();
            }
            
        }
        else
        {
            com.think.manager.chat.ChatManager.instance.AllFriendChatLogSave();
            RequestFactory.sendExitGameRequest(awardIds);
            Application.Quit();
        }
    }

    private string tip = "请至少放弃一项再继续选择";
    private string tip2 = "[ff0000]请再选择&项再退出";

    /// <summary>
    /// Keeps awardIds within checkedNum as cards are toggled, and updates the highlights and the
    /// exit button background.
    /// </summary>
    internal void SelectionAward(ExitAwardItem exitAwardItem, bool isActivate)
    {
        if (isActivate)
        {
            if (awardIds.Count < checkedNum)
            {
                awardIds.Add(exitAwardItem.Response.Award_id);
                exitAwardItem.SetSelectionState(true);
            }
            else if (checkedNum == 1)
            {
                awardIds[0] = exitAwardItem.Response.Award_id;
                for (int i = 0, len = Awards.Length; i < len; i++)
		        {
                    if (Awards[i].Response != null)
                    {
                        if (Awards[i].Response.Award_id != exitAwardItem.Response.Award_id)
                        {
                            Awards[i].SetSelectionState(false);
                        }
                        else
                        {
                            Awards[i].SetSelectionState(true);
                        }
                    }
                }
            }
            else
            {
                exitAwardItem.checkbox.isChecked = false;
                AddViewTip(Param.OTHER_Tip2, gameObject, tip);
                return;
            }
            
        }
        else
        {
            // Remove drops the first matching id; a card without a response only loses its
            // highlight.
            if (exitAwardItem.Response != null)
            {
                awardIds.Remove(exitAwardItem.Response.Award_id);
            }
            exitAwardItem.SetSelectionState(false);
        }
        // The button background depends on whether the selection count is below the response's
        // CheckedNum.
        spriteExitButtonBackground.spriteName = awardIds.Count < response.CheckedNum ? "20752" : "20751";
    }

}
