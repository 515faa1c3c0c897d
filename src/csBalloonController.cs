/*
 * Periodically picks a random lobby hero and shows one of its scripted lines in the shared
 * balloon. Start groups the Hero_Script table rows into lists keyed by Hero_Key. It then makes a
 * first FindBalloonTarget call after 4 to 6 seconds, which keeps rescheduling itself every 7 to 8
 * seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class csBalloonController : MonoBehaviour {

    public csBalloon mBalloon;
    public List<csLobbyMainHero> mAllMainHeroList = new List<csLobbyMainHero>();

    Dictionary<string, List<string>> mHeroScriptContainer = new Dictionary<string, List<string>>();

    void Start () {
	
        foreach (var tmpData in csGameInfoManager.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Hero_Script).Values)
        {
            if (!mHeroScriptContainer.ContainsKey(tmpData["Hero_Key"]))
            {
                mHeroScriptContainer[tmpData["Hero_Key"]] = new List<string>();
            }
            mHeroScriptContainer[tmpData["Hero_Key"]].Add(tmpData["Script"]);
        }
        
        Invoke("FindBalloonTarget", Random.Range(4.0f, 6.0f));
    }

    void FindBalloonTarget()
    {
        // Rescheduling before the work keeps the cycle going even when the chosen hero has no
        // lines.
        Invoke("FindBalloonTarget", Random.Range(7.0f, 8.0f));
        
        // Integer Random.Range excludes the upper bound, so with 4 heroes the index is 0 to 3.
        csLobbyMainHero tmpHero = mAllMainHeroList[Random.Range(0, mAllMainHeroList.Count)];
        
        string tmpHeroKey = tmpHero.GetHeroKey();

        // Heroes without any Hero_Script rows are skipped for this cycle.
        if (mHeroScriptContainer.ContainsKey(tmpHeroKey))
        {
            int tmpRandom = Random.Range(0, mHeroScriptContainer[tmpHeroKey].Count);

            mBalloon.ShowBalloon(mHeroScriptContainer[tmpHeroKey][tmpRandom].String(), tmpHero.mBalloonPositionTransform);
        }
    }
}
