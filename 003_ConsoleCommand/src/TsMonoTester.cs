/*
 * An empty MonoBehaviour component that adds no fields or behaviour.
 */
using UnityEngine;

public class TsMonoTester : MonoBehaviour
{
}
