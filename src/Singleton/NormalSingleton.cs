/*
 * Creates one T per closed generic type on first access and returns that same object afterwards.
 */
using System;

namespace Singleton
{
    /// <summary>
    /// 单例：首次访问时创建，线程安全
    /// </summary>
    public static class NormalSingleton<T> where T : new()
    {
        private static readonly Object syncRoot = new Object();

        private static T instance;

        public static T Instance
        {
            get
            {
                // Checked again inside the lock so two threads that both passed the first check
                // create only one instance.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new T();
                    }
                }
                return instance;
            }
        }
    }
}
