/*
 * One weighted link entry: an ID, a probability and a link point type, read from and written to a
 * JSON object with the keys ID, Probability and LinkPointTy. ArticleProperty builds nested lists
 * of these entries for each of its two points.
 */
using System;
using LitJson;
using UnityEngine;

namespace JALMEDEX
{
    public sealed class ArticleLinkProperty : IProperty
    {

        private int m_ID;
        [EditorProperty("ID", EnumPropertyType.e_Pt_Int)]
        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        private float m_Probability; // 概率
        [EditorProperty("概率", EnumPropertyType.e_Pt_Float)]
        public float Probability
        {
            get { return m_Probability; }
            set { m_Probability = value; }
        }

        private EnumLinkPointTy m_LinkPointTy; // 连接点类型
        [EditorProperty("连接点", EnumPropertyType.e_Pt_Enum)]
        public EnumLinkPointTy LinkPointTy
        {
            get { return m_LinkPointTy; }
            set { m_LinkPointTy = value; }
        }

        /// <summary>
        /// The debug label is the ID as text.
        /// </summary>
        public string DebugName { get { return m_ID.ToString(); } }

        public void Deserialize(JsonData jd)
        {
            this.m_ID = Helper.GetIntByJson(jd["ID"]);
            this.m_Probability = Helper.GetFloatByJson(jd["Probability"]);
            // The enum is stored by member name, so renaming an EnumLinkPointTy member breaks
            // existing data. Enum.Parse throws ArgumentException for a name that matches no
            // member.
            this.m_LinkPointTy = (EnumLinkPointTy)Enum.Parse(typeof(EnumLinkPointTy), jd["LinkPointTy"].ToString());
        }

        public JsonWriter Serialize(JsonWriter writer)
        {
            writer.WriteObjectStart();
            Helper.WriterJsonValue(ref writer, "ID", m_ID);
            Helper.WriterJsonValue(ref writer, "Probability", m_Probability);
            // Written with ToString so that it matches the name-based parse in Deserialize.
            Helper.WriterJsonValue(ref writer, "LinkPointTy", m_LinkPointTy.ToString());
            writer.WriteObjectEnd();
            return writer;
        }
    }
}
