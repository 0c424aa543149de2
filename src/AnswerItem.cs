/*
 * Shows one answer option of a question and, when it is chosen, sends the choice to the server and
 * closes the hosting viewer.
 */
using com.think.messages;

public class AnswerItem : UnityEngine.MonoBehaviour
{
    public UILabel labelDesc;
    public UILabel labelAward;
    public UISprite spriteIcon;
    public UISprite spriteSplit;

    private bool isLast;

    void Awake()
    {
        Utils.SetActive(this.gameObject, true);
    }

    public bool IsLast
    {
        set { isLast = value; }
    }

    public int QuestionId { get; set; }

    public FightResultOperationScript ParentViewer { get; set; }

    private Answer response;

    public Answer Response
    {
        set
        {
            response = value;
            labelDesc.text = response.Answer_content;
            Utils.SetActive(labelAward.gameObject, false);
            spriteIcon.spriteName = response.Answer_icon + "";
            // IsLast has to be assigned before Response, because the separator is switched on only
            // here and is never switched off.
            if (isLast)
            {
                Utils.SetActive(spriteSplit.gameObject, true);
            }
        }
    }

    private void OnSelection()
    {
        // QuestionId and Response must both be set before selection, since both go into the
        // request.
        RequestFactory.sendQuestionRequest(1, QuestionId, response.Answer_id);
		SceneManager.Instance.getSceneViewer(60013).OnBack ();
    }
}
