/*
 * A per-level player tuning row read from JSON: the level number, acceleration, maximum speed, a
 * base angle time and a prefact offset time. The values are set only by Deserialize and are
 * exposed through read-only att_ properties.
 */
using UnityEngine;
using LitJson;

namespace JALMEDEX
{
    public sealed class PlayerLvNumerical : IProperty
    {

        private int m_lv;
        public int att_lv { get { return m_lv; } }

        private float m_acceleration;
        public float att_acceleration { get { return m_acceleration; } }

        private float m_max_speed;
        public float att_max_speed { get { return m_max_speed; } }

        private float m_base_angle_time;
        public float att_base_angle_time { get { return m_base_angle_time; } }

        private float m_prefact_offset_time;
        public float att_prefact_offset_time { get { return m_prefact_offset_time; } }

        public string DebugName { get { return string.Empty; } }

        public void Deserialize(JsonData jd)
        {
            // The JSON keys use PascalCase (Lv, MaxSpeed, PrefactOffsetTime) while the properties
            // use att_ names. Renaming either side means updating the other.
            this.m_lv = Helper.GetIntByJson(jd["Lv"]);
            this.m_acceleration = Helper.GetFloatByJson(jd["Acceleration"]);
            this.m_max_speed = Helper.GetFloatByJson(jd["MaxSpeed"]);
            this.m_base_angle_time = Helper.GetFloatByJson(jd["BaseAngleTime"]);
            this.m_prefact_offset_time = Helper.GetFloatByJson(jd["PrefactOffsetTime"]);
        }

        public JsonWriter Serialize(JsonWriter writer)
        {
            return writer;
        }
    }
}
