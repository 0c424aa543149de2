/*
 * Fills a detail panel from one fragment bag entry and sends sell requests for that entry.
 */
using System;
using com.think.messages;
using UnityEngine;

public class FragItemDetailViewScript : SceneViewer
{
    public UITexture m_TexIcon;
    public UITexture mTexFrag;
    public UILabel m_LblName;//名称
    public UILabel m_LblDesc;
    public UILabel m_LblNum;
    public UILabel m_LblPrice;//价格
    private DebrisBagResponse response = null;
    public DebrisBagResponse Response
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
        if (response == null)
        {
            return;
        }
        // The material is looked up by icon id and assigned only when found, so a missing one
        // leaves the previous icon in place.
        Material material = Utils.GetMaterial("Ui/" + response.DebrisDetail.Icon_id);
        if (material)
        {
            m_TexIcon.material = material;
        }
        // The fragment overlay shows only for detail type 1.
        mTexFrag.gameObject.SetActive(response.DebrisDetail.Type == 1);
        m_LblName.text = response.DebrisDetail.Debris_name;
        m_LblNum.text = response.Amount + "";
        m_LblDesc.text = response.DebrisDetail.Description;
        m_LblPrice.text = response.DebrisDetail.Recover + "";
    }

    private void OnClickToSell(int type)
    {
        // Type 1 sends request code 4 and any other type sends code 5; the code 3 request follows
        // either one, and then the panel closes.
        if (type == 1)
        {
            RequestFactory.SendSpecialEquipmentRequest(4, 0, response.Debris_id);
        }
        else
        {
            RequestFactory.SendSpecialEquipmentRequest(5, 0, response.Debris_id);
        }
        RequestFactory.SendSpecialEquipmentRequest(3, 0, 0);
        OnBack();
    }
}
