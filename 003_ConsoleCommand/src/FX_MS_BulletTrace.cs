/*
 * Flies a projectile with iTween from its current position to _endPosition over _bulletSpeed
 * seconds. It either follows a three-point path or moves straight while the child bulletObj dips
 * by _bulletHeight and comes back up. InitBulletProperty has to run before Start for its values to
 * apply. When auto-destroy is set, iTween calls DestroyBullet on arrival. _CellData only pairs a
 * seconds value with a texture number.
 */
using System;
using UnityEngine;

[Serializable]
public class _CellData
{
    public float sec;
    public int textureNum;
}

public class FX_MS_BulletTrace : MonoBehaviour
{

    [SerializeField]
    public GameObject bulletObj;			//子弹模型

    [SerializeField]
    private Vector3 _endPosition = Vector3.zero;			//子弹的终点  
    [SerializeField]
    private float _bulletSpeed = 0;			//子弹飞行时间
    [SerializeField]
    private float _bulletHeight = 0;		//子弹高度
    [SerializeField]
    private bool _orientToPath;      //是否朝向子弹路径
    [SerializeField]
    private iTween.EaseType easeTypeOut = iTween.EaseType.easeOutCubic;		//插值方式1
    [SerializeField]
    private iTween.EaseType easeTypeIn = iTween.EaseType.easeInSine;		//插值方式2
    [SerializeField]
    private iTween.EaseType easeTypeTot = iTween.EaseType.easeOutSine;		//插值方式3

    /// <summary>
    /// This is not serialized, so only InitBulletProperty can turn it off.
    /// </summary>
    private bool _autoDestroy = true;    // 是否自动销毁
    private bool _useTsTime = true;    // 时间同步

	void Start ()
	{
        // If there is no bullet model, nothing moves; the warning is logged only when a flight
        // time is set.
        if (bulletObj == null)
        {
            if(_bulletSpeed !=0)
            TsLog.Log("bulletObj is NULL!!!! GameObject={0}", this.name);
            return;
        }

        if (_orientToPath)
        {   
            Vector3[] tracePos = new Vector3[3];
            _CaculateTrace(tracePos);

            if (_autoDestroy)
            {
                iTween.MoveTo(gameObject, iTween.Hash("path", tracePos, "time", _bulletSpeed,
                    "orienttopath", _orientToPath, "easetype", easeTypeTot, "oncomplete", "DestroyBullet", "usetstime", _useTsTime));
            }
            else
            {
                iTween.MoveTo(gameObject, iTween.Hash("path", tracePos, "time", _bulletSpeed,
                                    "orienttopath", _orientToPath, "easetype", easeTypeTot, "usetstime", _useTsTime));
            }
        }
        else
        {
            // The first half of the flight lowers the model by _bulletHeight. The delayed second
            // call raises it by the same amount, so it ends at its starting offset.
            iTween.MoveBy(bulletObj, iTween.Hash("y", -_bulletHeight, "time", _bulletSpeed / 2, "easeType", easeTypeOut, "usetstime", _useTsTime));
            iTween.MoveBy(bulletObj, iTween.Hash("y", _bulletHeight, "time", _bulletSpeed / 2, "delay", _bulletSpeed / 2, "easeType", easeTypeIn, "usetstime", _useTsTime));

            if (_autoDestroy)
            {
                // iTween calls DestroyBullet by name through "oncomplete", so renaming that method
                // stops the cleanup.
                iTween.MoveTo(gameObject, iTween.Hash("position", _endPosition, "time", _bulletSpeed, "easeType", easeTypeTot, "oncomplete", "DestroyBullet", "usetstime", _useTsTime));   //达到终点
            }
            else
            {
                iTween.MoveTo(gameObject, iTween.Hash("position", _endPosition, "time", _bulletSpeed, "easeType", easeTypeTot, "usetstime", _useTsTime));   //达到终点
            }
        }
        
	}

    public void InitBulletProperty(Vector3 endPosition, float bulletSpeed, float bulletHeight, bool orientToPath, bool autoDestroy)
    {
        // A zero end point leaves every field unchanged, autoDestroy included.
        if (endPosition == Vector3.zero)
        { 
            return; 
        }
        _endPosition = endPosition;
        _bulletSpeed = bulletSpeed;
        _bulletHeight = bulletHeight;
        _orientToPath = orientToPath;
        _autoDestroy = autoDestroy;
    }

    void RevisionProperty()
    {
        // If the start is higher than the end, the drop is added to the height. For example, start
        // y 5, end y 2 and height 1 give 4.
        float startY = this.gameObject.transform.position.y;
        float endY = _endPosition.y;

        if (startY > endY)
        {
            float heightSum = startY - endY;
            _bulletHeight = _bulletHeight + heightSum;
            Debug.Log("revision _bulletHeight  = " + _bulletHeight + "   start_Y  = " + startY + "  end_Y = " + endY + "       HeightSum=" + heightSum);
        }
    }

    void DestroyBullet()
    {
        // The bullet model is destroyed before the host object that runs this component.
        DestroyImmediate(bulletObj);
        DestroyImmediate(this.gameObject);
    }

    private void _CaculateTrace(Vector3[] tracePos)
    {
        if (this.gameObject == null)
        {
            Debug.Log(" Don't Create GameObjet yet!!");
            return;
        }

        tracePos[0] = this.gameObject.transform.position;
        Debug.Log(" Bullet Pos[0] = " + tracePos[0]);

        Vector3 _backBulletPos = new Vector3();
        _backBulletPos.x = (this.gameObject.transform.position.x + _endPosition.x) / 2;
        // The midpoint averages x and z but lowers y from the start. For example, start (0,2,0),
        // end (4,0,8) and height 1 give (2,1,4).
        _backBulletPos.y = this.gameObject.transform.position.y + (-_bulletHeight);
        _backBulletPos.z = (this.gameObject.transform.position.z + _endPosition.z) / 2;
        tracePos[1] = _backBulletPos;
        Debug.Log(" Bullet Pos[1] = " + tracePos[1]);

        tracePos[2] = _endPosition;
        Debug.Log(" Bullet Pos[2] = " + tracePos[2]);
    }
}
