/*
 * Draws an assembly area of soldier sprites: four platoons, one per weapon type, each a 3 by 3
 * grid of squads whose tk2d sprites stand for the user's soldiers at a ratio set per kind.
 * Initialize reads soldier counts per weapon type from the user's soldier list and builds the
 * platoons under the territory dialog. GenerateMoveUnit sends one sprite along a path from
 * TerritoryPathManager and remembers the soldier total to apply. When tk2dManager reports arrival,
 * OnUnitMoveFinish resizes that platoon to the total. InitUnit resizes a platoon directly, and
 * Clear drops the platoons, so Initialize must run again before either.
 */
using System;
using System.Collections.Generic;
using Protocol.Plugin.Define;
using UnityEngine;

public class AssemblyAreaManager
{
	/// <summary>
	/// One Platoon per weapon type, indexed by weapon type minus 1; null until Initialize succeeds
	/// and again after Clear.
	/// </summary>
	Platoon[]		platoons;
	NrSoldierList	unitList;
	/// <summary>
	/// Maps a moving sprite's ID to the soldier total its platoon should show once that sprite's
	/// move finishes.
	/// </summary>
	Dictionary<long, MoveUnitInfo> moveUnitInfos = new Dictionary<long, MoveUnitInfo>();
	
	int[]		pathUnit = {1, 2};
	int[]		pathArcher = {7, 2};
	int[]		pathKnight = {13, 2};
	int[]		pathSiege = {17, 2};
	/// <summary>
	/// Indexed by weapon type minus 1; each pair is passed as the two arguments of
	/// TerritoryPathManager.GetPath.
	/// </summary>
	int[][]		pathList = new int[4][];	
	public AssemblyAreaManager()
	{
		pathList[0] = pathUnit;
		pathList[1] = pathArcher;
		pathList[2] = pathKnight;
		pathList[3] = pathSiege;
	}
	
#region VARIABLE_FOR_SCENE_VIEW
	struct DistanceInfo
	{
		public Vector2 distanceX;
		public Vector2 distanceY;
		public DistanceInfo(Vector2 _distanceX, Vector2 _distanceY)
		{
			distanceX = _distanceX;
			distanceY = _distanceY;
		}
	}

	/// <summary>
	/// A grid slot at column c, row r sits at base + distanceX * c + distanceY * r, so rows run on
	/// a slant; e.g. platoon kind 0, c=1, r=2 gives (-2060+91+106, -400+73-72) = (-1863, -399).
	/// </summary>
	private static readonly DistanceInfo platoonDistanceInfo = new DistanceInfo(new Vector2(91f, 73f), new Vector2(53f, -36f));
	private static readonly DistanceInfo unitDistanceInfo	 = new DistanceInfo(new Vector2(18f, 17f), new Vector2(21f, -10f));
	private static readonly Vector2 soliderPosInSquard		 = new Vector2(10f, -70f);
	private static readonly Vector2 [] platoonPositions =	 new Vector2[4] {
		new Vector2(-2060f, -400f),
		new Vector2(-1900f, -500f),
		new Vector2(-1730f, -600f),
		new Vector2(-1550f, -750f) };

	private static readonly Vector2 platoonArrayNum  = new Vector2(3f, 3f);
	/// <summary>
	/// Columns by rows of sprites per squad for each kind, so squads of kinds 0 and 1 hold 6
	/// sprites and kinds 2 and 3 hold 3.
	/// </summary>
	private static readonly Vector2 [] unitArrayNum			 =	 new Vector2[4] {
		new Vector2(3f, 2f),
		new Vector2(3f, 2f),
		new Vector2(3f, 1f),
		new Vector2(3f, 1f) };

	/// <summary>
	/// Soldiers shown by one sprite for each kind; see GetTk2dUnitNum.
	/// </summary>
	private static readonly int[] unitRatioArray = 	new int[4] {
		100,
		100,
		100,
		100 };

#endregion
	
	/// <summary>
	/// One grid cell of a platoon: a parent GameObject plus the tk2d sprite IDs it created, filled
	/// in slot order and emptied from the end.
	/// </summary>
	struct Squard
	{
		public Squard(Vector2 _startPos, int _kind, tk2dManager.eTK2D_TYPE _unitType, GameObject _parent)
		{
			unitType = _unitType;
			unitTk2DIDs = new List<long>();

			kind = _kind;
			parent = new GameObject(string.Format("Squard_{0}", _unitType) );

			if (_parent != null)
			{
				parent.transform.parent = _parent.transform;
			}
			parent.transform.localPosition = _startPos;
			parent.transform.localScale = new Vector3(1f, 1f, 1f);
			
			GameObject squardSensor = new GameObject("SquardSensor");
			squardSensor.transform.parent = parent.transform;
			squardSensor.transform.localPosition = Vector3.zero;
			squardSensor.transform.localScale = new Vector3(1f, 1f, 1f);
			SquardSensor tempScript = squardSensor.AddComponent<SquardSensor>();
			// The ActiveAnimation delegate binds a boxed copy of this struct, but that copy refers
			// to the same unitTk2DIDs list, so sprites added later still get the attack state.
			tempScript.SetData(new Vector2(40f *2, 30f * 2), new Vector2(18f, -36.2f), ActiveAnimation);
		}

		public int GetMaxUnit()
		{
			return (int)unitArrayNum[kind].x * (int)unitArrayNum[kind].y;
		}
		
		public int GetUnitNum()
		{
			if (unitTk2DIDs == null)
				return 0;

			return unitTk2DIDs.Count;
		}

		public void AddUnit(int unitNumToAdd)
		{
			if (unitNumToAdd <= 0)
				return;
			if (unitTk2DIDs == null)
				unitTk2DIDs = new List<long>();

			SetUnit(unitTk2DIDs.Count, unitNumToAdd);
        }
		
		public void RemoveUnit(int unitNumToRemove)
		{
			if (unitTk2DIDs == null || unitTk2DIDs.Count <= 0)
				return;

			int num = Mathf.Min(unitTk2DIDs.Count, unitNumToRemove);
			int firstIdx = unitTk2DIDs.Count - num;
			for (int idx = unitTk2DIDs.Count-1; idx >= firstIdx; --idx)
			{
				NrTSingleton<tk2dManager>.Instance.DisableTk2dObj(unitTk2DIDs[idx], false);
				unitTk2DIDs.RemoveAt(idx);
			}
		}

		/// <summary>
		/// Places sprites from slot offset onward; slot i sits at column i % columns and row i /
		/// columns, e.g. kind 0 slot 4 is column 1, row 1, at (10+18+21, -70+17-10) = (49, -63)
		/// with z -50.
		/// </summary>
		void SetUnit(int offset, int num)
		{
			num = Mathf.Min(num, GetMaxUnit() );

			for(int i = offset; i < offset + num; ++i)
			{
				int x = i % (int)unitArrayNum[kind].x;
				int y = i / (int)unitArrayNum[kind].x;
				Vector3 position = new Vector2();
				DistanceInfo distanceInfo = unitDistanceInfo;
				position.x = soliderPosInSquard.x + distanceInfo.distanceX.x * x + distanceInfo.distanceY.x * y;
				position.y = soliderPosInSquard.y + distanceInfo.distanceX.y * x + distanceInfo.distanceY.y * y;
				position.z = -50f;
				long unitTk2DID = NrTSingleton<tk2dManager>.Instance.GetTk2dObjectID(
					new tk2dManager.Tk2dOption(unitType,
												parent.transform,
												position,
												12),
					false, false);

				NrTSingleton<tk2dManager>.Instance.SetDirection(unitTk2DID, tk2dManager.Tk2dObject.eDirection.NorthWest);
				NrTSingleton<tk2dManager>.Instance.SetState(unitTk2DID, tk2dManager.Tk2dObject.eState.idle, true);
				unitTk2DIDs.Add(unitTk2DID);
			}
		}

		public void ActiveAnimation()
		{
			for (int idx = 0; idx < unitTk2DIDs.Count; ++idx)
			{
				NrTSingleton<tk2dManager>.Instance.SetState(unitTk2DIDs[idx], tk2dManager.Tk2dObject.eState.attack, false);
			}
		}

		List<long> unitTk2DIDs;
		GameObject parent;
		tk2dManager.eTK2D_TYPE unitType;
		int kind;
	}
	
	/// <summary>
	/// A 3 by 3 grid of Squards for one weapon kind, tracking the soldier total it currently shows.
	/// </summary>
	struct Platoon
	{
		public Platoon(int _kind, int _unitNum, GameObject _parent)
		{
			Vector2 platoonArrayNum	= AssemblyAreaManager.platoonArrayNum;
			squards = new Squard[(int)platoonArrayNum.x][];
			totalUnitNum = 0;
			unitRatio = unitRatioArray[_kind];

			// Platoon kinds are zero-based while the weapon type values used here start at 1.
			eSOLDIER_WEAPON_TYPE kind = (eSOLDIER_WEAPON_TYPE)(_kind + 1);
			tk2dManager.eTK2D_TYPE tk2dType = NrTSingleton<tk2dManager>.Instance.GetTk2dType(kind);
			for (int i = 0; i < AssemblyAreaManager.platoonArrayNum.x; ++i)
			{
				squards[i] = new Squard[(int)AssemblyAreaManager.platoonArrayNum.y];
				for (int j = 0; j < AssemblyAreaManager.platoonArrayNum.y; ++j)
				{
					Vector2 startPosition = new Vector2();
					Vector2 platoonPosition = AssemblyAreaManager.platoonPositions[_kind];
					DistanceInfo distanceInfo = AssemblyAreaManager.platoonDistanceInfo;
					startPosition.x = platoonPosition.x + distanceInfo.distanceX.x * i + distanceInfo.distanceY.x * j;
					startPosition.y = platoonPosition.y + distanceInfo.distanceX.y * i + distanceInfo.distanceY.y * j;
					squards[i][j] = new Squard(startPosition, _kind, tk2dType, _parent);
				}
			}

			
			InitUnit(_unitNum);
		}
		
		/// <summary>
		/// Grows or shrinks the sprites to match a new soldier total, comparing sprite counts when
		/// shrinking; totalUnitNum is stored in every case, including when it is unchanged.
		/// </summary>
		public void InitUnit(int initUnitNum)
		{
			if (totalUnitNum < initUnitNum)
			{
				int unitObjNum = GetTk2dUnitNum(initUnitNum);
				SetUnit(unitObjNum);
			}
			else if (totalUnitNum > initUnitNum)
			{
				int curUnitObjNum = GetTk2dUnitNum(totalUnitNum);
				int maxUnitObjNum = GetTk2dUnitNum(initUnitNum);
				RemoveUnit(curUnitObjNum - maxUnitObjNum);
			}
			totalUnitNum = initUnitNum;
		}

		/// <summary>
		/// Ceiling division: with a ratio of 100, 250 soldiers need 3 sprites, 200 need 2 and 0
		/// need none.
		/// </summary>
		public int GetTk2dUnitNum(int unitNum)
		{
			int result = unitNum / unitRatio;
			result += (unitNum % unitRatio > 0 ? 1 : 0);
			return result;
		}
		
		/// <summary>
		/// Takes sprites from the last squad backwards, so the front squads stay full.
		/// </summary>
		public void RemoveUnit(int amount)
		{
			if (amount <= 0)
				return;
			for (int i = (int)(AssemblyAreaManager.platoonArrayNum.x-1); i >= 0; --i)
			{
				for (int j = (int)(AssemblyAreaManager.platoonArrayNum.y-1); j >= 0; --j)
				{
					if(squards == null || squards[i] == null)
						continue;

					if (amount > 0)
					{
						int curUnitNum = squards[i][j].GetUnitNum();
						int removeNum = Mathf.Min(curUnitNum, amount);
						squards[i][j].RemoveUnit(removeNum);
						amount -= removeNum;
					}
					else
					{
						return;
					}
				}
			}
		}

		/// <summary>
		/// totalUnit is the target sprite count for the whole platoon, with sprites already present
		/// counted against it; squads fill in row order, e.g. 8 sprites into empty kind 0 squads
		/// puts 6 in the first and 2 in the second.
		/// </summary>
		void SetUnit(int totalUnit)
		{
			for (int i = 0; i < AssemblyAreaManager.platoonArrayNum.x; ++i)
			{
				for (int j = 0; j < AssemblyAreaManager.platoonArrayNum.y; ++j)
				{
					if(squards == null || squards[i] == null)
						continue;

					if (totalUnit > 0 )
					{
						int unitMaxNum = squards[i][j].GetMaxUnit();
						int curUnitNum = squards[i][j].GetUnitNum();
						int addNum = unitMaxNum - curUnitNum;
						totalUnit -= curUnitNum;
						addNum = Mathf.Min(addNum, totalUnit);

						squards[i][j].AddUnit(addNum);
						totalUnit -= addNum;	
					}
				}
			}	
		}

		bool isValidIndex(Vector2 index)
		{
			if (index.x < 0 || index.y < 0 || squards.Length <= 0 || squards.Length < index.x + 1 || squards[0].Length < index.y + 1)
				return false;
			return true;

		}

		Squard[][] squards;
		int totalUnitNum;
		int unitRatio;
	}

    struct MoveUnitInfo
    {
        public eSOLDIER_WEAPON_TYPE weaponType;
        public int totalAmount;
    }

	public void Clear()
	{
		platoons = null;
		unitList = null; 
	}

	/// <summary>
	/// Leaves platoons untouched when the dialog, the user character, its person info or its
	/// soldier list is missing.
	/// </summary>
	public void Initialize(DLG_TerritoryMain territory)
	{
		if ( territory == null || territory.container.formUI == null)
			return;

		NrCharUser pUser = NrTSingleton<NrCharacterManager>.Instance.GetChar(1) as NrCharUser;
		if ( pUser == null )
			return;

		NrPersonInfoUser pPersonInfo = pUser.GetPersonInfo();
		if ( pPersonInfo == null )
			return;
			
		unitList = pPersonInfo.m_kSoldierList;
		if (unitList == null)
			return;

		platoons = new Platoon[4];
		for (int i = 0; i < platoons.Length; ++i)
		{
			int unitAmount = unitList.GetSolCountByWeapon((eSOLDIER_WEAPON_TYPE)(i + 1));
			// Each Platoon is seeded with the soldier count for weapon type i+1 and parents its
			// squads under the dialog's formUI.
			platoons[i] = new Platoon(i, unitAmount, territory.container.formUI);
		}
	}

	public void GenerateMoveUnit(eSOLDIER_WEAPON_TYPE weaponType, int amount)
	{
		if (weaponType == eSOLDIER_WEAPON_TYPE.eSWT_NONE)
			return;

		DLG_TerritoryMain territory = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG, string.Empty);
		if (territory == null || territory.container == null || territory.container.formUI == null)
			return;


		int curWeaponType = ((int)weaponType) - 1;
		// The node on top of the path stack gives the start position; a missing or empty path
		// stops before any sprite is made.
		Stack<int> path = NrTSingleton<TerritoryPathManager>.Instance.GetPath(pathList[curWeaponType][0], pathList[curWeaponType][1]);
		if (path == null || path.Count <= 0)
		{
			Debug.LogError("unconnected path.");
			return;
		}


		Vector3 startPos = 	NrTSingleton<TerritoryPathManager>.Instance.GetPosition(path.Peek());
		tk2dManager.eTK2D_TYPE type = NrTSingleton<tk2dManager>.Instance.GetTk2dType(weaponType);

		long unitTk2DObjID = NrTSingleton<tk2dManager>.Instance.GetTk2dObjectID(
			new tk2dManager.Tk2dOption(type,
										territory.container.formUI.transform,
										startPos,
										12),
			false, false);
		NrTSingleton<tk2dManager>.Instance.MoveTo(unitTk2DObjID, path, OnUnitMoveFinish);

		// When the ID is already tracked, the sprite still moves but the earlier amount is kept.
		if (moveUnitInfos.ContainsKey(unitTk2DObjID))
			return;

		MoveUnitInfo info = new MoveUnitInfo();
		info.weaponType = weaponType;
		info.totalAmount = amount;
		moveUnitInfos[unitTk2DObjID] = info;
    }
	
	/// <summary>
	/// Called by tk2dManager when a moving sprite arrives: the sprite is disabled first, even if
	/// untracked, then the recorded total is applied to its platoon and the entry is dropped.
	/// </summary>
	public void OnUnitMoveFinish(long unitID)
	{
		NrTSingleton<tk2dManager>.Instance.DisableTk2dObj(unitID, false);

		if(moveUnitInfos == null || moveUnitInfos.ContainsKey(unitID) == false)
			return;

		MoveUnitInfo removeUnitInfo = moveUnitInfos[unitID];

		// Weapon type n maps to platoon n-1, so a type above the platoon count is ignored.
		if (platoons == null || platoons.Length < (int)(removeUnitInfo.weaponType))
			return;
		int platoonIdx = (int)(removeUnitInfo.weaponType) - 1;
		int totalAmount = removeUnitInfo.totalAmount;
		platoons[platoonIdx].InitUnit(totalAmount);

		moveUnitInfos.Remove(unitID);
	}

	/// <summary>
	/// Sets a platoon's soldier total directly, without a moving sprite; weapon types outside the
	/// platoon range are ignored.
	/// </summary>
	public void InitUnit(eSOLDIER_WEAPON_TYPE weaponType, int amount)
	{
		if (weaponType == eSOLDIER_WEAPON_TYPE.eSWT_NONE)
			return;

        int curWeaponType = ((int)weaponType) - 1;
		if (platoons.Length > curWeaponType && curWeaponType >= 0)
		{			
			platoons[curWeaponType].InitUnit(amount);
		}
	}
}
