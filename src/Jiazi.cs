/*
 * Places the target and its wall along z from the configured distance, scatters the boxes over
 * nine preset local slots, and flashes a hit effect whenever Msg_ShowBoxEff arrives. Start
 * shuffles the slots, positions everything, spawns the wall and publishes this transform as
 * JianBaCenter. The listener is registered in Awake and removed in OnDestroy, which also destroys
 * the wall.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Jiazi : MonoBehaviour
{

    /// <summary>
    /// This value is subtracted from JianBaDistance, so a distance of 30 puts the target and wall
    /// at z 14.
    /// </summary>
    private float preLen = 16;
    private GameObject wall;
    /// <summary>
    /// There are three columns at x -1, 0 and 1 and three rows at z 2.1, 1.26 and 0.42; box i takes
    /// shuffled slot i.
    /// </summary>
    private List<Vector3> pos = new List<Vector3>
    {
        new Vector3(-1,0,2.1f),
        new Vector3(0,0,2.1f),
        new Vector3(1,0,2.1f),
        new Vector3(-1,0,1.26f),
        new Vector3(0,0,1.26f),
        new Vector3(1,0,1.26f),
        new Vector3(-1,0,0.42f),
        new Vector3(0,0,0.42f),
        new Vector3(1,0,0.42f),
    };
    public List<Transform> boxs = new List<Transform>();
    public Transform boxeff;
    public EllipsoidParticleEmitter emit;
    // Use this for initialization

    public void Awake()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_ShowBoxEff", OnShowBox);
    }

    public void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_ShowBoxEff", OnShowBox);
        Destroy(wall);
    }


    void Start()
    {

        Reshuffle<Vector3>(pos);
        for(int i =0,max = boxs.Count;i<max;i++)
        {
            boxs[i].localPosition = pos[i];
        }
        float dis = GameConfig.GetInstance().config.JianBaDistance;


        float CurrentTargetDis = dis - preLen;
        transform.position = new Vector3(0, 0, CurrentTargetDis);

        wall = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject("prefab/wall/wall")) as GameObject;
        wall.transform.position = new Vector3(0, 0, CurrentTargetDis);
        // Other code can read the target's transform through GameConfig once Start has run.
        GameConfig.GetInstance().JianBaCenter = this.transform;
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Each pass picks a random index among the first Count-i items and swaps that item into slot
    /// Count-1-i, fixing the list from the end. For nine items, the first pass draws from 0..8 into
    /// slot 8.
    /// </summary>
    public void Reshuffle<T>(List<T> listtemp)
    {
        System.Random ran = new System.Random();

        for (int i = 0; i < listtemp.Count; i++)
        {
            int index = ran.Next(0, listtemp.Count - i);
            T temp = listtemp[index];
            listtemp[index] = listtemp[listtemp.Count - 1 - i];
            listtemp[listtemp.Count - 1 - i] = temp;
        }
    }

    public void OnShowBox(object data)
    {
        // The payload must be a boxed Vector3 world position; any other type throws
        // InvalidCastException here.
        Vector3 hitPos = (Vector3)data;

        boxeff.gameObject.SetActive(true);
        boxeff.position = hitPos;
        // A new hit restarts the wait, so an earlier hit's hide cannot cut this flash short.
        this.StopAllCoroutines();
        this.StartCoroutine(DelayHideEff());
    }

    public IEnumerator DelayHideEff()
    {
        // Realtime waiting keeps the flash at 0.8 s even if Time.timeScale is changed.
        yield return new WaitForSecondsRealtime(0.8f);
        boxeff.gameObject.SetActive(false);
    }
}
