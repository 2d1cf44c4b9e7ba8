/*
 * Sets the orthographic camera size from the screen's height-to-width ratio each time the object
 * is enabled. Wider screens get smaller sizes, and the penalty scene uses 13.4 for the two taller
 * ranges.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraSize : MonoBehaviour {
    public float penaltiesSceneCamSize;
    private Camera cam;
    private float aspectRatio;
    float size = 11.0f;
	
	void Awake () {
        cam = GetComponent<Camera>();
        // Measured once in Awake, so a later resolution change is not picked up. A 1920×1080
        // landscape screen gives 0.5625, below 0.6, so the size is 13.2. A 1024×768 screen gives
        // 0.75, so it is 15.2, or 13.4 in the penalty scene.
        aspectRatio = (float)Screen.height / (float)Screen.width;
	}

    void OnEnable ()
    {
        if (aspectRatio < 0.6f)
        {
            size = 13.2f;
        }
        else if (aspectRatio < 0.7f)
        {
            size = 14.2f;
            if(SceneManager.GetActiveScene().name == "2.0_Penalty-c#")
            {
                size = 13.4f;
            }
        }
        else
        {
            size = 15.2f;
            if (SceneManager.GetActiveScene().name == "2.0_Penalty-c#")
            {
                size = 13.4f;
            }
        }
        cam.orthographicSize = size;
	}
}
