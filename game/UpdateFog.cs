/*
 * Sets the scene's fog start and end distances when any collider enters, without checking which
 * collider it is.
 */
using UnityEngine;

public class UpdateFog : MonoBehaviour
{
    public int m_FogStartDistance;
    public int m_FogEndDistance;

    public void OnTriggerEnter()
    {
        RenderSettings.fogStartDistance = this.m_FogStartDistance;
        RenderSettings.fogEndDistance = this.m_FogEndDistance;
    }
}
