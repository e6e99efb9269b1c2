/*
 * Describes a road piece for data files: its prefab name, the player start position and facing,
 * two named points with directions, diamond positions, and for each point a list of lists of
 * ArticleLinkProperty entries. Deserialize fills every field from one JSON object, and Serialize
 * writes the same keys back. Enums are written as member names, and the link tables are written as
 * arrays of arrays of objects. During Deserialize the two link tables are appended to, not
 * replaced, while every other field is overwritten.
 */
using System;
using LitJson;
using UnityEngine;
using System.Collections.Generic;

namespace JALMEDEX
{
    public sealed class ArticleProperty : IProperty
    {
        // 预制件路径
        public static readonly string PrefabPath = "Road/";

        private int m_ID;
        [EditorProperty("ID", EnumPropertyType.e_Pt_Int, Edit = false)]
        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        private string m_Name; // 名字
        [EditorProperty("名称", EnumPropertyType.e_Pt_String)]
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        private string m_Description; // 描述
        [EditorProperty("描述", EnumPropertyType.e_Pt_String)]
        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        private string m_Prefab; // 预制件
        [EditorProperty("预制件", EnumPropertyType.e_Pt_String)]
        public string Prefab
        {
            get { return m_Prefab; }
            set { m_Prefab = value; }
        }

        private Vector3 m_PlayerOrigin; // 玩家起点
        [EditorProperty("玩家起点", EnumPropertyType.e_Pt_Vector3)]
        public Vector3 PlayerOrigin
        {
            get { return m_PlayerOrigin; }
            set { m_PlayerOrigin = value; }
        }

        private EnumApDirection m_PlayerDir; // 玩家起点的朝向
        [EditorProperty("玩家朝向", EnumPropertyType.e_Pt_Enum)]
        public EnumApDirection PlayerDir
        {
            get { return m_PlayerDir; }
            set { m_PlayerDir = value; }
        }

        private string m_PointFirstName;
        [EditorProperty("点1的名字", EnumPropertyType.e_Pt_String)]
        public string PointFirstName
        {
            get { return m_PointFirstName; }
            set { m_PointFirstName = value; }
        }

        private EnumApDirection m_PointFirstDir;
        [EditorProperty("点1的朝向", EnumPropertyType.e_Pt_Enum)]
        public EnumApDirection PointFirstDir
        {
            get { return m_PointFirstDir; }
            set { m_PointFirstDir = value; }
        }

        private string m_PointSecondName;
        [EditorProperty("点2的名字", EnumPropertyType.e_Pt_String)]
        public string PointSecondName
        {
            get { return m_PointSecondName; }
            set { m_PointSecondName = value; }
        }

        private EnumApDirection m_PointSecondDir;
        [EditorProperty("点2的朝向", EnumPropertyType.e_Pt_Enum)]
        public EnumApDirection PointSecondDir
        {
            get { return m_PointSecondDir; }
            set { m_PointSecondDir = value; }
        }

        /// <summary>
        /// Starts empty, so a new instance serializes an empty list. Deserialize swaps in the list
        /// object the helper returns rather than filling this one.
        /// </summary>
        private List<Vector3> m_DiamondsPosList = new List<Vector3>();
        [EditorProperty("钻石位置列表", EnumPropertyType.e_Pt_Vector3List)]
        public List<Vector3> DiamondsPosList
        {
            get { return m_DiamondsPosList; }
            set { m_DiamondsPosList = value; }
        }

        /// <summary>
        /// The debug label is the name, which stays null until it is set or read.
        /// </summary>
        public string DebugName { get { return m_Name; } }

        /// <summary>
        /// Each outer element is one JSON array of link entries from PointFirstLink, kept in file
        /// order. There is only a getter, so callers change the table in place.
        /// </summary>
        private List<List<ArticleLinkProperty>> m_ArticlLinkPointFirstMap = new List<List<ArticleLinkProperty>>();
        public List<List<ArticleLinkProperty>> ArticlLinkPointFirstMap
        {
            get { return m_ArticlLinkPointFirstMap; }
        }

        /// <summary>
        /// The same layout as the first table, filled from PointSecondLink.
        /// </summary>
        private List<List<ArticleLinkProperty>> m_ArticlLinkPointSecondMap = new List<List<ArticleLinkProperty>>();
        public List<List<ArticleLinkProperty>> ArticlLinkPointSecondMap
        {
            get { return m_ArticlLinkPointSecondMap; }
        }

        public void Deserialize(JsonData jd)
        {
            this.m_ID = Helper.GetIntByJson(jd["ID"]);
            this.m_Name = Helper.GetStringByJson(jd["Name"]);
            this.m_Description = Helper.GetStringByJson(jd["Description"]);
            this.m_Prefab = Helper.GetStringByJson(jd["Prefab"]);
            this.m_PlayerOrigin = Helper.GetVector3ByJson(jd["PlayerOrigin"]);
            // The enum fields are parsed from their member names. Enum.Parse is case-sensitive in
            // this form and throws for an unknown name.
            this.m_PlayerDir = (EnumApDirection)Enum.Parse(typeof(EnumApDirection), jd["PlayerDir"].ToString());
            this.m_PointFirstName = Helper.GetStringByJson(jd["PointFirstName"]);
            this.m_PointFirstDir = (EnumApDirection)Enum.Parse(typeof(EnumApDirection), jd["PointFirstDir"].ToString());
            this.m_PointSecondName = Helper.GetStringByJson(jd["PointSecondName"]);
            this.m_PointSecondDir = (EnumApDirection)Enum.Parse(typeof(EnumApDirection), jd["PointSecondDir"].ToString());
            this.m_DiamondsPosList = Helper.GetListVector3ByJson(jd["DiamondsPosList"]);
            // DeserializeLink adds to the existing lists. Calling Deserialize twice on one
            // instance therefore leaves both sets of link entries in the tables.
            DeserializeLink(m_ArticlLinkPointFirstMap, jd["PointFirstLink"]);
            DeserializeLink(m_ArticlLinkPointSecondMap, jd["PointSecondLink"]);
        }

        public JsonWriter Serialize(JsonWriter writer)
        {
            writer.WriteObjectStart();
            Helper.WriterJsonValue(ref writer, "ID", m_ID);
            Helper.WriterJsonValue(ref writer, "Name", m_Name);
            Helper.WriterJsonValue(ref writer, "Description", m_Description);
            Helper.WriterJsonValue(ref writer, "Prefab", m_Prefab);
            Helper.WriterJsonValue(ref writer, "PlayerOrigin", m_PlayerOrigin);
            Helper.WriterJsonValue(ref writer, "PlayerDir", m_PlayerDir.ToString());
            Helper.WriterJsonValue(ref writer, "PointFirstName", m_PointFirstName);
            Helper.WriterJsonValue(ref writer, "PointFirstDir", m_PointFirstDir.ToString());
            Helper.WriterJsonValue(ref writer, "PointSecondName", m_PointSecondName);
            Helper.WriterJsonValue(ref writer, "PointSecondDir", m_PointSecondDir.ToString());
            Helper.WriterJsonValue(ref writer, "DiamondsPosList", m_DiamondsPosList);
            // The link tables are written last, each as a named array of arrays, under the same
            // keys Deserialize reads.
            SerializeLink("PointFirstLink", m_ArticlLinkPointFirstMap, ref writer);
            SerializeLink("PointSecondLink", m_ArticlLinkPointSecondMap, ref writer);
            writer.WriteObjectEnd();
            return writer;
        }

        /// <summary>
        /// Reads a JSON array of arrays. For example, [[a,b],[c]] appends two inner lists holding 2
        /// and 1 entries, each entry built with ArticleLinkProperty.Deserialize. An empty outer
        /// array adds nothing.
        /// </summary>
        private void DeserializeLink(List<List<ArticleLinkProperty>> linkList, JsonData jd)
        {
            for (int idx = 0; idx < jd.Count; ++idx)
            {
                List<ArticleLinkProperty> arr = new List<ArticleLinkProperty>();
                for (int idxJ = 0; idxJ < jd[idx].Count; ++idxJ)
                {
                    ArticleLinkProperty link = new ArticleLinkProperty();
                    link.Deserialize(jd[idx][idxJ]);
                    arr.Add(link);
                }
                linkList.Add(arr);
            }
        }

        /// <summary>
        /// Writes the property name, then one JSON array for each inner list holding its entries'
        /// objects. An empty table writes []. The writer is reassigned from each entry's Serialize,
        /// and ref hands that writer back to the caller.
        /// </summary>
        private void SerializeLink(string name, List<List<ArticleLinkProperty>> linkList, ref JsonWriter writer)
        {
            writer.WritePropertyName(name);
            writer.WriteArrayStart();
            for (int idx = 0; idx < linkList.Count; ++idx)
            {
                writer.WriteArrayStart();
                for (int idxJ = 0; idxJ < linkList[idx].Count; ++idxJ)
                {
                    // Each entry writes a complete JSON object of its own.
                    writer = linkList[idx][idxJ].Serialize(writer);
                }
                writer.WriteArrayEnd();
            }
            writer.WriteArrayEnd();
        }
    }
}
