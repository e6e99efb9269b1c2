/*
 * Drives one player vehicle on a 2D plane each frame. A state field picks which integration steps
 * update() runs, and public calls switch that state. addRollForce puts the vehicle into circular
 * motion around a pointer. clearRollForce ends that motion and can ease the heading toward a given
 * direction. setSprint starts a timed speed burst toward the end of a road piece. Velocity,
 * position, rotation, camera position and the tilt and scale of the child nodes are written here,
 * while speeds and timings come from the two property objects; update() moves nothing in the
 * static state, and activateMotion leaves it.
 */
using UnityEngine;

namespace JALMEDEX
{
    public sealed class RoleMotion
    {
        //选手类
        public RoleMotion(Transform owner, PlayerProperty pro, PlayerLvNumerical npro, Camera camera)
        {
            m_camera = camera;
            m_pro_data = pro;
            m_numpro_data = npro;
            m_role_obj = owner;
            // Both child transforms are found by names stored in the property data, and the Spine
            // components are read from the spine child; the camera is then placed 10 units back
            // along -Z over the role so the first frame is already framed.
            m_node_obj = Helper.Find(m_role_obj, m_pro_data.att_node_name);
            m_spine_obj = Helper.Find(m_role_obj, m_pro_data.att_spine_name);
            m_skeletonAnimation = m_spine_obj.GetComponent<Spine.Unity.SkeletonAnimation>();
            m_meshRenderer = m_spine_obj.GetComponent<MeshRenderer>();
            m_camera.transform.position = m_role_obj.position + Vector3.back * 10;
        }
        private Camera m_camera;                    //玩家世界摄像机
        private PlayerProperty m_pro_data;           //玩家速度属性数据对象
        private PlayerLvNumerical m_numpro_data;     //玩家数值属性数据对象
        private Transform m_role_obj;             //玩家节点对象
        private Transform m_node_obj;             //玩家上的机车对象     
        private Transform m_spine_obj;            //Spine节点
        private EnumMotionState m_motion_state;   //当前运动状态
        private float m_max_speed;                  //最大速度
        private float m_a_forward_len;              //fly加速度值
        private float m_rollA_acc_len;               //涡轮力（可直接求出物体的加速度）

        private float m_tangent_sdir;                 //涡轮力切线方向(-1表示抬头向左,1表示抬头向右)
        private Vector3 m_v;                         //当前速度
        private float m_node_angle;                 //node节点当前倾斜角度
        private float m_drift_angle;                //漂移总角度
        private float m_drift_t;                   //漂移时间
        private float m_drift_a;                   //来时角度
        private float m_target_angle;                //目标角度
        private float m_turn_t;                      //转角时间
        private Vector3 m_temp_dir;                    //暂时方向
        private float m_shake_t;                    //摇摆时间
        private float m_shake_s_angle;                 //摇摆总角度
        private float m_shake_add;                   //摇摆值变化参数
        //选手冲刺相关
        private float m_role_sprint_t;                 //冲刺计数单位
        private float m_role_sprint_at;                 //一次最大冲刺时间
        private float m_role_sprint_ht;                 //加速冲刺时间
        private float m_role_sprint_vMin;               //加速阶段速度最小值
        private float m_role_sprint_vMax;               //加速阶段速度最大值
        private Vector3 m_sprint_end_dir;               //冲刺时结束时刻方向

        private Spine.Unity.SkeletonAnimation m_skeletonAnimation;
		private MeshRenderer m_meshRenderer;

        public Transform att_node_obj { get { return m_node_obj; } }
        public Transform att_spine_obj { get { return m_spine_obj; } }
        public float att_rollA_acc_len { get { return m_rollA_acc_len; } }
        public float att_mv_len { get { return m_v.magnitude; } }
		public MeshRenderer att_meshRenderer { get { return m_meshRenderer; } }
        //Camera 跟随
        public void cameraFollow()
        {
            // Keeps the camera on the role's x and y while holding it 10 units toward -Z; the same
            // offset is written in the constructor, in resetMotion and on every forward step.
            m_camera.transform.position = m_role_obj.position + Vector3.back * 10;
        }
        //返回Spine节点对象
        public Transform getSpineTran()
        {
            return m_spine_obj;
        }
        //选手 level 改变
        public void levelChange(PlayerLvNumerical ppn)
        {
            // The new cap and acceleration apply at once; during a sprint, updateSprint overwrites
            // the cap each frame until the sprint ends and reloads both values from this object.
            m_numpro_data = ppn;
            m_max_speed = m_numpro_data.att_max_speed;
            m_a_forward_len = m_numpro_data.att_acceleration;
        }
        //激活运动
        public void activateMotion()
        {
            // Switches out of the static state so update() starts integrating, and loads the
            // acceleration and speed cap from the current level data.
            m_motion_state = EnumMotionState.e_Rms_Goforward;
            m_a_forward_len = m_numpro_data.att_acceleration;
            m_max_speed = m_numpro_data.att_max_speed;
        }
        //重置角度
        public void resetMotion(float angle)
        {
            // Clears the tilt of the vehicle node and the sprint scale, recenters the camera and
            // loops the idle clip.
            m_node_obj.localRotation = Quaternion.identity;
            m_node_angle = 0;
            m_spine_obj.localScale = new Vector3(1, 1, 1);
            m_camera.transform.position = m_role_obj.position + Vector3.back * 10;
            playAnimation("daiji");
        }
        //冻结角色
        public void freezeMotion()
        {
            // Zeroing the drift, turn and shake timers stops their node animations from resuming
            // after reactivation, because those updaters act only while their timer is nonzero;
            // the sprint counter restarts at zero too.
            m_motion_state = EnumMotionState.e_Rms_Static;
            m_a_forward_len = 0;
            m_rollA_acc_len = 0;
            m_v = Vector3.zero;
            m_drift_t = 0;
            m_turn_t = 0;
            m_shake_t = 0;
            m_role_sprint_t = 0;
        }
        //最大速度
        public void maxSpeed()
        {
            // Snaps velocity to the current cap along the role's up axis, skipping the
            // acceleration phase.
            m_v = m_role_obj.up * m_max_speed;
        }
        //updateGoForwardMotion
        void updateGoForwardMotion(float fTick)
        {
            // Acceleration is the forward thrust along the role's up axis plus, while a roll force
            // is active, a centripetal part along its right axis signed by the turn side, so the
            // path curves toward the pointer.
            Vector3 fRollAV = Vector3.zero;
            if (m_rollA_acc_len > 0)
            {
                fRollAV = m_tangent_sdir * m_role_obj.right * m_rollA_acc_len;
            }
            Vector3 fFlyAV = m_role_obj.up * m_a_forward_len;
            Vector3 fAcc = fFlyAV + fRollAV;
            //update velocity
            m_v += fAcc * fTick;
            // Squared magnitudes are compared to avoid a square root; e.g. cap 10 and velocity (8,
            // 8), length about 11.31, is rescaled to about (7.07, 7.07), keeping its direction.
            if (m_v.sqrMagnitude > m_max_speed * m_max_speed)
            {
                m_v = m_v.normalized * m_max_speed;
            }
            //update position
            m_role_obj.position += m_v * fTick;
            m_camera.transform.position = m_role_obj.position + Vector3.back * 10;
        }
        //updateDirectionMotion
        void updateDirectionMotion(float fTick)
        {
            // Derives a frame from the velocity: its direction, a perpendicular in the XY plane
            // from the cross product with -Z, and world +Z, then hands them to the matrix helper
            // to set the role's rotation.
            Vector3 fZAxis = m_v.normalized;
            Vector3 fXAxis = Vector3.Cross(Vector3.back, fZAxis);
            fXAxis.Normalize();
            Vector3 fYAxis = fZAxis;
            Vector3 fMoveDir = Vector3.forward;
            Matrix4x4 fRotMat = MathFunc.MathBase.BuildMatrix4x4(fXAxis, fYAxis, fMoveDir, Vector3.zero);
            Quaternion fRot = MathFunc.MathBase.MatrixToQuaternion(fRotMat);
            m_role_obj.rotation = fRot;
        }
        //动态校正方向
        void updateFixedDirMotion(float fTick)
        {
            // Rotates the heading saved in m_temp_dir by a fraction of m_target_angle that grows
            // as m_turn_t counts down, keeping the speed; e.g. fixed time 0.5 with 0.25 left gives
            // rate 0.5, so half the target angle. Rotating the saved start direction, not the
            // current velocity, makes each frame's angle absolute rather than cumulative.
            if (m_turn_t != 0)
            {
                if (m_turn_t < 0)
                {
                    // Once the timer passes zero, this frame applies the full target angle and the
                    // state falls back to forward motion, unless a swerve or sprint has already
                    // taken over.
                    m_turn_t = 0;
                    if (m_motion_state != EnumMotionState.e_Rms_Swerve && m_motion_state != EnumMotionState.e_Rms_Sprint)
                    {
                        m_motion_state = EnumMotionState.e_Rms_Goforward;
                    }
                }
                float fRate = 1.0f - m_turn_t / m_pro_data.att_fixed_time;
                float fAngle = Mathf.Lerp(0, m_target_angle, fRate);
                Vector3 fNewDir = (Quaternion.AngleAxis(fAngle, Vector3.forward) * m_temp_dir).normalized;
                m_v = m_v.magnitude * fNewDir;
                m_turn_t -= fTick;
            }
        }
        //冲刺
        void updateSprint(float fTick)
        {
            // A sprint is two halves of length m_role_sprint_ht: the first raises the speed cap
            // from vMin to vMax and scales the Spine node from 1 to 2, the second reverses both;
            // actual speed still rises through the sprint acceleration set in setSprint.
            m_role_sprint_t += fTick;
            if (m_role_sprint_t >= m_role_sprint_at)
            {
                // At the end, the normal cap and acceleration are restored and velocity is turned
                // onto the road direction captured at sprint start, keeping its speed.
                m_role_sprint_t = 0;
                m_motion_state = EnumMotionState.e_Rms_Goforward;
                m_max_speed = m_numpro_data.att_max_speed;
                m_a_forward_len = m_numpro_data.att_acceleration;
                //校正方向
                m_v = m_sprint_end_dir * m_v.magnitude;
                m_spine_obj.localScale = new Vector3(1, 1, 1);
                return;
            }
            else if (m_role_sprint_t <= m_role_sprint_ht)
            {
                float fRate = m_role_sprint_t / m_role_sprint_ht;
                float fLerp = Mathf.Lerp(m_role_sprint_vMin, m_role_sprint_vMax, fRate);
                m_max_speed = fLerp;
                float scal = Mathf.Lerp(1, 2, fRate);
                m_spine_obj.localScale = new Vector3(scal, scal, 1);
            }
            else
            {
                // The rate is measured from the midpoint, e.g. ht 2 and t 3 gives 0.5, so the cap
                // sits halfway between vMax and vMin.
                float fRate1 = (m_role_sprint_t - m_role_sprint_ht) / m_role_sprint_ht;
                float fLerp1 = Mathf.Lerp(m_role_sprint_vMax, m_role_sprint_vMin, fRate1);
                m_max_speed = fLerp1;
                float scal = Mathf.Lerp(2, 1, fRate1);
                m_spine_obj.localScale = new Vector3(scal, scal, 1);
            }

        }
        //漂移时的车头起伏动画
        void updateInDriftNodeMotion(float fTick)
        {
            // Tweens the vehicle node's roll from the tilt it had when the drift began (m_drift_a)
            // to the drift tilt as m_drift_t counts down over att_drift_time; a timer clamped to
            // zero yields rate 1, the exact target.
            if (m_drift_t != 0)
            {
                if (m_drift_t < 0)
                {
                    m_drift_t = 0;
                }
                float fRate = 1.0f - m_drift_t / m_pro_data.att_drift_time;
                m_node_angle = Mathf.Lerp(m_drift_a, m_drift_angle, fRate);
                m_node_obj.localRotation = Quaternion.AngleAxis(m_node_angle, Vector3.forward);
                m_drift_t -= fTick;
            }
        }
        /**漂移状态结束车头摆动动画(衰减振荡摆动)
            m_shake_add:叠加变化值
        */
        void updateOutDriftNodeMotion(float fTick)
        {
            // Damped swing after a drift: angle is cos(phase) times a factor falling linearly from
            // 1 to 0 over att_shake_time times the tilt at release; e.g. shake time 1, 0.5 left,
            // start tilt 20 and phase 0 gives 10. The phase grows by att_shake_speed per second,
            // which sets the swing frequency.
            if (m_shake_t != 0)
            {
                if (m_shake_t < 0)
                {
                    m_shake_t = 0;
                }
                float fRate = 1.0f - m_shake_t / m_pro_data.att_shake_time;
                float fDecayArg = Mathf.Lerp(1, 0, fRate);
                m_node_angle = Mathf.Cos(m_shake_add) * fDecayArg * m_shake_s_angle;
                m_node_obj.localRotation = Quaternion.AngleAxis(m_node_angle, Vector3.forward);
                m_shake_add += fTick * m_pro_data.att_shake_speed; //摆动速度
                m_shake_t -= fTick;
            }
        }
        /*分情况更新角色运动
        1：当前运动状态是否静止状态
        2：不同的运动状态例如往前运动，水平转向，方向修正。都有自己的计算逻辑
                                            运动函数
        3：冲刺状态的运动状态逻辑会复杂一些
        4：运动函数的刷新是跟帧率有关的
        */
        public bool update(float fTick)
        {
            // Returns false only in the static state. Step order matters: in the correction state
            // the heading is rotated after the position step and before the rotation is rebuilt
            // from it, and in the sprint state updateSprint sets the speed cap before the forward
            // step clamps to it.
            bool fisMoving = true;
            switch (m_motion_state)
            {
                case EnumMotionState.e_Rms_Static:
                    fisMoving = false;
                    break;
                case EnumMotionState.e_Rms_Goforward:
                    updateGoForwardMotion(fTick);
                    updateDirectionMotion(fTick);
                    updateOutDriftNodeMotion(fTick);
                    break;
                case EnumMotionState.e_Rms_Swerve:
                    updateGoForwardMotion(fTick);
                    updateDirectionMotion(fTick);
                    updateInDriftNodeMotion(fTick);
                    break;
                case EnumMotionState.e_Rms_DirCorrect:
                    updateGoForwardMotion(fTick);
                    updateFixedDirMotion(fTick);
                    updateDirectionMotion(fTick);
                    updateOutDriftNodeMotion(fTick);
                    break;
                case EnumMotionState.e_Rms_Sprint:
                    updateSprint(fTick);
                    updateGoForwardMotion(fTick);
                    updateDirectionMotion(fTick);
                    updateOutDriftNodeMotion(fTick);
                    break;
            }
            return fisMoving;
        }
        //addRollForce
        public void addRollForce(Vector3 rollPointer)
        {
            // Vector from role to pointer at the role's z; the needed centripetal acceleration is
            // v²/r, e.g. speed 6 at radius 3 gives 12.
            Vector3 centripetal = new Vector3(rollPointer.x, rollPointer.y, m_role_obj.position.z) - new Vector3(m_role_obj.position.x, m_role_obj.position.y, m_role_obj.position.z);
            float fCenpMag = centripetal.magnitude;
            float fVelSqrMagnitude = m_v.sqrMagnitude;
            float fInvMagnitude = 1.0f / fCenpMag;
            m_rollA_acc_len = fVelSqrMagnitude * fInvMagnitude; //求出圆周加速度
            //计算左右转向
            Vector3 fNodeUp = new Vector3(m_role_obj.up.x, m_role_obj.up.y, m_role_obj.position.z);
            fNodeUp.Normalize();
            Vector3 fCenNormal = centripetal.normalized;
            // A negative z in the cross product means the pointer lies to the right of the
            // heading, so the tangent sign is 1 and the roll acceleration points along +right,
            // toward the pointer.
            if (Vector3.Cross(fNodeUp, fCenNormal).z < 0)
            {
                m_tangent_sdir = 1;
                //方向右
                playAnimation("youzhuan");
            }
            else
            {
                m_tangent_sdir = -1;
                //方向左
                playAnimation("zuozhuan");
            }
            // The tangent is perpendicular to the signed centre direction in the XY plane, e.g. a
            // pointer straight right of a role facing (0, 1, 0) gives (1, 0, 0) and tangent (0, 1,
            // 0); velocity is set along the tangent at unchanged speed so thrust plus v²/r bends
            // the path around the pointer.
            Vector3 fAssistAxis = m_tangent_sdir * centripetal.normalized;
            Vector3 fXAxis = Vector3.Cross(fAssistAxis, Vector3.back).normalized;
            Vector3 fYAxis = Vector3.forward;
            Matrix4x4 fRotMat = MathFunc.MathBase.BuildMatrix4x4(fAssistAxis, fXAxis, fYAxis, Vector3.zero);
            Quaternion fRot = MathFunc.MathBase.MatrixToQuaternion(fRotMat);
            m_role_obj.rotation = fRot;
            //设置速度方向
            m_v = m_v.magnitude * fXAxis;
            m_motion_state = EnumMotionState.e_Rms_Swerve;
            //车头动画
            m_drift_angle = -m_tangent_sdir * m_pro_data.att_drift_angle;
            if (m_node_angle != m_drift_angle)
            {
                m_drift_t = m_pro_data.att_drift_time;  //漂移时间
                m_drift_a = m_node_angle;    //车头摆动角度
            }
            Helper.PlayAudio("Drift", 3);
        }
        //clearRollForce
        public void clearRollForce(bool isFix, Vector3 fixDir)
        {
            // Ending the roll force zeroes the centripetal term. With isFix, the signed angle
            // about +Z from the current heading to fixDir is eased in over att_fixed_time by
            // updateFixedDirMotion, and the node swing starts from whatever tilt the drift
            // reached.
            m_rollA_acc_len = 0;
            if (isFix)
            {
                m_motion_state = EnumMotionState.e_Rms_DirCorrect;
                float fRAngle = Vector3.SignedAngle(m_role_obj.up, fixDir, Vector3.forward);
                if (fRAngle != 0)
                {
                    m_target_angle = fRAngle;
                    m_temp_dir = m_role_obj.up;
                    m_turn_t = m_pro_data.att_fixed_time;    //动态校正时间
                }
                m_shake_t = m_pro_data.att_shake_time;
                m_shake_s_angle = m_node_angle;
                m_shake_add = 0f;
            }
            else
            {
                m_motion_state = EnumMotionState.e_Rms_Goforward;
            }
            playAnimation("daiji");
            Helper.StopAudio("Drift", false);
        }
        //setSprint
        public void setSprint(ArticleAttribute curRoad)
        {
            // Sprint acceleration replaces normal thrust. The target is the road piece's centre
            // plus its direction times half its Y scale; half the distance is covered
            // accelerating, solving s = v0·t + a·t²/2 for t. E.g. v0 4, a 2, distance 24 gives s
            // 12, t = (−4 + √64)/2 = 2, peak speed 4 + 2·2 = 8 and a sprint lasting 4.
            m_a_forward_len = m_pro_data.att_sprint_speed;
            // Every position in this method lies in the Z = 0 plane, so the distance is purely XY.
            float fRolePosZ = 0;
            //该路面板块结束点位置
            Vector3 fRoad_LFoment = curRoad.GetDir() * (curRoad.gameObject.transform.localScale.y * 0.5f);
            Vector3 fRoadPos = new Vector3(curRoad.gameObject.transform.position.x, curRoad.gameObject.transform.position.y, fRolePosZ) +
                new Vector3(fRoad_LFoment.x, fRoad_LFoment.y, fRolePosZ);
            //两个位置的距离
            Vector3 fDistanceV = fRoadPos - new Vector3(m_role_obj.transform.position.x, m_role_obj.transform.position.y, fRolePosZ);
            //加速距离的二分之一的距离
            float fLov = fDistanceV.magnitude * 0.5f;
            //记录冲刺速度最小值和最大值
            float fFv0 = m_v.magnitude;
            float fa = m_a_forward_len;
            float td = (-fFv0 + Mathf.Sqrt(fFv0 * fFv0 + 2f * fa * fLov)) / fa;
            float tt = fFv0 + fa * td;
            //初始化冲刺相关数值
            m_role_sprint_t = 0;
            m_role_sprint_ht = td;
            m_role_sprint_at = td * 2;
            m_role_sprint_vMin = fFv0;
            m_role_sprint_vMax = tt;
            m_sprint_end_dir = curRoad.GetDir();
            // Velocity is aimed straight at the road end for the sprint at unchanged speed; the
            // road's own direction is kept for the end.
            m_v = fDistanceV.normalized * m_v.magnitude;
            m_motion_state = EnumMotionState.e_Rms_Sprint;
            Helper.PlayAudio("Jump", 1);
        }
        /*动画播放切换
         名字分别为:biandao，daiji，youzhuan，zuozhuan
         俯冲：fuchong*/
        public void playAnimation(string name)
        {
            // Resetting to the setup pose and clearing all tracks first keeps bone poses from the
            // previous clip out of the new one, which then loops on track 0.
            m_skeletonAnimation.skeleton.SetToSetupPose();
            m_skeletonAnimation.state.ClearTracks();
            m_skeletonAnimation.state.SetAnimation(0, name, true);
        }
    }
}
