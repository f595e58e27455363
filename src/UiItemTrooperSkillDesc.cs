/*
 * Fills one trooper skill row with its icon, lock state and description, using data from
 * DicTrooperSkillDetail looked up by the skill type.
 */
using UnityEngine;

public class UiItemTrooperSkillDesc : MonoBehaviour
{
    public UISprite icon;

    public GameObject lockInfo;

    public UILabel lbLv;

    public UILabel lbUnlock;

    public UILabel lbDesc;

    public void SetInfo(TrooperSkillSet skillSet, int trooperLevel, bool hasTrooper)
    {
        var skillInfo = DicTrooperSkillDetail.dicDataByType[skillSet.skillType]; 
        
        // A skill counts as unlocked only if the trooper is owned and its level has reached
        // openLevel; for example, openLevel 5 at trooper level 4 shows the lock.
        if (hasTrooper && trooperLevel >= skillSet.openLevel)
        {
            icon.spriteName = skillInfo.iconName;
            lockInfo.SetActive(false);
        }
        else
        {
            lockInfo.SetActive(true);

            lbLv.text = "LV." + skillSet.openLevel;
            lbUnlock.text = Msg.UNLOCK;
            // Locked skills use the icon name with "02" appended.
            icon.spriteName = skillInfo.iconName + "02";
        }

        // The description is shown in both states, so the player can read a skill before unlocking
        // it.
        lbDesc.text = GameDesc.TrooperSkill(skillSet.skillType, skillSet.value);
    }
}
