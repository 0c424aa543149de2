/*
 * Shows one silver ingot shop entry and asks the server to buy it by its position.
 */
using com.think.messages;
using UnityEngine;

public class SilverIngotShopItem : MonoBehaviour
{
    public UITexture mTexIcon;
    public UITexture mTexFrag;
    public UILabel MLblName;
    public UILabel mLblPrice;
    public UILabel mLblNum;
    public UILabel mLblPriceType;
    public GameObject mObjDiscount;
    public GameObject mBtnBuy;
	[HideInInspector] public int _Pos;
    private SyceeStoreResponse response;
    public SyceeStoreResponse Response
    {
        get { return response; }
        set
        {
            response = value;
            Init();
        }
    }

    private void Init()
    {
        // Kind 2 labels the price 银锭, and any other kind labels it 元宝.
        mLblPriceType.text = response.Kind == 2 ? "银锭" : "元宝";
        mTexIcon.material = Utils.GetMaterial("UI/" +  response.Icon);
        MLblName.text = response.Name;
        mLblPrice.text = response.TotalPrice + "";
        mLblNum.text = response.Amount + "";
        mTexFrag.gameObject.SetActive(response.Icon2 == 0);

        mObjDiscount.SetActive(response.Discount != 0);
        // Assigning with = replaces any earlier handler, so calling Init again does not add a
        // second buy action.
        UIEventListener.Get(mBtnBuy).onClick = OnClickToBuy;

        // An entry already exchanged has its collider turned off so it cannot be clicked, and it
        // shows the exchanged text and sprite.
        if (response.Exchange == 1)
        {
            mBtnBuy.collider.enabled = false;
            mBtnBuy.GetComponentInChildren<UILabel>().text = "已兑换";
            mBtnBuy.GetComponentInChildren<UISprite>().spriteName = "10092";
        }
    }

    private void OnClickToBuy(GameObject go)
    {
        RequestFactory.SendSyceeStoreRequest(2, response.Pos);
    }
}
