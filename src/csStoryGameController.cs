/*
 * Runs a story scene that shows a two-character dialogue. Start reads the story key saved by
 * SetStoryEvent and marks that story as shown. It copies the story's table rows and uses the first
 * row to set up the background, portraits, names, two hero objects and their walk or idle
 * animations. Five seconds later it starts showing the rows one at a time in the left or right
 * balloon, and each next-button press takes the next row. When no rows are left, a row has an
 * unknown direction, or skip is pressed, it loads the scene name saved by SetStoryEvent, so
 * SetStoryEvent must run before this scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csStoryGameController : csGameControllerBase
{
    public Camera mMainCamera;
    public SpriteRenderer mBackgroundSprite;

    public GameObject mLeftPosBase;
    public GameObject mRightPosBase;
    public GameObject mLeftHeroObject;
    public GameObject mRightHeroObject;

    // Animator.
    public Animator mLeftCharAnimator;
    public Animator mRightCharAnimator;

    // UI object.
    public GameObject mIllustBaseObject;
    public Image mLeftIllustImg;
    public Image mRightIllustImg;
    public Text mLeftNameText;
    public Text mRightNameText;

    public csBalloon_Story mBalloonLeft;
    public csBalloon_Story mBalloonRight;

    // 말풍선 포지션.
    public Text mBalloonLeftText;
    public Text mBalloonRightText;

    /// <summary>
    /// Queue of story rows. Rows are removed from the front as they are shown, so it holds only
    /// rows not yet displayed.
    /// </summary>
    List<Dictionary<string, string>> mStoryInfoContainer = new List<Dictionary<string, string>>();

    void Start()
    {
        // Set default setting.
        AudioController.PlayAmbienceSound("BGM_Story", 1.0f, 0f, 0f);

        mMainCamera.orthographicSize = csCanvasResolution.MainCamOffset(5.0f);

        // Set story table info.
        string tableKey = csPlayerSecure.GetInstance().GetString("Turn_To_StoryKey");

        // IsShownStory reads this flag. It is set as soon as the scene starts, not when the
        // dialogue finishes or is skipped.
        csPlayerSecure.GetInstance().SetString(tableKey + "_Is_SHOW", "Y");

        List<Dictionary<string, string>> tableDataContainer = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer_ListBase(csGameInfoManager.TABLEKEY.TABLEKEY_Story)[tableKey];

        // 원본 리스트 제거하지 않도록 하기 위하여, 카피본 생성한다.
        mStoryInfoContainer = new List<Dictionary<string, string>>(tableDataContainer);
        // Setup values come from the first row only. Row 0 stays in the queue, so it is also shown
        // as the first message.
        Dictionary<string, string> tableData = mStoryInfoContainer[0];

        // Set background and character info.
        string background_spriteString = tableData["background_sprite"];
        mBackgroundSprite.sprite = Resources.Load<Sprite>("Images/BackGround/" + background_spriteString);

        // 캐릭터 Prefab string.
        string left_hero_prefab = tableData["left_hero"];
        string right_hero_prefab = tableData["right_hero"];

        // Portraits and names appear only when both illustration fields are set. The literal text
        // "null" in either field hides all four elements.
        if ((tableData["left_hero_illust"] == "null") || (tableData["right_hero_illust"] == "null"))
        {
            mLeftIllustImg.gameObject.SetActive(false);
            mRightIllustImg.gameObject.SetActive(false);

            mLeftNameText.gameObject.SetActive(false);
            mRightNameText.gameObject.SetActive(false);
        }
        else
        {
            mLeftIllustImg.gameObject.SetActive(true);
            mRightIllustImg.gameObject.SetActive(true);

            mLeftNameText.gameObject.SetActive(true);
            mRightNameText.gameObject.SetActive(true);

            // Load Sprite illust and heroNames.
            mLeftIllustImg.sprite = Resources.Load<Sprite>("Images/Standing/" + tableData["left_hero_illust"]);
            mRightIllustImg.sprite = Resources.Load<Sprite>("Images/Standing/" + tableData["right_hero_illust"]);

            // The hero table is looked up with the same left_hero and right_hero values that are
            // used as prefab names below.
            Dictionary<string, string> leftHeroData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, tableData["left_hero"]);
            Dictionary<string, string> rightHeroData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, tableData["right_hero"]);

            // Set Hero names.
            mLeftNameText.text = LO.String(leftHeroData["Name"]);
            mRightNameText.text = LO.String(rightHeroData["Name"]);
        }

        // Both balloons start hidden. ShowConversationAction turns each one on when its side first
        // speaks.
        mBalloonLeft.gameObject.SetActive(false);
        mBalloonRight.gameObject.SetActive(false);


        // Create hero object.
        mLeftHeroObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString(left_hero_prefab, "Hero", mLeftPosBase);
        // A zero local position puts each hero exactly on its anchor object.
        mLeftHeroObject.transform.localPosition = Vector3.zero;

        mRightHeroObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString(right_hero_prefab, "Hero", mRightPosBase);
        mRightHeroObject.transform.localPosition = Vector3.zero;


        // 캐릭터 물리 이동 유무를 이야기 정보에 따라 적용.
        if (tableData["MoveType"] == "All")
        {
            // MoveType "All" walks both heroes, "Left" or "Right" walks that one and idles the
            // other, and any other value idles both. The hero's own animator plays the walk cycle,
            // while the side animator gets the "Move" trigger. Listener later switches a hero to
            // Idle when "AnimationDone" arrives for its side.
            mRightHeroObject.GetComponent<csCharacterRenderer>().mAnimator.SetTrigger("Walk");
            mRightCharAnimator.SetTrigger("Move");

            mLeftHeroObject.GetComponent<csCharacterRenderer>().mAnimator.SetTrigger("Walk");
            mLeftCharAnimator.SetTrigger("Move");

        }
        else if (tableData["MoveType"] == "Left")
        {
            mRightHeroObject.GetComponent<csCharacterRenderer>().mAnimator.SetTrigger("Idle");

            mLeftHeroObject.GetComponent<csCharacterRenderer>().mAnimator.SetTrigger("Walk");
            mLeftCharAnimator.SetTrigger("Move");


        }
        else if (tableData["MoveType"] == "Right")
        {
            mRightHeroObject.GetComponent<csCharacterRenderer>().mAnimator.SetTrigger("Walk");
            mRightCharAnimator.SetTrigger("Move");

            mLeftHeroObject.GetComponent<csCharacterRenderer>().mAnimator.SetTrigger("Idle");
        }
        else
        {
            mRightHeroObject.GetComponent<csCharacterRenderer>().mAnimator.SetTrigger("Idle");
            mLeftHeroObject.GetComponent<csCharacterRenderer>().mAnimator.SetTrigger("Idle");

        }

        // The first message appears 5 seconds after Start. Invoke finds the method by its name
        // string, so renaming HideAnimObject stops the dialogue from starting without any compile
        // error.
        this.Invoke("HideAnimObject",5.0f);
    }

    void HideAnimObject()
    {
        // 대화 내용 표현 시작.
        ShowConversationAction();
    }

    // 대화 정보 보이기.
    public void ShowConversationAction()
    {
        if(mStoryInfoContainer.Count > 0)
        {
            // Takes and removes the front row, so each call moves forward by exactly one message.
            // For example, a story with 3 rows shows three messages, and the fourth call returns
            // to the saved scene.
            Dictionary<string, string> messageInfo = mStoryInfoContainer[0];
            mStoryInfoContainer.RemoveAt(0);

            // 이야기 방향 인가?
            string heroDirction = messageInfo["hero_direction"];

            if (heroDirction == "Left")
            {
                mBalloonLeft.gameObject.SetActive(true);
                mBalloonLeft.mMessageText.text = LO.String(messageInfo["message"]);

                mBalloonLeft.mBalloonImage.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                mBalloonLeftText.color = new Color(0,0,0, 1.0f);

                // Setting the other balloon's sibling index to 0 makes it draw first, so it sits
                // behind the speaking balloon in UI order.
                mBalloonRight.transform.SetSiblingIndex(0);

                // A balloon that has not spoken yet stays hidden and is not dimmed. The previous
                // speaker fades to 0.3 alpha, while the current balloon and its text go back to
                // full opacity.
                if (mBalloonRight.gameObject.activeSelf == true)
                {
                    mBalloonRight.mBalloonImage.color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
                    mBalloonRightText.color = new Color(0, 0, 0, 0.3f);
                }

                mBalloonLeft.gameObject.GetComponent<Animator>().SetTrigger("Active");
            }
            else if (heroDirction == "Right")
            {
                // Mirror of the Left branch: the right balloon speaks at full opacity, and the
                // left one is pushed behind and dimmed if it is shown.
                mBalloonRight.gameObject.SetActive(true);
                mBalloonRight.mMessageText.text = LO.String(messageInfo["message"]);

                mBalloonRight.mBalloonImage.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                mBalloonRightText.color = new Color(0, 0, 0, 1.0f);

                mBalloonLeft.transform.SetSiblingIndex(0);

                if (mBalloonLeft.gameObject.activeSelf == true)
                {
                    mBalloonLeft.mBalloonImage.color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
                    mBalloonLeftText.color = new Color(0, 0, 0, 0.3f);
                }

                mBalloonRight.gameObject.GetComponent<Animator>().SetTrigger("Active");
            }
            else
            {
                // 필요없는 인덱스가 들어 있는 경우이다.
                string returnScene = csPlayerSecure.GetInstance().GetString("Turn_To_StoryScene");
                // A row whose hero_direction is neither "Left" nor "Right" ends the story here,
                // and any rows after it are never shown.
                MoveScene(returnScene);
            }
        }
        else
        {
            // 남은 대화가 없는 상태이다.
            string returnScene = csPlayerSecure.GetInstance().GetString("Turn_To_StoryScene");
            MoveScene(returnScene);
        }
    }

    // Update is called once per frame
    void Update ()
    {
	
	}

    /// <summary>
    /// Saves the story key and the return scene in player storage. Start reads both values when the
    /// story scene loads. If no return scene is given, it is "SceneMain".
    /// </summary>
    public static void SetStoryEvent(string _storyKey, string _returnScene = "SceneMain")
    {
        // 호출해 줄 Scene 이름 설정.
        csPlayerSecure.GetInstance().SetString("Turn_To_StoryKey", _storyKey);
        csPlayerSecure.GetInstance().SetString("Turn_To_StoryScene", _returnScene);
    }


    /// <summary>
    /// Builds ten rows with fixed hero keys and numbered messages. Even i gives "Left" and odd i
    /// gives "Right", so row 3, for example, is spoken on the right.
    /// </summary>
    public List<Dictionary<string, string>> CreateTestMessage()
    {
        // 10개의 메시지 생성.
        List<Dictionary<string, string>> messageContainer = new List<Dictionary<string, string>>();

        for (int i = 0; i < 10; ++i)
        {
            Dictionary<string, string> messageInfo = new Dictionary<string, string>();

            messageInfo["key"] = "Story_1";
            messageInfo["left_hero"] = "Hero_012";
            messageInfo["right_hero"] = "Hero_017";
            messageInfo["message"] = "메시지 입니다. " + i;

            if (i % 2 == 0)
            {
                messageInfo["hero_direction"] = "Left";
            }
            else
            {
                messageInfo["hero_direction"] = "Right";
            }

            messageContainer.Add(messageInfo);
        }

        return messageContainer;
    }

    public void ButtonActionNext()
    {
        ShowConversationAction();
    }

    /// <summary>
    /// Handles only the "AnimationDone" tag. It switches the hero on the named side back to Idle,
    /// and any other tag or value is ignored.
    /// </summary>
    public override void Listener(string _tag, string _value)
    {
        if (_tag == "AnimationDone")
        {
            if (_value == "Left")
            {
                mLeftHeroObject.GetComponent<csCharacterRenderer>().mAnimator.SetTrigger("Idle");
            }
            else if (_value == "Right")
            {
                mRightHeroObject.GetComponent<csCharacterRenderer>().mAnimator.SetTrigger("Idle");
            }
        }
    }

    /// <summary>
    /// Skip leaves right away for the saved return scene, however many rows are left.
    /// </summary>
    public void ButtonActionSkip()
    {
        string returnScene = csPlayerSecure.GetInstance().GetString("Turn_To_StoryScene");
        MoveScene(returnScene);
    }

    public static bool IsShownStory(string _storyKey)
    {
        string IS_SHOW = csPlayerSecure.GetInstance().GetString(_storyKey + "_Is_SHOW");

        // Only the exact stored value "Y" counts as shown. Any other value, including an unset
        // key, means the story has not been shown.
        return ((IS_SHOW == "Y") ? true : false);
    }
}
