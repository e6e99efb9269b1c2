/*
 * Plays three debug rotations about the Z axis, each started by releasing a key: F1 turns this
 * object's up toward a random direction, F2 tilts m_node 30 degrees toward the side of a random
 * point, and F3 swings m_node like a fading pendulum. A key only acts while no rotation is
 * running. Update moves the running rotation's 0..1 progress by deltaTime times its speed and
 * clears its flag at 1. Scene-view debug lines show the start and target directions.
 */
using UnityEngine;

public class testRotation : MonoBehaviour
{

    [SerializeField]
    private GameObject m_node;
    [SerializeField]
    private float m_turnSpeed;
    [SerializeField]
    private float m_nodeSpeed;
    [SerializeField]
    private float m_addSpeed;
    [SerializeField]
    private float m_scaleSpeed;

    ///<summary>角色转向
    private bool m_isRoleTurn;   //是否可以向下一个点旋转      
    /// <summary>
    /// Signed degrees from the start direction to the target, in -180..180.
    /// </summary>
    private float m_targetAngle;  //目标角度
    private float m_roleTurnT;
    /// <summary>
    /// Up direction taken when the turn starts. Each frame rotates this fixed base, so the lerped
    /// angle does not build up.
    /// </summary>
    private Vector3 m_tempDir;
    /// <summary>
    /// Used only as the end of the red debug line.
    /// </summary>
    private Vector3 m_turnToPos;
    ///<summary>

    
    
    ///<summary>To点转向
    private bool m_isNodeTurn;
    private Vector3 m_pointPos;
    private Vector3 m_selfPos;
    /// <summary>
    /// Either -30 or 30, picked by which side the random point lies on.
    /// </summary>
    private float m_coAngle;
    private float m_coT;
    private Vector3 m_nodeTempDir;
    ///<summary>

    ///<summary>小钟摆
    private bool m_isPendulum;
    /// <summary>
    /// Starting swing, 30 or -30 degrees.
    /// </summary>
    private float m_pAngle;
    private Vector3 m_pTempDir;
    /// <summary>
    /// Phase in radians, passed to Cos.
    /// </summary>
    private float m_add;
    private float m_scaleT;
    private Vector3 m_p1;
    private Vector3 m_p2;
    ///<summary>

    // Use this for initialization
    void Start()
    {
        // All flags start false, so the first key press can start a rotation.
        m_isRoleTurn = false;
        m_targetAngle = 0;
        m_roleTurnT = 0;
        m_turnToPos = Vector3.zero;
        m_tempDir = Vector3.zero;

        m_isNodeTurn = false;
        m_pointPos = Vector3.zero;
        m_selfPos = Vector3.zero;
        m_coAngle = 0;
        m_coT = 0;
        m_nodeTempDir=Vector3.zero;

        m_isPendulum = false;
        m_pAngle = 0;
        m_pTempDir = Vector3.zero;
        m_add = 0;
        m_scaleT = 0;
        m_p1 = Vector3.zero;
        m_p2 = Vector3.zero;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_isRoleTurn)
        {
            // Example: speed 2 and deltaTime 0.016 add 0.032 per frame, so the turn takes about 31
            // frames. Clamping to 1 makes the last frame land exactly on the target angle.
            m_roleTurnT += Time.deltaTime * m_turnSpeed;
            if (m_roleTurnT >= 1)
            {
                m_roleTurnT = 1;
                m_isRoleTurn = false;
            }
            float angle = Mathf.Lerp(0, m_targetAngle, m_roleTurnT);
            // A target of 90 at t 0.5 rotates the start direction by 45 degrees.
            transform.up = (Quaternion.AngleAxis(angle, Vector3.forward) * m_tempDir).normalized;

            Debug.DrawLine(transform.position, m_turnToPos, Color.red);
            Vector3 nextPos = transform.position + transform.up * 300;
            Debug.DrawLine(transform.position, nextPos, Color.blue);
        }

        if (m_isNodeTurn)
        {
            m_coT += Time.deltaTime * m_nodeSpeed;
            if (m_coT >= 1)
            {
                m_coT = 1;
                m_isNodeTurn = false;
            }
            float angle = Mathf.Lerp(0, m_coAngle, m_coT);
            m_node.transform.up = (Quaternion.AngleAxis(angle, Vector3.forward) * m_nodeTempDir).normalized;

            Debug.DrawLine(transform.position, m_selfPos, Color.white);
            Debug.DrawLine(transform.position, m_pointPos, Color.black);
            Vector3 nextPos = transform.position + m_node.transform.up * 300;
            Debug.DrawLine(transform.position, nextPos, Color.yellow);
        }

        if (m_isPendulum)
        {
            m_add += Time.deltaTime * m_addSpeed;
            m_scaleT += Time.deltaTime * m_scaleSpeed;
            if (m_scaleT >= 1)
            {
                m_scaleT = 1;
                m_isPendulum = false;
            }
            float scale = Mathf.Lerp(1, 0, m_scaleT);
            // cos(phase) times (1 - t) times the start swing. With a swing of 30, t 0.5 and phase
            // pi, this gives -15. At t 1 the node returns to m_pTempDir.
            float angle = Mathf.Cos(m_add) * scale * m_pAngle;
            m_node.transform.up = (Quaternion.AngleAxis(angle, Vector3.forward) * m_pTempDir).normalized;

            Debug.DrawLine(transform.position, m_p1, Color.red);
            Debug.DrawLine(transform.position, m_p2, Color.red);
            Vector3 nextPos = transform.position + m_node.transform.up * 300;
            Debug.DrawLine(transform.position, nextPos, Color.blue);
        }
        

        // Input runs after the animations, so a rotation started here first moves on the next
        // frame.
        inputUpdate();
    }



    ///<summary>调试，用于输入
    private void inputUpdate()
    {
        ///<summary> F1键
        if (Input.GetKeyUp(KeyCode.F1) && !m_isRoleTurn && !m_isNodeTurn && !m_isPendulum)
        {
            // Integer Random.Range excludes its upper bound, so this gives 0..359.
            int direction = Random.Range(0,360);
            Vector3 turnDir = Quaternion.AngleAxis(direction, Vector3.forward) * Vector3.up;
            turnDir.Normalize();
            float angle = Vector3.SignedAngle(transform.up, turnDir, Vector3.forward);

            // An angle of 0 means the object already faces that way, so no turn starts.
            if (angle != 0)
            {
                m_isRoleTurn = true;
                m_targetAngle = angle;
                m_roleTurnT = 0;
                m_tempDir = transform.up;

                Debug.Log("开始转向: 角度为 " + m_targetAngle);

                m_turnToPos = transform.position + new Vector3(turnDir.x * 300, turnDir.y * 300, transform.position.z);
            }
        }
        ///</summary>

        ///<summary> F2键
        if (Input.GetKeyUp(KeyCode.F2) && !m_isRoleTurn && !m_isNodeTurn && !m_isPendulum)
        {
            int direction = Random.Range(0, 360);
            Vector3 turnDir = Quaternion.AngleAxis(direction, Vector3.forward) * Vector3.up;
            turnDir.Normalize();

            m_pointPos = transform.position + new Vector3(turnDir.x * 300, turnDir.y * 300, transform.position.z);
            // This uses this object's up, but the tilt below is applied to m_node.
            m_selfPos = transform.position + new Vector3(transform.up.x * 1000, transform.up.y * 1000, transform.position.z);

            Vector3 selfDir = (m_selfPos - transform.position).normalized;
            Vector3 pointDir = (m_pointPos - transform.position).normalized;

            // Unity's Vector3 != compares with a tolerance, so nearly equal directions start no
            // tilt.
            if (pointDir != selfDir)
            {
                // The z of the cross product is positive when the point lies counterclockwise of
                // selfDir. A positive AngleAxis angle about +Z turns the same way, so the sign of
                // the tilt leans toward the point. For exactly opposite directions z is 0, and
                // nothing starts.
                Vector3 crPoint = Vector3.Cross(selfDir, pointDir);
                if (crPoint.z < 0)
                {
                    m_isNodeTurn = true;
                    m_coAngle = -30;
                    m_coT = 0;
                    m_nodeTempDir = m_node.transform.up;

                    Debug.Log("开始Node点转向: 角度为 " + m_coAngle);
                }
                else if (crPoint.z > 0)
                {
                    m_isNodeTurn = true;
                    m_coAngle = 30;
                    m_coT = 0;
                    m_nodeTempDir = m_node.transform.up;

                    Debug.Log("开始Node点转向: 角度为 " + m_coAngle);
                }
            }
        }
        ///</summary>

        ///<summary> F3键
        if (Input.GetKeyUp(KeyCode.F3) && !m_isRoleTurn && !m_isNodeTurn && !m_isPendulum)
        {
            // These are the two 30-degree limit lines, drawn in red while swinging.
            Vector3 StraightDir1 = (Quaternion.AngleAxis(30, Vector3.forward) * m_node.transform.up).normalized;
            m_p1 = transform.position + new Vector3(StraightDir1.x * 300, StraightDir1.y * 300, transform.position.z);
            
            Vector3 StraightDir2 = (Quaternion.AngleAxis(-30, Vector3.forward) * m_node.transform.up).normalized;
            m_p2 = transform.position + new Vector3(StraightDir2.x * 300, StraightDir2.y * 300, transform.position.z);

            m_pTempDir = m_node.transform.up;
            // Range(0,2) returns 0 or 1, so rs is -1 or 1.
            int rs = Random.Range(0, 2) * 2  - 1;
            m_pAngle = 30 * rs;

            // The node jumps to the full swing right away. This matches Cos(0)=1 on the first
            // update, because the swing is measured from m_pTempDir.
            m_node.transform.up = Quaternion.AngleAxis(m_pAngle, Vector3.forward) * m_node.transform.up;

            m_add = 0;
            m_scaleT = 0;
            m_isPendulum = true;
        }
        ///</summary>
    }
    ///</summary>
}
