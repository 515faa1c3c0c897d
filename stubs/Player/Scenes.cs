// Stands in for Unity's player: the scene list and the prefab list that the built game would hold.
// Game types are named as strings and looked up in the Game assembly; a missing one is left out with a warning.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace PlayerStandIn
{
    public static class Scenes
    {
        public const string FirstScene = "SceneGoogleMovie";

        // scene, root object, the root's scripts
        static readonly string[][] sSceneRoots =
        {
            new[] { "SceneGoogleMovie", "GameController", "csGoogleMovieSceneController" },
            new[] { "SceneLoadAssetBundle", "GameController", "csSolrofenBundleDownController" },
            new[] { "SceneLogin", "GameController", "csLoginController" },
            new[] { "SceneLoading", "GameController", "csLoadingSceneController" },

            new[] { "SceneMain", "GameController", "csMainGameController" },
            new[] { "SceneMain", "MainSceneTopUI", "csMainSceneTopUI" },
            new[] { "SceneMain", "HeroMoveController", "csHeroMoveController" },
            new[] { "SceneMain", "BalloonController", "csBalloonController" },
            new[] { "SceneMain", "StatueController", "csStatueController" },
            new[] { "SceneMain", "LabFieldController", "csLabFieldController" },
            new[] { "SceneMain", "Tutorial", "csTutorial_01", "Animator" },

            new[] { "SceneWorldMap", "GameController", "csWorldMapController" },

            new[] { "ScenePlayGame", "GameController", "csPlayGameController", "csTutorialController_PlayGame", "csStageController", "csDamageMeter", "csCharacterContainer" },
            new[] { "ScenePlayGame", "BottomUI", "csBottomUIBase" },
            new[] { "ScenePlayGame", "ManaController", "csManaController" },

            // The first run sets PlayGameMode Tutorial_00 and loads "Prologue": the battle scene in its tutorial mode.
            new[] { "Prologue", "GameController", "csPlayGameController", "csTutorialController_PlayGame", "csStageController", "csDamageMeter", "csCharacterContainer" },
            new[] { "Prologue", "BottomUI", "csBottomUIBase" },
            new[] { "Prologue", "ManaController", "csManaController" },
            new[] { "SceneStory", "GameController", "csStoryGameController" },

            new[] { "csTestHttpSolrofen", "TestHttpSolrofen", "csTestHttpSolrofen" },
            new[] { "csTestAD", "TestAD", "csTestAD" },
            new[] { "csTestBigFloat", "TestBigFloat", "csTestBigFloat" },
            new[] { "csTestDefaultSheet", "TestDefaultSheet", "csTestDefaultSheet" },
            new[] { "csTestJsonObject", "TestJsonObject", "csTestJsonObject" },
            new[] { "csTestPurchaseInApp", "TestPurchaseInApp", "csTestPurchaseInApp" },
            new[] { "csPopupTestModule", "PopupTestModule", "csPopupTestModule" },
        };

        // Resources path, the prefab's scripts: csSpriteRESManager's preloads, then the other paths csPopupController opens
        // (no script: a plain object, its script is not known from src; '*': each hero figure, "<key>" and "<key>_UI")
        static readonly string[][] sPrefabs =
        {
            new[] { "Prefabs/popup/GetRankingRewardPopup", "csPopupWorldMap_RankingGetReward" },
            new[] { "Prefabs/popup/GetRewardPopup", "csPopupGetItem" },
            new[] { "Prefabs/popup/MatchingIndicatorPopup", "csPopupMatchingIndicator" },
            new[] { "Prefabs/popup/MatchingResultPopup", "csPopupWorldMap_MatchingResult" },
            new[] { "Prefabs/popup/NoticePopup", "csPopupEndNotice" },
            new[] { "Prefabs/popup/PopupAttendCheck", "csPopupEvent_Attend" },
            new[] { "Prefabs/popup/PopupBigWave", "csPopupBigWave" },
            new[] { "Prefabs/popup/PopupBoxOpen", "csPopupBoxOpen" },
            new[] { "Prefabs/popup/PopupBuyMainHero", "csPopupBuyMainHero" },
            new[] { "Prefabs/popup/PopupCharacterInfo", "csPopupCharacterInfo" },
            new[] { "Prefabs/popup/PopupContract" },
            new[] { "Prefabs/popup/PopupDungeon", "csPopupDungeon" },
            new[] { "Prefabs/popup/PopupGameResult", "csPopupResult" },
            new[] { "Prefabs/popup/PopupGetSpellCard", "csPopupIngameGetSpellCard" },
            new[] { "Prefabs/popup/PopupGetWealth", "csPopupIngameGetWealth" },
            new[] { "Prefabs/popup/PopupHeroBook", "csPopupHeroBook" },
            new[] { "Prefabs/popup/PopupHeroCompose", "csPopupComposeHero_Select" },
            new[] { "Prefabs/popup/PopupHeroGain", "csPopupIngameGetHero" },
            new[] { "Prefabs/popup/PopupHeromanage" },
            new[] { "Prefabs/popup/PopupHeroSelect", "csPopupHeroSelect" },
            new[] { "Prefabs/popup/PopupHeroUpgradeResult" },
            new[] { "Prefabs/popup/PopupHouse", "csPopupHouse" },
            new[] { "Prefabs/popup/PopupInventory", "csPopupInventory" },
            new[] { "Prefabs/popup/PopupLegacy" },
            new[] { "Prefabs/popup/PopupLose", "csPopupResult" },
            new[] { "Prefabs/popup/PopupMail", "csPopupMail" },
            new[] { "Prefabs/popup/PopupMission", "csPopupMission" },
            new[] { "Prefabs/popup/PopupNewHero" },
            new[] { "Prefabs/popup/PopupPause_Infinite", "csPopupResult" },
            new[] { "Prefabs/popup/PopupPause_SubDungeon", "csPopupPause_SubDunegon" },
            new[] { "Prefabs/popup/PopupQuest", "csPopupQuest" },
            new[] { "Prefabs/popup/PopupRelic", "csPopupSpellCard" },
            new[] { "Prefabs/popup/PopupReturn", "csPopupReturn" },
            new[] { "Prefabs/popup/PopupRewardBox", "csPopupBox" },
            new[] { "Prefabs/popup/PopupSelectReward", "csPopupSelectRewardCard" },
            new[] { "Prefabs/popup/PopupSetting", "csPopupSetting" },
            new[] { "Prefabs/popup/PopupShopNew", "csPopupShopNew" },
            new[] { "Prefabs/popup/PopupShowReward", "csPopupShowReward" },
            new[] { "Prefabs/popup/PopupSimpleCharacterInfo", "csPopupIngameHeroInfo" },
            new[] { "Prefabs/popup/PopupSkipTutorial" },
            new[] { "Prefabs/popup/PopupSpellCard", "csPopupSpellCard" },
            new[] { "Prefabs/popup/PopupSpellCardInfo" },
            new[] { "Prefabs/popup/PopupStatue", "csPopupStatue" },
            new[] { "Prefabs/popup/PopupTeam", "csPopupTeam", "csPopupSelectTeam" },
            new[] { "Prefabs/popup/PopupTotalLoading" },
            new[] { "Prefabs/popup/PopupVictory_Infinite", "csPopupVictory_Infinite" },
            new[] { "Prefabs/popup/PopupVictory_Ranking", "csPopupVictory_Ranking" },
            new[] { "Prefabs/popup/PopupVictory_Sub", "csPopupVictory_SubDugeon" },
            new[] { "Prefabs/popup/PopupVictory_Exam", "csPopupVictory_Exam" },
            new[] { "Prefabs/popup/RankingResultPopup" },
            new[] { "Prefabs/popup/RankingWaitingRoomPopup", "csPopupRankingWaitingRoom" },
            new[] { "Prefabs/popup/ScoreBoardPopup", "csPopupScoreBoard" },
            new[] { "Prefabs/popup/SiegePopup", "csPopupInfinityWaitingRoom" },
            new[] { "Prefabs/popup/SubDungeonWaitingRoomPopup", "csSubDungeonWaitingRoomPopup" },
            new[] { "Prefabs/popup/VolumeWarningPopup" },
            new[] { "Prefabs/popup/WorldmapFieldPopup", "csPopupWorldmapField" },
            new[] { "Prefabs/popup/WorldRankingListPopup", "csPopupWorldRanking" },
            new[] { "Prefabs/popup/PopupBonus", "csPopupBonus" },
            new[] { "Prefabs/popup/PopupBuff", "csPopupBuff" },
            new[] { "Prefabs/popup/PopupDungeonExamInfo", "csPopupDungeonExamInfo" },
            new[] { "Prefabs/popup/PopupEventBanner", "csPopupEventBanner" },
            new[] { "Prefabs/popup/PopupEvent_Payback", "csPopupEvent_Payback" },
            new[] { "Prefabs/popup/PopupEvent_Unique", "csPopupEvent_Unique" },
            new[] { "Prefabs/popup/PopupHelper", "csPopupHelper" },
            new[] { "Prefabs/popup/PopupHeroCombinedSystem", "csPopupHeroCombinedSystem" },
            new[] { "Prefabs/popup/PopupIngameOptimize", "csPopupIngameOptimize" },
            new[] { "Prefabs/popup/PopupLab", "csPopupLab" },
            new[] { "Prefabs/popup/PopupPTA", "csPopupPTA" },
            new[] { "Prefabs/popup/PopupRanking", "csPopupRanking" },
            new[] { "Prefabs/popup/PopupRegisterHouseSlot", "csPopupRegisterHouseSlot" },
            new[] { "Prefabs/popup/PopupAskReview", "csPopupAskReview" },
            new[] { "Prefabs/popup/PopupReturnSiege", "csPopupReturnSiege" },
            new[] { "Prefabs/popup/PopupRushMode", "csPopupRushMode" },
            new[] { "Prefabs/popup/PopupSandAdvice", "csPopupSandAdvice" },
            new[] { "Prefabs/popup/PopupSandglass", "csPopupSandglass" },
            new[] { "Prefabs/popup/PopupSiege", "csPopupSiege" },
            new[] { "Prefabs/popup/PopupSpeed", "csPopupSpeed" },
            new[] { "Prefabs/popup/PopupWorldMapCheckMessage", "csPopupWorldMapCheckMessage" },
            new[] { "Prefabs/UI/TutorialArrow" },
            new[] { "Prefabs/Hero/Hero_*", "csCharacterRenderer" },
            new[] { "Prefabs/Hero_UI/Hero_*", "csCharacterRenderer" },
        };

        // the battle's pooled objects (csObjectPoolController loads "Prefabs/<folder>/<name>"), path ('*': the folder's other names
        // starting so), script; each one's mTransform is its own transform, as the prefab sets it
        static readonly string[][] sPoolPrefabs =
        {
            new[] { "Prefabs/Ingame/CharacterBase", "csCharacterBase" },
            new[] { "Prefabs/Ingame/DamageText", "csDamageText" },
            new[] { "Prefabs/Ingame/ManaText", "csManaText" },
            new[] { "Prefabs/Ingame/HeroHPBar", "csHeroHpBar" },
            new[] { "Prefabs/Ingame/SmallHPBar", "csSmallHPBar" },
            new[] { "Prefabs/Ingame/SkillBalloon", "csSkillBalloon" },
            new[] { "Prefabs/Ingame/CharacterConditionIconController", "csCharacterConditionIconController" },
            new[] { "Prefabs/Ingame/Obstacle", "csObstacle" },
            new[] { "Prefabs/Ingame/Floor_sk_137", "csFloor_sk_137" },
            new[] { "Prefabs/Ingame/Hero_*", "csCharacterRenderer" },
            new[] { "Prefabs/Ingame/Mon_*", "csCharacterRenderer" },
            new[] { "Prefabs/Ingame/Summon_*", "csCharacterRenderer" },
            new[] { "Prefabs/Ingame/Etc_grave", "csCharacterRenderer" },
            new[] { "Prefabs/Ingame/*", "csEffectBase" },
            new[] { "Prefabs/Effect/Projectiles/Projectile_HighAngleArrow", "csHighAngleArrow" },
            new[] { "Prefabs/Effect/Projectiles/Projectile_NormalAttack", "csProjectile_NormalAttack" },
            new[] { "Prefabs/Effect/Projectiles/Projectile_NormalAttack01", "csProjectile_NormalAttack" },
            new[] { "Prefabs/Effect/Projectiles/Projectile_NormalAttack02", "csProjectile_NormalAttack" },
            new[] { "Prefabs/Effect/Projectiles/Projectile_NormalAttack03", "csProjectile_NormalAttack" },
            new[] { "Prefabs/Effect/Projectiles/Projectile_NormalAttack04", "csProjectile_NormalAttack" },
            new[] { "Prefabs/Effect/Projectiles/Projectile_NormalAttack05", "csProjectile_NormalAttack" },
            new[] { "Prefabs/Effect/Projectiles/Projectile_NormalAttack06", "csProjectile_NormalAttack" },
            new[] { "Prefabs/Effect/Projectiles/Projectile_NormalAttack07", "csProjectile_NormalAttack" },
            new[] { "Prefabs/Effect/Projectiles/Projectile_NormalAttack01_2", "csProjectile_NormalAttack" },
            new[] { "Prefabs/Effect/Projectiles/Projectile_NormalAttack01_3", "csProjectile_NormalAttack" },
            new[] { "Prefabs/Effect/Projectiles/*", "csEffectBase" },
            new[] { "Prefabs/Effect/SkillEffect/Projectile_sk_12", "csProjectile_sk_12" },
            new[] { "Prefabs/Effect/SkillEffect/*", "csEffectBase" },
        };

        // owner script, the animator trigger whose clip ends in an event ("": the clip played when the object shows; "object/trigger":
        // the animator on that object), the method the event calls, its string, the clip's length in seconds, the method's further strings
        static readonly string[][] sClipEvents =
        {
            new[] { "csPopupVictory_Infinite", "", "Listener", "End", "2" },
            new[] { "csPopupVictory_Ranking", "", "Listener", "End", "2" },
            new[] { "csPopupBigWave", "", "Listener", "End", "1" },
            new[] { "csPopupIngameGetWealth", "", "Listener", "End", "1" },
            new[] { "csPopupIngameGetWealth", "Disappear", "Listener", "Disappear", "0.5" },
            new[] { "csPopupIngameGetHero", "", "Listener", "End", "1" },
            new[] { "csPopupIngameGetHero", "Disappear", "Listener", "Disappear", "0.5" },
            new[] { "csPopupIngameGetSpellCard", "", "Listener", "End", "1" },
            new[] { "csPopupIngameGetSpellCard", "Disappear", "Listener", "Disappear", "0.5" },
            new[] { "csIngameEscapeCover", "", "Listener", "End", "3" },
            new[] { "csPTA_LevelUp", "", "Listener", "End", "1" },
            new[] { "csStoryGameController", "mLeftCharAnimator/Move", "Listener", "AnimationDone", "3", "Left" },
            new[] { "csStoryGameController", "mRightCharAnimator/Move", "Listener", "AnimationDone", "3", "Right" },
        };

        // owner script, field, what the field's child carries; for a list field, one child per entry
        static readonly string[][] sFieldComponents =
        {
            new[] { "csHeroMoveController", "mLeftHeroList", "csLobbyHero", "csLobbyHero", "csLobbyHero" },
            new[] { "csHeroMoveController", "mRightHeroList", "csLobbyHero", "csLobbyHero", "csLobbyHero" },
            new[] { "csPopupEvent_Payback", "mProgressTextContainer", "Text", "Text", "Text", "Text", "Text", "Text", "Text", "Text" },
            new[] { "csPopupEvent_Payback", "mDotImageContainer", "Image", "Image", "Image", "Image", "Image", "Image", "Image", "Image" },
            new[] { "csPopupBoxOpen", "mItemSlotList", "csPopupBoxOpen_ItemSlot", "csPopupBoxOpen_ItemSlot", "csPopupBoxOpen_ItemSlot", "csPopupBoxOpen_ItemSlot",
                "csPopupBoxOpen_ItemSlot", "csPopupBoxOpen_ItemSlot", "csPopupBoxOpen_ItemSlot", "csPopupBoxOpen_ItemSlot", "csPopupBoxOpen_ItemSlot", "csPopupBoxOpen_ItemSlot" },
            new[] { "csPopupBoxOpen", "mLineBaseList", "Transform", "Transform" },
            new[] { "csPopupHouse", "mTab_Idle", "csPopupHouse_Tab" },
            new[] { "csPopupHouse", "mTab_Idle_SpellCard", "csPopupHouse_Tab" },
            new[] { "csPopupHouse", "mTab_Reward", "csPopupHouse_Tab" },
            new[] { "csPopupHouse", "mTab_Reward_SpellCard", "csPopupHouse_Tab" },
            new[] { "csPopupHouse", "mPriceCheckPopup", "csPopupHouse_CheckPopup" },
            new[] { "csPopupHouse", "mCheckPopup", "csPopupHouse_CheckPopup" },
            new[] { "csPopupHouse", "mWarningPopup", "csPopupHouse_CheckPopup" },
            new[] { "csPopupHouse", "mScrollView.itemPrefab", "csPopupHouse_BottomItem" },
            new[] { "csPopupHouse", "mScrollView_SpellCard.itemPrefab", "csPopupHouse_BottomSpellCardItem" },
            new[] { "csPopupHouse_Tab", "mSlotTextList", "Text", "Text", "Text", "Text", "Text", "Text", "Text", "Text", "Text", "Text", "Text", "Text", "Text", "Text", "Text", "Text" },
            new[] { "csPopupHouse_Tab", "mSlotLockList", "Transform", "Transform", "Transform", "Transform", "Transform", "Transform", "Transform", "Transform", "Transform", "Transform", "Transform", "Transform", "Transform", "Transform", "Transform", "Transform" },
            new[] { "csPopupQuest", "mMissionScrollView.itemPrefab", "csPopupQuest_MissionCell" },
            new[] { "csPopupQuest", "mTabMainBtnContainer/MainQuestImage", "Image" },
            new[] { "csPopupQuest", "mTabMainBtnContainer/MainText", "Text" },
            new[] { "csPopupQuest", "mTabMissionBtnContainer/MainQuestImage", "Image" },
            new[] { "csPopupQuest", "mTabMissionBtnContainer/SubText", "Text" },
            new[] { "csPopupQuest", "mTabMissionBtnContainer/SubText_1", "Text" },
            new[] { "csPopupMission", "mInfinityScrollView.itemPrefab", "csPopupMissionCell" },
            new[] { "csPopupMission", "mTopMissionCell", "csPopupMissionCell" },
            new[] { "csPopupMissionCell", "mCompleteBtnImage", "Button" },
            new[] { "csPopupBox", "mInfinityScrollView.itemPrefab", "csListItemBox" },
            new[] { "csListItemBox", "mBoxContainer", "csListItemBox_Cell", "csListItemBox_Cell", "csListItemBox_Cell", "csListItemBox_Cell" },
            new[] { "csPopupTeam", "mScrollView.itemPrefab", "csPopupSelectTeam_Item" },
            new[] { "csPopupTeam", "mSelectedHeroContainer", "csPopupTeam_Mid_Cell", "csPopupTeam_Mid_Cell", "csPopupTeam_Mid_Cell", "csPopupTeam_Mid_Cell", "csPopupTeam_Mid_Cell" },
            new[] { "csPopupSelectTeam_Item", "mStarContainer", "Image", "Image", "Image", "Image", "Image" },
            new[] { "csPopupHeroSelect", "mTeamCellList", "csPopupTeam_Mid_Cell", "csPopupTeam_Mid_Cell", "csPopupTeam_Mid_Cell", "csPopupTeam_Mid_Cell", "csPopupTeam_Mid_Cell" },
            new[] { "csPopupSiege", "mBestWaveTextList", "Text", "Text", "Text", "Text", "Text" },
            new[] { "csLabFieldController", "mLabFieldItemList", "csLabFieldItem", "csLabFieldItem" },
            new[] { "csLabFieldController", "mLabFieldItemList[]", "csLabButton" },
            new[] { "csPopupLab_Buff", "mInfinityScrollView.itemPrefab", "csPopupLab_BuffItem" },
            new[] { "csPopupLab", "mHeroSlotTextList", "Text", "Text" },
            new[] { "csPopupShop", "mScrollView.itemPrefab", "csPopupShop_CellItem" },
            new[] { "csPopupRanking_SelectField", "mScrollView.itemPrefab", "csPopupRanking_SelectFieldItem" },
            new[] { "csPopupRanking_CurrentRankingInfo", "mItemList", "csPopupRanking_CurrentRankingInfo_InfoCell", "csPopupRanking_CurrentRankingInfo_InfoCell", "csPopupRanking_CurrentRankingInfo_InfoCell", "csPopupRanking_CurrentRankingInfo_InfoCell",
                "csPopupRanking_CurrentRankingInfo_InfoCell", "csPopupRanking_CurrentRankingInfo_InfoCell", "csPopupRanking_CurrentRankingInfo_InfoCell" },
            new[] { "csPopupRanking_UserInfo", "mItemList", "csPopupRanking_UserInfo_Item", "csPopupRanking_UserInfo_Item", "csPopupRanking_UserInfo_Item", "csPopupRanking_UserInfo_Item", "csPopupRanking_UserInfo_Item" },
            new[] { "csPopupRanking_UserInfo_Item", "mStarContainer", "Image", "Image", "Image", "Image", "Image" },
            new[] { "csPopupScoreBoard", "mItemArray", "csPopupWorldMap_RankingScoreBoardItem", "csPopupWorldMap_RankingScoreBoardItem", "csPopupWorldMap_RankingScoreBoardItem",
                "csPopupWorldMap_RankingScoreBoardItem", "csPopupWorldMap_RankingScoreBoardItem", "csPopupWorldMap_RankingScoreBoardItem", "csPopupWorldMap_RankingScoreBoardItem", "csPopupWorldMap_RankingScoreBoardItem" },
            new[] { "csShowReward_FriendShip", "mHeroContainer", "csListItemFriendShip", "csListItemFriendShip", "csListItemFriendShip", "csListItemFriendShip", "csListItemFriendShip" },
            new[] { "csPopupInventory", "mInfinityScrollView.itemPrefab", "csListItemInventory" },
            new[] { "csListItemInventory", "mSubItemContainer", "csListItemInventory_Cell", "csListItemInventory_Cell", "csListItemInventory_Cell", "csListItemInventory_Cell" },
            new[] { "csPopupRegisterHouseSlot", "mInfinityScrollView.itemPrefab", "csPopupRegisterHouseSlot_Row" },
            new[] { "csPopupRegisterHouseSlot_Row", "mItemList", "csPopupRegisterHouseSlot_Cell", "csPopupRegisterHouseSlot_Cell", "csPopupRegisterHouseSlot_Cell",
                "csPopupRegisterHouseSlot_Cell", "csPopupRegisterHouseSlot_Cell", "csPopupRegisterHouseSlot_Cell" },
            new[] { "csPopupRegisterHouseSlot_Cell", "mStarContainer", "Image", "Image", "Image", "Image", "Image" },
            new[] { "csPopupBonus", "mPrevItemCell", "csPopupEvent_Attend_Cell" },
            new[] { "csPopupBonus", "mNextItemCell", "csPopupEvent_Attend_Cell" },
            new[] { "csMainGameController", "mLobbyMainHeroList", "csLobbyMainHero", "csLobbyMainHero", "csLobbyMainHero", "csLobbyMainHero", "csLobbyMainHero" },
            new[] { "csToastController", "mToastBaseObject", "Animator" },
            new[] { "csStoryGameController", "mBalloonLeft", "Animator" },
            new[] { "csStoryGameController", "mBalloonRight", "Animator" },
            new[] { "csPopupRelic", "mCellContainer", "csPopupRelic_Cell", "csPopupRelic_Cell", "csPopupRelic_Cell", "csPopupRelic_Cell" },
            new[] { "csPopupRelic", "mTabObjectContainer", "Transform", "Transform" },
            new[] { "csPopupRelic_Book", "mBookItemList", "csPopupRelic_BookCell", "csPopupRelic_BookCell", "csPopupRelic_BookCell", "csPopupRelic_BookCell",
                "csPopupRelic_BookCell", "csPopupRelic_BookCell", "csPopupRelic_BookCell", "csPopupRelic_BookCell" },
            new[] { "csPopupRelic_Inventory", "mScrollView.itemPrefab", "csPopupRelic_Inventory_Row" },
            new[] { "csPopupRelic_Inventory_Row", "mCellContainer", "csPopupRelic_Inventory_Cell", "csPopupRelic_Inventory_Cell", "csPopupRelic_Inventory_Cell",
                "csPopupRelic_Inventory_Cell", "csPopupRelic_Inventory_Cell" },
            new[] { "csPopupHeroBook", "mInfinityScrollView.itemPrefab", "csPopupHeroBook_Row" },
            new[] { "csPopupHeroBook_Row", "mItemContainer", "csPopupHeroBook_Cell", "csPopupHeroBook_Cell", "csPopupHeroBook_Cell", "csPopupHeroBook_Cell" },
            new[] { "csPopupHeroBook_SkillTab", "mItemList", "csPopupHeroBook_SkillTabItem", "csPopupHeroBook_SkillTabItem", "csPopupHeroBook_SkillTabItem",
                "csPopupHeroBook_SkillTabItem", "csPopupHeroBook_SkillTabItem" },
            new[] { "csPopupCharacterInfo", "mEquipSlotButtonList", "csHeroInfo_EquipItem", "csHeroInfo_EquipItem", "csHeroInfo_EquipItem", "csHeroInfo_EquipItem" },
            new[] { "csHeroInfo_Right", "mTabItemListContainer", "Transform", "Transform", "Transform" },
            new[] { "csHeroInfo_Right", "mSkillListContainer", "csHeroInfo_RightInfo_Skill_Cell", "csHeroInfo_RightInfo_Skill_Cell", "csHeroInfo_RightInfo_Skill_Cell",
                "csHeroInfo_RightInfo_Skill_Cell", "csHeroInfo_RightInfo_Skill_Cell" },
            new[] { "csHeroInfo_Right_SkillBase", "mSkillListContainer", "csHeroInfo_Right_SkillBase_Cell", "csHeroInfo_Right_SkillBase_Cell", "csHeroInfo_Right_SkillBase_Cell",
                "csHeroInfo_Right_SkillBase_Cell", "csHeroInfo_Right_SkillBase_Cell" },
            new[] { "csHeroInfo_Right_AvatarBase", "mScrollView.itemPrefab", "csHeroInfo_Right_AvatarBase_Cell" },
            new[] { "csPopupHero_EquipInventory", "mItemScrollView.itemPrefab", "csPopupHero_EquipInventorySlotRow" },
            new[] { "csPopupHero_EquipInventorySlotRow", "mRowItemContainer", "csPopupHero_EquipInventorySlotCell", "csPopupHero_EquipInventorySlotCell",
                "csPopupHero_EquipInventorySlotCell", "csPopupHero_EquipInventorySlotCell" },
            new[] { "csPopupHero_EquipInventory", "mStatNameTextArr", "Text", "Text", "Text", "Text" },
            new[] { "csPopupHero_EquipInventory", "mStatValueTextArr", "Text", "Text", "Text", "Text" },
            new[] { "csPopupHero_EquipInventory", "mTabBaseList_On", "Transform", "Transform" },
            new[] { "csPopupHero_EquipInventory", "mTabBaseList_Off", "Transform", "Transform" },
            new[] { "csWorldMapController", "mFieldButtonItemList", "csWorldMapFieldItem", "csWorldMapFieldItem", "csWorldMapFieldItem",
                "csWorldMapFieldItem", "csWorldMapFieldItem", "csWorldMapFieldItem", "csWorldMapFieldItem", "csWorldMapFieldItem",
                "csWorldMapFieldItem", "csWorldMapFieldItem", "csWorldMapFieldItem", "csWorldMapFieldItem", "csWorldMapFieldItem",
                "csWorldMapFieldItem" },
            new[] { "csPopupDungeonExamInfo", "mBtnEnterObject/CompeteButton", "Image" },
            new[] { "csPopupWorldmapField_Path", "mItemList", "csPopupWorldmapField_SubDungeonItem", "csPopupWorldmapField_SubDungeonItem", "csPopupWorldmapField_SubDungeonItem" },
            new[] { "csSkillContainer", "mSkillScriptContainer",
                "cssk_08", "cssk_10", "cssk_11", "cssk_12", "cssk_13", "cssk_15", "cssk_17", "cssk_18", "cssk_21", "cssk_22", "cssk_23",
                "cssk_24", "cssk_26", "cssk_28", "cssk_31", "cssk_34", "cssk_36", "cssk_38", "cssk_39", "cssk_43", "cssk_103",
                "cssk_104", "cssk_105", "cssk_106", "cssk_110", "cssk_111", "cssk_123", "cssk_124", "cssk_125", "cssk_126", "cssk_127",
                "cssk_128", "cssk_129", "cssk_130", "cssk_131", "cssk_132", "cssk_133", "cssk_135", "cssk_136", "cssk_137", "cssk_138",
                "cssk_139", "cssk_140" },
            new[] { "csPlayGameController", "mEscapeCover", "csIngameEscapeCover" },
            new[] { "csIngameEscapeCover", "mRenderBase", "Transform", "Transform", "Transform", "Transform", "Transform", "Transform" },
            new[] { "csPopupSelectRewardCard", "mItemList", "csPopupSelectRewardCard_Item", "csPopupSelectRewardCard_Item", "csPopupSelectRewardCard_Item" },
            new[] { "csPopupSelectRewardCard", "mAutoOrderPopup", "csPopupSetAutoOrder" },
            new[] { "csPopupSetAutoOrder", "mItemList", "csPopupSetAutoOrder_Item", "csPopupSetAutoOrder_Item", "csPopupSetAutoOrder_Item" },
            new[] { "csTopUI", "mBuffIconList", "csIngameBuffIcon", "csIngameBuffIcon", "csIngameBuffIcon", "csIngameBuffIcon", "csIngameBuffIcon", "csIngameBuffIcon", "csIngameBuffIcon" },
            new[] { "csTutorialController_PlayGame", "mHeroStandTileObject", "Image" },
            new[] { "csTutorialController_PlayGame", "mTutoBackground", "Button" },
            new[] { "csPopupDungeonExamInfo", "mRewardContainer", "csPopupSiegeWaitingRoom_EquipSlot", "csPopupSiegeWaitingRoom_EquipSlot",
                "csPopupSiegeWaitingRoom_EquipSlot", "csPopupSiegeWaitingRoom_EquipSlot" },
            new[] { "csPopupHeroCombinedSystem", "mInfinityScrollView.itemPrefab", "csPopupHeroCombinedSystem_Row" },
            new[] { "csPopupHeroCombinedSystem_Row", "mItemList", "csPopupHeroSelect_Item", "csPopupHeroSelect_Item" },
            new[] { "csPopupVictory_SubDugeon", "mRewardSlotList", "csPopupSiegeWaitingRoom_EquipSlot", "csPopupSiegeWaitingRoom_EquipSlot", "csPopupSiegeWaitingRoom_EquipSlot" },
            new[] { "csPopupVictory_Exam", "mRewardContainer", "csPopupSiegeWaitingRoom_EquipSlot", "csPopupSiegeWaitingRoom_EquipSlot",
                "csPopupSiegeWaitingRoom_EquipSlot", "csPopupSiegeWaitingRoom_EquipSlot" },
            new[] { "csPopupQuestReward", "mCenterRewardContainer", "Transform", "Transform" },
            new[] { "csPopupQuestReward", "mBottomRewardContainer", "Transform", "Transform" },
            new[] { "csPopupQuestReward", "mCenterRewardContainer/BoxImage", "Image" },
            new[] { "csPopupQuestReward", "mCenterRewardContainer/CountText", "Text" },
            new[] { "csPopupQuestReward", "mBottomRewardContainer/ItemImage", "Image" },
            new[] { "csPopupQuestReward", "mBottomRewardContainer/Text", "Text" },
            new[] { "csPopupShop_CellItem", "mProudct_EveryType/GemImage", "Image" },
            new[] { "csPopupShop_CellItem", "mProudct_EveryType/HonorImage", "Image" },
            new[] { "csPopupShop_CellItem", "mProudct_EveryType/LeagueImage", "Image" },
            new[] { "csPopupShop_CellItem", "mProudct_EveryType/CardImage", "Image" },
            new[] { "csPopupShop_CellItem", "mProudct_EveryType/CalenderImage", "Image" },
            new[] { "csPopupShop_CellItem", "mProudct_EveryType/ProductImage", "Image" },
            new[] { "csPopupShop_CellItem", "mProudct_EveryType/CalenderImage/DateText", "Text" },
            new[] { "csPopupWorldRanking", "mScrollView.itemPrefab", "csPopupWorldRankingItem" },
        };

        // owner script, field, int field of each child, the children under the field's object (the i-th one's int field holds i)
        static readonly string[][] sIndexedChildren =
        {
            new[] { "csPopupEvent_Payback", "mCellListContainerObj", "mIndex", "csPopupEventPayback_Item", "csPopupEventPayback_Item", "csPopupEventPayback_Item",
                "csPopupEventPayback_Item", "csPopupEventPayback_Item", "csPopupEventPayback_Item", "csPopupEventPayback_Item", "csPopupEventPayback_Item" },
        };

        // owner script, field: the field's child object starts inactive (a sub-view the scripts show later)
        static readonly string[][] sHiddenFields =
        {
            new[] { "csPopupRelic", "mRelicInventory" },
            new[] { "csPopupRelic", "mRelicItemInfo" },
            new[] { "csPopupRelic", "mRelicItemInfo_Book" },
            new[] { "csPopupHeroBook", "mSkillInfo" },
            new[] { "csPopupHouse", "mPriceCheckPopup" },
            new[] { "csPopupHouse", "mCheckPopup" },
            new[] { "csPopupHouse", "mWarningPopup" },
            new[] { "csPopupDungeonExamInfo", "mAskPopup" },
            new[] { "csPopupDungeonExamInfo", "mPlayCheckPopup" },
            new[] { "csPopupInfinityWaitingRoom", "mResetPopupBase" },
            new[] { "csPopupSelectRewardCard", "mAutoOrderPopup" },
            new[] { "csPlayGameController", "mMiniHeroInfoController" },
            new[] { "csPlayGameController", "mCardDetail" },
            new[] { "csPlayGameController", "mBuffDetail" },
            new[] { "csPlayGameController", "mBuffDescPopup" },
            new[] { "csPlayGameController", "mNextWaveUI" },
            new[] { "csPlayGameController", "mEscapeCover" },
            new[] { "csTutorialController_PlayGame", "mTutoBackground" },
            new[] { "csPopupIngameHeroInfo", "mHeroSkillInfoController" },
            new[] { "csTutorialController_PlayGame", "mTutoSubMessageBaseImg" },
            new[] { "csPopupSelectRewardCard_Item", "mDetailBase" },
            new[] { "csPopupSetAutoOrder_Item", "mDetailBase" },
            new[] { "csCastleHP", "mDefBase" },
        };

        // owner script, list field ("field/name": a named child), the names of the plain children under each entry (found by Transform.Find)
        static readonly string[][] sChildNames =
        {
            new[] { "csHeroInfo_Right", "mTabItemListContainer", "OnBase", "OffBase" },
            new[] { "csPopupQuest", "mTabMainBtnContainer", "MainQuestImage", "MainText" },
            new[] { "csPopupQuest", "mTabMissionBtnContainer", "MainQuestImage", "SubText", "SubText_1" },
            new[] { "csPopupDungeonExamInfo", "mBtnEnterObject", "CompeteButton" },
            new[] { "csPopupQuestReward", "mCenterRewardContainer", "BoxImage", "CountText" },
            new[] { "csPopupQuestReward", "mBottomRewardContainer", "ItemImage", "Text" },
            new[] { "csPopupShop_CellItem", "mProudct_EveryType", "GemImage", "HonorImage", "LeagueImage", "CardImage", "CalenderImage", "ProductImage" },
            new[] { "csPopupShop_CellItem", "mProudct_EveryType/CalenderImage", "DateText" },
        };

        // owner script, a field, the fields whose objects the scene holds under its object (texts inside a panel that hides)
        static readonly string[][] sFieldParents =
        {
            new[] { "csPopupLab_BuffItem", "mLockBase", "mLockText" },
            new[] { "csPopupTeam_Mid_Cell", "mHeroBase", "mLevelText" },
            new[] { "csPopupShop_CellItem", "mTitleTypeDefault", "mTitleDefaultName", "mTitleDefaultDesc", "mTitleDefaultLineImage", "mTitleDefaultLineDesc" },
            new[] { "csPopupShop_CellItem", "mTitleTypeCostGem", "mTitleCostType", "mTitleTypeCostPrice" },
            new[] { "csPopupShop_CellItem", "mTitleTypeCustom", "mBgSubInfoImage", "mTitleTypeCustomName", "mTitleTypeCustomDesc" },
            new[] { "csPopupShop_CellItem", "mMileageObject", "mMileageText", "mMileageGuageImage" },
            new[] { "csPopupShop_CellItem", "mTimerObject", "mTimerText" },
            new[] { "csPopupShop_CellItem", "mBonusObject", "mBonusText" },
            new[] { "csPopupShop_CellItem", "mBuyObject", "mBuyCashImage", "mBuyPriceCashText", "mBuyPriceInAppText", "mBuyShowInfoText" },
            new[] { "csPopupShop_CellItem", "mBuy_x1_Object", "mBuy_x1_InfoText", "mBuy_x1_PriceText" },
            new[] { "csPopupShop_CellItem", "mBuy_x10_Object", "mBuy_x10_InfoText", "mBuy_x10_PriceText" },
            new[] { "csPopupSelectRewardCard_Item", "mDetailBase", "mCardDetailText" },
            new[] { "csPopupSetAutoOrder_Item", "mDetailBase", "mCardDetailText" },
            new[] { "csCastleHP", "mDefBase", "mDefText" },
            new[] { "csListItemBox_Cell", "mTextBoxBase", "mReadyTimeText" },
        };

        // owner script, its Toggle or Slider field (null: the Toggle on its own object), the method(bool; a Slider's: float) its onValueChanged calls
        static readonly string[][] sToggleActions =
        {
            new[] { "csPopupLab_BuffItem", "mToggle", "ToggleAction" },
            new[] { "csPopupResult_SkipWave", "mSlider", "RefreshSliderValue" },
        };

        // owner script, field: the field stays unset in the scene or prefab (the scripts set it, or never read it)
        static readonly string[][] sEmptyFields =
        {
            new[] { "csPopupWorldmapField_Path", "mWorldMapFieldPopupController" },
            new[] { "csPopupWorldmapField_SubDungeonItem", "mFieldController" },
            new[] { "csPopupShop_CellItem", "mPopupShop" },
            new[] { "csPopupShop_CellItem", "mDetailPopup" },
            new[] { "csPopupShop_CellItem", "mBuyPopup" },
            new[] { "csCharacterBase", "mPatternControlCom" },
            new[] { "csCharacterBase", "mHPBar" },
            new[] { "csCharacterBase", "mPlayGameController" },
            new[] { "csCharacterBase", "mCharacterRenderer" },
            new[] { "csSmallHPBar", "mCharacter" },
            new[] { "csFloor_sk_137", "mSkill" },
        };

        // the world map field popup's paths (Prefabs/popup/WorldMapField/<name>): three sub-dungeons apart on the field, each the next one's neighbour
        static readonly string[] sFieldPaths =
        {
            "SubDungeon_Grass1", "SubDungeon_Grass2", "SubDungeon_Desert1", "SubDungeon_Desert2", "SubDungeon_Desert3", "SubDungeon_Desert4",
            "SubDungeon_Snow1", "SubDungeon_Snow2", "SubDungeon_Snow3", "SubDungeon_Fantasy1", "SubDungeon_Fantasy2",
            "SubDungeon_Lava1", "SubDungeon_Lava2", "SubDungeon_Lava3",
        };

        public static void Register(TextWriter log)
        {
            SortedDictionary<string, List<string>> missing = new SortedDictionary<string, List<string>>();

            foreach (string[] entry in sSceneRoots)
            {
                Type[] types = Resolve(entry, 2, missing, entry[0] + "/" + entry[1]);
                if (types.Length == 0)
                    continue;
                Engine.RegisterScene(entry[0], entry[1], types);
            }

            foreach (string[] entry in sPrefabs)
            {
                Engine.RegisterPrefab(entry[0], Resolve(entry, 1, missing, entry[0]));
            }

            foreach (string[] entry in sClipEvents)
            {
                Type owner = FindType(entry[0]);
                // The event fires a fixed number of seconds after its trigger, taken from this
                // table; in Unity an animation event fires when playback reaches the time stored
                // on the clip, so its timing follows the clip asset and the animator's speed.
                float seconds = float.Parse(entry[4], System.Globalization.CultureInfo.InvariantCulture);
                if (owner == null)
                    Note(missing, entry[0], entry[0] + " clip");
                else if (entry[1] == "")
                    Engine.RegisterEnableEvent(owner, entry[2], entry[3], seconds);
                else
                    Engine.RegisterTriggerEvent(owner, entry[1], entry[2], entry[3], seconds, entry[5..]);
            }

            foreach (string[] entry in sPoolPrefabs)
            {
                Type[] types = Resolve(entry, 1, missing, entry[0]);
                Engine.RegisterPrefab(entry[0], types);
                Engine.RegisterFieldLinks(entry[0], "", "mTransform", "");
                if (types.Length > 0)
                    Engine.RegisterEmptyField(types[0], "mTransform");
            }

            foreach (string[] entry in sFieldComponents)
            {
                Type owner = FindType(entry[0]);
                if (owner == null)
                {
                    Note(missing, entry[0], entry[0] + "." + entry[1]);
                    continue;
                }
                Engine.RegisterFieldComponents(owner, entry[1], Resolve(entry, 2, missing, entry[0] + "." + entry[1]));
            }

            foreach (string[] entry in sHiddenFields)
            {
                Type owner = FindType(entry[0]);
                if (owner == null)
                    Note(missing, entry[0], entry[0] + "." + entry[1]);
                else
                    Engine.RegisterHiddenField(owner, entry[1]);
            }

            foreach (string[] entry in sIndexedChildren)
            {
                Type owner = FindType(entry[0]);
                if (owner == null)
                    Note(missing, entry[0], entry[0] + "." + entry[1]);
                else
                    Engine.RegisterIndexedChildren(owner, entry[1], entry[2], Resolve(entry, 3, missing, entry[0] + "." + entry[1]));
            }

            foreach (string[] entry in sChildNames)
            {
                Type owner = FindType(entry[0]);
                if (owner == null)
                    Note(missing, entry[0], entry[0] + "." + entry[1]);
                else
                    Engine.RegisterChildNames(owner, entry[1], entry[2..]);
            }

            foreach (string[] entry in sEmptyFields)
            {
                Type owner = FindType(entry[0]);
                if (owner == null)
                    Note(missing, entry[0], entry[0] + "." + entry[1]);
                else
                    Engine.RegisterEmptyField(owner, entry[1]);
            }

            foreach (string[] entry in sFieldParents)
            {
                Type owner = FindType(entry[0]);
                if (owner == null)
                    Note(missing, entry[0], entry[0] + "." + entry[1]);
                else
                    for (int i = 2; i < entry.Length; i++)
                        Engine.RegisterFieldParent(owner, entry[i], entry[1]);
            }

            foreach (string[] entry in sToggleActions)
            {
                Type owner = FindType(entry[0]);
                if (owner == null)
                    Note(missing, entry[0], entry[0] + "." + entry[2]);
                else
                    Engine.RegisterToggleAction(owner, entry[1], entry[2]);
            }

            foreach (string name in sFieldPaths)
            {
                string path = "Prefabs/popup/WorldMapField/" + name;
                Engine.RegisterPrefab(path, Resolve(new[] { path, "csPopupWorldmapField_Path" }, 1, missing, path));
                Engine.RegisterFieldLinks(path, "mItemList_0", "mNearItemList", "mItemList_1");
                Engine.RegisterFieldLinks(path, "mItemList_1", "mNearItemList", "mItemList_0", "mItemList_2");
                Engine.RegisterFieldLinks(path, "mItemList_2", "mNearItemList", "mItemList_1");
                Engine.RegisterFieldLinks(path, "mItemList_0", "mLocalPosition", "-6,-1,0");
                Engine.RegisterFieldLinks(path, "mItemList_1", "mLocalPosition", "0,1,0");
                Engine.RegisterFieldLinks(path, "mItemList_2", "mLocalPosition", "6,-1,0");
            }

            // the box opening animation shows its event receiver at its end, which starts the reveal
            Type boxOpen = FindType("csPopupBoxOpen");
            if (boxOpen != null)
                Engine.RegisterEnableClip(boxOpen, "mEventReceiver", 1.5f);

            // the team window's hero cards answer to the hero pick window (csPopupSelectTeam) on the popup, whose bottom base it shows and whose list it fills
            Engine.RegisterFieldLinks("Prefabs/popup/PopupTeam", "", "mBottomBase", "mSelectHeroWindow");
            Engine.RegisterFieldLinks("Prefabs/popup/PopupTeam", "", "mScrollView", "mScrollView");

            // the lab field's two buildings (a name plate and the building's buttons each)
            Engine.RegisterFieldLinks("SceneMain", "LabFieldController/mLabFieldItemList_0", "mLabKey", "Lab_01");
            Engine.RegisterFieldLinks("SceneMain", "LabFieldController/mLabFieldItemList_1", "mLabKey", "Lab_02");

            // the house's spell-card boards (a flag set in the editor)
            Engine.RegisterFieldLinks("Prefabs/popup/PopupHouse", "mTab_Idle_SpellCard", "mIsSpellCardTab", "true");
            Engine.RegisterFieldLinks("Prefabs/popup/PopupHouse", "mTab_Reward_SpellCard", "mIsSpellCardTab", "true");

            // the result popups' skip-wave slider (set in the editor): whole waves from 1 (0 is no reservation) to 100
            foreach (string result in new[] { "PopupGameResult", "PopupLose", "PopupPause_Infinite" })
            {
                Engine.RegisterFieldLinks("Prefabs/popup/" + result, "mSkipWavePopupController/mSlider", "minValue", "1");
                Engine.RegisterFieldLinks("Prefabs/popup/" + result, "mSkipWavePopupController/mSlider", "maxValue", "100");
                Engine.RegisterFieldLinks("Prefabs/popup/" + result, "mSkipWavePopupController/mSlider", "wholeNumbers", "true");
            }

            // the box storage's rows are the children of its scroll list
            Engine.RegisterFieldLinks("Prefabs/popup/PopupRewardBox", "", "mContentContainerObject", "mInfinityScrollView");

            // the lobby tutorial's overlay is the tutorial object itself (its animator plays the steps)
            Engine.RegisterFieldLinks("SceneMain", "Tutorial", "mCanvas", "Tutorial");

            // the lobby's balloons speak over the same main-hero slots the lobby holds
            Engine.RegisterFieldLinks("SceneMain", "BalloonController", "mAllMainHeroList", "GameController/mLobbyMainHeroList_0",
                "GameController/mLobbyMainHeroList_1", "GameController/mLobbyMainHeroList_2", "GameController/mLobbyMainHeroList_3", "GameController/mLobbyMainHeroList_4");

            // Each missing game type is reported once, here at registration, sorted by type name
            // and listing every place it was dropped from; Unity's player instead warns about a
            // missing script when the scene or prefab that holds it loads.
            foreach (KeyValuePair<string, List<string>> pair in missing)
                log.WriteLine("warning: " + pair.Key + " is not in the build; left out of " + string.Join(", ", pair.Value));
        }

        static void Note(SortedDictionary<string, List<string>> missing, string typeName, string where)
        {
            List<string> places;
            if (!missing.TryGetValue(typeName, out places))
                missing[typeName] = places = new List<string>();
            if (!places.Contains(where))
                places.Add(where);
        }

        static Type[] Resolve(string[] entry, int first, SortedDictionary<string, List<string>> missing, string where)
        {
            List<Type> types = new List<Type>();
            for (int i = first; i < entry.Length; i++)
            {
                Type type = FindType(entry[i]);
                if (type == null || !typeof(Component).IsAssignableFrom(type))
                    Note(missing, entry[i], where);
                else
                    types.Add(type);
            }
            return types.ToArray();
        }

        static Assembly[] sAssemblies;

        public static Type FindType(string name)
        {
            if (sAssemblies == null)
            {
                List<Assembly> list = new List<Assembly>();
                // Game scripts are looked up in assemblies named Game and Plugins, and one that
                // fails to load is skipped without a message; a Unity build compiles them by
                // default into Assembly-CSharp and, for scripts under Plugins folders,
                // Assembly-CSharp-firstpass.
                foreach (string assemblyName in new[] { "Game", "Plugins" })
                {
                    try { list.Add(Assembly.Load(new AssemblyName(assemblyName))); }
                    catch (Exception) { }
                }
                list.Add(typeof(GameObject).Assembly);
                sAssemblies = list.ToArray();
            }

            foreach (Assembly assembly in sAssemblies)
            {
                Type type = assembly.GetType(name);
                if (type != null)
                    return type;
            }
            foreach (Assembly assembly in sAssemblies)
            {
                foreach (Type type in SafeTypes(assembly))
                {
                    if (type.Name == name)
                        return type;
                }
            }
            return null;
        }

        static Type[] SafeTypes(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return Array.FindAll(e.Types, t => t != null); }
        }
    }
}
