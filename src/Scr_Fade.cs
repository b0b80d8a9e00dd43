/*
 * Drives a full-screen Image that fades out when a scene starts and fades back in before loading
 * the next one. Update changes the alpha by 5 per second, so each fade lasts about 0.2 s. SetScene
 * stores the target scene index and restarts the cycle. Because bl_aktiv is static, a newly loaded
 * scene's instance starts fading out at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class Scr_Fade : MonoBehaviour 
{
    /// <summary>
    /// Static so it carries over a scene load and the new instance resumes the fade-out.
    /// </summary>
    static bool bl_aktiv = true;
    Image img;
    Color col;
    /// <summary>
    /// Starts false, so each instance first fades out and only fades in after SetScene.
    /// </summary>
    bool bl_forward;
    static int s;
    public static bool bl_adIsPlay = false;

    // Use this for initialization
    void Start () 
    {
        img = GetComponent<Image>();
        col = img.color;
        // Only the cached copy is set opaque; the Image shows it from the first Update on.
        col.a = 1f;
    }

    public static void SetScene(int scene)
    {
        s = scene;
        bl_aktiv = true;
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (bl_aktiv)
        {
            if (bl_forward)
            {
                // Fade-in: once alpha reaches 1, the screen is covered and the stored scene loads.
                col.a = col.a + 5 * Time.deltaTime;
                if (col.a >= 1f)
                {
                    bl_forward = false;
                    SceneManager.LoadScene(s);
                }
            }
            else
            {
                col.a = col.a - 5 * Time.deltaTime;
                if (col.a <= 0f)
                {
                    bl_aktiv = false;
                    bl_forward = true;
                    col.a = 0f;
                    // Once the fade-out ends, clicks go through to the UI underneath.
                    img.raycastTarget = false;
                }
            }
            img.color = col;
        }
        
	}
}
