/*
 * Builds and advances the level as a chain of at most three linked road segments. BuildLevel loads
 * the score sprites, picks a random first segment, links two more behind it using weighted picks,
 * spawns the go sign, copies level ratios into Global, and creates the role and fever textures.
 * reastLevel rebuilds the chain and resets the existing role. AddArticleUnit advances to the next
 * segment; at the last one it drops the oldest, shifts the rest and the role back toward the level
 * root, and appends a new segment. BuildLevel must run before the other calls, since they use the
 * pool and role it creates.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JALMEDEX
{
    /// <summary>
    /// Level
    /// </summary>
    public sealed class LevelManager : Singleton<LevelManager>
    {
        public ArticleUnit CurArticleUnit
        {
            get { return m_curArticleUnit; }
        }

        public string CurFlyoverName
        {
            get { return m_curFlyoverName; }
            set { m_curFlyoverName = value; }
        }

        public Role att_role
        {
            get { return m_role; }
        }

        public Sprite[] att_perfect_sprite
        {
            get{return m_perfect_sprites;} 
        }

        public int att_num
        {
            get { return m_c_num; }
            set { m_c_num = value; }
        }

        public int att_bg_corN
        {
            get { return m_bg_corN; }
            set { m_bg_corN = value; }
        }

        /// <summary>
        /// Segments are released through Dispose, whose OnDispose returns the segment object but
        /// not its diamonds. The sprite slots keep their references after unloading.
        /// </summary>
        public void Destroy()
        {
            if(m_role != null)
            {
                m_role.Dispose();
                m_role = null;
            }
            // Only the reference is cleared here; the sign object is unspawned solely by the timer
            // set in startLevel.
            m_gosign_obj = null;

            for(int i = m_articleUnitList.Count - 1;i >=0;i--)
            {
                m_articleUnitList[i].Dispose();
            }
            m_articleUnitList.Clear();

            for (int p = 0; p < m_perfect_sprites.Length; p++)
            {
                if(m_perfect_sprites[p]!=null)
                {
                    Singleton<ResourceManager>.Instance.UnloadAsset(m_perfect_sprites[p]);
                }
            }

            if(m_feverTextureObj != null)
            {
                GameObject.Destroy(m_feverTextureObj);
                m_feverTextureObj = null;
                m_feverTexture = null;
            }
        }

        public void BuildLevel()
        {
            int roleLv = Global.CurRoleLv;
            //创建连接得分资源
            for (int p = 0; p < m_perfect_sprites.Length; p++)
            {
                // Loads UI/Texture/P0 through P9, one per slot. Because of the as cast, an asset
                // that is missing or is not a Sprite leaves the slot null.
                m_perfect_sprites[p] = Singleton<ResourceManager>.Instance.LoadObject("UI/Texture/P" + p, typeof(Sprite)) as Sprite;
            }
            // The link count restarts at one for each new level.
            m_c_num = 1;
            //获取本关卡属性
            LevelProperty lp = Singleton<PropertyManager>.Instance.GetLevelPro();
            //获取初始文物
            int temp_index = Random.Range(0, lp.InitArticleIdList.Count);
            // Random.Range with int arguments excludes its upper bound, so any entry of
            // InitArticleIdList can be picked. An empty list yields index 0, and the lookup then
            // throws.
            int article_id = System.Convert.ToInt32(lp.InitArticleIdList[temp_index]);
   
            //第一文物编号
            ArticleProperty article_pro = Singleton<PropertyManager>.Instance.GetArticlePro(article_id);
            // The first segment starts at point 1, so it is not mirrored, and ends at point 2;
            // isFirst defaults to true, which places it at the level root.
            ArticleUnit control_unit = new ArticleUnit(article_pro, EnumLinkPointTy.e_Point_1, EnumLinkPointTy.e_Point_2);
            m_articleUnitList.Add(control_unit);
            //连接第2个到第3个
            for (int i = 1; i < m_maxNum; i++)
            {
                // Each new segment links to the one just before it. If CreateArticleUnit adds
                // nothing, the next pass indexes past the end of the list.
                ArticleUnit preArticle = m_articleUnitList[i - 1];
                CreateArticleUnit(preArticle, roleLv);
            }

            m_curArticleUnit = m_articleUnitList[0];
            m_curIndex = 0;

            // The go sign pool is fetched only here; reastLevel reuses it.
            m_gosign_pool = Singleton<ObjectPoolManager>.Instance.GetPool("Fx/Go", 0);
            m_gosign_obj = m_gosign_pool.Spawn(true);
            // The sign sits one unit below the first segment's player origin.
            m_gosign_obj.transform.position = new Vector3(article_pro.PlayerOrigin.x, article_pro.PlayerOrigin.y - 1f, article_pro.PlayerOrigin.z);

            //创建全局属性
            Global.DisRatio = lp.DisRatio;
            Global.PerfactRatio = lp.PerfactRatio;//perfact
            Global.PerfactAddRatio = lp.PerfactAddRatio;//perfact加倍宝石
            m_curFlyoverName = string.Empty;

            //创建角色
            string shop_index = (Singleton<PlayerDataManager>.Instance.att_curshop_index + 1).ToString();
            // The shop index is zero-based, and player properties are keyed by its one-based
            // string; for example, index 0 looks up "1".
            PlayerProperty pp = Singleton<PropertyManager>.Instance.GetPlayerPro(shop_index);
            PlayerLvNumerical npro = Singleton<NumericalManager>.Instance.GetPlayerLvData(Global.CurRoleLv);
            CreateRole(Global.RolePrefabPrefix + pp.att_role_name, pp, npro, article_pro.PlayerOrigin, article_pro.PlayerDir);

            //创建管理颜色系统
            m_bg_corN = 0;
            // Colour index 0 is the starting background; m_bg_corN is exposed through att_bg_corN
            // for others to change.
            GameColorSys.Instance.setSurfaceColorWithChnage(m_bg_corN);

            //创建fever贴图
            GameObject _feverTextureobj = Singleton<ResourceManager>.Instance.LoadGameObject("Player/FeverTx");
            // Destroy releases this instantiated copy, not the loaded template.
            m_feverTextureObj = GameObject.Instantiate(_feverTextureobj);
            m_feverTexture = m_feverTextureObj.GetComponent<FeverTexture>();
        }

        /// <summary>
        /// Unlike Destroy of the whole level, this calls Destroy on each segment, which also
        /// returns their diamonds. It keeps the role, sprites, sign pool and fever texture.
        /// </summary>
        public void reastLevel()
        {
            int roleLv = Global.CurRoleLv;

            m_c_num = 1;
            //清除所有文物
            for (int i = 0; i < m_articleUnitList.Count; i++)
            {
                m_articleUnitList[i].Destroy();
            }
            m_articleUnitList.Clear();
            //获取本关卡属性
            LevelProperty lp = Singleton<PropertyManager>.Instance.GetLevelPro();
            //获取初始文物
            int temp_index = Random.Range(0, lp.InitArticleIdList.Count);
            int article_id = System.Convert.ToInt32(lp.InitArticleIdList[temp_index]);

            //第一文物编号
            ArticleProperty article_pro = Singleton<PropertyManager>.Instance.GetArticlePro(article_id);
 
            //创建第一个文物
            ArticleUnit control_unit = new ArticleUnit(article_pro, EnumLinkPointTy.e_Point_1, EnumLinkPointTy.e_Point_2);
            m_articleUnitList.Add(control_unit);
            //连接第文物0个到第2个
            for (int i = 1; i < m_maxNum; i++)
            {
                ArticleUnit preArticle = m_articleUnitList[i - 1];
                CreateArticleUnit(preArticle, roleLv);
            }

            m_curArticleUnit = m_articleUnitList[0];
            m_curIndex = 0;

            // Relies on m_gosign_pool set by BuildLevel; the previous sign is unspawned by
            // startLevel's timer.
            m_gosign_obj = m_gosign_pool.Spawn(true);
            m_gosign_obj.transform.position = new Vector3(article_pro.PlayerOrigin.x, article_pro.PlayerOrigin.y - 1f, article_pro.PlayerOrigin.z);

            //重置角色
            m_curFlyoverName = string.Empty;
            // The role is reset in place to the new first segment's origin and direction rather
            // than being recreated.
            m_role.reast(article_pro.PlayerOrigin, article_pro.PlayerDir);

        }

        public void startLevel()
        {
            m_role.activate();

            // The sign is captured in a local variable so the timer unspawns this sign even if
            // reastLevel replaces m_gosign_obj before the 2.5 seconds pass.
            GameObject gosign_obj = m_gosign_obj;
            Singleton<TimerManager>.Instance.AddTimer(2.5f, false, 0, (object[] param) =>
            {
                m_gosign_pool.Unspawn(gosign_obj);

            });
        }

        public void updateLevel(float fTick)
        {
            m_role.update(fTick);
        }

        public void reviveLevel()
        {
            m_role.revive();
        }

        /// <summary>
        /// Chooses and links the segment that follows curArticleUnit. The link table comes from
        /// whichever named point is the unit's end, indexed by role level clamped to the last
        /// entry; for example, level 5 with a three-entry table uses entry 2. Nothing is added if
        /// the end point matches neither name or no entry covers the random roll.
        /// </summary>
        private void CreateArticleUnit(ArticleUnit curArticleUnit, int lv)
        {
            List<ArticleLinkProperty> aLinkProList = null;
            if(curArticleUnit.EndPoint.name == curArticleUnit.ArticlePro.PointFirstName)
            {
                if(lv > (curArticleUnit.ArticlePro.ArticlLinkPointFirstMap.Count -1))
                {
                    lv = (curArticleUnit.ArticlePro.ArticlLinkPointFirstMap.Count -1);
                }
                aLinkProList = curArticleUnit.ArticlePro.ArticlLinkPointFirstMap[lv];
            }
            else if(curArticleUnit.EndPoint.name == curArticleUnit.ArticlePro.PointSecondName)
            {
                if(lv > (curArticleUnit.ArticlePro.ArticlLinkPointSecondMap.Count -1))
                {
                    lv = (curArticleUnit.ArticlePro.ArticlLinkPointSecondMap.Count -1);
                }
                aLinkProList = curArticleUnit.ArticlePro.ArticlLinkPointSecondMap[lv];
            }
            
            if(aLinkProList != null)
            {
                int article_id = 0;
                EnumLinkPointTy startPointTy = EnumLinkPointTy.e_Point_1;

                // Example: with probabilities 30, 50, 20, the array becomes cumulative, 30, 80,
                // 100, as the loop runs. A roll of 45 fails entry 0, weightBack becomes 30, and
                // the roll then matches entry 1 because 45 < 80. If the probabilities add up to
                // less than 100, a high roll matches nothing.
                int weightRandom = Random.Range(0, 100);
                float weightBack = 0;
                float[] probability = new float[aLinkProList.Count];

                for(int i = 0;i < aLinkProList.Count;i++)
                {
                    probability[i] = aLinkProList[i].Probability;
                }
                for(int j = 0;j < probability.Length;j++)
                {
                    if((weightRandom >= weightBack) &&(weightRandom < probability[j]))
                    {
                        article_id = aLinkProList[j].ID;
                        startPointTy = aLinkProList[j].LinkPointTy;
                        break;
                    }

                    weightBack += aLinkProList[j].Probability;
                    if((j + 1) < probability.Length)
                    {
                        probability[j + 1] += weightBack;
                    }
                }

                // Zero means no pick, so an entry whose ID is 0 or less is never used.
                if(article_id > 0)
                {
                    ArticleProperty article_pro = Singleton<PropertyManager>.Instance.GetArticlePro(article_id);
                    EnumLinkPointTy endPointTy = EnumLinkPointTy.e_Point_1;
                    EnumLinkPointTy startPointdir = EnumLinkPointTy.e_Point_2;

                    // endPointTy is passed as the new unit's start and startPointdir as its end.
                    // Linking at point 1 gives start 1 and end 2, so the unit is not mirrored;
                    // linking at point 2 gives start 2 and end 1, which mirrors it.
                    switch (startPointTy)
                    {
                        case EnumLinkPointTy.e_Point_1:
                            {
                                endPointTy = EnumLinkPointTy.e_Point_1;
                                startPointdir = EnumLinkPointTy.e_Point_2;
                            }
                            break;
                        case EnumLinkPointTy.e_Point_2:
                            {
                                endPointTy = EnumLinkPointTy.e_Point_2;
                                startPointdir = EnumLinkPointTy.e_Point_1;
                            }
                            break;
                    }

                    //创建文物
                    ArticleUnit endingUnit = new ArticleUnit(article_pro, endPointTy, startPointdir, false);
                    // isFirst is false, so the new unit gets its position only from this call.
                    curArticleUnit.LinkTo(endingUnit);
                    m_articleUnitList.Add(endingUnit);
                }
            }
        }
        /// <summary>
        /// While the current index is below 2, this only advances. At index 2 it destroys the first
        /// unit, so the former current unit moves to index 1. That unit, its predecessor and the
        /// role are shifted by one offset so it sits at RootPos, and the newly created unit becomes
        /// current at index 2.
        /// </summary>
        public void AddArticleUnit()
        {
            if(m_curIndex < (m_maxNum - 1))
            {
                m_curIndex++;
                m_curArticleUnit = m_articleUnitList[m_curIndex];

                return;
            }

            int roleLv = Global.CurRoleLv;

            m_articleUnitList[0].Destroy();
            m_articleUnitList.RemoveAt(0);

            LevelProperty lp = Singleton<PropertyManager>.Instance.GetLevelPro();
            // The offset that brings the former current segment to the level root; applying the
            // same offset to the other segment and the role keeps their relative placement.
            Vector3 unitMinus = lp.RootPos - m_articleUnitList[1].ArtObj.transform.position;
            m_articleUnitList[0].ArtObj.transform.position += unitMinus;
            m_articleUnitList[1].ArtObj.transform.position += unitMinus;
            m_role.att_roleObj.transform.position += unitMinus;
            // Called after the role has been shifted, so it uses the moved position.
            m_role.att_roleMotion.cameraFollow();

            ArticleUnit preArticle = m_articleUnitList[1];
            CreateArticleUnit(preArticle, roleLv);

            // If CreateArticleUnit added nothing, index 2 is out of range here.
            m_curArticleUnit = m_articleUnitList[2];
            m_curIndex = 2;
        }

        private void CreateRole(string prefab, PlayerProperty pp, PlayerLvNumerical npro, Vector3 initPos, EnumApDirection dirType)
        {
            m_role = new Role(prefab, pp, npro);
            m_role.initRole("Point", initPos, dirType);
        }

        /// <summary>
        /// The old role's position is read before the null check, so m_role must already exist. The
        /// new role starts at that position facing e_EadDown.
        /// </summary>
        public void changeRole()
        {
            //记录旧有的初始位置数据
            Vector3 roleInitpos = m_role.att_roleObj.transform.position;

            if(m_role!= null)
            {
                m_role.Dispose();
                m_role = null;
            }

            string shop_index = (Singleton<PlayerDataManager>.Instance.att_curshop_index + 1).ToString();
            PlayerProperty pp = Singleton<PropertyManager>.Instance.GetPlayerPro(shop_index);
            PlayerLvNumerical npro = Singleton<NumericalManager>.Instance.GetPlayerLvData(Global.CurRoleLv);
            CreateRole(Global.RolePrefabPrefix + pp.att_role_name, pp, npro, roleInitpos, EnumApDirection.e_EadDown);
        }

        public void setRoleTexture(bool isFever)
        {
            if(!isFever)
            {
                Material eye_mat = m_role.att_meshRanderer.material;
                // The texture slot is the role's id minus one; for example, id "3" uses slot 2 of
                // the chosen array.
                int num = System.Convert.ToInt32(m_role.att_pro_data.att_id) - 1;
                eye_mat.mainTexture = m_feverTexture.m_NoFeverTextures[num];
            }
            else
            {
                Material eye_mat = m_role.att_meshRanderer.material;
                int num = System.Convert.ToInt32(m_role.att_pro_data.att_id) - 1;
                eye_mat.mainTexture = m_feverTexture.m_FeverTextures[num];
            }
        }

        //////////////////////////////////////////////////////////////////////////
        const int m_maxNum = 3;     //文物链接总数
        ArticleUnit m_curArticleUnit;   //表示当前文物
        /// <summary>
        /// Ranges from 0 to 2 and always indexes m_curArticleUnit in m_articleUnitList.
        /// </summary>
        int m_curIndex;

        ObjectPool m_gosign_pool;
        GameObject m_gosign_obj;

        List<ArticleUnit> m_articleUnitList = new List<ArticleUnit>();  //表示总文物数
        string m_curFlyoverName;     //当前桥icon

        /// <summary>
        /// Set to 1 by BuildLevel and reastLevel and otherwise changed only through att_num.
        /// </summary>
        int m_c_num;         //链接次数

        Role m_role;        //角色

        /// <summary>
        /// Ten slots, matched to the assets P0 to P9 loaded by BuildLevel.
        /// </summary>
        Sprite[] m_perfect_sprites = new Sprite[10]; //l连接方块得分

        int m_bg_corN;      //背景颜色

        GameObject m_feverTextureObj;
        FeverTexture m_feverTexture;
    }
}
