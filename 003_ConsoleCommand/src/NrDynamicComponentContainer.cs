using UnityEngine;

public static class NrDynamicComponentContainer
{
    public static string DYNAMIC_OBJECT_CONTAINER = "DynamicComponentContainer";

    // **AFTER** 컴포넌트를 검색하지 못하면 **DynamicComponentContainer** 오브젝트에 생성한다.
    public static T GetComponent<T>() where T : Component
    {
        // Returns T from the container object, adding it when absent, so later calls reuse the
        // same component.
        GameObject objComponentContainer = null;

        // 다이나믹 컨테이너 객체를 찾고
        objComponentContainer = GuarranteeGameObject(DYNAMIC_OBJECT_CONTAINER);

        // 그 안에서 요청한 컴포넌트를 찾아 돌려보내준다.
        Component component = objComponentContainer.GetComponent(typeof(T));


        if (null == component)
        {
            objComponentContainer.AddComponent(typeof(T));
            component = objComponentContainer.GetComponent(typeof(T));
        }

        T retVal = component as T;

        return retVal;
    }

    // **ALWAYS** 지정된 **GAME_OBJECT**를 보장한다.
    // **CONST STRING** 게임 오브젝트의 **NAME**가 없으면 **GAME_OBJECT** 생성후 할당
    public static GameObject GuarranteeGameObject(string strName)
    {
        GameObject mainframeComponent = null;
        GameObject newObjComponentContainer = null;

        // GameObject.Find matches active objects by name only, so another object with this name is
        // returned instead.
        newObjComponentContainer = GameObject.Find(strName);

        if (null == newObjComponentContainer)		// 게임오브젝트를 만들어라.
        {
            // MainFramework must exist; if Find returns null, reading its transform throws.
            mainframeComponent = GameObject.Find("MainFramework");

            newObjComponentContainer = new GameObject(strName);

            newObjComponentContainer.transform.parent = mainframeComponent.transform;
        }
        
        return newObjComponentContainer;
    }

}
