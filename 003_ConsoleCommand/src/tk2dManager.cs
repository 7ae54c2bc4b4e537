/*
 * Pools and drives 2D sprite characters that are loaded from asset bundles, and hands callers a
 * numeric id instead of the objects themselves. GetTk2dObjectID turns a type into a sprite name.
 * It then pops a pooled object of that name or instantiates one from its bundle, and registers it
 * in the active dictionary. Every utility method looks the id up there and forwards to the
 * Tk2dObject, which picks animation clips from name, state and direction and moves through its
 * Tk2dObjectMove component. DisableTk2dObj, which a Tk2dObjectTimer may call when its time runs
 * out, takes an object out of the active dictionary and either pushes it onto its name's stack
 * under a hidden root or destroys it. Initialize must run before any of this, because only it
 * creates the pool and active dictionaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using DataStructure;

public class tk2dManager : NrTSingleton<tk2dManager>
{
    /// <summary>
    /// GetTk2dObjectID refuses low-priority requests once one more object would reach this count:
    /// with 799 active, 799 + 1 &gt;= 800 and the request gets -1. Requests without lowPriority are
    /// never capped.
    /// </summary>
    private static readonly int LIMIT_ACTIVE_COUNT = 800;
    /// <summary>
    /// DisableTk2dObj keeps at most this many objects per sprite name; when a name's stack already
    /// holds 54, a further disabled object is destroyed instead.
    /// </summary>
    private static readonly int LIMIT_POOL_COUNT = 54;
    /// <summary>
    /// Last id handed out. A new object gets currentID + 1, and the counter only advances after
    /// Init succeeds, so the first id is 10001. Pooled objects keep the id they were given when
    /// first created.
    /// </summary>
    private long currentID = 10000;

    /// <summary>
    /// Each value from SOLDIER up is the index of its sprite name in objNames, so the two lists
    /// must keep the same order. INVALID only comes back from GetTypeName as a lookup result.
    /// </summary>
    public enum eTK2D_TYPE
    {
        INVALID = -1,
        SOLDIER = 0,
        ARCHER,
        KNIGHT,
        SIEGE,
        CATAPULT,
        MONSTER_SEONBI,
        MONSTER_OHWAN,
        MONSTER_NAMMAN,
        MONSTER_HYUNGNO,
        MONSTER_HWANGGEON,
        MONSTER_HEUKSAN,
        MONSTER_SANWEOL,
        MONSTER_GANGJOK,
        MONSTER_YANGSANGUNJA,
        RESIDENT_FEMALE,
        RESIDENT_MALE,
        GENERALMAN,
        GENERALWOMAN,
        TACTICIANMALE,
        TACTICIANFEMALE,
        EAGLE,
        ARMY_SOLDIER,
        ARMY_ARCHER,
        ARMY_KNIGHT,
        SMITHY,
        CARGOSHIP,
        MINER,
        FARMER,
        LUMBERJACK,
        SCOUT,
        FLAG_HAN,
        EMPERORSIEGE
    }

    /// <summary>
    /// Sprite names by type index. Each one becomes the GameObject name, the pool key, the prefix
    /// of every clip name and part of the bundle path.
    /// </summary>
    private static readonly string[] objNames =
	{
		"sp2_soldier",
		"sp2_archer",
		"sp2_knight",
		"sp2_siege",
		"sp2_catapult",
		"sp2_monster_seonbi",
		"sp2_monster_ohwan",
		"sp2_monster_namman",
		"sp2_monster_hyungno",
		"sp2_monster_hwanggeon",
		"sp2_monster_heuksan",
		"sp2_monster_sanweol",
		"sp2_monster_gangjok",
		"sp2_monster_yangsangunja",
		"sp2_commonfemale",
		"sp2_commonmale",
		"sp2_generalman",
		"sp2_generalwoman",
		"sp2_tacticianmale",
		"sp2_tacticianfemale",
		"sp2_eagle",
		"sp2_soldierarmy",
		"sp2_archerarmy",
		"sp2_knightarmy",
		"sp2_smithy",
		"sp2_cargoship",
		"sp2_miner",
		"sp2_farmer",
		"sp2_lumberjack",
		"sp2_scout",
		"sp2_flag_han",
        "sp2_emperorsiege"
	};

    private Dictionary<string, Stack<Tk2dObject>> tk2dObjectPool; // 사용중이지 않은 Tk2dObject
    private Dictionary<long, Tk2dObject> tk2dObjectActiveList; // Active되어 있는 Tk2d Object List

    private GameObject diablePoolRoot;
    /// <summary>
    /// Created on first use and kept across scene loads; pooled objects are parked under this root,
    /// which sits at z -100.
    /// </summary>
    private GameObject DiablePoolRoot
    {
        get
        {
            if (null == diablePoolRoot) 
            {
                diablePoolRoot = new GameObject("@tk2dDisablePool");
                diablePoolRoot.transform.position = new Vector3(0, 0, -100);
                    
                UnityEngine.Object.DontDestroyOnLoad(diablePoolRoot);
            }

            return diablePoolRoot;
        }
    }

	/// <summary>
	/// Base scale of a placed sprite; GetDefaultLocalScale divides it by the main form's x scale.
	/// </summary>
	private static readonly Vector3 tk2dScale = new Vector3(43.75f, 43.75f, 43.75f);
	private static readonly float defaultMoveSpeed = 35f;

    /// <summary>
    /// Moves its GameObject's local position in a straight line toward a target at a fixed speed
    /// each frame, then calls the stored callback on arrival.
    /// </summary>
    public class Tk2dObjectMove : MonoBehaviour
    {
        private bool activeMove;

		private Vector3 target = Vector3.zero;
		private float moveSpeed = tk2dManager.defaultMoveSpeed;
        
		private Transform _transform;

        public delegate void DELEGATE_ON_MOVE_ONCE();

        private DELEGATE_ON_MOVE_ONCE onMoveOnce;
         
        void Awake()
        {
            _transform = transform;
        }

        void Update()
        {
            if (!activeMove)
            {
                return;
            }

            // With speed 35 and a 0.02 s frame the step is 0.7 units. Once that step is at least
            // the remaining distance (both compared squared), the object snaps onto the target
            // instead of overshooting, and MoveStop runs the callback.
            Vector3 dif = target - _transform.localPosition;
			float delta = Time.deltaTime * moveSpeed;
			Vector3 pow = dif.normalized * delta;
            
            if (pow.sqrMagnitude >= dif.sqrMagnitude)
            {   
                _transform.localPosition = target;
                MoveStop();
				return;
            }

			_transform.localPosition += pow;
        }

		/// <summary>
		/// Replaces any move in progress: the new target, speed and callback take over, and the old
		/// callback is no longer called.
		/// </summary>
		public void MoveTo(Vector3 _target, float _moveSpeed, DELEGATE_ON_MOVE_ONCE _onMoveEnd)
        {
            activeMove = true;
            target = _target;
            onMoveOnce = _onMoveEnd;
			moveSpeed = _moveSpeed;
        }

        /// <summary>
        /// Keeps the speed from the previous call, which is how a path started at a given speed
        /// keeps it for every later leg.
        /// </summary>
        public void MoveTo(Vector3 _target, DELEGATE_ON_MOVE_ONCE _onMoveEnd)
        {
            MoveTo(_target, moveSpeed, _onMoveEnd);
        }

        /// <summary>
        /// Ends the move and runs the callback; MoveCancel alone ends it silently.
        /// </summary>
        public void MoveStop()
        {
            MoveCancel();

            if (!(onMoveOnce == null))
            {
                onMoveOnce();
            }
        }

        public void MoveCancel()
        {
            activeMove = false;
        }
    }

    /// <summary>
    /// Added by each SetTimer call. Each frame after TimerStart it asks Plugin_Common.Is_End_Time
    /// whether the end tick is reached; once it is, it disables its object through the manager by
    /// id and destroys itself.
    /// </summary>
    public class Tk2dObjectTimer : MonoBehaviour
    {
        private long endTimeTick;
        private bool timeStart;

        private long endTk2dID = -1;

        void Update()
        {
            if (!timeStart)
            {
                return;
            }

            if (!Plugin_Common.Is_End_Time(endTimeTick))
            {
                return;
            }

            tk2dManager.Instance.DisableTk2dObj(endTk2dID);

            Destroy(this);
        }

        public void TimerStart(float time, long id)
        {
            this.endTk2dID = id;
            // The end is kept as a tick value derived from the seconds given.
            this.endTimeTick = Plugin_Common.LossSecond_To_Ticks(time);
            this.timeStart = true;
        }
    }

    /// <summary>
    /// Request passed to GetTk2dObjectID. lowPriority makes it subject to LIMIT_ACTIVE_COUNT, and
    /// dontRelease keeps the object pooled rather than destroyed when it is disabled with remove.
    /// </summary>
    public struct Tk2dOption
    {
        public eTK2D_TYPE tk2dType;

        public Transform parent;
        public Vector3 localPosition;

        public bool lowPriority;
        public bool dontRelease;

        public int layer;

        /// <summary>
        /// The layer defaults to 12, the same default SetActiveTk2dObj uses. Both flags start off
        /// and are set through the two methods below.
        /// </summary>
        public Tk2dOption(eTK2D_TYPE _tk2dType, Transform _parent, Vector3 _localPosition, int _layer = 12)
        {
            this.tk2dType = _tk2dType;

            this.parent = _parent;
            this.localPosition = _localPosition;

            this.lowPriority = false;
            this.dontRelease = false;

            this.layer = _layer;
        }
 
        public void SetLowPriority()
        {
            lowPriority = true;
        }

        public void DontRelease()
        {
            dontRelease = true;
        }
    }
        
    /// <summary>
    /// Holds one spawned sprite GameObject with its animator, sprite and mover, known to the
    /// manager by id. Its animation clip is picked by name from the object's name, state and
    /// direction.
    /// </summary>
    public class Tk2dObject
    {
        public enum eState
        {
            idle = 0,
            walk,
            attack,
            die,
            talk,
            back,
            work,
        }

        /// <summary>
        /// Eight directions clockwise from North, 45 degrees apart, in the order that
        /// SetDirection's angle sectors and stringDir's indices follow.
        /// </summary>
        public enum eDirection
        {
            North = 0,
            NorthEast,
            East,
            SouthEast,
            South,
            SouthWest,
            West,
            NorthWest,
        }

        /// <summary>
        /// What an object added by name stands for (AddTk2dObj); a unit is a soldier sprite.
        /// </summary>
        public enum eType
        {
            Unit = 0,
        }

        /// <summary>
        /// Whose an object added by name is: the owner's side faces east, the enemy's west.
        /// </summary>
        public enum eOwner
        {
            Owner = 0,
            Enemy,
        }
    
        /// <summary>
        /// The direction that counts as angle 0 (North) for LookAt; together with UP_DIR it gives
        /// the sign that turns the 0-180 angle into a clockwise 0-360 angle.
        /// </summary>
        private readonly Vector3 FORWARD_DIR = new Vector3(0, -1, 0);
        private readonly Vector3 UP_DIR = Vector3.back;      // 0, 0, -1

        /// <summary>
        /// Clip suffix per direction index. NE, E and SE reuse the NW, W and SW clips, and
        /// SetFlipState mirrors the sprite for exactly those three, so only five directions need
        /// clips.
        /// </summary>
        private string[] stringDir = { "N", "NW", "W", "SW", "S", "SW", "W", "NW" };

        private Tk2dObject.eState state;
        /// <summary>
        /// Starts SouthWest, the same direction SetDefault falls back to when a clip is missing.
        /// </summary>
        private Tk2dObject.eDirection direction = Tk2dObject.eDirection.SouthWest;

	    private tk2dSpriteAnimator animator;
        private tk2dSprite sprite;
        private tk2dManager.Tk2dObjectMove mover;

        private GameObject tk2dObject;

        private string bundlePath;

        private bool dontRelease;

        public bool DontRelease
        {
            get { return dontRelease; }
        }
        public delegate void DELEGATE_ON_MOVE_FINISH(long id);

        private DELEGATE_ON_MOVE_FINISH onMoveFinish;

        private long id;
        public long ID { get { return id; } }

        public string Name { get { return tk2dObject.name; } }

        private System.Action animationCompleteCallback;
        private System.Action<long> animationCompleteCallbackId;

        /// <summary>
        /// Remaining waypoint indices of a path move, popped one per leg; null when no path move is
        /// running.
        /// </summary>
        private Stack<int> movePath;

        public GameObject tk2Obj { get { return tk2dObject; } }

        /// <summary>
        /// Called once per new object by the manager. It returns false if the object lacks a
        /// tk2dSpriteAnimator or tk2dSprite in its hierarchy, and the manager then destroys it. The
        /// object's name must already be its sprite name, since SetDefault at the end builds the
        /// clip name from it.
        /// </summary>
        public bool Init(long _id, GameObject obj, string path, bool _dontRelease)
        {
            if ((id < 0) ||(null == obj))
            {
                return false;
               
            }
            id = _id;
            bundlePath = path;
            dontRelease = _dontRelease;

            animator = obj.GetComponentInChildren<tk2dSpriteAnimator>();
            sprite = obj.GetComponentInChildren<tk2dSprite>();

            if ((null == animator) || (null == sprite))
            {
                return false;
            }

            // Keeps the animator from starting a clip on its own; SetDefault below picks and plays
            // one.
            animator.playAutomatically = false;

            mover = obj.AddComponent<tk2dManager.Tk2dObjectMove>();

            tk2dObject = obj;
            state = eState.idle;

            // Every child is put on the NPC layer here; SetActiveTk2dObj later overwrites this
            // with the requested layer.
            SetLayerRecursively(tk2dObject, "NPC");

            SetDefault();

            return true;
        }

        /// <summary>
        /// Used by IsValid_ID_ForActiveTk2dObj, so an id whose GameObject or components have been
        /// destroyed counts as invalid, since Unity's null comparison is true for destroyed
        /// objects.
        /// </summary>
        public bool IsValid()
        {
            if (null == animator)
            {
                return false;
            }

            if (null == sprite)
            {
                return false;
            }

            if (null == mover)
            {
                return false;
            }

            if (null == tk2dObject)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reparents, places and rescales, in that order; the scale is recomputed from the current
        /// main form on each call.
        /// </summary>
        public void SetParent(Transform parent, Vector3 localPosition)
        {
            if (tk2dObject == null)
            {
                return;
            }

            SetParent(parent);

            SetPosition(localPosition);
            tk2dObject.transform.localScale = GetDefaultLocalScale();
        }

        public void SetParent(Transform parent)
        {
            if (tk2dObject == null)
            {
                return;
            }

            tk2dObject.transform.parent = parent;
        }

        public void SetPosition(Vector3 localPosition)
        {
            // Every placement goes 2 units further toward negative z than asked: a z of 0 becomes
            // -2.
            localPosition.z -= 2;

            tk2dObject.transform.localPosition = localPosition;
        }

        public void SetScale(float scale)
        {
            tk2dObject.transform.localScale = new Vector3(scale, scale, scale);
        }
        public void SetLayer(int _layer)
        {
            SetLayerRecursively(tk2dObject, _layer);
        }
        /// <summary>
        /// Makes the clip for the given state and the current direction the default clip and plays
        /// it. The fallback below covers a state that has no clip for this direction.
        /// </summary>
        public void SetDefault(eState state = eState.idle)
        {
            this.state = state;
            int findIdx = animator.GetClipIdByName(GetCurrentAniName());
            if (findIdx >= 0)
            {
                animator.DefaultClipId = findIdx;
                animator.Play(animator.DefaultClip);
            }
            else
            {
                // This resets the object's own state to idle along with the direction.
                this.state = eState.idle;
                direction = eDirection.SouthWest;
                animator.DefaultClipId = animator.GetClipIdByName(GetCurrentAniName());
                animator.Play(animator.DefaultClip);
            }

            // The flip must follow the direction, which the fallback branch may have changed.
            SetFlipState();    
        }

        private void SetLayerRecursively(GameObject go, string layerName)
        {
            if (null == go)
            {
                return;
            }
            
            go.layer = LayerMask.NameToLayer(layerName);

            foreach (Transform child in go.transform)
            {
                SetLayerRecursively(child.gameObject, layerName);

            }
        }

        private void SetLayerRecursively(GameObject go, int _layer)
        {
            if (null == go)
            {
                return;
            }

            go.layer = _layer;

            foreach (Transform child in go.transform)
            {
                SetLayerRecursively(child.gameObject, _layer);

            }
        }

        /// <summary>
        /// Stops animation and movement without running a move callback. It also destroys every
        /// timer, so an old timer cannot later disable a pooled object that has been reused under
        /// the same id. With remove, the object's bundle path is passed to RemoveResourceAtFile.
        /// </summary>
        public void SetDisable(bool remove = false)
        {
		    animator.Stop();
            mover.MoveCancel();

            foreach (tk2dManager.Tk2dObjectTimer timer in tk2dObject.GetComponents<tk2dManager.Tk2dObjectTimer>())
            {
                timer.enabled = false;
                UnityEngine.Object.Destroy(timer);
            }

            if (remove)
            {
                TsPlatform.Operator.RemoveResourceAtFile(bundlePath);
            }
        }

        /// <summary>
        /// Example: if the main form's root has x scale 0.5, the result is 43.75 / 0.5 = 87.5 on
        /// every axis. If no main form or form UI is found, the result is 43.75. Only the x scale
        /// of the form root is used.
        /// </summary>
        private Vector3 GetDefaultLocalScale()
        {
            Form firstForm = null;
            // 메인 UI포커스에 따른 요소의 기본 스케일 계산
            if (Teldetec.Framework.Stage.Scene.CurScene == Teldetec.Framework.Stage.Scene.Type.WORLD)
            {
                firstForm = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
            }
            else
            {
                firstForm = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG);
            }

            if (null == firstForm || null == firstForm.container.formUI)
            {
                return tk2dManager.tk2dScale;
            }

            GameObject formRoot = firstForm.container.formUI;
            Vector3 orgScale = formRoot.transform.localScale;
            
            return tk2dManager.tk2dScale / orgScale.x;
        }

        /// <summary>
        /// Plays the clip for the current state and direction. Looping clips get no completion
        /// handling; a once clip registers OnOnceAnimationComplete, which later calls callBack. A
        /// missing clip returns silently and callBack is never called. The wrap mode is written
        /// onto the clip itself and stays until the next Play of that clip sets it again.
        /// </summary>
        public void Play(bool loop, System.Action callBack)
        {
            tk2dSpriteAnimationClip sprite = animator.GetClipByName(GetCurrentAniName());
    
            if (null == sprite)
            {
                return;
            }

            if (loop)
            {
                sprite.wrapMode = tk2dSpriteAnimationClip.WrapMode.Loop;
            }
            else
            {
                sprite.wrapMode = tk2dSpriteAnimationClip.WrapMode.Once;

                animator.AnimationCompleted = OnOnceAnimationComplete;
                animationCompleteCallback = callBack;
            }

            animator.Play(sprite);
            SetFlipState();
        }

        /// <summary>
        /// Once-only variant whose callback receives this object's id; PlayAndStop uses it.
        /// </summary>
        public void Play(System.Action<long> callBack)
        {
            tk2dSpriteAnimationClip sprite = animator.GetClipByName(GetCurrentAniName());

            if (null == sprite)
            {
                return;
            }

            sprite.wrapMode = tk2dSpriteAnimationClip.WrapMode.Once;

            animator.AnimationCompleted = OnOnceAnimationComplete;
            animationCompleteCallbackId = callBack;

            animator.Play(sprite);
            SetFlipState();
        }

        private void SetFlipState()
        {
            // NorthEast, East and SouthEast are the enum values 1 to 3.
            if (direction >= Tk2dObject.eDirection.NorthEast && direction <= Tk2dObject.eDirection.SouthEast)
            {
                sprite.FlipX = true;
            }
            else
            {
                sprite.FlipX = false;
            }
        }

        /// <summary>
        /// Writes _Visibility on the shared material, so every renderer using the same material
        /// changes with it.
        /// </summary>
        public void SetAlpha(float alpha)
        {
            MeshRenderer renderer = sprite.GetComponent<MeshRenderer>();
            if (null != renderer)
            {
                renderer.sharedMaterial.SetFloat("_Visibility", alpha);
            }
        }
        
        /// <summary>
        /// Returns to the default clip, or stops if there is none. Both callbacks are copied and
        /// cleared before either runs, so a callback that starts another once animation keeps the
        /// handler and callback it registers.
        /// </summary>
        private void OnOnceAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            tk2dSpriteAnimationClip sprite = animator.GetClipById(animator.DefaultClipId);

            if (null != sprite)
            {
                animator.Play(sprite);
            }
            else
            {
                animator.Stop();
            }

            animator.AnimationCompleted = null;

            System.Action callback = animationCompleteCallback;
            System.Action<long> callbackId = animationCompleteCallbackId;
            animationCompleteCallback = null;
            animationCompleteCallbackId = null;

            if (null != callback)
            {
                callback();
            }

            if (null != callbackId)
            {
                callbackId(id);
            }
        }

        private string GetCurrentAniName()
        {
            // Example: a soldier walking East looks for "sp2_soldier_walk_W" and is flipped; the
            // state part is the enum name.
            string aniName = string.Format("{0}_{1}_{2}", Name, state.ToString(), stringDir[(int)direction]);
            
            return aniName;
        }

        /// <summary>
        /// Because mover.MoveStop runs the stored move callback and movePath is now null, a stopped
        /// straight or path move still ends through OnMoveFinish: idle plays and the finish
        /// callback gets the id.
        /// </summary>
        public void MoveStop()
        {
            tk2dSpriteAnimationClip sprite = animator.GetClipById(animator.DefaultClipId);
            if (null != sprite)
            {
                animator.Play(sprite);
            }

            movePath = null;
            mover.MoveStop();
        }

        public void SetState(eState _state, bool loop, System.Action callback = null)
        {
            state = _state;
            Play(loop, callback);
        }

        public void PlayAndStop(eState _state, System.Action<long> callback)
        {
            if (null == animator)
            {
                return;
            }
            // With a default id of -1, OnOnceAnimationComplete finds no default clip and stops the
            // animator once this clip ends. SetDirection also skips its replay until SetDefault
            // sets a default again.
            animator.DefaultClipId = -1;

            state = _state;

            Play(callback);
        }

        /// <summary>
        /// Only replays when a default clip is set; otherwise the new direction is stored and used
        /// by the next Play.
        /// </summary>
        public void SetDirection(eDirection _direction)
        {
            direction = _direction;
            if (null != animator && animator.DefaultClipId >= 0)
            {
                SetDefault(state);
            }
        }

        /// <summary>
        /// A target equal to the current position returns without moving and without calling the
        /// finish callback. The target's z is replaced by the current z, so the move stays in the
        /// object's plane.
        /// </summary>
        public void MoveTo(Vector3 target, float moveSpeed, DELEGATE_ON_MOVE_FINISH _onMoveFinish)
        {
			if (target == tk2dObject.transform.localPosition)
            {
                return;
            }
            target.z = tk2dObject.transform.localPosition.z;
            
            onMoveFinish = _onMoveFinish;
            
            LookAt(target);
			mover.MoveTo(target, moveSpeed, OnMoveFinish);

            SetState(Tk2dObject.eState.walk, true, null);
        }

        /// <summary>
        /// Consumes the caller's stack in place: each leg pops one waypoint index, which
        /// TerritoryPathManager turns into a position. An empty or null path returns without a
        /// callback.
        /// </summary>
        public void MoveTo(Stack<int> path, float moveSpeed, DELEGATE_ON_MOVE_FINISH _onMoveFinish)
        {
            if (null == path || path.Count <= 0)
            {
                return;
            }
      
            movePath = path;
            onMoveFinish = _onMoveFinish;

            int pathIdx = movePath.Pop(); // 다음 갈곳
       
            Vector3 target = NrTSingleton<TerritoryPathManager>.Instance.GetPosition(pathIdx);
            LookAt(target);
			// MoveNext is the leg-end callback, so each arrival starts the next leg until the
			// stack is empty.
			mover.MoveTo(target, moveSpeed, MoveNext);

            SetState(Tk2dObject.eState.walk, true);
        }

        /// <summary>
        /// Later legs reuse the first leg's speed through the mover's two-argument MoveTo. LookAt
        /// replays the current walk clip looping in each new facing.
        /// </summary>
        public void MoveNext()
        {
            if (null == movePath || movePath.Count <= 0) // 마지막?
            {
                OnMoveFinish();
            }
            else
            {
                int pathIdx = movePath.Pop();

                Vector3 target = NrTSingleton<TerritoryPathManager>.Instance.GetPosition(pathIdx);
                LookAt(target);
                mover.MoveTo(target, MoveNext);
            }
        }

        /// <summary>
        /// Ends every kind of move: idle loops, then the caller's callback gets this object's id.
        /// </summary>
        private void OnMoveFinish()
        {            
            SetState(Tk2dObject.eState.idle, true);

            if (null != onMoveFinish)
            {
                onMoveFinish(ID);
            }
        }

        /// <summary>
        /// Each call adds another timer component; the first one to expire disables the object,
        /// which destroys the rest.
        /// </summary>
        public void SetTimer(float time)
        {
            if (tk2dObject == null)
            {
                return;
            }

            tk2dManager.Tk2dObjectTimer timer = tk2dObject.AddComponent<tk2dManager.Tk2dObjectTimer>();
            timer.TimerStart(time, id);
        }

        /// <summary>
        /// Turns toward the target and replays the current state's clip, looping, in the new
        /// direction. If the object is already at the target, it returns the direction unchanged.
        /// </summary>
        public eDirection LookAt(Vector3 target)
        {
            if (target == tk2dObject.transform.localPosition)
            {
                return direction;
            }

            // The vector used runs from the target to the object and is measured against
            // FORWARD_DIR.
            SetDirection(tk2dObject.transform.localPosition - target);

            Play(true, null);

            return direction;
        }

        private void SetDirection(Vector3 dir)
        {
            float angle = ContAngle(FORWARD_DIR, dir);

            SetDirection(angle);
        }

        /// <summary>
        /// Maps the 0-360 angle to eight 45-degree sectors centred on 0, 45, and so on up to 315.
        /// An angle of 22.5 goes to NorthEast, and the upper bounds 112.5, 202.5 and 292.5 go to
        /// East, South and West. Example: 90 gives East, 270 gives West, 340 gives North.
        /// </summary>
        private void SetDirection(float angle)
        {
            if (angle <= 112.5f)
            {
                if (angle < 22.5f)
                {
                    direction = eDirection.North;
                }
                else if (angle < 67.5f)
                {
                    direction = eDirection.NorthEast;
                }
                else
                {
                    direction = eDirection.East; 
                }
            }
            else if (angle <= 202.5f)
            {
                if (angle < 157.5f)
                {
                    direction = eDirection.SouthEast; 
                }
                else
                {
                    direction = eDirection.South; 
                }
            }
            else if (angle <= 292.5f)
            {
                if (angle < 247.5f)
                {
                    direction = eDirection.SouthWest; 
                }
                else
                {
                    direction = eDirection.West; 
                }
            }
            else 
            {
                if (angle < 337.5f)
                {
                    direction = eDirection.NorthWest; 
                }
                else
                {
                    direction = eDirection.North;
                }
            }
        }

        /// <summary>
        /// Vector3.Angle is unsigned (0 to 180), so AngleDir decides the side. A target at larger x
        /// gives dir (-d, 0, 0), angle 90, a positive sign and East; one at smaller x gives 270,
        /// West; one at larger y gives 0, North. The 359.9999 check folds a result of 360 back to
        /// 0.
        /// </summary>
        private float ContAngle(Vector3 fwd, Vector3 dir)
        {
            dir.z = 0;

            float angle = Vector3.Angle(fwd, dir); // fwd랑 dir 사이각

            if (AngleDir(fwd, dir, UP_DIR) == -1)
            {
                angle = 360f - angle;

                if (angle > 359.9999f)
                {
                    angle -= 360f; 
                }
            }

            return angle;
        }

        /// <summary>
        /// Sign of the cross product of fwd and targetdir along up: 1, -1, or 0 when they are
        /// parallel.
        /// </summary>
        private float AngleDir(Vector3 fwd, Vector3 targetdir, Vector3 up)
        {
            Vector3 perp = Vector3.Cross(fwd, targetdir);
            float dir = Vector3.Dot(perp, up);

            if (dir > 0f)
            {
                return 1f;
            }
            else if (dir < 0f)
            {
                return -1f;
            }
            else
            {
                return 0f;
            }
        }
    }
    
    private tk2dManager() {}

    public void Clear()
    {
    }

    /// <summary>
    /// Creates empty pool and active dictionaries; calling it again drops every tracked object
    /// without disabling it.
    /// </summary>
    public bool Initialize()
    {
        tk2dObjectPool = new Dictionary<string, Stack<Tk2dObject>>();
        tk2dObjectActiveList = new Dictionary<long, Tk2dObject>();

        return true;
    }

	/// <summary>
	/// Convenience overload that passes form id 0 and create id 0 through to EffectLayerMgr.
	/// </summary>
	public long GetTk2dObjectID(Tk2dOption option, bool setLowPriority = false, bool dontRelease = false)
	{
        return GetTk2dObjectID((G_ID)0, 0, option, setLowPriority, dontRelease);
    }

    /// <summary>
    /// Returns an active object's id or -1. Types past the name table are logged and refused, and
    /// low-priority requests are refused near LIMIT_ACTIVE_COUNT. Siege and catapult types are
    /// always marked dontRelease.
    /// </summary>
    public long GetTk2dObjectID(G_ID _formId, int _createid, Tk2dOption option, bool setLowPriority = false, bool dontRelease = false)
    {
        if ((int)option.tk2dType >= objNames.Length)
        {
            TsLog.LogError("tk2dManager: 이름이 등록되지 않은 타입이 있습니다.");
            return -1;
        }
		
		if(setLowPriority)
		{
			option.SetLowPriority();
		}
		
		if(dontRelease || IsCommonUse(option.tk2dType))
		{
			option.DontRelease();
		}
        
        if(option.lowPriority && (tk2dObjectActiveList.Count+1 >= LIMIT_ACTIVE_COUNT))
		{
			return -1;
		}
		
        // A pooled object with the same sprite name is reused first; it keeps its old id and is
        // reset to idle before it is placed.
        string name = objNames[(int)option.tk2dType];

        if (null != tk2dObjectPool && tk2dObjectPool.ContainsKey(name))
        {
            Stack<Tk2dObject> stack = tk2dObjectPool[name];

            if (null != stack && stack.Count > 0)
            {
                Tk2dObject tk2dObj = stack.Pop();
                tk2dObj.SetDefault(Tk2dObject.eState.idle);

                SetActiveTk2dObj(tk2dObj, option.parent, option.localPosition, option.layer);

                // Objects not on the NPC layer are also handed to EffectLayerMgr with the form and
                // create ids.
                if( option.layer != (int)UnityDefine.TsLayer.NPC)
                {
                    MonoBehaviour_Singleton<EffectLayerMgr>.Instance.AddFromSaveEffectInfo(_formId, _createid, tk2dObj.ID, option.layer, tk2dObj.tk2Obj);
                }

                return tk2dObj.ID;
            }
        }
        
        if (string.IsNullOrEmpty(name))
        {
            return -1;
        }

        string path = string.Empty;
        string platform = string.Empty;

        // Example: SOLDIER on Android loads "bundle/tk2d/sp2_soldier_mobile_and.assetbundle";
        // platforms other than Android and iPhone get no suffix.
        if (TsPlatform.IsAndroid)
        {
            platform = "_mobile_and.assetbundle";
        }
        else if(TsPlatform.IsIPhone)
        {
            platform = "_mobile_ios.assetbundle";
        }
        path = string.Format("bundle/tk2d/{0}{1}", name, platform);
         
        GameObject origin = TsPlatform.Operator.GetResourceAtFile<GameObject>(path);
        if (null == origin)
        {
            return -1;
        }

        GameObject spawnedObject = UnityEngine.Object.Instantiate(origin) as GameObject;

        if (null == spawnedObject)
        {
            return -1;
        }

        // The name must be set before Init: it is the clip prefix SetDefault uses and the pool key
        // DisableTk2dObj uses.
        spawnedObject.name = name;

        ParticleShaderReimport(spawnedObject);

        Tk2dObject newTk2dObj = new Tk2dObject();

        // If Init fails, the clone is destroyed and currentID stays the same, so the next object
        // gets the same id.
        bool init = newTk2dObj.Init(currentID + 1, spawnedObject, path, option.dontRelease);

        if (!init)
        {
            UnityEngine.Object.Destroy(spawnedObject);
            return -1;
        }

        if (option.layer != (int)UnityDefine.TsLayer.NPC)
        {
            MonoBehaviour_Singleton<EffectLayerMgr>.Instance.AddFromSaveEffectInfo(_formId, _createid, newTk2dObj.ID, option.layer, newTk2dObj.tk2Obj);
        }

        SetActiveTk2dObj(newTk2dObj, option.parent, option.localPosition, option.layer);
        ++currentID;

        return newTk2dObj.ID;
    }

    /// <summary>
    /// Tk2d 오브젝스 비활성화. Active 리스트에서 삭제 및 풀로 다시 돌려보냄 
    /// </summary>
    public void DisableTk2dObj(long id, bool remove = false)
    {
        bool yes = true;

        if (!IsValid_ID_ForActiveTk2dObj(id))
        {
            return;
        }

        Tk2dObject activeObj = tk2dObjectActiveList[id];
        

        activeObj.SetDisable(remove);

        if (!tk2dObjectPool.ContainsKey(activeObj.Name))
        {
            tk2dObjectPool[activeObj.Name] = new Stack<Tk2dObject>();
        }

        // Only remove=true on an object not marked dontRelease releases it. Any other object is
        // pooled while its name's stack holds fewer than 54, and destroyed otherwise. Example:
        // remove=false with 54 already pooled destroys the GameObject.
        bool release = ((!activeObj.DontRelease) && (remove == yes));
        
		if (!release && tk2dObjectPool[activeObj.Name].Count < LIMIT_POOL_COUNT)
		{
            // Pooled objects are parked at the hidden root's origin with the default scale;
            // SetPosition still shifts z to -2.
            activeObj.SetParent(DiablePoolRoot.transform, Vector3.zero);
            tk2dObjectPool[activeObj.Name].Push(activeObj);
        }
		else
        {
            UnityEngine.Object.Destroy(activeObj.tk2Obj);
        }

        tk2dObjectActiveList.Remove(id);
    }

    public Tk2dObject GetTk2Obj(long id)
    {
        if (!IsValid_ID_ForActiveTk2dObj(id))
        {
            return null;
        }

        return tk2dObjectActiveList[id];
    }

    /// <summary>
    /// First disables every active object with remove, iterating over a copy of the keys because
    /// DisableTk2dObj removes entries. Then it empties each name's pool as the inline comment below
    /// describes.
    /// </summary>
    public void ReleaseActiveTk2dObjs()
    {
        long  id;
        foreach(var key in  tk2dObjectActiveList.Keys.ToList())
        {
            id = key;
            DisableTk2dObj(id, true);
        }


        foreach (var cached in tk2dObjectPool)
        {
            if (null == cached.Value)
            {
                continue;
            }

            bool releaseStackData = true;

            // ToArray lists a Stack from top to bottom, the order Pop removes them, so each Pop
            // takes off the object just handled.
            foreach (Tk2dObject pooledObj in cached.Value.ToArray())
            {
                if (null == pooledObj)
                {
                    cached.Value.Pop();
                    continue;
                }

                // A stack holding any dontRelease object keeps it and the objects below it; the
                // objects above it are destroyed and popped.
                if (pooledObj.DontRelease == true)
                {
                    releaseStackData = false;
                    break;
                }

                pooledObj.SetDisable(true);
                UnityEngine.Object.Destroy(pooledObj.tk2Obj);
                cached.Value.Pop();
            }
            
            if (releaseStackData)
            {
                cached.Value.Clear();
            }
        }
    }

    /// <summary>
    /// Registers first, then parents, places and scales, then sets the layer on the whole
    /// hierarchy, overriding the NPC layer Init set.
    /// </summary>
    private void SetActiveTk2dObj(Tk2dObject target, Transform parent, Vector3 localPosition, int layer = 12)
    {
        if (null == target)
        {
            return;
        }

        tk2dObjectActiveList[target.ID] = target;

        target.SetParent(parent, localPosition);
        target.SetLayer(layer);
    }

    /// <summary>
    /// pivot이 없는 Particle의 경우 Spawn된 직후 pivot이 적용되지 않아 화면에 나타나지 않는 버그
    /// 이 문제를 해결하기 위해 impoter를 trigger하는 함수를 호출 
    /// </summary>
    private void ParticleShaderReimport(GameObject root)
    {
        if (root == null)
        {
            return;
        }

        // The shader is assigned on shared materials, so every object using those materials gets
        // it too.
        MeshRenderer[] ps = root.GetComponentsInChildren<MeshRenderer>();

        for( int a =0;  a < ps.Length; a++)
        {
            if (null == ps[a].sharedMaterial)
            {
                continue;
            }

            ps[a].sharedMaterial.shader = Shader.Find("TT/NM_Char2D");           
        }
    }


    // NOTE: 성벽공격, 병법, 영웅 스킬과 관련이 있는 타입들도 있어 구분이 필요함. (리소스 및 마트랩로직 제외 프로퍼티 사용 필요) 
    // 우선은 성문공격만 제외하고 사용
    private bool IsCommonUse(eTK2D_TYPE type)
    {
        // Catapult and siege objects are always kept in the pool when disabled with remove.
        return (type == eTK2D_TYPE.CATAPULT) || (type == eTK2D_TYPE.SIEGE);
    }

    /// <summary>
    /// Linear search of the name table; the index equals the type only because objNames follows the
    /// enum order. Unknown names give INVALID.
    /// </summary>
    public eTK2D_TYPE GetTypeName(string _objname)
    {
        for (int i = 0; i < objNames.Length; ++i)
        {
            if (objNames[i].Equals(_objname))
            {
                return (eTK2D_TYPE)i;
            }
        }

        return eTK2D_TYPE.INVALID;
    }

    #region Utility Methods

    /// <summary>
    /// The methods in this region check the id first, and do nothing or return a default when it is
    /// not an active, valid object.
    /// </summary>
    public void SetState(long id, Tk2dObject.eState state, bool loop = false, System.Action callback = null)
    {
        if (!IsValid_ID_ForActiveTk2dObj(id))
        {
            return;
        }
        
        tk2dObjectActiveList[id].SetState(state, loop, callback);
    }

    public void PlayAndStop(long id, Tk2dObject.eState state, System.Action<long> callback)
    {
        if (!IsValid_ID_ForActiveTk2dObj(id))
        {
            return;
        }

        tk2dObjectActiveList[id].PlayAndStop(state, callback);
    }

    public void SetDirection(long id, Tk2dObject.eDirection direction)
    {
        if (!IsValid_ID_ForActiveTk2dObj(id))
        {
            return;
        }
        
        tk2dObjectActiveList[id].SetDirection(direction);
    }

	public void MoveTo(long id, Vector3 target, Tk2dObject.DELEGATE_ON_MOVE_FINISH onFinish = null)
    {
        MoveTo(id, target, defaultMoveSpeed, onFinish);
    }

	public void MoveTo(long id, Vector3 target, float moveSpeed, Tk2dObject.DELEGATE_ON_MOVE_FINISH onFinish = null)
    {
        if (!IsValid_ID_ForActiveTk2dObj(id))
        {
            return;
        }

        tk2dObjectActiveList[id].MoveTo(target, moveSpeed, onFinish);
    }
    
	public void MoveTo(long id, Stack<int> path, Tk2dObject.DELEGATE_ON_MOVE_FINISH onFinish = null)
    {
        MoveTo(id, path, defaultMoveSpeed, onFinish);
    }

	public void MoveTo(long id, Stack<int> path, float moveSpeed, Tk2dObject.DELEGATE_ON_MOVE_FINISH onFinish = null)
    {
        if (!IsValid_ID_ForActiveTk2dObj(id))
        {
            return;
        }

        tk2dObjectActiveList[id].MoveTo(path, moveSpeed, onFinish);
    }

    public Tk2dObject.eDirection LookAt(long id, Vector3 target)
    {
        if (!IsValid_ID_ForActiveTk2dObj(id))
        {
            // An unknown id reports NorthWest without changing anything.
            return Tk2dObject.eDirection.NorthWest;
        }
        
        return tk2dObjectActiveList[id].LookAt(target);
    }

    public void SetPostiion(long id, Vector3 localPosition)
    {
        if (!IsValid_ID_ForActiveTk2dObj(id))
        {
            return;
        }

        tk2dObjectActiveList[id].SetPosition(localPosition);
    }

    public void SetScale(long id, float scale)
    {
        if (!IsValid_ID_ForActiveTk2dObj(id))
        {
            return;
        }

        tk2dObjectActiveList[id].SetScale(scale);
    }

    public void SetParent(long id, Transform parent, Vector3 localPosition)
    {
        if (!IsValid_ID_ForActiveTk2dObj(id))
        {
            return;
        }

        tk2dObjectActiveList[id].SetParent(parent, localPosition);
        // Only the root is put back on the NPC layer; children keep whatever layer they had.
        tk2dObjectActiveList[id].tk2Obj.layer = (int)UnityDefine.TsLayer.NPC;
    }

    public void SetParent(long id, Transform parent)
    {
        if (!IsValid_ID_ForActiveTk2dObj(id))
        {
            return;
        }
        
        tk2dObjectActiveList[id].SetParent(parent);
    }

    public void SetTimer(long id, float time)
    {
        if (!IsValid_ID_ForActiveTk2dObj(id))
        {
            return;
        }

        tk2dObjectActiveList[id].SetTimer(time);
    }

    /// <summary>
    /// Adds an object by its sprite name (one of the names the types are loaded under, e.g.
    /// "sp2_soldier") at a place, facing its owner's way; dontRelease keeps it in the pool when it
    /// is disabled, and a lifeTime above 0 disables it after that many seconds. An unknown name
    /// gives -1, as a failed load does.
    /// </summary>
    public long AddTk2dObj(string spriteName, Tk2dObject.eType type, Vector3 localPosition, Tk2dObject.eOwner owner, bool dontRelease, float lifeTime)
    {
        eTK2D_TYPE tk2dType = GetTypeName(spriteName);
        if (tk2dType == eTK2D_TYPE.INVALID)
        {
            return -1;
        }

        // With no parent, the local position is a world position.
        long id = GetTk2dObjectID(new Tk2dOption(tk2dType, null, localPosition), false, dontRelease);
        if (id < 0)
        {
            return id;
        }

        // Enemies face West and owners face East, so an owner's object plays the W clip flipped.
        SetDirection(id, (owner == Tk2dObject.eOwner.Enemy) ? Tk2dObject.eDirection.West : Tk2dObject.eDirection.East);
        if (lifeTime > 0f)
        {
            SetTimer(id, lifeTime);
        }
        return id;
    }

    
    #endregion Utility Methods

    #region Util

    /// <summary>
    /// True only for a non-negative id that is in the active dictionary and whose Tk2dObject still
    /// has all its parts.
    /// </summary>
    public bool IsValid_ID_ForActiveTk2dObj(long id)
    {
        if (id < 0)
        {
            return false;
        }

        if (!tk2dObjectActiveList.ContainsKey(id))
        {
            return false;
        }

        if (!tk2dObjectActiveList[id].IsValid())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Weapon types other than the four listed fall back to SOLDIER.
    /// </summary>
    public eTK2D_TYPE GetTk2dType(Protocol.Plugin.Define.eSOLDIER_WEAPON_TYPE weapon)
    {
        switch (weapon)
        {
            case Protocol.Plugin.Define.eSOLDIER_WEAPON_TYPE.SWORD:
                return eTK2D_TYPE.SOLDIER;
            case Protocol.Plugin.Define.eSOLDIER_WEAPON_TYPE.BOW:
                return eTK2D_TYPE.ARCHER;
            case Protocol.Plugin.Define.eSOLDIER_WEAPON_TYPE.HORSEKNIGHT:
                return eTK2D_TYPE.KNIGHT;
            case Protocol.Plugin.Define.eSOLDIER_WEAPON_TYPE.SIEGEWEAPONS:
                return eTK2D_TYPE.SIEGE;
        }

        return eTK2D_TYPE.SOLDIER;
    }
    #endregion Util

}
