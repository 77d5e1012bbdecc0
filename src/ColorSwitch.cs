/*
 * Shows one of three stacked images at a time, red then yellow then blue, and switches on a timer.
 * Update counts time and calls ChangeColor once per period. ChangeColor moves the shared color on,
 * pops and fades out the old image, fades in the new one and asks for the switch sound.
 * RefreshColor shows the current color at once, without animation, and EnableChange pauses or
 * resumes the timer.
 */
using UnityEngine;
using AssemblyCSharp;
using UnityEngine.UI;
using DG.Tweening;
public class ColorSwitch : MonoBehaviour {
    public Image Red;
    public Image Yellow;
    public Image Blue;
    private float counter;
    private bool change = true;
    /// <summary>
    /// Shared by all instances and public to other code; it holds 1, 2 or 3, so a new switch starts
    /// on the color the last one reached.
    /// </summary>
    public static int curColor = 1;
    private static int lastColor = 1;
    public void Awake()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_EnableJianbaMove", EnableChange);
    }
    public void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_EnableJianbaMove", EnableChange);
    }
    void Start()
    {
        // Starting at the full period makes the first Update switch at once.
        counter = GameConfig.GetInstance().ColorTime+0.6f;
        RefreshColor();
    }
	// Update is called once per frame
	void Update () {
        if (change)
        {
            // The period is ColorTime plus the 0.6 s the swap takes; with ColorTime 2 the color
            // changes every 2.6 s and stands fully shown for about 2 s.
            if (counter >= (GameConfig.GetInstance().ColorTime + 0.6f))
            {
                counter = 0;
                ChangeColor();
            }
            else
            {
                counter += Time.deltaTime;
            }
        }
	}

    public void RefreshColor()
    {
        // ChangeColor leaves the outgoing image at 1.2 scale, so scales are reset before the
        // alphas are set.
        Red.transform.localScale = Vector3.one;
        Yellow.transform.localScale = Vector3.one;
        Blue.transform.localScale = Vector3.one;
        if (curColor == 1)
        {
            Red.color = new Color(1, 1, 1, 1);
            Yellow.color = new Color(1, 1, 1, 0);
            Blue.color = new Color(1, 1, 1, 0);
        }
        else if (curColor == 2)
        {
            Red.color = new Color(1, 1, 1, 0);
            Yellow.color = new Color(1, 1, 1, 1);
            Blue.color = new Color(1, 1, 1, 0);
        }
        else
        {
            Red.color = new Color(1, 1, 1, 0);
            Yellow.color = new Color(1, 1, 1, 0);
            Blue.color = new Color(1, 1, 1, 1);
        }    
    }

    public void ChangeColor()
    {
        lastColor = curColor;
        curColor++;
        if (curColor == 4)
        {
            curColor = 1;
        }

        var seqFirst = DOTween.Sequence();
        var seqSec = DOTween.Sequence();
        if (lastColor == 1)
        {
            // Append returns the sequence, so this OutBack ease is set on the whole sequence, not
            // only on the scale tween.
            seqFirst.Append(Red.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.3f)).SetEase(Ease.OutBack);
            seqFirst.Append(Red.DOColor(new Color(1, 1, 1, 0), 0.3f));
            seqFirst.SetAutoKill(true);
        }
        else if (lastColor == 2)
        {
            seqFirst.Append(Yellow.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.3f)).SetEase(Ease.OutBack);
            seqFirst.Append(Yellow.DOColor(new Color(1, 1, 1, 0), 0.3f));
            seqFirst.SetAutoKill(true);
        }
        else
        {
            seqFirst.Append(Blue.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.3f)).SetEase(Ease.OutBack);
            seqFirst.Append(Blue.DOColor(new Color(1, 1, 1, 0), 0.3f));
            seqFirst.SetAutoKill(true);
        }

        if (curColor == 1)
        {
            // The incoming image may still be at 1.2 scale from its last fade-out, so it is reset
            // before it fades in.
            Red.transform.localScale = Vector3.one;
            // The 0.3 s wait makes the new image fade in while the old one fades out, both ending
            // at 0.6 s.
            seqSec.AppendInterval(0.3f);
            seqSec.Append(Red.DOColor(new Color(1, 1, 1, 1), 0.3f));
            seqSec.SetAutoKill(true);
        }
        else if (curColor == 2)
        {
            Yellow.transform.localScale = Vector3.one;
            seqSec.AppendInterval(0.3f);
            seqSec.Append(Yellow.DOColor(new Color(1, 1, 1, 1), 0.3f));
            seqSec.SetAutoKill(true);
        }
        else
        {
            Blue.transform.localScale = Vector3.one;
            seqSec.AppendInterval(0.3f);
            seqSec.Append(Blue.DOColor(new Color(1, 1, 1, 1), 0.3f));
            seqSec.SetAutoKill(true);
        }
        seqFirst.Play();
        seqSec.Play();

        MicData micData = new MicData();
        micData.loop = false;
        micData.path = "switch";
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", micData);
    }

    public void EnableChange(object data)
    {
        // The data must be a bool or the cast throws; a pause keeps the counter, so the period
        // resumes where it stopped.
        change = (bool)data;
    }
}
