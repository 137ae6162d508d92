/*
 * Builds the ski course as a queue of race generators laid end to end along negative z, and hands
 * out obstacle and coin layouts parsed from JSON text assets. Awake parses every config list and
 * claims the singleton, and Start fills the queue with createPartNum generators. On each frame
 * where every queued generator has been triggered, the older half is destroyed and as many new
 * ones are added further down; the first such frame also destroys a set scene list. Every spawned
 * renderer joins AllRender, so the curved-material offset is refreshed each frame.
 */
using UnityEngine;
using TabTale;
using ZenmeNia;
using System.Collections.Generic;
using System.Linq;


public class EnvironmnetControl : GameView
{
	[SerializeField]
	private GameObject[] ForestPartList;
	[SerializeField]
	private GameObject[] RockyPartList;
	[SerializeField]
	private GameObject[] VillagePartList;

	/// <summary>
	/// Generators in spawn order, so the head is the oldest and sits closest to the start at z
	/// -200.
	/// </summary>
	Queue<RaceGenerator> raceGeneratorQueue;

	//场地数量
	private int PartNum = 5;
	//场地类型
	private int partTypeNum = 3;
	//地图随机生成数量
	[SerializeField]
	private int createPartNum = 10;
	//已经生成数量
	private int haveCrateNum = 0;
	//已经生成数量
	private int haveCrateObstaleNum = 0;

	//前五个关卡的起始数量
	private int frontTrackNum = 5;

	/// <summary>
	/// Renderers of the course and of spawned coins, filled by InitAllCurvedMatrial and passed to
	/// UpdateOffset every frame.
	/// </summary>
	private List<Renderer> AllRender;

	[SerializeField]
	private TextAsset[] CoinConfigs;
	[SerializeField]
	private TextAsset[] ForestConfigs;
	[SerializeField]
	private TextAsset[] RockyConfigs;
	[SerializeField]
	private TextAsset[] VillageConfigs;

	[SerializeField]
	private TextAsset[] SpecialConfigs;

	[SerializeField]
	private TextAsset[] FrontTrackConfigs;

	[SerializeField]
	private Transform coinParent;

	List<ObstacleConfigData> _coincConfigDatas;
	List<ObstacleConfigData> _forestConfigs;
	List<ObstacleConfigData> _rockyConfigs;
	List<ObstacleConfigData> _villageConfigs;
	List<ObstacleConfigData> _specialConfigs;
	List<ObstacleConfigData> _frontTrackConfigs;


	[Inject]
	public FreeSkiingGameData skilData{ set; get;}

	public static EnvironmnetControl _instance;

	public static EnvironmnetControl Instance
    {
		get {
			return _instance;
		}
    }


	protected override void Awake(){
		base.Awake ();

		// A second instance destroys only this component and leaves the live one the singleton.
		if (_instance != null) {
			Destroy (this);
			return;
		}

		_instance = this;

		// Parsing in Awake leaves the layout lists ready before any Start that asks for obstacles
		// or coins.
		InitConfigDats ();
	}





	protected override void Start ()
	{
		base.Start ();
		AllRender = new List<Renderer> ();
		raceGeneratorQueue = new Queue<RaceGenerator> ();
		haveCrateNum = 0;
		// Registers the environment's own renderers before any generator is spawned.
		skilData.InitAllCurvedMatrial (transform, ref AllRender);
		CreateRaceGenerator (createPartNum);
	}

	void InitConfigDats()
    {
		AnalyzingData (out _coincConfigDatas, CoinConfigs);

		AnalyzingData (out _forestConfigs, ForestConfigs);
		AnalyzingData (out _rockyConfigs, RockyConfigs);
		AnalyzingData (out _villageConfigs, VillageConfigs);

		AnalyzingData (out _specialConfigs, SpecialConfigs);

		AnalyzingData (out _frontTrackConfigs, FrontTrackConfigs);
	}

	/// <summary>
	/// Turns each text asset into one layout in the same order, so list indices match the inspector
	/// arrays; an empty array gives an empty list.
	/// </summary>
	void AnalyzingData(out List<ObstacleConfigData> data, TextAsset[] originData)
    {
		data = new List<ObstacleConfigData> ();
		for (int i = 0; i < originData.Length; i++) {
			data.Add(ObstacleConfigData.JsonToData(originData[i].text));
		}
	}




	protected override void OnUnRegister ()
	{
		// A second instance destroyed on waking leaves the live one's singleton as it is.
		if (_instance == this) {
			_instance = null;
		}
		base.OnUnRegister ();
	}

	/// <summary>
	/// 返回是否需要生成障碍物
	/// </summary>
	/// <returns><c>true</c>, if create obstale was caned, <c>false</c> otherwise.</returns>
	public bool CanCreateSpecialItem()
    {
		// True once haveCrateObstaleNum reaches 11 or more.
		return haveCrateObstaleNum > 10;
    }


	public bool needAllshow = false;



	/// <summary>
	/// Each call first advances the shared obstacle counter and clears needAllshow. With specify
	/// set, index picks a layout from the type's list, and an index past its end gives null;
	/// otherwise one is drawn at random.
	/// </summary>
	public ObstacleConfigData GetObstacleConfig(TrackType type, bool specify = false, int index = 0){
		haveCrateObstaleNum++;
		needAllshow = false;
		if (haveCrateObstaleNum >= 40)
		{
            //每20个障碍生成一个特殊障碍
            int needCrate = (haveCrateObstaleNum - 40) % 20;
			// From count 40 on, a special layout is returned while (count-40)%20 is below the
			// number of special assets; with 3 assets, that is counts 40 to 42, 60 to 62 and so
			// on.
			if (needCrate < SpecialConfigs.Length && needCrate >= 0)
			{
				return _specialConfigs[Random.Range(0, _specialConfigs.Count)];
			}
		}
		// The first frontTrackNum+1 counts (1 to 6) take starter layouts from the front-track
		// list: Village 0 to 4, Forest 5 to 9, Rocky 10 to 14, since the int Random.Range excludes
		// its upper bound. Any other type uses index 0, and needAllshow is set.
		if (haveCrateObstaleNum <= frontTrackNum+1)
        {
			int configIndex = 0;
			switch (type)
			{
				case TrackType.Village:
					configIndex = Random.Range(0, 5);
					break;
				case TrackType.Forest:
					configIndex = Random.Range(5, 10);
					break;
				case TrackType.Rocky:
					configIndex = Random.Range(10, 15);
					break;

			}
			needAllshow = true;
			return _frontTrackConfigs[configIndex];
        }
		List<ObstacleConfigData> _curDatas = null;

		// TrackType.None, or a type whose list is empty, yields null.
		switch (type) {
			case TrackType.None:
				return null;
			case TrackType.Forest:
				_curDatas = _forestConfigs;
				break;
			case TrackType.Rocky:
				_curDatas = _rockyConfigs;
				break;
			case TrackType.Village:
				_curDatas = _villageConfigs;
				break;
		}
		if (_curDatas == null || _curDatas.Count <= 0 )
        {
			return null;
        }
		ObstacleConfigData tempData = null;
		if (!specify)
        {
			tempData = _curDatas[Random.Range(0, _curDatas.Count)];
		}else
        {
			if(index >= _curDatas.Count)
            {
				return null;
            }
			tempData = _curDatas[index];
        }
		haveCrateObstaleNum++;
		return tempData;
	}



	/// <summary>
	/// Spawns createNum generators and gives each one a random part prefab of the chosen type. Each
	/// is placed 99.9 units further along negative z than the one before, e.g. the 0th at -200 and
	/// the 1st at -299.9, and then added to the queue.
	/// </summary>
	void CreateRaceGenerator(int createNum){
		for (int i = 0; i < createNum; i++) {
			var generator = TallenorLoad.InstantiateOrCreate<RaceGenerator> ("RaceGenerator", this.transform);
			GameObject[] tempList = null;
			// The first five rotate Forest, Rocky, Village by haveCrateNum % 3, and Rocky is
			// limited to its first five prefabs here.
			if (haveCrateNum < frontTrackNum) {
				int tempNum = haveCrateNum % partTypeNum; 
				if (tempNum == 0) {
					tempList = ForestPartList;
				} else if (tempNum == 1) {
					//三种类型只取5个
					tempList = RockyPartList.Skip(0).Take(5).ToArray();
				} else if (tempNum == 2) {
					tempList = VillagePartList;
				}
			} else {
				// Later parts come in runs per type: (n-2)/5 % 3 gives Village for n 5 to 6, Rocky
				// for 7 to 11, Forest for 12 to 16, then Village again from 17.
				int tempNum = (haveCrateNum - 2) / PartNum;
				tempNum %= partTypeNum;
				if (tempNum == 0) {
					tempList = VillagePartList;

				} else if (tempNum == 1) {
					tempList = RockyPartList; 
				} else if(tempNum == 2){
					tempList = ForestPartList;
				}
			}
			generator.setPrefabs (tempList [Random.Range (0, tempList.Length)]);
			generator.transform.localPosition = Vector3.forward * (-200 - haveCrateNum * 99.9f);
			haveCrateNum++;
			raceGeneratorQueue.Enqueue (generator);
		}
	}

	/// <summary>
	/// 判断是否全部场景都走完了
	/// </summary>
	/// <returns><c>true</c> 是<c>false</c> 不是.</returns>
	bool AllGeneratorTrigger(){
		// An empty or missing queue counts as fully passed.
		if (raceGeneratorQueue == null || raceGeneratorQueue.Count == 0) {
			return true;
		}
		foreach (var item in raceGeneratorQueue) {
			if (!item.HaveTrigger) {
				return false;
			}
		}

		return true;
	}
	/// <summary>
	/// 生成金币
	/// </summary>
	/// <param name="poz"></param>
	public void CreateFlyCoins(float poz){
		// Picks one coin layout at random, so CoinConfigs must not be empty.
		ObstacleConfigData tempData = _coincConfigDatas[Random.Range (0, _coincConfigDatas.Count)];

		ObstacleInfo[] _tempList = tempData.obstacles;

		foreach (var item in _tempList) {

			GameObject temp = TallenorLoad.InstantiateOrCreate (item.obstacleName, coinParent);

			// The position is in world space: the layout offset is added to z = poz and lifted 0.5
			// up.
			temp.transform.position = Vector3.forward * poz + item.pos + Vector3.up * 0.5f;

			temp.transform.localEulerAngles = item.rotate;


			skilData.InitAllCurvedMatrial (temp.transform, ref AllRender);
		}  


	}

	/// <summary>
	/// 清理金币对象
	/// </summary>
	public void ClearCoins(){
		coinParent.RemoveAllChildren ();
	}

	[SerializeField]
	[Header ("Clear Traget")]
	private GameObject[] needClearObjects;
	bool haveClear = false;

	// Update is called once per frame
	void Update () {
		// Recycling happens on any frame where every queued generator has been triggered.
		if (AllGeneratorTrigger ()) {
			UpdateQueue();
			if (!haveClear)
            {
				haveClear = true;
				// Runs only once, because the flag is set and the array is nulled afterwards.
				foreach (var item in needClearObjects)
				{
					Destroy (item);
				}
				needClearObjects = null;
            }
		}

		skilData.UpdateOffset (ref AllRender);
	}

	void UpdateQueue()
    {
		// Only the older half is recycled: with 10 queued, 5 are destroyed from the head and 5 new
		// ones are spawned past the tail, keeping the count at 10. A single queued generator gives
		// 0.
		int updateCount = raceGeneratorQueue.Count / 2;
		for (int i = 0; i < updateCount; i++) {
			RaceGenerator temp = raceGeneratorQueue.Dequeue ();
			Destroy (temp.gameObject);
		}
		CreateRaceGenerator (updateCount);
	}



	public GameObject GetDebugTrackModel()
    {
		// Returns null unless debug is on and a random track info maps to a part list.
		if(!skilData.IsNeedDebug)
        {
			return null;
        }

		TrackInfo tInfo = skilData.GetRandomTrackInfo ();

		if (tInfo == null) {
			return null;
		}
		GameObject[] infos = null;
		switch (tInfo.type)
        {
			case TrackType.Forest:
				infos = ForestPartList;
				break;
			case TrackType.Village:
				infos = VillagePartList;
				break;
			case TrackType.Rocky:
				infos = RockyPartList;
				break;
		}
		if (infos == null) {
			return null;
		}
		// typeIndex is 1-based here: 1 selects the first prefab, and a value equal to the list
		// length selects the last.
		if (tInfo.typeIndex > infos.Length) {
			return null;
		}
		return infos[tInfo.typeIndex-1];
	}

}
