/*
 * On each physics step, stores the distance to the main camera in temp and turns rendering off at
 * 100 units or more, on when closer.
 */
using UnityEngine;

public class MonoWorlTextMesh : MonoTextMesh
{
	public float temp;
    float VisibleDistance = 100.0f;
    
    private void FixedUpdate()
    {
        temp = Vector3.Distance(gameObject.transform.position, Camera.main.transform.position);

        if (VisibleDistance <= temp)
        {
            SetRender(false);
        }
        else
        {
            SetRender(true);
        }
    }
    
}
