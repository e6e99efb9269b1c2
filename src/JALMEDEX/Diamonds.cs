/*
 * Keeps one shared pool of diamond effect objects and spawns them as children of a segment at
 * given local positions. They go back to the pool either all at once when a segment is destroyed,
 * or one at a time when eaten, which also plays a sound. init must run before any other call
 * because it creates the pool.
 */
using UnityEngine;
using System.Collections.Generic;

namespace JALMEDEX
{
    public sealed class Diamonds : Singleton<Diamonds>
    {
        ObjectPool m_diamond_pool;

        public void init()
        {
            m_diamond_pool = Singleton<ObjectPoolManager>.Instance.GetPool("Fx/Diamond", 30);
        }

        public List<GameObject> createDiamondList(GameObject pa, List<Vector3> posList)
        {
            List<GameObject> back = new List<GameObject>();
            for (int i = 0; i < posList.Count; i++)
            {
                GameObject obj = m_diamond_pool.Spawn(true);

                // The diamond is parented first so that the localPosition set next is relative to
                // the segment.
                Helper.AddChild(obj, pa);

                obj.transform.localPosition = posList[i];
                back.Add(obj);
            }
            return back;
        }

        public void destroyDiamondList(List<GameObject> dList)
        {
            for (int j = 0; j < dList.Count;j++)
            {
                // Inactive entries are skipped, so a diamond that is already inactive, for example
                // one handed back by eatUpDiamond, is not unspawned a second time here.
                if (dList[j].gameObject.activeSelf)
                {
                    dList[j].transform.position = Vector3.zero;
                    m_diamond_pool.Unspawn(dList[j]);
                }
            }
        }

        public void eatUpDiamond(GameObject go)
        {
            go.transform.position = Vector3.zero;
            m_diamond_pool.Unspawn(go);
            Helper.PlayAudio("EatDiamond", 1);
        }
    }
}
