/*
 * Releases queued tips one at a time as "Msg_Tips" messages, spaced at least 2.2 seconds apart.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 文字提示管理类
/// </summary>
public class TipsManager : BaseAllSceneSingleton<TipsManager>
{
    private float limite = 2.2f;
    private float count = 0;
    private Queue<TipInfo> tips = new Queue<TipInfo>();
    public void Update()
    {
        if (count <= 0 && tips.Count > 0)
        {
            count = limite;
            TipInfo info = tips.Dequeue();
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_Tips", info);
        }
        else
        {
            // Keeps counting down while empty, so a tip pushed after a pause goes out next frame.
            count -= Time.deltaTime;
        }
    }


    public void PushTip(TipInfo info)
    {
        tips.Enqueue(info);
    }
}
