/*
 * A task definition row read from JSON: an ID, a task type, two descriptions, a step target and
 * diamond amounts. Those values are read-only. att_state and att_cur_step have setters and are
 * never loaded, so they hold values assigned at runtime and Deserialize leaves them untouched.
 */
using System;
using UnityEngine;
using LitJson;

namespace JALMEDEX
{
    public sealed class PlayerTaskNumerical : IProperty
    {
        private int m_id;
        public int att_id { get { return m_id; } }

        private EnumTaskType m_type;
        public EnumTaskType att_type { get { return m_type; } }

        private string m_describe;
        public string att_describe { get { return m_describe; } }

        private string m_describe_en;
        public string att_describe_en { get { return m_describe_en; } }

        private int m_step;
        public int att_step { get { return m_step; } }

        private int m_reward_diamond;
        public int att_reward_diamond { get { return m_reward_diamond; } }

        private int m_skip_diamond;
        public int att_skip_diamond { get { return m_skip_diamond; } }


        /// <summary>
        /// Not set by Deserialize, so a fresh instance starts at the enum's zero value with
        /// att_cur_step at 0.
        /// </summary>
        private EnumTaskState m_state;
        public EnumTaskState att_state
        {
            get { return m_state; }
            set { m_state = value; }
        }

        private int m_cur_step;
        public int att_cur_step
        {
            get { return m_cur_step; }
            set { m_cur_step = value; }
        }

        public string DebugName { get { return string.Empty; } }

        public void Deserialize(JsonData jd)
        {
            this.m_id = Helper.GetIntByJson(jd["Id"]);
            // The type comes as an enum member name, and an unknown name makes Enum.Parse throw.
            this.m_type = (EnumTaskType)Enum.Parse(typeof(EnumTaskType), jd["Type"].ToString());
            this.m_describe = Helper.GetStringByJson(jd["Describe"]);
            // The English description is read from the Describe2 key, not from a key named after
            // the field.
            this.m_describe_en = Helper.GetStringByJson(jd["Describe2"]);
            this.m_step = Helper.GetIntByJson(jd["Step"]);
            this.m_reward_diamond = Helper.GetIntByJson(jd["RewardDiamond"]);
            this.m_skip_diamond = Helper.GetIntByJson(jd["SkipDiamond"]);
        }

        public JsonWriter Serialize(JsonWriter writer)
        {
            return writer;
        }
    }
}
