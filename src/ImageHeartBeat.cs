using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ImageHeartBeat : MonoBehaviour {

    Transform myTransform;

	// Use this for initialization
	void Start () {

        myTransform = transform;

        // Waits 1 second, grows to 1.2 and back to 1.0 over 0.4 seconds, and repeats forever.
        Sequence sq = DOTween.Sequence();
        sq.AppendInterval(1.0f);
        sq.Append(myTransform.DOScale(1.2f, 0.2f).SetEase(Ease.Linear));
        sq.Append(myTransform.DOScale(1.0f, 0.2f).SetEase(Ease.Linear));
        sq.SetAutoKill(true).SetLoops(-1);

	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
