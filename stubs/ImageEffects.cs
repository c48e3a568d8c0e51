// Stand-ins for the engine's image effects (SSAO, vignetting, noise): Behaviours on the player camera; only enabled is used.
using UnityEngine;

public class SSAOEffect : MonoBehaviour
{
}

public class Vignetting : MonoBehaviour
{
}

public class NoiseEffect : MonoBehaviour
{
}
