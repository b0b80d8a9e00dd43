/*
 * Runs one cup stage: it counts tagged objects inside its trigger, then judges the stage after a
 * one-second wait. Init sets the goal: half of the maximum, rounded down. CheckBridge decides
 * pass, perfect or fail. On a pass, BridgeRotate lowers the bridge and then either grows the
 * player for the next stage or ends the level. LateUpdate runs a short scale bounce on the
 * bridge's parent each time an object enters.
 */
using UnityEngine;
using UnityEngine.UI;

public class scr_Cup : MonoBehaviour
{
    public Transform tr_bridge;
    public Text txt_ballCount;
    bool bl_play;
    float fl_time;
    public ParticleSystem[] ps;
    public int i_ballMax;
    public int i_ballNeed;
    public int i_ballCount;
    /// <summary>
    /// Set from outside to open the counting window; OnTriggerEnter and OnTriggerExit count only
    /// while it is true.
    /// </summary>
    public bool bl_check;
    float fl_delta;
    /// <summary>
    /// Scale targets for the bounce; Init replaces both with values based on the bridge parent's
    /// current scale.
    /// </summary>
    Vector3 v3_up = new Vector3(1f, 1.1f, 1.1f);
    Vector3 v3_down = new Vector3(1f, 1f, 1f); 
    bool bl_up = true;
    public bool bl_rotate;
    public ParticleSystem psHell;
    public bool bl_bonusLine;
    Text txt_gemsOut;
    Text txt_gems;

    [Space(16)]
    public Transform tr_L; 
    public Transform tr_R;
    public Transform tr_parRays;
    public Transform stop;

    /// <summary>
    /// Becomes true when the count first reaches the goal; after that, a count below the goal turns
    /// the label red again.
    /// </summary>
    public bool red;
    bool bl_bridgeBounceAnim;
    public GameObject particle;
    public void Init(int max)
    {
        i_ballMax = max;
        // Integer half: a max of 7 gives 3.5, so the goal is 3.
        i_ballNeed = (int)(i_ballMax / 2f);
        txt_ballCount.text = i_ballCount.ToString() + "/" + i_ballNeed.ToString();
        if (bl_bonusLine)
        {
            psHell.startColor = Color.HSVToRGB(300f / 360f, 1f, 1f);
            txt_ballCount.text = "终点";
        }
        // The bounce enlarges x and y by 10% but keeps depth; v3_down records the resting scale to
        // return to.
        v3_up.z = tr_bridge.parent.localScale.z;
        v3_up.y = tr_bridge.parent.localScale.y * 1.1f;
        v3_up.x = tr_bridge.parent.localScale.x * 1.1f;
        v3_down = tr_bridge.parent.localScale;
    }

    private void Start()
    {
        // Stage-0 value of the formula in BridgeRotate: 30 * 1.125^0 / 2 = 15, minus twice the
        // player's x scale.
        scr_Player.rand = (30f * Mathf.Pow(1.125f, 0) / 2f) - scr_Player.tr.localScale.x * 2f;
        txt_gemsOut = scr_Game.obj_gemsS.transform.GetChild(1).GetChild(0).GetComponent<Text>();
        txt_gems = scr_Game.obj_gemsS.transform.GetChild(1).GetComponent<Text>();
    }

    void Update()
    {
        if(bl_check)
        {
            fl_delta += Time.deltaTime;
            // CheckBridge runs once, at least one second after counting starts, so objects still
            // rolling can settle in or out.
            if(fl_delta >= 1f)
            {
                CheckBridge();
                bl_check = false;
            }
        }

        if (bl_rotate)
            BridgeRotate();
    }
    void CheckBridge()
    {
        // The bonus line always passes; a full count only changes the perfect text, and the
        // player's perfect flag is cleared.
        if(bl_bonusLine)
        {
            foreach (ParticleSystem p in ps)
            {
                p.Play();
            }
            scr_Sounds.aud.PlayOneShot(scr_Sounds.ac_nextStage);
            if(i_ballCount >= i_ballMax)
            {
                scr_Sounds.aud.PlayOneShot(scr_Sounds.ac_perfect);
                scr_Game.ChangePerfectText(true);
            }
            else
            {
                scr_Game.ChangePerfectText(false);
            }
            scr_Player.perfect = false;
            bl_rotate = true;
            psHell.Play();
        }
        else if (i_ballCount >= i_ballNeed)
        {
            scr_Sounds.aud.PlayOneShot(scr_Sounds.ac_nextStage);
            // Bonus text appears on the second-to-last stage of every fifth level (level 4, 9,
            // ...), but not level 0.
            if ((scr_Perm.i_level + 1) % 5 == 0 && scr_Game.stageNow == scr_Perm.i_stages - 2 && scr_Perm.i_level != 0)
            {
                scr_Game.obj_bonusTextS.SetActive(true);
            }
            if (i_ballCount >= i_ballMax)
            {
                foreach (ParticleSystem p in ps)
                {
                    p.Play();
                }
                scr_Sounds.aud.PlayOneShot(scr_Sounds.ac_perfect);
                scr_Player.perfect = true;
                scr_Game.ChangePerfectText(true);
                scr_Player.mr.material = scr_Material.mat_starplayer;
                scr_Material.bl_staranim = true;
            }
            else
            {
                scr_Player.perfect = false;
                scr_Game.ChangePerfectText(false);
                scr_Player.mr.material = scr_Player.mat_normal;
                scr_Material.bl_staranim = false;
            }
            bl_rotate = true;
            psHell.Play();
        }
        else
        {
            // Below the goal, the bridge does not lower and the game waits to end.
            scr_Game.bl_waitEnd = true;
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Ball" || other.tag == "Person" || other.tag == "Car")
        {
            if (bl_check)
            {
                scr_Sounds.aud.PlayOneShot(scr_Sounds.ac_triggleCup);
                // Each tagged entry adds to the cup count and the score; OnTriggerExit takes both
                // back off while counting is open.
                i_ballCount++;
                if(bl_bonusLine)
                {
                    scr_Perm.i_gems += 1;
                    txt_gemsOut.text = scr_Perm.i_gems.ToString();
                    txt_gems.text = scr_Perm.i_gems.ToString();
                }
                scr_Game.i_score++;
                
                if (other.tag == "Person")
                {
                    Destroy(other.gameObject, 0.5f);
                    Destroy(Instantiate(particle, other.transform.position, Quaternion.identity), 1.5f);
                }
                // Counted objects move to layer 9; OnTriggerExit moves them to layer 11.
                other.gameObject.layer = 9;
                scr_Game.scoreBounceAnim = true;   
                txt_ballCount.text = i_ballCount.ToString() + "/" + i_ballNeed.ToString();
                // Exact equality turns the label green only at the moment the goal is reached, not
                // on every later entry.
                if (i_ballCount == i_ballNeed)
                {
                    txt_ballCount.color = Color.HSVToRGB(110f / 360f, 0.75f, 1f);
                    txt_ballCount.GetComponent<Outline>().effectColor = Color.HSVToRGB(160f / 360f, 1f, 1f / 2f);
                    red = true;
                }
                
                else if (i_ballCount < i_ballNeed && red)
                {
                    txt_ballCount.color = Color.HSVToRGB(0f, 0.75f, 1f);
                    txt_ballCount.GetComponent<Outline>().effectColor = Color.HSVToRGB(0f, 1f, 1f / 2f);
                }
                if (bl_bonusLine)
                {
                    txt_ballCount.text = "终点";
                }
                bl_bridgeBounceAnim = true;
                // Restarts the bounce from its growing phase, even if one is already running.
                bl_up = true;
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Ball" || other.tag == "Person" || other.tag == "Car")
        {
            if (bl_check)
            {
                other.gameObject.layer = 11;
                i_ballCount--;
                scr_Game.i_score--;
                txt_ballCount.text = i_ballCount.ToString() + "/" + i_ballNeed.ToString();
                if (bl_bonusLine)
                {
                    txt_ballCount.text = "终点";
                }
            }               
        }
    }
    
    private void LateUpdate()
    {  
        if (bl_bridgeBounceAnim) 
        {
            if (bl_up)
            {
                // MoveTowards lands exactly on the target, so the x comparison below can end each
                // phase; it grows at 2 units/s and shrinks at 3.
                tr_bridge.parent.localScale = Vector3.MoveTowards(tr_bridge.parent.localScale, v3_up, Time.deltaTime * 2f);
                if (tr_bridge.parent.localScale.x == v3_up.x)
                {
                    bl_up = false;
                }
            }

            else
            {
                tr_bridge.parent.localScale = Vector3.MoveTowards(tr_bridge.parent.localScale, v3_down, Time.deltaTime * 3f);
                if (tr_bridge.parent.localScale.x == v3_down.x)
                {
                    bl_up = true;
                    bl_bridgeBounceAnim = false;
                }

            }
        }
    }
    void BridgeRotate()
    {
        Quaternion lowered = Quaternion.Euler(0f, -90f, 90f);
        tr_bridge.localRotation = Quaternion.RotateTowards(tr_bridge.localRotation, lowered, 180f * Time.deltaTime);
        // Turns at 180°/s, so a 90° swing takes about half a second; stage progress runs only once
        // the target is reached.
        if (tr_bridge.localRotation == lowered)
        {
            scr_Game.stageNow++;
            scr_LevelBar.ChangeStageColor();
            bl_rotate = false;
            scr_Player.box.enabled = true;
            if (scr_Game.stageNow < scr_Perm.i_stages)
            {
                scr_Player.fl_scale += 0.25f;
                scr_Player.fl_camScale += 0.1f;
                scr_Player.playerSpeed += 5f;
                // Widens with each stage: at stage 2 it is 30 * 1.265625 / 2 ≈ 18.98, minus twice
                // the player's x scale.
                scr_Player.rand = 30f * Mathf.Pow(1.125f, scr_Game.stageNow) / 2f - scr_Player.tr.localScale.x * 2f;
                scr_Player.bl_sizeUp = true;
                scr_Game.obj_sizeTextS.SetActive(true);
                scr_Sounds.aud.PlayOneShot(scr_Sounds.ac_sizeUp);
            }
            else
            {
                scr_Game.won = true;
                scr_Player.done = true;
                scr_Player.bl_move = true;
                scr_Player.trailS.emitting = true;
                scr_Player.playerSpeed = 140f;
                scr_Game.bl_waitEnd = true;
                scr_Perm.i_level++;
            }
        }
    }
}
