/*
 * A message carries only a name, fixed at construction, by which handlers are looked up.
 */
namespace JALMEDEX
{
    /// <summary>
    /// 消息
    /// </summary>
    public class Message
    {
        /// <summary>
        /// 消息名称
        /// </summary>
        public string Name
        {
            get;
            private set;
        }

        public Message( string name )
        {
            Name = name;
        }
    }
}
