/*
 * Pop-up row of lab actions: ShowButtonList stores the lab key and moves the panel to a position.
 * ButtonAction then opens that lab's popup of the given type with a null receiver and an empty
 * tag.
 */
using UnityEngine;

public class csLabButtonList : MonoBehaviour {

    public RectTransform mPopupBase;

    string mLabKey = string.Empty;

    public void ShowButtonList(string _labKey, Vector3 _position)
    {
        mLabKey = _labKey;
        gameObject.SetActive(true);
        mPopupBase.position = _position;
    }

    public void ButtonAction(string _type)
    {
        csMainGameController.GetMainGameController().mPopupController.ShowPopupLab(mLabKey, _type, null, string.Empty);
    }

    public void ButtonActionClose()
    {
        gameObject.SetActive(false);
    }
}
