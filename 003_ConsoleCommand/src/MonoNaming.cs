/*
 * On Awake, labels every object tagged Castle that has no TextMesh anywhere in its hierarchy. Each
 * label is a new instance of NmaeObject, parented to the castle 10 units above it, whose
 * MonoWorlTextMesh shows the castle's name in m_Color.
 */
using UnityEngine;


public class MonoNaming : MonoBehaviour {

    public GameObject NmaeObject;
    public GameObject Root;
    public Color m_Color = Color.white;
    
    private void Awake()
    {
        GameObject[] gameobjects = GameObject.FindGameObjectsWithTag("Castle");

        foreach (GameObject obj in gameobjects)
        {
            Transform parent = obj.transform;

            TextMesh[] meshes = obj.GetComponentsInChildren<TextMesh>();

            // A castle that already holds a TextMesh is skipped, so running this again does not
            // add a second label.
            if (meshes.Length == 0)
            {
                GameObject newObj = Instantiate(NmaeObject);

                if (newObj)
                {
                    newObj.transform.parent = parent;
                    newObj.transform.localPosition = new Vector3(0.0f, 10.0f, 0.0f);

                    MonoWorlTextMesh mono = newObj.GetComponent<MonoWorlTextMesh>();

                    mono.SetContent(parent.name);
                    mono.SetTextColor(m_Color);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
