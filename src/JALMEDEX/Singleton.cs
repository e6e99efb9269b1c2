/*
 * Lazy singleton base: Instance creates a T through its parameterless constructor on first access
 * and returns that same object afterwards, though T can still be constructed directly elsewhere.
 */
namespace JALMEDEX
{
    /// <summary>
    /// 单例基类，首次访问时创建
    /// </summary>
    public class Singleton< T > where T : class, new( )
    {
        /// <summary>
        /// 唯一实例
        /// </summary>
        static T mInstance = null;

        /// <summary>
        /// 唯一访问器
        /// </summary>
        public static T Instance
        {
            get
            {
                if( mInstance == null )
                {
                    mInstance = new T( );
                }

                return mInstance;
            }
        }
    }
}
