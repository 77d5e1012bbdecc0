using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class TextFade : MonoBehaviour {

    Text txt;

	// Use this for initialization
	void Start () {

        txt = GetComponent<Text>();

        // Alpha falls to 0.3 and rises back to 1.0, 0.8 seconds each way, looping forever.
        Sequence sq = DOTween.Sequence();
        sq.Append(txt.DOFade(0.3f, 0.8f).SetEase(Ease.Linear));
        sq.Append(txt.DOFade(1.0f, 0.8f).SetEase(Ease.Linear));

        sq.SetLoops(-1);
        sq.SetAutoKill(true);

        sq.Play();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
