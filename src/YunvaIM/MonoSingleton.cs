/*
 * Gives each MonoBehaviour subclass one shared instance. The getter reuses a registered or scene
 * object and otherwise builds a new GameObject carrying the component. Awake registers whichever
 * instance wakes first.
 */
using UnityEngine;

namespace YunvaIM
{
    /// <summary>
    /// Mono模式自动初始化单例类。
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        //单个实例
        private static T m_Instance;

        protected MonoSingleton() { }

        /// <summary>
        /// 访问单例类
        /// </summary>
        public static T instance
        {
            get
            {
                // Init is called only on an instance created here, not on one found in the scene
                // or registered by Awake.
                if (m_Instance == null)
                {
                    // Looks for an active object of type T that is already loaded before creating
                    // one.
                    m_Instance = FindObjectOfType(typeof(T)) as T;

                    //如果实例没有找到，建立此实例
                    if (m_Instance == null)
                    {
                        //得类名注册到mono实例
                        m_Instance = new GameObject("Singleton of " + typeof(T).ToString(), typeof(T)).GetComponent<T>();
                        //初始化
                        m_Instance.Init();


                    }
                }
                return m_Instance;
            }
        }




        private void Awake()
        {
            // Any later copy leaves the first registered instance in place.
            if (m_Instance == null) //确认是否赋值
            {
                m_Instance = this as T;
            }
        }

        public void Create()
        {

        }

        public virtual void Init()
        {
        }

        private void OnApplicationQuit()
        {
            // Clears the static reference at quit so that no stale object stays in the field.
            m_Instance = null;
        }

    }
}
