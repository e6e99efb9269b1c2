/*
 * Holds a random-seeding call and two matrix helpers. BuildMatrix4x4 places three axis vectors as
 * the first three columns and a position as the fourth. MatrixToQuaternion reads the rotation back
 * out of such a matrix's upper 3×3 block.
 */
using System;
using UnityEngine;

namespace JALMEDEX.MathFunc
{
    /// <summary>
    /// 数学基础函数
    /// </summary>
    public static class MathBase
    {
        /// <summary>
        /// 以时间为种子初始化随机数（关卡生成使用UnityEngine.Random）
        /// </summary>
        public static void InitBase( )
        {
            // Ticks are cast to int, so only the low 32 bits seed the generator, which still
            // differs from run to run.
            UnityEngine.Random.InitState( ( int )DateTime.Now.Ticks );
        }
        /// <summary>
        /// 由三个轴（列）和位置构造矩阵
        /// </summary>
        public static Matrix4x4 BuildMatrix4x4( Vector3 x, Vector3 y, Vector3 z, Vector3 position )
        {
            // Starting from identity leaves the bottom row as 0 0 0 1.
            Matrix4x4 m = Matrix4x4.identity;
            m.m00 = x.x; m.m01 = y.x; m.m02 = z.x; m.m03 = position.x;
            m.m10 = x.y; m.m11 = y.y; m.m12 = z.y; m.m13 = position.y;
            m.m20 = x.z; m.m21 = y.z; m.m22 = z.z; m.m23 = position.z;

            return m;
        }
        /// <summary>
        /// 取矩阵的旋转
        /// </summary>
        public static Quaternion MatrixToQuaternion( Matrix4x4 m )
        {
            // Branch on the largest diagonal term to keep the square root away from zero.
            float trace = m.m00 + m.m11 + m.m22;
            // For the identity matrix the trace is 3, s is 4, and the result is (0, 0, 0, 1).
            if( trace > 0.0f )
            {
                float s = Mathf.Sqrt( trace + 1.0f ) * 2.0f;
                return new Quaternion( ( m.m21 - m.m12 ) / s, ( m.m02 - m.m20 ) / s, ( m.m10 - m.m01 ) / s, 0.25f * s );
            }
            // Otherwise the largest of m00, m11 and m22 picks which of x, y or z gets the 0.25·s
            // part.
            if( m.m00 > m.m11 && m.m00 > m.m22 )
            {
                float s = Mathf.Sqrt( 1.0f + m.m00 - m.m11 - m.m22 ) * 2.0f;
                return new Quaternion( 0.25f * s, ( m.m01 + m.m10 ) / s, ( m.m02 + m.m20 ) / s, ( m.m21 - m.m12 ) / s );
            }
            if( m.m11 > m.m22 )
            {
                float s = Mathf.Sqrt( 1.0f + m.m11 - m.m00 - m.m22 ) * 2.0f;
                return new Quaternion( ( m.m01 + m.m10 ) / s, 0.25f * s, ( m.m12 + m.m21 ) / s, ( m.m02 - m.m20 ) / s );
            }
            float t = Mathf.Sqrt( 1.0f + m.m22 - m.m00 - m.m11 ) * 2.0f;
            return new Quaternion( ( m.m02 + m.m20 ) / t, ( m.m12 + m.m21 ) / t, 0.25f * t, ( m.m10 - m.m01 ) / t );
        }
    }
}
