/*
 * Generic base for UI windows: each subclass T keeps one instance, created on first access to
 * Instance and dropped again by Close. Open loads the prefab at PrefabName through ResourceManager
 * and instantiates it. It wires every Button under the copy to OnClicked with that button's
 * GameObject. It also attaches a WindowEvent component that relays OnAniCompleted messages sent to
 * the root object to the window's own OnAniCompleted. Open then calls OnOpen before Show or Hide,
 * so a subclass can prepare its view before OnShow or OnHide runs. The Get helpers look up named
 * descendants of the view and give null until Open has created it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Object = UnityEngine.Object;

namespace JALMEDEX
{
    /// <summary>
    /// 窗口基类：加载视图，转发按钮点击与动画结束事件
    /// </summary>
    public abstract class Window< T > where T : Window< T >, new( )
    {
        /// <summary>
        /// 唯一实例，关闭后置空
        /// </summary>
        static T mInstance = null;
        /// <summary>
        /// 窗口对象
        /// </summary>
        protected GameObject mWndObject = null;
        /// <summary>
        /// 窗口画布（可为空）
        /// </summary>
        protected Canvas mCanvas = null;
        /// <summary>
        /// 窗口动画（可为空）
        /// </summary>
        protected Animator mAnim = null;

        /// <summary>
        /// 唯一访问器，首次访问时创建
        /// </summary>
        public static T Instance
        {
            get
            {
                // The static field exists once per closed type, so each window subclass keeps its
                // own instance; after Close has set it back to null, the next access builds a
                // fresh object.
                if( mInstance == null )
                {
                    mInstance = new T( );
                }

                return mInstance;
            }
        }
        /// <summary>
        /// 实例是否存在
        /// </summary>
        public static bool Exist
        {
            get
            {
                // Unlike Instance, this check never creates a window object.
                return mInstance != null;
            }
        }
        /// <summary>
        /// 视图资源路径
        /// </summary>
        public abstract string PrefabName
        {
            get;
        }
        /// <summary>
        /// 打开窗口
        /// </summary>
        /// <param name="show">打开后是否显示</param>
        public void Open( bool show )
        {
            GameObject view = ResourceManager.Instance.LoadGameObject( PrefabName );
            // A missing prefab is logged and Open returns with mWndObject still null, so Show,
            // Hide and the Get helpers then do nothing.
            if( view == null )
            {
                LogManager.Instance.Log( "the window \"" + PrefabName + "\" is not exist!!!", LogManager.ELogType.ELT_Error );
                return;
            }

            mWndObject = Object.Instantiate( view );
            // Instantiate gives the copy the prefab's name plus "(Clone)"; this restores the plain
            // prefab name.
            mWndObject.name = view.name;
            mCanvas = mWndObject.GetComponent< Canvas >( );
            mAnim = mWndObject.GetComponent< Animator >( );

            // Passing true includes buttons on inactive children, so buttons that only appear
            // later are wired too.
            foreach( Button button in mWndObject.GetComponentsInChildren< Button >( true ) )
            {
                GameObject obj = button.gameObject;
                // Each listener captures the GameObject of its own button and passes it to
                // OnClicked.
                button.onClick.AddListener( ( ) => OnClicked( obj ) );
            }
            // The component is added to the root object, so a message named OnAniCompleted sent to
            // the root reaches it and is relayed, with the state name, to this window.
            mWndObject.AddComponent< WindowEvent >( ).Handler = OnAniCompleted;

            // OnOpen runs before Show or Hide, so widgets looked up there are ready when OnShow or
            // OnHide runs.
            OnOpen( );

            if( show )
            {
                Show( );
            }
            else
            {
                Hide( );
            }
        }
        /// <summary>
        /// 关闭窗口：销毁窗口对象并释放实例
        /// </summary>
        public void Close( )
        {
            // OnClose runs first, while mWndObject and the cached components are still set.
            OnClose( );

            if( mWndObject != null )
            {
                // Unity defers Object.Destroy until later in the frame, but the fields below are
                // cleared at once, so the window treats itself as closed immediately.
                Object.Destroy( mWndObject );
            }
            mWndObject = null;
            mCanvas = null;
            mAnim = null;
            // With the instance cleared, the next Instance access creates a new window object; any
            // reference still held to this one has no view left.
            mInstance = null;
        }
        /// <summary>
        /// 显示窗口
        /// </summary>
        public void Show( )
        {
            if( mWndObject == null )
            {
                return;
            }

            mWndObject.SetActive( true );
            OnShow( );
        }
        /// <summary>
        /// 隐藏窗口
        /// </summary>
        public void Hide( )
        {
            if( mWndObject == null )
            {
                return;
            }

            mWndObject.SetActive( false );
            OnHide( );
        }

        protected virtual void OnOpen( )
        {
        }
        protected virtual void OnClose( )
        {
        }
        protected virtual void OnShow( )
        {
        }
        protected virtual void OnHide( )
        {
        }
        /// <summary>
        /// 窗口中的按钮被点击
        /// </summary>
        protected virtual void OnClicked( GameObject go )
        {
        }
        /// <summary>
        /// 窗口动画播放结束，name为状态名
        /// </summary>
        protected virtual void OnAniCompleted( string name )
        {
        }

        protected Button GetButton( string name )
        {
            return FindComponent< Button >( name );
        }
        protected Text GetText( string name )
        {
            return FindComponent< Text >( name );
        }
        protected Image GetImage( string name )
        {
            return FindComponent< Image >( name );
        }
        protected SkeletonGraphic GetSpine( string name )
        {
            return FindComponent< SkeletonGraphic >( name );
        }
        protected GridLayoutGroup GetGrid( string name )
        {
            return FindComponent< GridLayoutGroup >( name );
        }
        protected RectTransform GetNode( string name )
        {
            return FindComponent< RectTransform >( name );
        }
        /// <summary>
        /// 按名称查找子节点（含未激活）上的组件，找不到时返回null
        /// </summary>
        C FindComponent< C >( string name ) where C : Component
        {
            if( mWndObject == null )
            {
                return null;
            }

            Transform tf = Helper.Find( mWndObject.transform, name, true );

            // Both a missing node and a node without component C give null.
            return tf != null ? tf.GetComponent< C >( ) : null;
        }
    }

    /// <summary>
    /// 挂在窗口根节点上，把Animator的动画结束事件转给窗口
    /// </summary>
    public sealed class WindowEvent : MonoBehaviour
    {
        /// <summary>
        /// 窗口的OnAniCompleted
        /// </summary>
        public Action< string > Handler = null;

        /// <summary>
        /// Reached by name through a message, so it needs a single string parameter; Handler is
        /// null until Open assigns it, and the message is then ignored.
        /// </summary>
        void OnAniCompleted( string name )
        {
            if( Handler != null )
            {
                Handler( name );
            }
        }
    }
}
