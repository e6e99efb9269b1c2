/*
 * Loads level, article and player property tables from JSON text assets and serves lookups by
 * index, integer ID or string ID. Init fills all three collections through the shared Load helper.
 * It then seeds Global.CurRoleLv from the first level row, so the level table needs at least one
 * row. Destroy empties the collections. The ID lookups return null and log an error when an ID is
 * absent.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using LitJson;

namespace JALMEDEX
{

    public sealed class PropertyManager : Singleton<PropertyManager>
    {

        List<LevelProperty> m_levelProperty = new List<LevelProperty>();
        Dictionary<int, ArticleProperty> m_articlePropertys = new Dictionary<int, ArticleProperty>();
        Dictionary<string, PlayerProperty> m_playerPropertys = new Dictionary<string, PlayerProperty>();

        public void Init()
        {



            // 读取level属性
            this.Load<LevelProperty>("GameData/LevelData", (LevelProperty lp) =>
            {

                m_levelProperty.Add(lp);
            });

            // 读取article属性
            this.Load<ArticleProperty>("GameData/ArticleData", (ArticleProperty ap) =>
            {
                // Article IDs must be unique: a repeated ID makes Dictionary.Add throw, and the
                // exception ends Init before the later tables load.
                m_articlePropertys.Add(ap.ID, ap);
            });

            //读取player属性
            this.Load<PlayerProperty>("GameData/PlayerData", (PlayerProperty fp) => {
                // Player rows are keyed by att_id, which must also be unique.
                m_playerPropertys.Add(fp.att_id, fp);
            });


            // This runs after the loads; an empty or missing level table makes the index throw.
            Global.CurRoleLv = m_levelProperty[0].PlayerInitialLv;
        }

        public void Destroy()
        {
            m_levelProperty.Clear();
            m_articlePropertys.Clear();
            m_playerPropertys.Clear();
        }

        // 统一读取数据
        public void Load<T>(string name, System.Action<T> handler) where T : IProperty, new()
        {
            // A missing asset only logs a warning. Otherwise each element of the "Property" array
            // becomes a new T passed to the handler, and the asset is unloaded afterwards.
            TextAsset ta = Singleton<ResourceManager>.Instance.LoadObject(name, typeof(TextAsset)) as TextAsset;
            if (ta == null)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("the {0} of resource is not exist!!!", name);
                Singleton<LogManager>.Instance.Log(sb.ToString(), LogManager.ELogType.ELT_Warning);
                return;
            }
			JsonData jsonData = JsonMapper.ToObject(ta.ToString().Trim());
            JsonData jdProperty = jsonData["Property"];
            for (int j = 0; j < jdProperty.Count; j++)
            {
                T t = new T();
                t.Deserialize(jdProperty[j]);
                handler(t);
            }
            Singleton<ResourceManager>.Instance.UnloadAsset(ta);
        }

        // 获取level属性
        public LevelProperty GetLevelPro()
        {
            // Only the first row is used as the level property; the result is null when the table
            // is empty.
            if (m_levelProperty.Count > 0)
            {
                return m_levelProperty[0];
            }
            return null;
        }

        // 获取article属性
        public ArticleProperty GetArticlePro(int id)
        {
            ArticleProperty ap = null;
            if (m_articlePropertys.TryGetValue(id, out ap))
            {
                return ap;
            }
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("the \"{0}\" of article is not exist!!!", id);
            Singleton<LogManager>.Instance.Log(sb.ToString(), LogManager.ELogType.ELT_Error);
            return null;
        }

        // 获取player属性
        public PlayerProperty GetPlayerPro(string id)
        {
            PlayerProperty pp = null;
            if (m_playerPropertys.TryGetValue(id, out pp))
            {
                return pp;
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("the \"{0}\" of player is not exist!!!", id);
            Singleton<LogManager>.Instance.Log(sb.ToString(), LogManager.ELogType.ELT_Error);
            return null;
        }
    }

}
