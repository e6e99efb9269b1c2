namespace JALMEDEX
{
    // The first member of each enum is the default a new field starts with.

    /// <summary>
    /// 属性类型
    /// </summary>
    public enum EnumPropertyType
    {
        e_Pt_Int,
        e_Pt_Float,
        e_Pt_String,
        e_Pt_Enum,
        e_Pt_Vector3,
        e_Pt_StringList,
        e_Pt_Vector3List,
    }

    /// <summary>
    /// 道路连接点
    /// </summary>
    public enum EnumLinkPointTy
    {
        e_Point_1,
        e_Point_2,
    }

    /// <summary>
    /// 方向
    /// </summary>
    public enum EnumApDirection
    {
        e_EadUp,
        e_EadRight,
        e_EadDown,
        e_EadLeft,
    }

    /// <summary>
    /// 道路类型
    /// </summary>
    public enum EnumRoadType
    {
        e_ErtType_Null,
        e_ErtType_Beeline,
        e_ErtType_Curve,
        e_ErtType_Flyover,
        e_ErtType_LoadMap,
        e_ErtType_Sprint,
        e_ErtType_LoadMap_Sprint,
        e_ErtType_SpeedChange,
    }

    /// <summary>
    /// 立交桥状态
    /// </summary>
    public enum EnumFlyoverState
    {
        e_Fs_Null,
        e_Fs_Upward,
        e_Fs_Downward,
    }

    /// <summary>
    /// 角色运动状态
    /// </summary>
    public enum EnumMotionState
    {
        e_Rms_Static,
        e_Rms_Goforward,
        e_Rms_Swerve,
        e_Rms_DirCorrect,
        e_Rms_Sprint,
    }

    /// <summary>
    /// 任务状态
    /// </summary>
    public enum EnumTaskState
    {
        e_Task_Lock,
        e_Task_UnFinished,
        e_Task_Finished,
        e_Task_Get,
    }

    /// <summary>
    /// 任务类型，0到9
    /// </summary>
    public enum EnumTaskType
    {
        e_Task_Type_0,
        e_Task_Type_1,
        e_Task_Type_2,
        e_Task_Type_3,
        e_Task_Type_4,
        e_Task_Type_5,
        e_Task_Type_6,
        e_Task_Type_7,
        e_Task_Type_8,
        e_Task_Type_9,
    }

    /// <summary>
    /// 商品状态
    /// </summary>
    public enum EnumShopState
    {
        e_Ss_CanNotBuy,
        e_Ss_CanBuy,
        e_Ss_NoSelected,
        e_Ss_Selected,
    }

    /// <summary>
    /// 商品类型，1到5
    /// </summary>
    public enum EnumShopType
    {
        e_St_Type_1 = 1,
        e_St_Type_2,
        e_St_Type_3,
        e_St_Type_4,
        e_St_Type_5,
    }

    /// <summary>
    /// 签到状态
    /// </summary>
    public enum EnumSignState
    {
        e_Ess_Lock,
        e_Ess_Get,
        e_Ess_Geted,
    }
}
