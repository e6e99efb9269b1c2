/*
 * Per-role player settings kept in data files: the role prefab and node names, roll, drift, shake
 * and sprint tuning, and a track effect with its position. Deserialize reads each value from a
 * JSON key named after its property (att_id, att_role_name and so on), and Serialize writes the
 * same keys in the same order. The field initializers supply defaults for a new instance, and
 * Deserialize replaces all of them.
 */
using LitJson;
using UnityEngine;

namespace JALMEDEX
{
    public sealed class PlayerProperty : IProperty
    {
        // 预制件路径
        public static readonly string PrefabPath = "Player/";

        /// <summary>
        /// Has no initializer, so it stays null until assigned or deserialized, unlike the name
        /// fields below, which start with defaults.
        /// </summary>
        private string m_id;
        [EditorProperty("ID", EnumPropertyType.e_Pt_String, Edit = false)]
        public string att_id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        private string m_role_name = string.Empty;
        [EditorProperty("角色预制件名", EnumPropertyType.e_Pt_String)]
        public string att_role_name
        {
            get { return m_role_name; }
            set { m_role_name = value; }
        }

        /// <summary>
        /// The defaults Node and Spine apply only to an instance built in code. A deserialized
        /// instance takes whatever the JSON holds.
        /// </summary>
        private string m_node_name = "Node";
        [EditorProperty("漂移节点名字", EnumPropertyType.e_Pt_String)]
        public string att_node_name
        {
            get { return m_node_name; }
            set { m_node_name = value; }
        }

        private string m_spine_name = "Spine";
        [EditorProperty("动画节点名字", EnumPropertyType.e_Pt_String)]
        public string att_spine_name
        {
            get { return m_spine_name; }
            set { m_spine_name = value; }
        }

        private float m_rollA_pro = 1f;
        [EditorProperty("向心力大小缩放比例", EnumPropertyType.e_Pt_Float)]
        public float att_rollA_pro
        {
            get { return m_rollA_pro; }
            set { m_rollA_pro = value; }
        }

        private float m_fixed_time = 0.2f;
        [EditorProperty("出弯时方向修正时间", EnumPropertyType.e_Pt_Float)]
        public float att_fixed_time
        {
            get { return m_fixed_time; }
            set { m_fixed_time = value; }
        }

        /// <summary>
        /// Defaults to 30, the only tuning default written as an integer literal. It is converted
        /// to float.
        /// </summary>
        private float m_drift_angle = 30;
        [EditorProperty("入弯车身偏移角度", EnumPropertyType.e_Pt_Float)]
        public float att_drift_angle
        {
            get { return m_drift_angle; }
            set { m_drift_angle = value; }
        }

        private float m_drift_time = 0.5f;
        [EditorProperty("入弯车身偏移时间", EnumPropertyType.e_Pt_Float)]
        public float att_drift_time
        {
            get { return m_drift_time; }
            set { m_drift_time = value; }
        }

        private float m_shake_speed = 10f;
        [EditorProperty("出弯晃动速率", EnumPropertyType.e_Pt_Float)]
        public float att_shake_speed
        {
            get { return m_shake_speed; }
            set { m_shake_speed = value; }
        }

        private float m_shake_time = 0.5f;
        [EditorProperty("出弯晃动时间", EnumPropertyType.e_Pt_Float)]
        public float att_shake_time
        {
            get { return m_shake_time; }
            set { m_shake_time = value; }
        }

        private float m_sprint_speed = 10f;
        [EditorProperty("冲刺速度", EnumPropertyType.e_Pt_Float)]
        public float att_sprint_speed
        {
            get { return m_sprint_speed; }
            set { m_sprint_speed = value; }
        }

        private string m_track_name = string.Empty;
        [EditorProperty("轨道特效", EnumPropertyType.e_Pt_String)]
        public string att_track_name
        {
            get { return m_track_name; }
            set { m_track_name = value; }
        }

        /// <summary>
        /// Defaults to Vector3.zero. Like the other Vector3 fields, it passes through the helper's
        /// Vector3 conversion in both directions.
        /// </summary>
        private Vector3 m_track_pos = Vector3.zero;
        [EditorProperty("轨道特效位置", EnumPropertyType.e_Pt_Vector3)]
        public Vector3 att_track_pos
        {
            get { return m_track_pos; }
            set { m_track_pos = value; }
        }


        /// <summary>
        /// The debug label is the role prefab name, which is empty by default rather than null.
        /// </summary>
        public string DebugName { get { return m_role_name; } }

        /// <summary>
        /// Each key is read through LitJson's indexer, so data that lacks a key throws
        /// KeyNotFoundException instead of keeping the field's default.
        /// </summary>
        public void Deserialize(JsonData jd)
        {
            this.m_id = Helper.GetStringByJson(jd["att_id"]);
            this.m_role_name = Helper.GetStringByJson(jd["att_role_name"]);
            this.m_node_name = Helper.GetStringByJson(jd["att_node_name"]);
            this.m_spine_name = Helper.GetStringByJson(jd["att_spine_name"]);
            this.m_rollA_pro = Helper.GetFloatByJson(jd["att_rollA_pro"]);
            this.m_fixed_time = Helper.GetFloatByJson(jd["att_fixed_time"]);
            this.m_drift_angle = Helper.GetFloatByJson(jd["att_drift_angle"]);
            this.m_drift_time = Helper.GetFloatByJson(jd["att_drift_time"]);
            this.m_shake_speed = Helper.GetFloatByJson(jd["att_shake_speed"]);
            this.m_shake_time = Helper.GetFloatByJson(jd["att_shake_time"]);
            this.m_sprint_speed = Helper.GetFloatByJson(jd["att_sprint_speed"]);
            this.m_track_name = Helper.GetStringByJson(jd["att_track_name"]);
            this.m_track_pos = Helper.GetVector3ByJson(jd["att_track_pos"]);
        }

        /// <summary>
        /// Writes the keys in the same order Deserialize reads them. Reading goes by key, so the
        /// order is not needed to load the data back.
        /// </summary>
        public JsonWriter Serialize(JsonWriter writer)
        {
            writer.WriteObjectStart();
            Helper.WriterJsonValue(ref writer, "att_id", m_id);
            Helper.WriterJsonValue(ref writer, "att_role_name", m_role_name);
            Helper.WriterJsonValue(ref writer, "att_node_name", m_node_name);
            Helper.WriterJsonValue(ref writer, "att_spine_name", m_spine_name);
            Helper.WriterJsonValue(ref writer, "att_rollA_pro", m_rollA_pro);
            Helper.WriterJsonValue(ref writer, "att_fixed_time", m_fixed_time);
            Helper.WriterJsonValue(ref writer, "att_drift_angle", m_drift_angle);
            Helper.WriterJsonValue(ref writer, "att_drift_time", m_drift_time);
            Helper.WriterJsonValue(ref writer, "att_shake_speed", m_shake_speed);
            Helper.WriterJsonValue(ref writer, "att_shake_time", m_shake_time);
            Helper.WriterJsonValue(ref writer, "att_sprint_speed", m_sprint_speed);
            Helper.WriterJsonValue(ref writer, "att_track_name", m_track_name);
            Helper.WriterJsonValue(ref writer, "att_track_pos", m_track_pos);
            writer.WriteObjectEnd();
            return writer;
        }

    }
}
