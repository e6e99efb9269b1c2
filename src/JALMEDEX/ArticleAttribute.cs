/*
 * A MonoBehaviour on a road piece that stores its angle, its curve angles and two linked objects,
 * and resolves them against a direction sign set through SetDirRatio. The sign chooses which field
 * of each pair applies: a positive ratio selects the _1 fields and any other value selects the _2
 * fields, while GetAngle adds 180 degrees only when the ratio is negative. Call SetDirRatio before
 * the getters, because m_dirRatio starts at 0.
 */
using UnityEngine;

namespace JALMEDEX
{
    public class ArticleAttribute : MonoBehaviour
    {
        public EnumRoadType m_roadType;
        public float m_angle;
        public Sprite m_sprite;

        //Curve
        public EnumFlyoverState m_flyoverState;
        public float m_curve_angle;
        public float m_fiexd_dirAngle_1;
        public float m_fiexd_dirAngle_2;

        //link
        public GameObject m_curve_link_obj_1;
        public GameObject m_curve_link_obj_2;

        /// <summary>
        /// Direction multiplier. Its default of 0 makes GetDir return a zero vector and makes
        /// GetFiexdDir and GetCurveFrontObj pick the _2 fields.
        /// </summary>
        private int m_dirRatio;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void SetDirRatio(int r)
        {
            m_dirRatio = r;
        }

        public Vector3 GetDir()
        {
            Quaternion rotation = Quaternion.AngleAxis(m_angle, Vector3.forward);
            // Rotates up about the z axis by m_angle, then scales by the ratio. For example,
            // m_angle 90 with ratio -1 gives about (1, 0, 0), because a positive z rotation turns
            // up toward -x.
            Vector3 v = rotation * Vector3.up * m_dirRatio;

            return v;
        }

        public Vector3 GetFiexdDir()
        {
            Quaternion rotation;

            if (m_dirRatio > 0)
            {
                rotation = Quaternion.AngleAxis(m_fiexd_dirAngle_1, Vector3.forward);
            }
            else
            {
                rotation = Quaternion.AngleAxis(m_fiexd_dirAngle_2, Vector3.forward);
            }

            // A unit vector: only the sign of the ratio matters here, not its size.
            return rotation * Vector3.up;
        }


        public float GetAngle()
        {
            if (m_dirRatio < 0)
            {
                // Reverses the heading, so m_angle 30 with a negative ratio gives 210. A zero
                // ratio falls through and returns m_angle unchanged.
                return m_angle + 180;
            }

            return m_angle;
        }

        public GameObject GetCurveFrontObj()
        {
            if (m_dirRatio > 0)
            {
                return m_curve_link_obj_1;
            }

            return m_curve_link_obj_2;
        }

    }
}
