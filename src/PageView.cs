using System;
using UnityEngine;

/// <summary>
/// Horizontal pager of the chapter covers: one page shown at a time; every move reports the new
/// zero-based page through OnPageChanged.
/// </summary>
public class PageView : MonoBehaviour {

	/// <summary>
	/// The four chapters, as MapSelect's four covers.
	/// </summary>
	public GameObject[] pages = new GameObject[4];

	public Action<int> OnPageChanged;

	int current;

	public void ScrollToNext(){
		ScrollToPage (current + 1);
	}

	public void ScrollToPre(){
		ScrollToPage (current - 1);
	}

	/// <summary>
	/// Clamped to the first and last page.
	/// </summary>
	public void ScrollToPage(int index){
		current = Mathf.Clamp (index, 0, pages.Length - 1);
		for (int i = 0; i < pages.Length; i++) {
			pages [i].SetActive (i == current);
		}
		if (OnPageChanged != null) {
			OnPageChanged (current);
		}
	}
}
