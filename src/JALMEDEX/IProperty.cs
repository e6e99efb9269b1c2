using LitJson;

namespace JALMEDEX
{
    /// <summary>
    /// 可由JSON读写的属性
    /// </summary>
    public interface IProperty
    {
        /// <summary>
        /// 调试名称
        /// </summary>
        string DebugName
        {
            get;
        }
        /// <summary>
        /// 从JSON读取
        /// </summary>
        void Deserialize( JsonData jd );
        /// <summary>
        /// 写入JSON
        /// </summary>
        JsonWriter Serialize( JsonWriter writer );
    }
}
