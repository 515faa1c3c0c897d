/*
 * Routes in-game UI requests to their widgets: damage numbers come from the object pool, and skill
 * and card banners go to their own components. csPlayGameController forwards its ShowSkillUI,
 * HideSkillUI and ShowCardUI calls here.
 */
using UnityEngine;


public class csPlaySceneIngameUIController : MonoBehaviour
{
    #region 선언부


    public csObjectPoolController mObjectPoolController;
    public csIngameSkillActive mIngameSkillActiveUI;
    public csIngameCardActive mIngameCardActiveUI;
    #endregion


    #region 데미지체력
    /// <summary>
    /// Takes an inactive pooled DamageText and shows the number at the given position; with no type
    /// given it uses the default attack font.
    /// </summary>
    public void ShowDamageText(Vector3 _position, int _damage, csStaticValue.DAMAGEFONTTYPE _damageType = csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_DEFAULTATTACK)
    {
        csDamageText damageText = mObjectPoolController.GetDisableObject<csDamageText>("DamageText");
        damageText.ShowDamageText(_position, _damage, _damageType);
    }
    #endregion


    #region 스킬UI
    public void ShowSkillUI(string _skillKey, int _skillLevel, float _hideTime = 0.0f)
    {
        mIngameSkillActiveUI.ShowSkillUI(_skillKey, _skillLevel, _hideTime);
    }

    public void HIdeSkillUI()
    {
        mIngameSkillActiveUI.HideSkillUI();
    }
    #endregion 스킬UI

    #region 카드UI
    public void ShowCardUI(string _cardKey)
    {
        mIngameCardActiveUI.ShowCardUI(_cardKey);
    }
    #endregion 카드UI
}
