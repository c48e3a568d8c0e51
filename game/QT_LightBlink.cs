using UnityEngine;

public class QT_LightBlink : MonoBehaviour
{
    // Cycle through the intensity of the light
    public float MinTime;
    public float MaxTime = 0.005f;
    public float MinIntensity;
    public float MaxIntensity = 4.000f;
    public bool BlinkOn = true;
    private float pauseTime;

	// Use this for initialization
	private void Awake () 
    {
	
	}
    
    private void Start()
    {
    
    }
	
	// Update is called once per frame
	private void Update () 
    {
        if (BlinkOn == false)
        {
            return;
        }
        
        // pauseTime starts at zero, so the first enabled frame picks an intensity immediately.
        pauseTime -= Time.deltaTime;
        if (pauseTime <= 0)
        {
            pauseTime = Random.Range(MinTime, MaxTime);
            // Needs a Light on this object. With the default MaxTime of 0.005, this runs on nearly
            // every frame.
            light.intensity = Random.Range(MinIntensity, MaxIntensity);
        }
	}
}
