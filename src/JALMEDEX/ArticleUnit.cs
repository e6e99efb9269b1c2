/*
 * Builds one road segment from a pooled prefab described by an ArticleProperty and picks which of
 * its two named link points serve as its start and end. When it starts from the second point,
 * every road piece is mirrored horizontally, and each flyover found under it is wrapped in a
 * Flyover. LevelManager chains segments by calling LinkTo on the previous unit, which moves the
 * next unit's object so its start point lands on this unit's end point. Diamonds are spawned as
 * children at construction and are returned to their pool by Destroy; both Destroy and OnDispose
 * return the segment object to its pool and clear the flyover map.
 */
using UnityEngine;
using System.Collections.Generic;

namespace JALMEDEX
{
    /// <summary>
    /// ArticleUnit
    /// </summary>
    public class ArticleUnit : XObject
    {
        public ArticleUnit(ArticleProperty pro, EnumLinkPointTy startPointTy, EnumLinkPointTy endPointTy, bool isFirst = true)
        {
            this.m_articlePro = pro;
            // The pool key is the prefab path prefix plus this article's prefab name, so all
            // segments built from one prefab share a pool.
            this.m_pool = Singleton<ObjectPoolManager>.Instance.GetPool(ArticleProperty.PrefabPath + this.m_articlePro.Prefab, 0);
            this.m_artObj = m_pool.Spawn(true);

            //根据方向枚举选择创建点
            string start_name = string.Empty;
            string end_name = string.Empty;

            // Starting from the second point mirrors the segment: dirXShow becomes -1 and is
            // passed to every ArticleAttribute and Flyover below. If startPointTy matches neither
            // case, it stays 1 and start_name stays empty.
            int dirXShow = 1;//x方向是否改变
            if(startPointTy == EnumLinkPointTy.e_Point_1)
            {
                dirXShow = 1;
                start_name = m_articlePro.PointFirstName;
            }
            else if(startPointTy == EnumLinkPointTy.e_Point_2)
            {
                dirXShow = -1;
                start_name = m_articlePro.PointSecondName;
            }

            if(endPointTy == EnumLinkPointTy.e_Point_1)
            {
                end_name = m_articlePro.PointFirstName;
            }
            else if (endPointTy == EnumLinkPointTy.e_Point_2)
            {
                end_name = m_articlePro.PointSecondName;
            }

            // The points are searched under the spawned object, so they move with it when LinkTo
            // or AddArticleUnit repositions it.
            m_startPoint = Helper.Find(m_artObj.transform, start_name, false);
            m_endPoint = Helper.Find(m_artObj.transform, end_name, false);

            //找出普通道路和需要改变的道路
            ArticleAttribute[] attr = m_artObj.GetComponentsInChildren<ArticleAttribute>(true);
            for (int c = 0;c < attr.Length;c++)
            {
                attr[c].SetDirRatio(dirXShow);//镜像方向

                // Flyovers are keyed by the name of the attribute's parent object; Dictionary.Add
                // throws if two flyovers in one segment have parents with the same name.
                if(attr[c].m_roadType == EnumRoadType.e_ErtType_Flyover)    //立交桥
                {
                    Flyover flyOver = new Flyover(attr[c].transform.parent.gameObject, dirXShow);
                    m_flyoverMap.Add(attr[c].transform.parent.gameObject.name, flyOver);
                }
            }

            // Only the first segment of a chain is placed at the level root; later segments are
            // positioned by the previous unit's LinkTo.
            if(isFirst)
            {
                LevelProperty lp = Singleton<PropertyManager>.Instance.GetLevelPro();
                m_artObj.transform.position = lp.RootPos;
            }

            // The diamond positions are local to m_artObj, so the diamonds travel with the
            // segment.
            m_diamonds = Singleton<Diamonds>.Instance.createDiamondList(m_artObj, m_articlePro.DiamondsPosList);
        }

        /// <summary>
        /// artPro
        /// </summary>
        public ArticleProperty ArticlePro
        {
            get { return m_articlePro; }
        }
        /// <summary>
        /// artObj
        /// </summary>
        public GameObject ArtObj
        {
            get { return m_artObj; }
        }
        /// <summary>
        /// startpoint
        /// </summary>
        public Transform StartPoint
        {
            get { return m_startPoint; }
        }
        /// <summary>
        /// endpoint
        /// </summary>
        public Transform EndPoint
        {
            get { return m_endPoint; }
        }
        /// <summary>
        /// flyovermap
        /// </summary>
        public Dictionary<string, Flyover> FlyoverMap
        {
            get { return m_flyoverMap; }
        }

        /// <summary>
        /// Unlike OnDispose, this also returns the diamonds. The null check makes a repeated call
        /// skip the second unspawn.
        /// </summary>
        public void Destroy()
        {
            Singleton<Diamonds>.Instance.destroyDiamondList(m_diamonds);

            if (m_artObj != null)
            {
                m_pool.Unspawn(m_artObj);
                m_artObj = null;
            }
            m_flyoverMap.Clear();
        }

        /// <summary>
        /// onDispose
        /// </summary>
        protected override void OnDispose()
        {
            if (m_artObj != null)
            {
                m_pool.Unspawn(m_artObj);
                m_artObj = null;
            }
            m_flyoverMap.Clear();
        }

        /// <summary>
        /// 连接到前文物体
        /// </summary>
        /// <param name="artunit"></param>
        public void LinkTo(ArticleUnit artunit)
        {
            // Example: this end point is at world (10,0,0) and the other unit's start point is at
            // local (2,0,0), so the other object is moved to (8,0,0). The local offset equals the
            // world offset only while the start point is a direct child and the object has no
            // rotation and unit scale.
            Vector3 endPointPos = m_endPoint.position;//end最终位置
            Vector3 moveValue = artunit.m_startPoint.localPosition;//start与Artobj之间的距离
            artunit.m_artObj.transform.position = endPointPos-moveValue;
        }

        //////////////////////////////////////////////////////////////////////////
        ArticleProperty m_articlePro;

        ObjectPool m_pool;
        GameObject m_artObj;

        Transform m_startPoint;
        Transform m_endPoint;

        /// <summary>
        /// Filled only by the constructor and emptied by Destroy or OnDispose; LevelManager looks
        /// flyovers up here by name.
        /// </summary>
        Dictionary<string, Flyover> m_flyoverMap = new Dictionary<string, Flyover>();

        //////////////////////////////////////////////////////////////////////////
        List<GameObject> m_diamonds;
    }
}
