using UnityEngine;

public class playerController : MonoBehaviour
{
    public void Start()
    {
        // Put this object on layer 2 (Ignore Raycast)
        this.gameObject.layer = 2;
    }
}
