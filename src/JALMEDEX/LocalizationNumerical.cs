/*
 * One localization row: a key with its English and Chinese text, read from the Key, EN and CN
 * fields of a JSON object and exposed read-only.
 */
using UnityEngine;
using LitJson;

namespace JALMEDEX
{
	public sealed class LocalizationNumerical : IProperty
    {

        /// <summary>
        /// Only Deserialize sets these fields. The properties expose them without setters.
        /// </summary>
        private string m_key;
        public string att_key { get { return m_key; } }

        private string m_En;
        public string att_En { get { return m_En; } }

        private string m_Cn;
        public string att_Cn { get { return m_Cn; } }

        public string DebugName { get { return string.Empty; } }

        public void Deserialize(JsonData jd)
        {
            this.m_key = Helper.GetStringByJson(jd["Key"]);
            this.m_En = Helper.GetStringByJson(jd["EN"]);
            this.m_Cn = Helper.GetStringByJson(jd["CN"]);
        }

        public JsonWriter Serialize(JsonWriter writer)
        {
            return writer;
        }
    }
}
