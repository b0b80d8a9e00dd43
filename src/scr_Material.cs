using UnityEngine;

public class scr_Material : MonoBehaviour {

    public static bool bl_staranim;
    public Material mat_starPlayer;
    public static Material mat_starplayer;
    private float f;
    private Color c;
    private int i;
	// Use this for initialization
	void Start () {
        mat_starplayer = mat_starPlayer;
        bl_staranim = false;
	}

    /// <summary>
    /// Updates the colour only every third frame.
    /// </summary>
    void LateUpdate() {
        if (i == 3) {
            // Hue moves 500 degrees per second of frame time on those frames; f/360 keeps the hue
            // in 0 to 1.
            f += Time.deltaTime * 500;
            if (bl_staranim) {
                if (f >= 360) {
                    f = 0;
                }
                c = Color.HSVToRGB(f / 360, .75f, 1);
                mat_starplayer.color = c;

            }
            i = 0;
        }
        i++;
    }
}
