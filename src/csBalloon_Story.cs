using UnityEngine;
using UnityEngine.UI;


public class csBalloon_Story : MonoBehaviour {
    
    public Image            mBalloonImage;
    public Text             mMessageText;

    public GameObject       mTargetObject;
    // Use this for initialization
    void Start () {
	
    }
	
    // Update is called once per frame
    void Update () {
        // Follows mTargetObject every frame; with no target the balloon stays where it is.
        if (mTargetObject != null)
        {
            transform.position = mTargetObject.transform.position;  
        }
    }
}
