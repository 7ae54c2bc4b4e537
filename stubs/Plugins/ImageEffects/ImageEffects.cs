// Stand-in for the Standard Assets image effects the game puts on its cameras: plain components
// that keep their settings and whether they are on; nothing is drawn.
using UnityEngine;

public class BloomAndFlares : MonoBehaviour
{
}

public class DepthOfField : MonoBehaviour
{
}

public class SSAOEffect : MonoBehaviour
{
}

public class GlowEffect : MonoBehaviour
{
}

public class GrayscaleEffect : MonoBehaviour
{
}

public class DesaturateEffect : MonoBehaviour
{
    public Shader shader;
    /// <summary>0: full colour; 1: grey.</summary>
    public float desaturateAmount;
}

public class Vignetting : MonoBehaviour
{
    public float vignetteIntensity;
}

public class MobileBloom : MonoBehaviour
{
    public Material bloomMaterial;
    public float intensity;
    public float threshhold;
    public float blurWidth;
}
