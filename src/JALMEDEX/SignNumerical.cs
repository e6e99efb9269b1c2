/*
 * A sign-in reward row: an ID and two reward amounts read from the Id, Reward1 and Reward2 keys.
 * Its att_state is never set by Deserialize, so it starts at the enum's zero value and changes
 * only through its setter.
 */
using UnityEngine;
using LitJson;

namespace JALMEDEX
{
    public sealed class SignNumerical : IProperty
    {
        private int m_id;
        public int att_id { get { return m_id; } }

        private int m_reward1;
        public int att_reward1 { get { return m_reward1; } }

        private int m_reward2;
        public int att_reward2 { get { return m_reward2; } }


        private EnumSignState m_state;
        public EnumSignState att_state
        {
            get { return m_state; }
            set { m_state = value; }
        }

        public string DebugName { get { return string.Empty; } }

        public void Deserialize(JsonData jd)
        {
            this.m_id = Helper.GetIntByJson(jd["Id"]);
            this.m_reward1 = Helper.GetIntByJson(jd["Reward1"]);
            this.m_reward2 = Helper.GetIntByJson(jd["Reward2"]);
        }

        public JsonWriter Serialize(JsonWriter writer)
        {
            return writer;
        }
    }
}
