using UnityEngine;

public class scr_Material : MonoBehaviour {

    public static bool bl_staranim;
    public Material mat_starPlayer;
    public static Material mat_starplayer;
    private float hue;
    private Color color;
    private int frame;
	// Use this for initialization
	void Start () {
        mat_starplayer = mat_starPlayer;
        bl_staranim = false;
	}

    /// <summary>
    /// Updates the colour only every third frame.
    /// </summary>
    void LateUpdate() {
        if (frame == 3) {
            // Hue moves 500 degrees per second of frame time on those frames; hue/360 keeps the hue
            // in 0 to 1.
            hue += Time.deltaTime * 500;
            if (bl_staranim) {
                if (hue >= 360) {
                    hue = 0;
                }
                color = Color.HSVToRGB(hue / 360, .75f, 1);
                mat_starplayer.color = color;

            }
            frame = 0;
        }
        frame++;
    }
}
