/*
 * Drives the player object along the track and keeps the camera behind it. Update turns horizontal
 * drag into a target x clamped to ±rand, and starts the game on the first press outside UI.
 * FixedUpdate steers the Rigidbody toward that x, ramps forward speed while bl_move is set, pins y
 * to 0 and moves the vacuum target 4.5 units ahead. Trigger callbacks stop the run at Stop objects
 * and collect balls, people and cars. SizeUp grows the player and pulls the camera back before
 * movement resumes, and many statics let other scripts read and flip this state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Scripts.Commom;

public class scr_Player : MonoBehaviour {

    public static Transform tr;
    Rigidbody rb;
    Vector3 v3_velocity, v3_move, v3_now;
    float sens = 8, startInput;
    public static bool bl_move = false;
    Transform tr_camera;
    public BoxCollider box_;
    public static BoxCollider box;
    bool bl_start;
    Vector3 v3_cameraDistance, v3_cameraDistanceTo, v3_camEndLook = new Vector3(-7.5f, 0, 0), v3_cameraX;
    public static float rand;

    public static float playerSpeed = 55;

    public static bool done;
    public static bool perfect;

    public Transform tr_targetStaubsauger;
    public static Transform tr_targetStaubsaugerS;
    Vector3 v3_throw = new Vector3(0, 5, 62), v3_Staubsauger;
    public TrailRenderer trail;
    public static TrailRenderer trailS;
    public Color c_trail2;
    public scr_Game scr_game;
    float speedNow;
    public static bool bl_sizeUp;
    public Transform staub_par;
    Vector3 v3_scaleTo;
    public static MeshRenderer mr;
    public Material mat_perfect;
    public static Material mat_perfectS, mat_normal;
    public float drag = 5;

    public static float fl_scale = 1.8f;
    public static float fl_camScale = 1;

    void Awake () {
        tr_targetStaubsaugerS = tr_targetStaubsauger;
        tr = transform;
        Application.targetFrameRate = 50;
    }
    void Start () {
        Restart();
        
        mat_perfectS = mat_perfect;
        // Child index 2 must hold the MeshRenderer; its starting material is kept as mat_normal
        // alongside mat_perfectS.
        mr = tr.GetChild(2).GetComponent<MeshRenderer>();
        mat_normal = mr.material;
        
        rb = GetComponent<Rigidbody>();
        tr_camera = Camera.main.transform;
        // The camera offset is captured once here; SizeUp scales it toward this base times
        // fl_camScale.
        v3_cameraDistance = tr.position - tr_camera.position;
        v3_cameraDistanceTo = v3_cameraDistance;

        Gradient gradient = new Gradient();
        gradient.SetKeys(
            new GradientColorKey[] { new GradientColorKey(c_trail2, 0.0f),  new GradientColorKey(c_trail2, 1.0f) },
            new GradientAlphaKey[] { new GradientAlphaKey(0.15f, 0.0f), new GradientAlphaKey(0.0f, 1.0f) }
        );
        trail.colorGradient = gradient;
        trailS = trail;
    }
    void Restart()
    {
        done = false;
        bl_move = false;
        box = box_;
        fl_scale = 1.8f;
        fl_camScale = 1;
        bl_sizeUp = false;

        playerSpeed = 50;
        scr_Perm.GetDifficulty();
    }

    void Update () {
        if (Input.GetMouseButtonDown(0)) {
            // startInput is chosen so that the held-button formula maps the press point back to
            // the current x, and grabbing does not make the player jump. With Screen.width 720,
            // sens 8 and drag 5, 40 pixels of drag move the target one unit.
            startInput = Input.mousePosition.x - rb.position.x * sens * (Screen.width / 720f) * drag;
            // Presses made while a UI object is selected do not start the game.
            if (!UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject) {
                if (!scr_Game.bl_start) 
                    scr_game.GameStart();
            }
        }
        if (Input.GetMouseButton(0)) {
            v3_move.x = (Input.mousePosition.x - startInput) / sens / (Screen.width / 720f) / drag;
            if (v3_move.x > rand) {
                v3_move.x = rand;
            } else if (v3_move.x < -rand) {
                v3_move.x = -rand;
            }
        }

        if (bl_sizeUp) {
            SizeUp();
        }
    }

    void FixedUpdate () {
        if (scr_Game.bl_start) {

            // Velocity pulls toward the target x in proportion to the gap; with a 0.02 s step, the
            // gap is multiplied by 20. The z part is replaced below.
            v3_velocity = (v3_move - rb.position) * (1000 * Time.deltaTime);

            if (bl_move && speedNow < playerSpeed){
                // Adds one fiftieth of playerSpeed per step, so speed reaches full after 50
                // physics steps from zero.
                speedNow += playerSpeed / 50;
            }

            v3_velocity.z = (bl_move) ? speedNow : 0;
            rb.velocity = v3_velocity;

            v3_now.x = rb.position.x;
            v3_now.z = rb.position.z;
            v3_now.y = 0;
            rb.position = v3_now;

            v3_Staubsauger = v3_now;
            v3_Staubsauger.z += 4.5f;
            v3_Staubsauger.y = 0;
            tr_targetStaubsauger.position = v3_Staubsauger;
        }
        if (!done) {
            v3_cameraX = tr.position - v3_cameraDistance;
            tr_camera.position = v3_cameraX;
        } else {
            // Once done is set, the camera stops following and turns toward a fixed -7.5 degree x
            // rotation at 12 degrees per second.
            tr_camera.localRotation = Quaternion.RotateTowards(tr_camera.localRotation, Quaternion.Euler(v3_camEndLook), 12 * Time.deltaTime);
        }
    }

    void OnTriggerEnter(Collider other) {
        if (other.tag == "Stop") {
            speedNow = 0;
            trail.emitting = false;
            // Disabling the Stop collider and the player box keeps this stop from firing again;
            // the cup for the current stage is then flagged.
            other.GetComponent<BoxCollider>().enabled = false;
            box.enabled = false;
            bl_move = false;
            scr_Game.scr_cup[scr_Game.stageNow].bl_check = true;
            tr_targetStaubsauger.gameObject.SetActive(false);
        } else if (other.tag == "Ball" || other.tag == "Person" || other.tag == "Car") {
            if (other.tag == "Person" || other.tag == "Car")
            {
                // People and cars must carry PersonAnim and Animator components.
                other.GetComponent<PersonAnim>().wasCaptured = true;
                other.GetComponent<Animator>().SetFloat("WasCaptured", 1);
            }
            scr_Sounds.aud.PlayOneShot(scr_Sounds.ac_GetCoin);
            if (scr_Perm.bl_vibrate && scr_Perm.bl_setVibrate) AndroidUtil.Vibrate(30);
            other.gameObject.layer = 0;
        }
    }

    void OnTriggerStay(Collider other) {
        // While stopped, objects still inside the trigger are thrown forward and up by v3_throw.
        if (!bl_move) {
            if (other.tag == "Ball" || other.tag == "Person" || other.tag == "Car") {
                // Each such object needs a Rigidbody.
                other.GetComponent<Rigidbody>().velocity = v3_throw;
            }
        }
    }

    void SizeUp() {
        v3_scaleTo = Vector3.one * fl_scale;
        // The target scale keeps height at two thirds of width: fl_scale 1.8 gives about (1.8,
        // 1.2, 1.8).
        v3_scaleTo.y = .6666f * fl_scale;
        tr.localScale = Vector3.MoveTowards(tr.localScale, v3_scaleTo, Time.deltaTime * 2);
        v3_cameraDistance = Vector3.MoveTowards(v3_cameraDistance, v3_cameraDistanceTo * fl_camScale, 12 * Time.deltaTime);
        // MoveTowards lands exactly on its target, so this check ends the growth once both the
        // scale and the camera offset arrive.
        if (tr.localScale == v3_scaleTo && v3_cameraDistance == v3_cameraDistanceTo * fl_camScale) {
            bl_sizeUp = false;
            bl_move = true;
            trail.emitting = true;

            tr_targetStaubsauger.localScale = tr.localScale;
            // Each completed growth adds 0.2 to staub_par's scale on every axis.
            staub_par.localScale += Vector3.one * 0.2f;
            if (perfect) {
                tr_targetStaubsaugerS.gameObject.SetActive(true);
            }
        }
    }
}
