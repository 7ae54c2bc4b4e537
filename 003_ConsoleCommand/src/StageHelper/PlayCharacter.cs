/*
 * Maintains head-up markers over characters in the scene: O/X quiz markers over players, status
 * icons over players and monsters, quest symbols over NPCs, and the nearest-character selection
 * form. PreDownloadOXHeadup has to run before quiz markers appear, because it fills the two asset
 * paths that _OXQuizEvent_Symbol clones from. Update_Char_State walks the character manager's
 * characters, skips null ones and those without a ready 3D model, and dispatches each by kind.
 * Every symbol helper ends in the GameObject overload of _Set_Symbol, which either attaches the
 * object as the behaviour icon or destroys it. NPC quest state is cached on the character in
 * m_eQuestState, so its icon is rebuilt only when that state changes.
 */
using UnityEngine;
using UnityForms;

namespace StageHelper
{
	public static class PlayCharacter
	{
		/// <summary>
		/// Shared by PreDownloadOXHeadup, which sets it, and _OXQuizEvent_Symbol, which clones from
		/// it; it stays empty until PreDownloadOXHeadup has run.
		/// </summary>
		private static string m_strAssetPath_O = string.Empty;
		private static string m_strAssetPath_X = string.Empty;
		/// <summary>
		/// Picks the Android variant on Android and the iOS variant on every other platform,
		/// appends the bundle asset extension, and starts async downloads of both markers ahead of
		/// the clones made in _OXQuizEvent_Symbol.
		/// </summary>
		public static void PreDownloadOXHeadup()
		{
			if (TsPlatform.IsAndroid)
			{
				m_strAssetPath_O = string.Format("bundle/effectunit/ef_quiz_o_mobile_and{0}", TsBundle.Option.extAsset);
				m_strAssetPath_X = string.Format("bundle/effectunit/ef_quiz_x_mobile_and{0}", TsBundle.Option.extAsset);
			}
			else
			{
				m_strAssetPath_O = string.Format("bundle/effectunit/ef_quiz_o_mobile_ios{0}", TsBundle.Option.extAsset);
				m_strAssetPath_X = string.Format("bundle/effectunit/ef_quiz_x_mobile_ios{0}", TsBundle.Option.extAsset);
			}

			DownOXHeadup(m_strAssetPath_O);
			DownOXHeadup(m_strAssetPath_X);
		}
		private static void DownOXHeadup(string _strAssetPath)
		{
			// Loaded as a prefab into the effect bundle stack, with no state object, so the
			// callback only sees the downloaded item.
			Teldetec.Memory.ResourceCache.LoadAsyncFromWWW(_strAssetPath, DownloadOXHeadupComplete, null, TBSUTIL.EffectBundleStackName, TsBundle.ItemType.prefab);
		}
		/// <summary>
		/// Only logs a missing main asset; nothing is stored or retried here, so the later clone
		/// from that path may return null.
		/// </summary>
		private static void DownloadOXHeadupComplete(TsBundle.IDownloadedItem wItem, object obj)
		{
			if (wItem.mainAsset == null)
			{
				TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
			}
		}

		//-----------------------------------------------------------------------------
		/// <summary>
        /// 게임 시작 이후 언제든지 게임의 설정을 변경할 수 있도록 유저 관련 상태값.
        /// </summary>
		public static void CheckUserPlayState()
		{
			// The lookup by name means repeated calls add no second object while one named
			// "UserPlayState" exists.
			GameObject wGobState = GameObject.Find("UserPlayState");
			if (null == wGobState)
			{
				GameObject wGobUserState = new GameObject("UserPlayState");
				wGobUserState.AddComponent(typeof(NrUserPlayState));
			}
		}

		public static void Update_Char_State()
		{
			foreach (NrCharBase WatchChar in NrTSingleton<NrCharacterManager>.Instance.GetCharEnumeration())
			{
				if (null == WatchChar)
					continue;

				// Nothing is recorded for a skipped character, so it is simply checked again on
				// the next call.
				if(WatchChar.IsReady3DModel() == false)
					continue;

				NrCharDefine.eCharKindType wEnumKind = WatchChar.Get_Kind_Type();

				switch (wEnumKind)
				{
					// Players get both status and quiz markers, monsters only status icons, NPCs
					// only quest symbols; any other kind is left untouched.
					case NrCharDefine.eCharKindType.PLAYER:
						{
							//플레이어
							_Status_Symbol(WatchChar, wEnumKind);

                            // OX문제 해결이벤트
                            _OXQuizEvent_Symbol(WatchChar, wEnumKind);
                        }
						break;
					case NrCharDefine.eCharKindType.MONSTER:
						{
							////몬스터
							_Status_Symbol(WatchChar, wEnumKind);
						}
						break;
					case NrCharDefine.eCharKindType.NPC:
						{
							// NPC
							_Quest_Symbol(WatchChar, wEnumKind);
						}
						break;
				}
			}
		}

        /// <summary>
        /// Sub characters and characters failing HeadupExceptCheck return before any marker is
        /// created, shown or hidden.
        /// </summary>
        private static void _OXQuizEvent_Symbol(NrCharBase a_cCharBase, NrCharDefine.eCharKindType a_eCharKind)
        {
            if (NrCharDefine.IsSubChar(a_cCharBase.GetCharUnique()))
            {
                return;
            }
            if (a_cCharBase.HeadupExceptCheck() == false)
            {
                return;
            }
            
            CHeadUp_Entity wOXO = a_cCharBase.GetHeadUp(E_HEADUP_LIST.HEADUP_OX_O);
            CHeadUp_Entity wOXX = a_cCharBase.GetHeadUp(E_HEADUP_LIST.HEADUP_OX_X);

            // 1 shows O and 0 shows X. Each case hides the other marker, and the default case,
            // for any other value, hides both.
            switch (a_cCharBase.OxQuizAnswer)
            {
                case 1: // Answer.O
                    {
                        if (wOXX != null)
                        {
                            wOXX.SetShowHide(/*Active*/false);
                        }
                        // The marker is cloned and made only when it does not exist yet; later
                        // calls just toggle it. If the clone returns null, nothing is made and the
                        // next call tries again.
                        if (wOXO == null)
                        {
                            GameObject wGobOXO = Teldetec.Memory.ResourceCache.LoadFromResourcesWithClone(m_strAssetPath_O, null);
                            if( wGobOXO != null)
                            {
                                a_cCharBase.Headup_Make(E_HEADUP_LIST.HEADUP_OX_O, wGobOXO);
                            }
                        }
                        else
                        {
                            wOXO.SetShowHide(/*Active*/true) ;
                        }
                    }
                    break;

                case 0: // Answer.X
                    {
                        if (wOXO != null)
                        {
                            wOXO.SetShowHide(/*Active*/false);
                        }
                        if (wOXX == null)
                        {
                            GameObject wGobOXX = Teldetec.Memory.ResourceCache.LoadFromResourcesWithClone(m_strAssetPath_X, null);
                            if( wGobOXX != null)
                            {
                                a_cCharBase.Headup_Make(E_HEADUP_LIST.HEADUP_OX_X, wGobOXX);
                            }
                        }
                        else
                        {
                            wOXX.SetShowHide(/*Active*/true);
                        }
                    }
                    break;
                    
                default:
                    {
                        if (wOXO != null)
                        {
                            wOXO.SetShowHide(/*Active*/false);
                        }
                        if (wOXX != null)
                        {
                            wOXX.SetShowHide(/*Active*/false);
                        }
                    }
                    break;
            }
        }

		/// <summary>
		/// An existing behaviour icon ends the call before any attribute branch or the
		/// nearest-character check runs.
		/// </summary>
		private static void _Status_Symbol(NrCharBase a_cCharBase, NrCharDefine.eCharKindType a_eCharKind)
		{
			if(a_cCharBase.GetHeadUp(E_HEADUP_LIST.HEADUP_BEHAVIOUR_ICON) != null )
				return;

            // The branches are tried in order and the first match wins. For example, a character
            // with 524304 set and 67108864 clear takes this branch even if 4 is also set, while
            // one with both 524304 and 67108864 set falls through to the empty 67108864 branch.
            if (a_cCharBase.IsCharStateAtb(524304L) && !a_cCharBase.IsCharStateAtb(67108864L))
            {
				switch (a_eCharKind)
				{
					case NrCharDefine.eCharKindType.PLAYER:
						{
							// Only players are hidden here; a monster taking this branch gets no
							// change.
							NrUtil.ShowHideRecursively(a_cCharBase.Get3DGraphicData().GetRootGameObject().transform, false);
						}
						break;
				}
			}
            else if (a_cCharBase.IsCharStateAtb(4L) == true)
            {
				// The effect is made at the origin, and its GameObject goes to _Set_Symbol, which
				// attaches or destroys it.
				BaseEffect wEff = BaseEffectManager.GetInstance().CreateUnit(Vector3.zero,"ef_state_homeaffairs");
				if (wEff != null)
				{
					_Set_Symbol(a_cCharBase, wEff.GetEffect());
				}
            }
            else if (a_cCharBase.IsCharStateAtb(67108864L))
			{
				// do nothing
			}
			else if (a_cCharBase.IsCharStateAtb(134217728L))
			{
				string wStrEff = "SceneDungeon/Prefabs/User/ef_collect_mark";
				_Set_Symbol(a_cCharBase, wStrEff, a_eCharKind);
			}
            else
            {
                a_cCharBase.Headup_Delete(E_HEADUP_LIST.HEADUP_BEHAVIOUR_ICON);
            }						

			// 주체가 되는 위치 정보의 주인은 서버의 정보가 아닌 로컬의 판단으로 가야 한다.
			if (NrTSingleton<NrCharacterManager>.Instance.I16MostNearNpcUnique == a_cCharBase.GetCharUnique())
			{
				// Whatever kind reaches this point, the form opens with the MONSTER type when this
				// character's unique matches the nearest one.
				NearNpcSelectUI_DLG.Show_Form(NearNpcSelectUI_DLG.E_TYPE.MONSTER, a_cCharBase.GetCharUnique());
			}
		}
		/// <summary>
		/// Derives one quest state for the NPC from the player's current quests and then from the
		/// NPC's own quest list, swaps the icon when that state differs from the cached one, and
		/// finally opens or closes the selection form if this NPC is the nearest.
		/// </summary>
		private static void _Quest_Symbol(NrCharBase a_cCharNpc, NrCharDefine.eCharKindType a_eCharKind)
		{
			// 이벤트 연출 중에는 무시.
			if (NrTSingleton<EventTriggerMiniDirection>.Instance.ShowTime)
				return;

			// While an NPC talk is active, the icon, the cached state and the form all stay as
			// they are.
			if(true == NrTSingleton<EvraVexLogic>.Instance.GetNPCTalkState())
				return;

			CHARKIND_INFO wNpcKindInfo = a_cCharNpc.GetCharKindInfo();

			int wNpcUnique = wNpcKindInfo.CHARKIND;

			NrQuestSystem wQuestSys = NrTSingleton<NrQuestSystem>.Instance;
			CQuestManager wQuestManager = NrTSingleton<CQuestManager>.Instance;

			USER_CURRENT_QUEST_INFO[] wUserQuestInfo = wQuestSys.GetUserCurrentQuestInfo();

			// 기존 상태 0-> 지금상태 7 다르면 말주머니 변경
			QUEST_CONST.eQUESTSTATE wEnumQeustState = QUEST_CONST.eQUESTSTATE.QUESTSTATE_END;

			// QUESTSTATE_END doubles as "nothing found"; it falls into the non-talkable group
			// below.
			bool wCompleteFlag = false;
			bool wFailedFlag = false;

			//NPC가 주인공 퀘스트인지 체크
			for (int j = 0; j < 10; j++)
			{
				// The loop reads slots 0 to 9, so the array returned by GetUserCurrentQuestInfo
				// must hold at least ten entries. Slots with an empty unique are skipped.
				if (string.Empty != wUserQuestInfo[j].strQuestUnique)
				{
					CQuest wQuestTemp = wQuestManager.GetQuestByQuestUnique(wUserQuestInfo[j].strQuestUnique);

					// A slot counts only when its quest ends at an NPC whose kind equals this
					// NPC's CHARKIND and the slot is not failed.
					if (null != wQuestTemp &&
						 wQuestTemp.GetQuestCommon().i32EndType == (int)QUEST_CONST.E_QUEST_END_TYPE.QUEST_END_TYPE_NPC &&
						 wQuestTemp.GetQuestCommon().i64EndTypeVal == wNpcUnique &&
						 wUserQuestInfo[j].bFailed == (int)QUEST_CONST.eQuestFailed.NO_FAILED)
					{
						if (wQuestSys.CheckQuestComplete(wUserQuestInfo[j].strQuestUnique, wUserQuestInfo[j]))
						{
							// 퀘스트완료
							wEnumQeustState = QUEST_CONST.eQUESTSTATE.QUESTSTATE_COMPLETE;
						}
						else
						{
							// 퀘스트 진행중 이지만 아직 진행가능
							for (int k = 0; k < 3; k++)
							{
								// Only COMPLETE is ever assigned in this loop, so once set it
								// holds for later slots. Any of the first three conditions being
								// OPENCOLLECT also raises wFailedFlag, which later blocks generic
								// states in the second pass.
								if (wQuestTemp.GetQuestCommon().cQuestCondition[k].i32QuestCode == (int)QUEST_CONST.eQUESTCODE.QUESTCODE_OPENCOLLECT)
								{
									wEnumQeustState = QUEST_CONST.eQUESTSTATE.QUESTSTATE_COMPLETE;
									wFailedFlag = true;
								}
							}
						}
					}
				}
			}


			//이벤트메인퀘스트 NPC 체크
			NPC_QUEST_LIST wNpcQuestInfoList = NrTSingleton<CQuestManager>.Instance.GetNpcQuestMatchInfo(wNpcUnique);

			if (null != wNpcQuestInfoList)
			{
				// The NPC's quest list is consulted only when the first pass did not already give
				// COMPLETE.
				if (wEnumQeustState != QUEST_CONST.eQUESTSTATE.QUESTSTATE_COMPLETE)
				{
					// Priority rules: a COMPLETE quest that ends at this NPC stops the scan;
					// ACCEPTABLE sets wCompleteFlag, after which NOT_ACCEPTABLE_VIEW and other
					// states cannot overwrite; NOT_ACCEPTABLE_VIEW sets wFailedFlag, which blocks
					// other states. For example, states [ONGOING, NOT_ACCEPTABLE_VIEW, ACCEPTABLE,
					// NONE] yield ONGOING, then NOT_ACCEPTABLE_VIEW, then ACCEPTABLE, with NONE
					// ignored, so the result is ACCEPTABLE.
					for (int i = 0; i < wNpcQuestInfoList.NpcQuestList.Count; i++)
					{
						// List에 있는 Quest 차례대로 Check
						QUEST_CONST.eQUESTSTATE CheckQuestState = NrTSingleton<NrQuestSystem>.Instance.GetQuestState(wNpcQuestInfoList.NpcQuestList[i].strQuestUnique);

						if (CheckQuestState == QUEST_CONST.eQUESTSTATE.QUESTSTATE_COMPLETE)
						{
							CQuest wQuestMain = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(wNpcQuestInfoList.NpcQuestList[i].strQuestUnique);

							//해당 NPC에게 보고 가능한지 체크
							if (null != wQuestMain && wQuestMain.GetQuestCommon().i64EndTypeVal == wNpcUnique)
							{
								wEnumQeustState = CheckQuestState;
								break;
							}
						}
						else if (CheckQuestState == QUEST_CONST.eQUESTSTATE.QUESTSTATE_ACCEPTABLE)
						{
							wEnumQeustState = CheckQuestState;
							wCompleteFlag = true;
						}
						else if (wCompleteFlag == false && CheckQuestState == QUEST_CONST.eQUESTSTATE.QUESTSTATE_NOT_ACCEPTABLE_VIEW)
						{
							// 이 flag가 왜 필요한지는 아직 알기 어려웠음.
							wEnumQeustState = CheckQuestState;
							wFailedFlag = true;
						}
						else if (wCompleteFlag == false && wFailedFlag == false)
						{
							wEnumQeustState = CheckQuestState;
						}
					}
				}
			}

			// Stays true when the state changed to a shown state, even if attaching the symbol
			// failed.
			bool isTalkable = true;
			// For shown states the cache is updated only when _Set_Symbol succeeds, so a failed
			// attach is retried on the next call. END, NONE and ONGOING delete the icon, update
			// the cache at once and mark the NPC not talkable.
			if (a_cCharNpc.m_eQuestState != wEnumQeustState)
			{
				if (wEnumQeustState != QUEST_CONST.eQUESTSTATE.QUESTSTATE_END &&
					wEnumQeustState != QUEST_CONST.eQUESTSTATE.QUESTSTATE_NONE &&
					wEnumQeustState != QUEST_CONST.eQUESTSTATE.QUESTSTATE_ONGOING)
				{
					a_cCharNpc.Headup_Delete(E_HEADUP_LIST.HEADUP_BEHAVIOUR_ICON);
					eSYMBOL_MARK wMarkEnum = eSYMBOL_MARK.END;
					if (wEnumQeustState == QUEST_CONST.eQUESTSTATE.QUESTSTATE_COMPLETE)
					{
						//노란색완료
						wMarkEnum = eSYMBOL_MARK.Yellow_Wan;
					}
					else if (wEnumQeustState == QUEST_CONST.eQUESTSTATE.QUESTSTATE_NOT_ACCEPTABLE_VIEW)
					{
						//회색완료
						wMarkEnum = eSYMBOL_MARK.Gray_Wan;
					}
					else if (wEnumQeustState == QUEST_CONST.eQUESTSTATE.QUESTSTATE_ACCEPTABLE)
					{
						//노랑수
						wMarkEnum = eSYMBOL_MARK.Yellow_Su;
					}

					// The path comes from the enum name; for example, Yellow_Su gives
					// "SceneDungeon/Prefabs/NPC/Yellow_Su". A shown state with no mark keeps END,
					// which leaves the icon deleted and the cache unchanged.
					if (wMarkEnum != eSYMBOL_MARK.END && _Set_Symbol(a_cCharNpc, "SceneDungeon/Prefabs/NPC/" + wMarkEnum, a_eCharKind) == true)
					{
						a_cCharNpc.m_eQuestState = wEnumQeustState;
					}
				}
				else
				{
					a_cCharNpc.Headup_Delete(E_HEADUP_LIST.HEADUP_BEHAVIOUR_ICON);
					a_cCharNpc.m_eQuestState = wEnumQeustState;
					isTalkable = false;
				}
			}
			else
			{
				if (wEnumQeustState != QUEST_CONST.eQUESTSTATE.QUESTSTATE_END && wEnumQeustState != QUEST_CONST.eQUESTSTATE.QUESTSTATE_NONE &&
					wEnumQeustState != QUEST_CONST.eQUESTSTATE.QUESTSTATE_ONGOING)
				{
					isTalkable = true;
				}
				else
				{
					isTalkable = false;
				}
			}

			// 퀘스트상태가 없으면 Talk
			bool bTalk = false;
			// With attribute 512 on the kind info, the form still opens when the quest state alone
			// would not allow talking.
			if (a_cCharNpc.GetCharKindInfo().IsATB(512L) == true)
			{			
				bTalk = true;
			}

			// 주체가 되는 위치 정보의 주인은 서버의 정보가 아닌 로컬의 판단으로 가야 한다.			
			if (NrTSingleton<NrCharacterManager>.Instance.I16MostNearNpcUnique == a_cCharNpc.GetCharUnique())
			{
				// Precedence: a talkable quest state or attribute 512 opens the NPC form,
				// attribute 131072 opens the SIEGE form, and anything else closes NPC_SELECT_DLG.
				if (!(NrTSingleton<EvraVexLogic>.Instance.GetNPCTalkState() || NrTSingleton<EventTriggerMiniDirection>.Instance.ShowTime) )  // NPC를 클릭해서 말을 하는 중에는 그냥 닫아. -_-
				{
					if (isTalkable)
					{
						NearNpcSelectUI_DLG.Show_Form(NearNpcSelectUI_DLG.E_TYPE.NPC, a_cCharNpc.GetCharUnique());
					}
					else if (bTalk)
					{
						NearNpcSelectUI_DLG.Show_Form(NearNpcSelectUI_DLG.E_TYPE.NPC, a_cCharNpc.GetCharUnique());
					}
					else if (a_cCharNpc.GetCharKindInfo().IsATB(131072L)) 
					{
						NearNpcSelectUI_DLG.Show_Form(NearNpcSelectUI_DLG.E_TYPE.SIEGE, a_cCharNpc.GetCharUnique());
					}
					else
					{
						NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.NPC_SELECT_DLG);
					}
				}
				else
				{
					NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.NPC_SELECT_DLG);
				}
			}						
		}

		/// <summary>
		/// Takes ownership of _gob, which is either attached or destroyed. A true result tells
		/// callers an icon is in place, or that the character is a sub character.
		/// </summary>
		private static bool _Set_Symbol(NrCharBase a_cCharBase, GameObject _gob)
		{
			// Sub characters report success without attaching anything, so callers still record
			// their state as shown; _gob, not attached, is destroyed.
			if (NrCharDefine.IsSubChar(a_cCharBase.GetCharUnique()))
			{
				UnityEngine.Object.Destroy(_gob);
				return true;
			}
			bool wFlag = false;
			// If an icon already exists it is kept, and _gob is destroyed instead of attached.
			if (a_cCharBase.GetHeadUp(E_HEADUP_LIST.HEADUP_BEHAVIOUR_ICON) == null)
			{
				// When HeadupExceptCheck fails nothing is attached, _gob is destroyed and false is
				// returned.
				if( a_cCharBase.HeadupExceptCheck() == true)
				{
					// The result is whatever Headup_Make reports.
					wFlag = a_cCharBase.Headup_Make(E_HEADUP_LIST.HEADUP_BEHAVIOUR_ICON, _gob);
				}
				else
				{
					UnityEngine.Object.Destroy(_gob);
				}
			}
			else
			{
                // This branch is entered only with an icon present, so it reports success and
                // callers record their state even though the new object was discarded.
                wFlag = !(null == a_cCharBase.GetHeadUp(E_HEADUP_LIST.HEADUP_BEHAVIOUR_ICON));
				UnityEngine.Object.Destroy(_gob);
			}

			return wFlag;
		}
		/// <summary>
		/// Clones the prefab at the given path and hands it to the GameObject overload, which
		/// attaches or destroys it; a_eCharKind plays no part in the result.
		/// </summary>
		private static bool _Set_Symbol(NrCharBase a_cCharBase, string a_strSymbolPath, NrCharDefine.eCharKindType a_eCharKind)
		{
			return _Set_Symbol(a_cCharBase, Teldetec.Memory.ResourceCache.LoadFromResourcesWithClone(a_strSymbolPath, null));
		}
        /// <summary>
        /// Bundle-effect counterpart of the prefab symbols in _Quest_Symbol: each of the three
        /// marks maps to an effect key, and the result tells whether an icon ended up attached.
        /// </summary>
        public static bool _Set_Symbol_toSymbolMark(NrCharBase a_cCharBase, eSYMBOL_MARK _mark)
        {
            string wStrEff = string.Empty;
            switch (_mark)
            {
                case eSYMBOL_MARK.Yellow_Su:
                    wStrEff = "sb_exclamationmark";
                    break;
                case eSYMBOL_MARK.Yellow_Wan:
                    wStrEff = "sb_questionmark";
                    break;
                case eSYMBOL_MARK.Gray_Wan:
                    wStrEff = "ef_questionmark_gray";
                    break;
            }

            return _Set_Symbol_ToBundle(a_cCharBase, wStrEff);
        }
        private static bool _Set_Symbol_ToBundle(NrCharBase a_cCharBase, string a_strEffectKey)
        {
            // Unlike the two-argument call in _Status_Symbol, this passes PositiveInfinity as the
            // third argument. The unit's mParent, not its effect, is what gets attached; a null
            // unit returns false.
            BaseEffect wEffectUnit = BaseEffectManager.GetInstance().CreateUnit(Vector3.zero, a_strEffectKey, float.PositiveInfinity);
            if (wEffectUnit != null)
            {
                return _Set_Symbol(a_cCharBase, wEffectUnit.mParent);
            }
            return false;
        }
	}
}
