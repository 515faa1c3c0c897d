/*
 * Base behaviour for popups. It records the object's name and stores the controller, listener and
 * tag passed to ShowPopup. It routes the Escape key and a per-frame hook to overridable methods,
 * and listens for cash changes only while enabled.
 */
using UnityEngine;

public class csPopup : csEventReceiver { 	
    public csPopupController mPopupController;
    protected csEventReceiver mListener;
    
    public string mPrefabName = string.Empty;
    
    protected string mTag = string.Empty;
    
    public bool mIsCloseEscapeState = true;
    public bool mIsSoundOn = true;

    void Awake(){
        mPrefabName = gameObject.name;
    }

    public virtual void ShowPopup(csPopupController _popupController, csEventReceiver _listener = null, string _tag = ""){
        mPopupController = _popupController;
        mListener = _listener;
        mTag = _tag; 
    }
    
    public virtual void CloseObject(){
        mPopupController.CloseObject(gameObject, true);
    }
    
    void Update(){
        if(Input.GetKeyDown(KeyCode.Escape)){
            ButtonActionEscape();
        }
        CustomUpdate();
    }
    
    public virtual void ButtonActionEscape(){
		
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps the handler attached only while the
    /// popup is active, and RefreshCashState brings the display up to date on every reopen.
    /// </summary>
    void OnEnable(){
        csCashItemInfoManager.GetInstance().OnCashChangeEventDelegate += OnCashChangeEventDelegate;
        RefreshCashState();
    }

    void OnDisable(){
        csCashItemInfoManager.GetInstance().OnCashChangeEventDelegate -= OnCashChangeEventDelegate;
    }

    protected virtual void OnCashChangeEventDelegate(csCashItemInfoManager.CashType _type, Valvivel.BigInteger _current)
    {
        
    }
    
    protected virtual void CustomUpdate(){
        
    }

    public virtual void RefreshCashState(){
        
    }
    
    /// <summary>
    /// If this popup is itself the shop, it just selects the cash toggle instead of opening another
    /// shop; without a controller nothing happens.
    /// </summary>
    public void ButtonActionMoveShop(){
        if(mPopupController != null){
            csPopupShopNew tempPopupShop = 
                gameObject.GetComponent<csPopupShopNew>();
            if(tempPopupShop == null){
                mPopupController.ShowPopupShop(2, string.Empty);
            }   else {
                tempPopupShop.mCashToggle.Select();
            }
        }
    }
}
