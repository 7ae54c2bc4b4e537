/*
 * On Awake, sets Root to this object if none is assigned. It then adds a sphere collider of radius
 * 2, centred 2 units up, to each active object under Root that carries an Animation component.
 */
using UnityEngine;

public class MonoNPC : MonoBehaviour
{
    public GameObject Root;

    private void Awake()
    {
        if (null == Root)
        {
            Root = gameObject;
        }

        AddCollinder();

    }

    void AddCollinder()
    {
        var animations = Root.GetComponentsInChildren<Animation>();

        foreach (var node in animations)
        {
            SphereCollider sphere = node.gameObject.AddComponent<SphereCollider>();
            sphere.radius = 2.0f;
            sphere.center = new Vector3(0.0f, 2.0f, 0.0f);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
