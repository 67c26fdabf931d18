/*
 * Shows a pet skill's item name twice and its description in a UI panel, and plays that skill
 * through PetManager. Show opens the panel through UIManager, then calls showPage on the static
 * instance that Awake sets, so the panel must have awoken first. onPaySuccess adds one of the
 * shown item on a true result, then hides the panel.
 */
using UnityEngine;

public class SkillUI : MonoBehaviour {
    
    public UILabel labName1;
    public UILabel labName2;
    public UILabel labDesc;

    #region bottom

    public UISprite spCostIcon;
    public UILabel lblBtnText;

    public GameObject rlPetStone;
    public UISprite spPetStoneIcon;
    public UILabel lblPetStonePrice;

    #endregion



    #region

    /// <summary>
    /// Cached by showPage and read again by onPaySuccess; it stays null until the first Show.
    /// </summary>
    private Item mSkillItemVO;
    #endregion

    private const string Name = "SkillUI";

    private static SkillUI instance;

    private void Awake()
    {
        instance = this;
    }

    public static void Show( PetSkill skillVO, int depth = 0)
    {
        UIManager.instance.ShowPanel( Name, depth );

        instance.showPage(skillVO);
    }

    private void showPage( PetSkill skillVO)
    {
        mSkillItemVO = ItemManager.instance.GetItem(skillVO.itemId);

        PetManager.SharedPetManager().mInf.PlaySkill(skillVO.m_Id);

        labName1.text = mSkillItemVO.name;
        labName2.text = mSkillItemVO.name;
        labDesc.text = mSkillItemVO.description;

        lblBtnText.text = "确 定";
        // Hides the pet-stone price row and the cost icon, so only the button text remains at the
        // bottom.
        rlPetStone.SetActive(false);
        spCostIcon.gameObject.SetActive(false);
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel( Name, false );
    }
  
    /// <summary>
    /// The button only hides the panel and grants nothing.
    /// </summary>
    public void OnClickButton()
    {
        OnClose();
    }

    public void onPaySuccess( bool result, int param1, int param2 )
    {	
        if (result)
        {
            ItemManager.instance.AddItem( mSkillItemVO.itemId, 1 );

            OnClose();
        }
    }
}
