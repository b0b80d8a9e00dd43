/*
 * Keeps a toggle button's image in step with scr_Perm.bl_setVibrate, and flips that setting on
 * click and saves it.
 */
using UnityEngine;
using UnityEngine.UI;

public class VibState : MonoBehaviour
{
    public Sprite onSprite;
    public Sprite offSprite;

    private Image image;

    /// <summary>
    /// Awake runs before OnEnable, so image is cached before OnEnable first uses it.
    /// </summary>
    private void Awake()
    {
        image = transform.GetComponent<Image>();
    }
    void Start()
    {
        if (scr_Perm.bl_setVibrate)
        {
            image.sprite = onSprite;
        }
        else
        {
            image.sprite = offSprite;
        }
    }

    /// <summary>
    /// Refreshes the icon each time the button reappears, in case the setting changed while it was
    /// hidden.
    /// </summary>
    private void OnEnable()
    {
        if (scr_Perm.bl_setVibrate)
        {
            image.sprite = onSprite;
        }
        else
        {
            image.sprite = offSprite;
        }
    }

    public void ClickVib()
    {
        // The flipped setting is saved immediately through scr_Perm.Save.
        scr_Perm.bl_setVibrate = !scr_Perm.bl_setVibrate;
        Debug.Log(scr_Perm.bl_setVibrate);
        if (scr_Perm.bl_setVibrate)
        {
            image.sprite = onSprite;
        }
        else
        {
            image.sprite = offSprite;
        }
        scr_Perm.Save();
    }
}
