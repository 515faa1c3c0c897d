/*
 * Loads and caches sprites and prefabs from Resources through one persistent, lazily created
 * instance. LoadDefaultResource starts a coroutine that loads the numbered UI sprite sheets into
 * the static sprite dictionary, one sheet per frame. It then starts parallel async loads of the
 * popup prefabs, which are kept in mPreloadContainer. Each finished sheet or prefab bumps
 * mCountLoad and reports it against maxItemCount. LoadInGameResource does the same for the in-game
 * sheets and signals completion once. GetSprite and GetStandinSprite read the cache by sprite
 * name, and the latter loads a missing standing image on demand.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csSpriteRESManager : MonoBehaviour
{
	/// <summary>
	/// Progress callback: the sheets and prefabs finished so far, and the expected total.
	/// </summary>
	public delegate void		DefaultRESLoadState		(int _loadedCount, int _totalCount);
	/// <summary>
	/// Completion callback for in-game loading; every call in this class passes true.
	/// </summary>
	public delegate void		InGameResLoadDone		(bool _result);
	
	/// <summary>
	/// Numbered sheet counts: UI_Package_1 through UI_Package_27 and BigUI_Package_1 through
	/// BigUI_Package_4, under Images/UI_NEW.
	/// </summary>
	public static int mUISpriteFileCount = 27;
	public static int mBigUISpriteFileCount = 4;
	
	/// <summary>
	/// Set only at the end of LoadDefaultResourceAsync, just after the prefab loads are started.
	/// Once set, LoadDefaultResource returns at once.
	/// </summary>
	public static bool							isLoadingDefaultRes			= false;
	/// <summary>
	/// Once set, further LoadInGameResource calls report true immediately without reloading.
	/// </summary>
	private	bool								isLoadingInGameRes			= false;
	
	public static	csSpriteRESManager			_instance					= null;
	/// <summary>
	/// Shared name-to-sprite cache; a later sprite with the same name overwrites the earlier entry.
	/// </summary>
	public static	Dictionary<string, Sprite>	mSpriteContainer			= new Dictionary<string, Sprite>();

	/// <summary>
	/// Progress counter shared by the sheet loops and every prefab coroutine; nothing in this class
	/// resets it.
	/// </summary>
	public	int									mCountLoad					= 0;
	private string[]							mResFileContainer_Main		= new string[]{
		"Images/UI/CharacterUI_Sprite1",
		"Images/UI/CharacterUI_Sprite2",
		"Images/UI/CommonUI_1",
		"Images/UI/CommonUI_2",
		"Images/UI/CommonUI_3",
		"Images/UI/CommonUI_4",
		"Images/UI/CommonUI_5",
		"Images/UI/CommonUI_11",
		"Images/UI/ETCSprite1",
		"Images/UI/IconSprite",
		"Images/UI/InGameUI"
	};
	private	string[]							mResFileContainer_InGame	= new string[]{
		"Images/InGameCharacter/CharCommon",
		"Images/InGameCharacter/Char_Package_1",
		"Images/InGameCharacter/Char_Package_2",
		"Images/InGameCharacter/LiveMon_1",
		"Images/InGameCharacter/LiveMon_2",
		"Images/InGameCharacter/LiveMon_3",
		"Images/InGameCharacter/LiveMon_4",
		"Images/InGameCharacter/LiveMon_5"
	};
	/// <summary>
	/// Expected number of progress steps: 27 UI sheets + 4 big sheets + 56 popup prefabs = 87 with
	/// the current counts. It must change whenever a load is added or removed.
	/// </summary>
	private int									maxItemCount				= 87;


	// 현재 파일에서 불러왔는지 확인하는 딕셔너리
	public	Dictionary<string, string>			mLoadedInfo					= new Dictionary<string, string>();
	/// <summary>
	/// Keeps a reference to each popup prefab that loaded; null assets are not added.
	/// </summary>
	public	List<Object>						mPreloadContainer			= new List<Object>();

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Creates the host GameObject on first call, and its Awake marks it to survive scene loads.
	/// </summary>
	public static csSpriteRESManager GetInstance()
	{
		if(_instance == null)
		{
			var go = new GameObject("SpriteRESManager");
			_instance = go.AddComponent<csSpriteRESManager>();
			
			_instance.CustomInit();
		}
		return _instance;
	}

	public void CustomInit()
	{
	}

	static float tempTime = 0;
	public static void LogTime(string _fileName)
	{
		string i_str = (Time.realtimeSinceStartup - tempTime).ToString();
		
		tempTime = Time.realtimeSinceStartup;
	}
	
	// 게임 내에서 자주 사용하는 리소스 파일을 처리하는 함수
	// Res폴더 하위에 위치한 텍스처 리소스들을 처리한다.
	public void LoadDefaultResource(DefaultRESLoadState _listener)
	{
		if(isLoadingDefaultRes)
		{
			return;
		}
		
		StartCoroutine(LoadDefaultResourceAsync(_listener));
	}
	
	private IEnumerator LoadDefaultResourceAsync(DefaultRESLoadState _listener)
	{
		LogTime("test 1");
		
		LogTime("test 1------------------->");
		for(int i = 1; i <= mUISpriteFileCount; ++i)
		{
			// i starts at 1, so with the count at 27 this loads UI_Package_1 through
			// UI_Package_27.
			string fileName = "Images/UI_NEW/UI_Package_" + i.ToString();
			Sprite[] sprites = Resources.LoadAll<Sprite>(fileName);
			LogTime(fileName);
			for(int j = 0; j < sprites.Length; ++j)
			{
				Sprite Item =  sprites[j];
				mSpriteContainer[Item.name] = Item;
			}
				
			// Waiting one frame after each synchronous LoadAll spreads the loading over frames,
			// and progress is reported after the wait.
			yield return new WaitForEndOfFrame();
			
			// The pre-increment passes the new count: 1 after the first sheet and 31 after the
			// last big sheet.
			_listener(++mCountLoad, maxItemCount);
		}
		
		for(int i = 1; i <= mBigUISpriteFileCount; ++i)
		{
			string fileName = "Images/UI_NEW/BigUI_Package_" + i.ToString();
			Sprite[] sprites = Resources.LoadAll<Sprite>(fileName);
			LogTime(fileName);
			for(int j = 0; j < sprites.Length; ++j)
			{
				Sprite Item =  sprites[j];
				mSpriteContainer[Item.name] = Item;
			}
				
			yield return new WaitForEndOfFrame();
			
			_listener(++mCountLoad, maxItemCount);
		}

		LogTime("test 1------------------->");
		
		// These coroutines run side by side, and each reports progress when its own load finishes.
		// Steps 32 to 87 can therefore arrive in any prefab order, and may come after this method
		// has ended.
		StartCoroutine(AsyncLoadResources("Prefabs/popup/GetRankingRewardPopup", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/GetRewardPopup", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/MatchingIndicatorPopup", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/MatchingResultPopup", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/NoticePopup", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupAttendCheck", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupBigWave", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupBoxOpen", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupBuyMainHero", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupCharacterInfo", _listener));
		
		LogTime("test 3");
		
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupContract", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupDungeon", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupGameResult", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupGetSpellCard", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupGetWealth", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupHeroBook", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupHeroCompose", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupHeroGain", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupHeromanage", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupHeroSelect", _listener));
		
		LogTime("test 4");
		
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupHeroUpgradeResult", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupHouse", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupInventory", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupLegacy", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupLose", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupMail", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupMission", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupNewHero", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupPause_Infinite", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupPause_SubDungeon", _listener));
		
		LogTime("test 5");
		
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupQuest", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupRelic", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupReturn", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupRewardBox", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupSelectReward", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupSetting", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupShopNew", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupShowReward", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupSimpleCharacterInfo", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupSkipTutorial", _listener));
		
		LogTime("test 6");
		
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupSpellCard", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupSpellCardInfo", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupStatue", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupTeam", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupTotalLoading", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupVictory_Infinite", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupVictory_Ranking", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupVictory_Sub", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/RankingResultPopup", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/RankingWaitingRoomPopup", _listener));
		
		LogTime("test 7");

		StartCoroutine(AsyncLoadResources("Prefabs/popup/ScoreBoardPopup", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/SiegePopup", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/SubDungeonWaitingRoomPopup", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/VolumeWarningPopup", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/WorldmapFieldPopup", _listener));
		StartCoroutine(AsyncLoadResources("Prefabs/popup/WorldRankingListPopup", _listener));
		
		LogTime("test 8");
		
		isLoadingDefaultRes	= true;
	}
	
	public void LoadInGameResource(InGameResLoadDone _listener)
	{
		if(isLoadingInGameRes)
		{
			_listener(true);
			return;
		}

		StartCoroutine(LoadInGameResourceAsync(_listener));
	}
		
	private IEnumerator LoadInGameResourceAsync(InGameResLoadDone _listener)
	{
		for(int i = 0; i < mResFileContainer_InGame.Length; ++i)
		{
			string fileName = mResFileContainer_InGame[i];
			Sprite[] sprites = Resources.LoadAll<Sprite>(fileName);
			for(int j = 0; j < sprites.Length; ++j)
			{
				Sprite Item =  sprites[j];
				mSpriteContainer[Item.name] = Item;
			}
				
			// One sheet per frame, as in the default load; this loop reports no progress.
			yield return new WaitForEndOfFrame();
		}

		// Called once, after all eight in-game sheets are cached.
		_listener(true);
		isLoadingInGameRes	= true;
	}


	private IEnumerator AsyncLoadResources(string _path, DefaultRESLoadState _listener)
	{
		// Untyped async load, polled each frame until Unity reports it done.
		ResourceRequest	resourcesRequest = Resources.LoadAsync( _path );
		while( resourcesRequest.isDone == false )
		{
			yield return null;
		}
		
		Object			resObject = resourcesRequest.asset;
		if (resObject != null)
		{
			mPreloadContainer.Add( resObject );
		}

		// The step is counted even when the asset is null, so the count still reaches
		// maxItemCount.
		_listener(++mCountLoad, maxItemCount);
	}
	
	public Sprite GetSprite(string _fileName)
	{
		// Returns null for names not yet cached, without attempting a load.
		if(mSpriteContainer.ContainsKey(_fileName))
		{			
			return mSpriteContainer[_fileName];
		}

		return null;
	}
	
	public Sprite GetStandinSprite(string _fileName)
	{
		if(mSpriteContainer.ContainsKey(_fileName))
		{
			return mSpriteContainer[_fileName];
		}

		// On a cache miss, loads synchronously from Images/Standing and caches the sprite under
		// the same name, so GetSprite then finds it too. A failed load is not cached and is tried
		// again on the next call.
		Sprite textureSprite = Resources.Load<Sprite>("Images/Standing/" + _fileName);
		if(textureSprite == null)
		{
			return null;
		}

		mSpriteContainer[_fileName] = textureSprite;
		return textureSprite;
	}
	

	//Asynchronous Texture Asset Loader
	//_filePath가 Resource안의 파일 이여야함.
	public IEnumerator LoadAsyncTextureCoroutine(string filePath )
	{
		// Yields each frame until the request is done; the sprite is neither cached nor returned.
		// A caller that yields on this coroutine resumes once the load completes.
		ResourceRequest resReq = Resources.LoadAsync<Sprite>(filePath);
		while(!resReq.isDone)
		{
		  yield return 0;
		}
	}
}
