/*
 * TestFunc loads the Setting text asset from Resources, deserializes it as MLogSettingData with
 * XmlSerializer, and logs whether any logger in it is active. Load and parse errors are logged
 * instead of thrown.
 */
using MAssist;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class csTestPurchaseInApp : MonoBehaviour {

    public static readonly string settingDataAssetName = "Setting";

    void Start () {
		
	}
	

	public void TestFunc() {
		var asset = Resources.Load (settingDataAssetName, typeof(TextAsset)) as TextAsset;
		if (asset != null) {
			try {
				var isDebug = false;
				using (var memory = new MemoryStream(asset.bytes))
				{
					var serializer = new XmlSerializer(typeof(MLogSettingData));
					var logSetting = (MLogSettingData)serializer.Deserialize(memory);

					var loggerList = logSetting.loggerList;
					if (loggerList != null)
					{
						foreach (var item in loggerList)
						{
							if (item.isActive)
							{
								isDebug = true;
								// One active logger is enough, so the scan stops at the first one.
								break;
							}
						}
					}
				}
				Debug.Log("로거스테이트:" + isDebug);
			}
			catch (System.Exception e)
			{
				Debug.LogError("LogSettingData load error : " + e);
			}
		} else {
			Debug.LogError("LogSettingData load error : ");
		}

	}

}
