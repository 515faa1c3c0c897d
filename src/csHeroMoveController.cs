/*
 * Places the heroes of the team keyed "Infinity" onto two rows of three lobby slots, alternating
 * between left and right. Team index 2k goes to left slot k and index 2k+1 to right slot k. Every
 * slot with no hero gets an empty key.
 */
using UnityEngine;
using System.Collections.Generic;

public class csHeroMoveController : MonoBehaviour {

    public List<csLobbyHero> mLeftHeroList;
    public List<csLobbyHero> mRightHeroList;
    
    void Start()
    {
        // Runs once at Start; SetHeroRenderer is public so the slots can also be refilled later.
        SetHeroRenderer();
    }
    
    public void SetHeroRenderer()
    {
        var tmpTeam = csHeroInfoManager.GetTeamHeroKeyList("Infinity");

        // Only counts 0 to 6 are handled; a larger count matches no case and leaves every slot as
        // it was. Each list needs at least three entries, since every case touches indices 0 to 2.
        switch(tmpTeam.Count)
        {
            // Full team: team[0], [2] and [4] fill left slots 0 to 2, and team[1], [3] and [5]
            // fill the right ones.
            case 6:
                mRightHeroList[2].SetHeroRenderer(tmpTeam[5]);
                mLeftHeroList[2].SetHeroRenderer(tmpTeam[4]);
                mRightHeroList[1].SetHeroRenderer(tmpTeam[3]);
                mLeftHeroList[1].SetHeroRenderer(tmpTeam[2]);
                mRightHeroList[0].SetHeroRenderer(tmpTeam[1]);
                mLeftHeroList[0].SetHeroRenderer(tmpTeam[0]);
            break;

            case 5:
                // From here down, each smaller count clears the highest remaining slot in the
                // alternation order before filling the rest.
                mRightHeroList[2].SetHeroRenderer(string.Empty);
                mLeftHeroList[2].SetHeroRenderer(tmpTeam[4]);
                mRightHeroList[1].SetHeroRenderer(tmpTeam[3]);
                mLeftHeroList[1].SetHeroRenderer(tmpTeam[2]);
                mRightHeroList[0].SetHeroRenderer(tmpTeam[1]);
                mLeftHeroList[0].SetHeroRenderer(tmpTeam[0]);
            break;
			
            case 4:
                mRightHeroList[2].SetHeroRenderer(string.Empty);
                mLeftHeroList[2].SetHeroRenderer(string.Empty);
                mRightHeroList[1].SetHeroRenderer(tmpTeam[3]);
                mLeftHeroList[1].SetHeroRenderer(tmpTeam[2]);
                mRightHeroList[0].SetHeroRenderer(tmpTeam[1]);
                mLeftHeroList[0].SetHeroRenderer(tmpTeam[0]);
            break;
			
            // With 3 heroes: left[0]=team[0], right[0]=team[1], left[1]=team[2], and right[1],
            // left[2] and right[2] are cleared.
            case 3:
                mRightHeroList[2].SetHeroRenderer(string.Empty);
                mLeftHeroList[2].SetHeroRenderer(string.Empty);
                mRightHeroList[1].SetHeroRenderer(string.Empty);
                mLeftHeroList[1].SetHeroRenderer(tmpTeam[2]);
                mRightHeroList[0].SetHeroRenderer(tmpTeam[1]);
                mLeftHeroList[0].SetHeroRenderer(tmpTeam[0]);
            break;
			
            case 2:
                mRightHeroList[2].SetHeroRenderer(string.Empty);
                mLeftHeroList[2].SetHeroRenderer(string.Empty);
                mRightHeroList[1].SetHeroRenderer(string.Empty);
                mLeftHeroList[1].SetHeroRenderer(string.Empty);
                mRightHeroList[0].SetHeroRenderer(tmpTeam[1]);
                mLeftHeroList[0].SetHeroRenderer(tmpTeam[0]);
            break;
			
            case 1:
                mRightHeroList[2].SetHeroRenderer(string.Empty);
                mLeftHeroList[2].SetHeroRenderer(string.Empty);
                mRightHeroList[1].SetHeroRenderer(string.Empty);
                mLeftHeroList[1].SetHeroRenderer(string.Empty);
                mRightHeroList[0].SetHeroRenderer(string.Empty);
                mLeftHeroList[0].SetHeroRenderer(tmpTeam[0]);
            break;
			
            // Empty team: all six slots receive string.Empty.
            case 0:
                mRightHeroList[2].SetHeroRenderer(string.Empty);
                mLeftHeroList[2].SetHeroRenderer(string.Empty);
                mRightHeroList[1].SetHeroRenderer(string.Empty);
                mLeftHeroList[1].SetHeroRenderer(string.Empty);
                mRightHeroList[0].SetHeroRenderer(string.Empty);
                mLeftHeroList[0].SetHeroRenderer(string.Empty);
            break;
        }
    }
}
