/*
 * Level-wide settings for data files: the player's initial level, the map root position, three
 * ratios and a list of article ID strings. Deserialize reads them from one JSON object, and
 * Serialize writes the same keys in the same order. The field initializers give defaults (a zero
 * root, ratios of 1 and an empty list) that last only until Deserialize overwrites them. Global
 * holds static fields with the same ratio names and defaults.
 */
using LitJson;
using UnityEngine;
using System.Collections.Generic;

namespace JALMEDEX
{
    public sealed class LevelProperty : IProperty
    {

        private int m_PlayerInitialLv;
        [EditorProperty("玩家初始等级", EnumPropertyType.e_Pt_Int)]
        public int PlayerInitialLv
        {
            get { return m_PlayerInitialLv; }
            set { m_PlayerInitialLv = value; }
        }

        private Vector3 m_RootPos = Vector3.zero;
        [EditorProperty("地图原点坐标", EnumPropertyType.e_Pt_Vector3)]
        public Vector3 RootPos
        {
            get { return m_RootPos; }
            set { m_RootPos = value; }
        }

        /// <summary>
        /// The three ratios default to 1, the same starting value as the Global fields of the same
        /// names.
        /// </summary>
        private float m_DisRatio = 1;
        [EditorProperty("路程系数", EnumPropertyType.e_Pt_Float)]
        public float DisRatio
        {
            get { return m_DisRatio; }
            set { m_DisRatio = value; }
        }

        private float m_PerfactRatio = 1;
        [EditorProperty("连击分系数", EnumPropertyType.e_Pt_Float)]
        public float PerfactRatio
        {
            get { return m_PerfactRatio; }
            set { m_PerfactRatio = value; }
        }

        private float m_PerfactAddRatio = 1;
        [EditorProperty("连击分加成", EnumPropertyType.e_Pt_Float)]
        public float PerfactAddRatio
        {
            get { return m_PerfactAddRatio; }
            set { m_PerfactAddRatio = value; }
        }

        /// <summary>
        /// Starts empty, so a level with no data serializes an empty list rather than null.
        /// </summary>
        private List<string> m_InitArticleIdList = new List<string>();
        [EditorProperty("初始生成的组件ID列表", EnumPropertyType.e_Pt_StringList)]
        public List<string> InitArticleIdList
        {
            get { return m_InitArticleIdList; }
            set { m_InitArticleIdList = value; }
        }

        /// <summary>
        /// A constant debug label, the same for every instance.
        /// </summary>
        public string DebugName { get { return "Level Pro"; } }

        public void Deserialize(JsonData jd)
        {
            this.m_PlayerInitialLv = Helper.GetIntByJson(jd["PlayerInitialLv"]);
            this.m_RootPos = Helper.GetVector3ByJson(jd["RootPos"]);
            this.m_DisRatio = Helper.GetFloatByJson(jd["DisRatio"]);
            this.m_PerfactRatio = Helper.GetFloatByJson(jd["PerfactRatio"]);
            this.m_PerfactAddRatio = Helper.GetFloatByJson(jd["PerfactAddRatio"]);
            // Replaces the list object with the one the helper returns. A reference taken earlier
            // to InitArticleIdList keeps pointing at the old list.
            this.m_InitArticleIdList = Helper.GetListStringByJson(jd["InitArticleIdList"]);
        }

        public JsonWriter Serialize(JsonWriter writer)
        {
            writer.WriteObjectStart();
            Helper.WriterJsonValue(ref writer, "PlayerInitialLv", m_PlayerInitialLv);
            Helper.WriterJsonValue(ref writer, "RootPos", m_RootPos);
            Helper.WriterJsonValue(ref writer, "DisRatio", m_DisRatio);
            Helper.WriterJsonValue(ref writer, "PerfactRatio", m_PerfactRatio);
            Helper.WriterJsonValue(ref writer, "PerfactAddRatio", m_PerfactAddRatio);
            Helper.WriterJsonValue(ref writer, "InitArticleIdList", m_InitArticleIdList);
            writer.WriteObjectEnd();
            return writer;
        }

    }
}
