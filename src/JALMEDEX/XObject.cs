/*
 * Base class giving derived types a one-time Dispose that runs their OnDispose and then suppresses
 * finalization. If an instance is collected without Dispose having been called, the finalizer
 * skips OnDispose and instead logs an error, naming the type and DebugName, as a memory leak.
 */
using System;
using System.Text;
using UnityEngine;

namespace JALMEDEX
{
    /// <summary>
    /// 所有类的基类
    /// </summary>
    public abstract class XObject : IDisposable
    {
        /// <summary>
        /// 调试的时候OBJ的名称
        /// </summary>
        public string DebugName
        {
            get;
            set;
        }

        ~XObject()
        {
            if (!mDisposed)
            {
                Dispose(false);
            }
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            if (!mDisposed)
            {
                Dispose(true);
            }
        }

        /// <summary>
        /// Set before OnDispose runs, so a repeated Dispose, even one made from inside OnDispose,
        /// does nothing.
        /// </summary>
        private bool mDisposed = false;

        /// <summary>
        /// 释放(派生类的实现)
        /// </summary>
        protected abstract void OnDispose();

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                mDisposed = true;
                
                OnDispose();

                // After an explicit dispose the finalizer will not run, so no leak is logged for
                // this instance.
                System.GC.SuppressFinalize(this);
            }
            else
            {
                // Reached only from the finalizer, which runs on the garbage collector's thread,
                // so cleanup is skipped and only the leak is reported.
                StringBuilder infoBuild = new StringBuilder();
                infoBuild.AppendFormat("Memory leak!!!(Type: {0}), (Instance: {1})", GetType().ToString(), DebugName);
                Singleton<LogManager>.Instance.Log(infoBuild.ToString(), LogManager.ELogType.ELT_Error);
            }
        }
    }
}
