/*
 * Fills one reward entry of the pause popup. The key picks a box or honor icon from the common UI
 * asset bundle, and the count is shown as "x" plus the number, so 3 becomes x3.
 */
using UnityEngine;
using UnityEngine.UI;

public class csPopupPause_Infinite_Item : MonoBehaviour
{
    public Image mIconimage;
    public Text mCountText;

    public void SetItem(string _key, int _count)
    {
        // Each known key turns both the icon and the count back on, because any other key hides
        // both and the entry may be reused.
        switch (_key)
        {
            case "Box_1":
                mIconimage.gameObject.SetActive(true);
                mCountText.gameObject.SetActive(true);
                mIconimage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_A");
                mCountText.text = string.Format("x{0}", _count);
                break;
            // Box_2 loads the Ui_Box_C sprite, while Box_3 loads Ui_Box_B.
            case "Box_2":
                mIconimage.gameObject.SetActive(true);
                mCountText.gameObject.SetActive(true);
                mIconimage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_C");
                mCountText.text = string.Format("x{0}", _count);
                break;
            case "Box_3":
                mIconimage.gameObject.SetActive(true);
                mCountText.gameObject.SetActive(true);
                mIconimage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_B");
                mCountText.text = string.Format("x{0}", _count);
                break;
            case "Honor":
                mIconimage.gameObject.SetActive(true);
                mCountText.gameObject.SetActive(true);
                mIconimage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Honor");
                mCountText.text = string.Format("x{0}", _count);
                break;
            default:
                mIconimage.gameObject.SetActive(false);
                mCountText.gameObject.SetActive(false);
                break;
        }
    }
}
