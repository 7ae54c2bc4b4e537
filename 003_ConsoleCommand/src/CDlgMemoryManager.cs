using UnityEngine;
using System.Collections.Generic;
using Teldetec.Memory;

/// <summary>
/// Maps each G_ID to the pooled dialog acquired for it. The map is static, so all instances share
/// it.
/// </summary>
public class CDlgMemoryManager : NrTSingleton<CDlgMemoryManager>
{
    public static CDlgMemoryManager instance = null;
    static Dictionary<G_ID, IPoolObject> m_dicDlg = new Dictionary<G_ID, IPoolObject>();

    /// <summary>
    /// Synchronized on a static method locks on the type, so creation happens one caller at a time.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public static CDlgMemoryManager GetInstance()
    {
        if (instance == null)
            instance = new CDlgMemoryManager();

        return instance;
    }

    /// <summary>
    /// 다이얼로그를 동적할당 하고 오브젝트 풀 딕셔너리에 추가한다.
    /// </summary>
    /// <param name="_id">동적할당한 다이얼로그 열거형</param>
    /// <typeparam name="T">동적할당한 다이얼로그 개체</typeparam>
    public T LoadForm<T>(G_ID _id) where T : class, IPoolObject
    {
            // 인스턴스 생성
        T _loadDlg = ObjectPoolManager.Acquire<T>();
        // Dictionary.Add throws on an id that is already present. Use IsSameKey or Delete first.
        m_dicDlg.Add(_id, _loadDlg);

        TsLog.Log("Create Dialog :" + _id); 
        return _loadDlg;
    }

    /// <summary>
    /// 딕셔너리에서 키값의 다이얼로그를 가져온다.
    /// </summary>
    /// <param name="_key">다이얼로그 열거형</param>
    public IPoolObject GetForm(G_ID _key)
    {
        IPoolObject _value = null;

        // 해당 키가 있는지 찾는다.
        if (m_dicDlg.TryGetValue(_key, out _value))
        {
            return _value;
        }
        // 없다면 null값 리턴
        return null;
    }

    /// <summary>
    /// 딕셔너리에 키에 해당하는 다이얼로그와 다이얼로그 더미값을 해제한다.
    /// </summary>
    /// <param name="_key">다이얼로그 열거형</param>
    /// <typeparam name="T">제거할 다이얼로그 개체</typeparam>
    public void Delete<T>(G_ID _key) where T : class, IPoolObject
    {
        IPoolObject _value = null;
        // 해당 키가 있는지 찾는다.
        if( m_dicDlg.TryGetValue(_key, out _value))
        {
            TsLog.Log("Delete Dialog :" + _key + _value);
            // The object goes back to the pool before its key is removed.
            ObjectPoolManager.Release<T>(_value);
            // 딕셔너리에서 해당키를 지운다.
            m_dicDlg.Remove(_key);
        }    	
    }

    /// <summary>
    /// 동적할당 되어있는지 확인
    /// </summary>
    /// <param name="_key">다이얼로그 열거형</param>
    
    public bool IsSameKey(G_ID _key)
    {
        // 같은 다이얼로그가 있다면 
        if (m_dicDlg.ContainsKey(_key))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 오브젝트 풀에 다이얼로그가 사용중인지 확인한다.
    /// </summary>
    /// <param name="startkey">다이얼로그 열거형</param>
    public G_ID FindKey(G_ID startkey,G_ID endkey)
    {
    	// startkey와 endkey가 같은 경우 startkey가 오브젝트 풀에 없는지 확인하고 리턴하면 된다.
        if(startkey == endkey)
        {
        	// 오브젝트 풀에 startkey가 사용중인지 확인한다.
            if(m_dicDlg.ContainsKey(startkey))
            {
            	// 없는 키
                return 0;
            }
            else // 키 값이 있고 사용중이 아니면.
            {
            	// 참조되지 않은 키를 리턴 하니까 dlg를 만들 수 있톡 한다.
                return startkey;
            }
        }
		// 찾을 자리를 찾지 못했으면 다이얼로그 풀에 startkey ~ endkey 까지 해당 키가 있는지 확인하고 있으면 다음키로 넘어 간다.
        for (G_ID i = startkey; i < endkey; i++)
        {
            // 오브젝트 풀에 i가 사용중인지 확인한다.
            if (m_dicDlg.ContainsKey(i))
            {
            	// 있다면 다음키로 넘어 간다.
                continue;
            }
            else // 다이얼로그 풀에 제어할 키를 찾았으면 해당 키를 넘겨준다.
            {
                TsLog.Log("Find Key : " + i);
                return i;
            }
        }	        
        return 0;
    }
}
