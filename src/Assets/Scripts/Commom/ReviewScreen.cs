/*
 * Decides whether to show a rating prompt, gating it on a remote switch, a request count kept in
 * PlayerPrefs and a once-per-launch flag. Accepting calls the store rating, hides the prompt and
 * overlay, sets the flag and shows the award hint ten seconds later, while declining only hides
 * them.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Assets.Scripts.Commom
{
    public class ReviewScreen : MonoBehaviour
    {
        public delegate void updateGlod();
        public static event updateGlod updateGlodEvent;

        public static ReviewScreen instance;
        public Transform comment;
        public GameObject awardHint;
        public GameObject mesk;
        private void Awake()
        {
            // Keeps the first instance, and later ones leave instance unchanged.
            if (instance == null)
            {
                instance = this;
            }
        }
        void Start()
        {
            // Clearing the flag at start lets the prompt appear again on each launch.
            PlayerPrefs.DeleteKey("isShow");
        }
        public void showRate()
        {
            int reqCount = PlayerPrefs.GetInt("rate_reqcount", 0);
            int isshow = PlayerPrefs.GetInt("isShow", 0);
            print("isshow:" + isshow);
            //如果打开了评分开关
            if (AndroidUtil.getBoolValue("isShowRate", true))
            {
                int rateIndex = AndroidUtil.getIntValue("rate_index", 3);
                int interval = AndroidUtil.getIntValue("rate_interval", 3);

                // With the defaults 3 and 3, this matches counts 4, 7, 10 and so on, since each
                // leaves remainder 1.
                if (reqCount > rateIndex && reqCount % interval == interval - 2 && isshow == 0)
                {

                    comment.gameObject.SetActive(true);
                    mesk.SetActive(true);
                    // Listeners from an earlier prompt are dropped, so one answer rates only once.
                    comment.transform.Find("Yes").GetComponent<Button>().onClick.RemoveAllListeners();
                    comment.transform.Find("No").GetComponent<Button>().onClick.RemoveAllListeners();
                    comment.transform.Find("Yes").GetComponent<Button>().onClick.AddListener(delegate ()
                    {
                        try
                        {
                            AndroidUtil.callAndroid(AndroidUtil.ACTION_RATE);
                        }
                        catch (Exception)
                        {
                            Debug.Log("调用AndroidUtil异常");
                        }

                        // This runs even if the native call throws, because that exception is
                        // caught above.
                        Invoke("SetAward", 10);
                        comment.gameObject.SetActive(false);
                        mesk.SetActive(false);
                        PlayerPrefs.SetInt("isShow", ++isshow);

                    });

                    // Declining leaves isShow unchanged, so later matching counts can show the
                    // prompt again.
                    comment.transform.Find("No").GetComponent<Button>().onClick.AddListener(delegate ()
                    {
                        comment.gameObject.SetActive(false);
                        mesk.SetActive(false);
                    });
                }
            }
            // The count grows on every call, whether or not the prompt was shown.
            PlayerPrefs.SetInt("rate_reqcount", ++reqCount);
        }
        void SetAward()
        {
            awardHint.SetActive(true);
            awardHint.GetComponent<AwardHint>().ShowAwardHint();
        }

    }
}
