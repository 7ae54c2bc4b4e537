// Stand-in for the native iOS message bridge: the behaviour the native side sends its messages
// to; there is no native side here, so it receives none.
using UnityEngine;

public class iOSMessageReceiver : MonoBehaviour
{
}
