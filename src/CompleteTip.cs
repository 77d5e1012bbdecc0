/*
 * Shows a text tip that grows in sideways, stays, then shrinks away and destroys itself. The text
 * comes from txt, so txt must be set before Start runs.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
public class CompleteTip : MonoBehaviour {
    public string txt { get; set; }
    private Transform myTransform;
    public Text showTxt;
	// Use this for initialization
	void Start () {
        myTransform = transform;
        showTxt.text = txt;
        IntoAct();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void IntoAct()
    {
        myTransform.localScale = new Vector3(0, 1, 1);
        var seq = DOTween.Sequence();
        // The tip grows from 0.2 s to 0.4 s, and DelayOut, started at the same moment, begins the
        // exit at 2.5 s, so the tip is gone at 2.7 s.
        seq.AppendInterval(0.2f);
        seq.Append(myTransform.DOScaleX(1, 0.2f).SetEase(Ease.OutBack));
        seq.SetAutoKill(true);
        seq.Play();
        StartCoroutine(DelayOut());
    }

    public void OuttoAct()
    {
        var seq = DOTween.Sequence();
        seq.Append(myTransform.DOScaleX(0, 0.2f).SetEase(Ease.OutSine));
        seq.AppendCallback(()=>
            {
                if (gameObject)
                {
                    Destroy(gameObject);
                }
            });
        seq.SetAutoKill(true);
        seq.Play();
    }

    public IEnumerator DelayOut()
    {
        yield return new WaitForSeconds(2.5f);
        OuttoAct();
    }
}
