using UnityEngine;

/// <summary>
/// Shows the frames counted in each quarter second multiplied by 4 as FPS, updated four times a
/// second.
/// </summary>
public class UIFPSCounter : MonoBehaviour
{
    private float updateRate = 4;  // 4 updates per sec.
    
    private int frameCount = 0;
    private float nextUpdate = 0;
    private float fps = 0;
    
    [SerializeField]
    private UILabel text;

    // Use this for initialization
    void Awake()
    {
        nextUpdate = Time.time;
    }
    
    // Update is called once per frame
    void Update()
    {
        frameCount++;
        if (Time.time > nextUpdate)
        {
            // Advancing from the previous target, not from Time.time, keeps updates on a steady
            // grid of 0.25 s steps.
            nextUpdate += 1f / updateRate;
            fps = frameCount * updateRate;
            frameCount = 0;

            text.text = fps.ToString("00");
        }
    }
}
