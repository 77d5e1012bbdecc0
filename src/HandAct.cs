/*
 * Moves its RectTransform back and forth between pos1 and pos2, taking 0.3 s each way, in a loop
 * started in Start.
 */
using UnityEngine;

using DG.Tweening;

public class HandAct : MonoBehaviour {

    private RectTransform myTransform = null;

    public Vector2 pos1 = new Vector2(-387f, 90f);
    public Vector2 pos2 = new Vector2(-424f, 127f);

	// Use this for initialization
	void Start () {
        myTransform = GetComponent<RectTransform>();

        Sequence seq = DOTween.Sequence();
        seq.Append(myTransform.DOAnchorPos(pos1, 0.3f));
        seq.Append(myTransform.DOAnchorPos(pos2, 0.3f));
        // A count of -1 repeats the pair of tweens without end.
        seq.SetLoops(-1);
        seq.SetAutoKill(true);
        seq.Play();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
