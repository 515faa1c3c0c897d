/*
 * Test screen for the csSolrofenHttpManager singleton. Each button sends one request, such as the
 * version check, guest login, coupon check and use, or saving and loading all user data. Each
 * callback logs the JSON reply or shows it in mResultText. Most callbacks act only when the status
 * is ResponseStatus_Success, but the version check shows any reply. Start parses a fixed JSON
 * string to compare the ways a field can be printed.
 */
using UnityEngine;
using Valvivel;
using Valvivel.Lang;
using Valvivel.JSON;
using Google.MiniJSON;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.UI;
using Com.Valvivel;


public class csTestHttpSolrofen : MonoBehaviour {


	private int TestInt;

	public Text mResultText;

	// Use this for initialization
	void Start () {
		TestString ();
	}

	public string mCouponString=string.Empty;

	public void TestString() {
		string testInput = "{\"key1\":\"value1\",\"key2\":\"value2\"}";

		// The same numeric and boolean arguments are passed when the coupon info is parsed again
		// below.
		JSONObject jsonObject = new JSONObject (testInput,-2,false,false);
		Debug.Log ("TestString1 : "+jsonObject.GetField("key1").ToString(false));
		Debug.Log ("TestString2 : "+jsonObject.GetField("key1").Print(false));
		Debug.Log ("TestString3 : "+jsonObject.GetField("key1").str);
		Debug.Log ("TestString3 : "+jsonObject.GetField("key2").str);
		Debug.Log ("TestString4 : " + jsonObject.str);
		Debug.Log ("TestString5 : " + jsonObject.ToString ());
	}

	void Update () {
	}

	public void ButtonActionCheckServer() {
		// No status check here: the reply text is shown even on failure, so _result must not be
		// null.
		csSolrofenHttpManager.GetInstance ().CheckVersionState ((JSONObject _result, csSolrofenHttpManager.ResponseStatus _status) => {
			mResultText.text = _result.ToString ();
			Debug.Log("CheckVersionState :"+_result.ToString());
		});
	}
		
	public void ButtonActionCheckLogin() {
		csSolrofenHttpManager.GetInstance ().CheckPlayerLogin ((JSONObject _result, csSolrofenHttpManager.ResponseStatus _status) => {
			if(_status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success) {
				/// <summary>
				/// The current user info.
				/// </summary>
				Dictionary<string,string> currentUserInfo = _result.GetField("result").ToDictionary();
				mResultText.text = _result.ToString ();
				// 로그인 성공
				Debug.Log ("ButtonActionCheckLogin accessToken received");
				//csSolrofenHttpManager는 유저 세션키값 accessToken이 변경되단 무조건 저장해야 한다. 리퀘스터 방식이 쉽지 않음
				csSolrofenHttpManager.GetInstance().SetPlayerAccessToken(currentUserInfo["ACCESSTOKEN"]);

				//현재 유저의 서버 데이터 버전
				string dataVersion = currentUserInfo["DATA_VERSION"];
				Debug.Log ("dataVersion"+dataVersion);
				csDataReadWriteManager.SetCurrentUserDataVersion (dataVersion);
			}
		},"guest","G");
	}


	public void ButtonActionCoupon() {
		Debug.Log("ButtonActionCoupon");
		// The code is copied once so that both the check and the nested UseCoupon call use it as
		// it was at click time, even if mCouponString changes while waiting.
		string couponString = mCouponString;
		csSolrofenHttpManager.GetInstance().CheckCoupon ((JSONObject _result, csSolrofenHttpManager.ResponseStatus _status) => {

			if(_status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success) {
				// COUPON_INFO is printed back to text and parsed again, then each entry of its
				// list is turned into a dictionary and every key and value is logged.
				string couponInfoString = _result.GetField("result").GetField("COUPON_INFO").ToString();
				Debug.Log("couponInfoString :"+couponInfoString);
				JSONObject couponInfoList = new JSONObject(couponInfoString,-2,false,false);
				for(int i=0;i<couponInfoList.list.Count;i++) {
					JSONObject item = couponInfoList.list[i];
					Dictionary<string,string> couponItem = item.ToDictionary();
					foreach(string key in couponItem.Keys) {
						Debug.Log("COUPON_ITEM :("+key+")=="+couponItem[key]);
					}
				}

				//쿠폰을 사용했심
				csSolrofenHttpManager.GetInstance ().UseCoupon ((JSONObject _resultUse, csSolrofenHttpManager.ResponseStatus _statusUse) => {
					// This callback belongs to UseCoupon, which is requested only after the coupon
					// check succeeded; a failed use is ignored.
					if(_statusUse == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success) {
						Debug.Log("쿠폰이 사용되었고 해당쿠폰은 사용할 수 없게 되었습니다.");
						// 클라이언트에서 중복 쿠폰 검사 할 수 있음
					}
				},couponString);


				mResultText.text = _result.ToString ();
			}
		},couponString);
	}




	public void ButtonAction_SaveDataAll_Server() {

		List<Dictionary<string,string>> testList = new List<Dictionary<string, string>> ();

		JSONObject existJO = new JSONObject ();
		for(int i=0;i<20;i++) {
			string key = "KEY_"+i.ToString();
			string value = "Value_"+i.ToString();
			// Builds twenty fields, KEY_0 to KEY_19 mapped to Value_0 to Value_19, and sends them
			// together in one SetUserDataAll call.
			existJO.AddField (key, value);
		}




		Debug.Log ("DATA:" + existJO.ToString ());


		csSolrofenHttpManager.GetInstance ().SetUserDataAll ((JSONObject _result, csSolrofenHttpManager.ResponseStatus _status) => {
			if(_status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success) {
			}
		},
		existJO
		);
	}

	public void ButtonAction_SaveDataEelement_Server() {
	}

	/// <summary>
	/// Returns a new one-entry dictionary; Dictionary.Add throws if _key is null.
	/// </summary>
	public Dictionary<string,string> CreateDictionaryTest(string _key,string _value) {
		Dictionary<string,string> dic = new Dictionary<string, string> ();
		dic.Add (_key, _value);
		return dic;
	}

	public void ButtonAction_LoadDataAll_Server() {

		csSolrofenHttpManager.GetInstance ().GetUserDataAll ((JSONObject _result, csSolrofenHttpManager.ResponseStatus _status) => {
			if(_status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success) {
				// 성공
				Debug.Log("LoadALL : "+_result.ToString());
				// Expects the reply to nest the stored pairs under result.DATA before they are
				// printed as a dictionary.
				JSONObject content = _result.GetField("result");
				JSONObject dataFielld = content.GetField("DATA");
				Dictionary<string,string> dic = dataFielld.ToDictionary();
				csStringUtill.PrintDictionary(dic);
			}
		}
		);
	}


	public void ButtonActionAuthSocial() {
		
		Debug.Log ("ButtonActionAuthSocial");
	}

	public void ButtonActionGoogleLogin() {
		
		// Only fetches the Google manager instance; the return value is not used.
		csSolrofenGoogleManager.GetInstance ();


		Debug.Log ("ButtonAction__GoogleLogin");
	} 



	public void ButtonActionGetGoogleEmail() {
		
		Debug.Log ("ButtonAction__GetGoogleEmail");
	}


	public void ButtonActionGetFacebookEmail() {
		Debug.Log ("ButtonAction__GetFacebookEmail");
	}

	public void ButtonActionAppleEmail() {
		Debug.Log ("ButtonAction__AppleEmail");
	}

}
