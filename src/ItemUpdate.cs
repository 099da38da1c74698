using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Drives per-frame updates of every inventory item, spread over several frames when the inventory
/// is large.
/// </summary>
public class ItemUpdate : MonoBehaviour
{
    private float delayDeltaTime = 0f;
    private List<int> itemKeys = new List<int>(50);
    private List<float> chunkUpdateTimes = new List<float>();

    private void Start()
    {
        StartCoroutine(ItemCheck());
        StartCoroutine(ItemUpdater());
    }

    private IEnumerator ItemCheck()
    {
        while (true)
        {
            yield return new WaitUntil(() =>
            {
                // The key snapshot is rebuilt only when the entry count changes, so a removal
                // paired with an addition in the same frame is not seen.
                return itemKeys.Count != SingletonBehaviour<DropTableManager>.Instance.itemDic.Count;
            });
            itemKeys = new(SingletonBehaviour<DropTableManager>.Instance.itemDic.Keys);
            yield return null;
        }
    }

    private float ChunkDelay(int chunk)
    {
        float now = Time.time;
        float delay = 0f;
        if (chunk < chunkUpdateTimes.Count)
        {
            delay = Mathf.Max(0f, now - chunkUpdateTimes[chunk] - Time.deltaTime);
            chunkUpdateTimes[chunk] = now;
        }
        else
        {
            chunkUpdateTimes.Add(now);
        }
        return delay;
    }

    private IEnumerator ItemUpdater()
    {
        while (true)
        {
            for (int i = 0; i < itemKeys.Count; i++)
            {
                if (i % 30 == 0)
                {
                    delayDeltaTime = ChunkDelay(i / 30);
                }

                // A key can be gone by the time it is reached, so the lookup is tolerated to fail.
                if (SingletonBehaviour<DropTableManager>.Instance.itemDic.TryGetValue(itemKeys[i], out var itemObject))
                {
                    // Each item receives the time elapsed since its chunk was last updated,
                    // so each item advances by the same total.
                    itemObject.ItemCustomUpdate(Time.deltaTime + delayDeltaTime);
                }

                // At most 30 items per frame; e.g. 70 items take three frames, and every item gets
                // the time since its previous update.
                if ((i + 1) % 30 == 0)
                {
                    yield return null;
                }
            }
            yield return null;
        }
    }
}
