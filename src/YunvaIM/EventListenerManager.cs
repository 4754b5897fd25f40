/*
 * Keeps one multicast callback chain per protocol value in a static table. AddListener appends a
 * handler, and RemoveListener takes it out and drops the entry once the chain is empty. Invoke
 * calls the chain with one argument, and UnInit empties the whole table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace YunvaIM
{
    public static class EventListenerManager
    {
        //存放协议回调
        static private Dictionary<ProtocolEnum, System.Delegate> mProtocolEventTable = new Dictionary<ProtocolEnum, System.Delegate>();

        /// <summary>
        /// 添加事件监听
        /// </summary>
        /// <param name="protocolEnum">事件</param>
        /// <param name="kHandler">回调函数</param>
        public static void AddListener(ProtocolEnum protocolEnum, Callback<System.Object> kHandler)
        {
            lock (mProtocolEventTable)
            {
                // A new key starts at null, and adding a handler to null gives just that handler.
                // The same handler added twice is called twice.
                if (!mProtocolEventTable.ContainsKey(protocolEnum)) { mProtocolEventTable.Add(protocolEnum, null); }
                mProtocolEventTable[protocolEnum] = (Callback<System.Object>)mProtocolEventTable[protocolEnum] + kHandler;
            }
        }

        /// <summary>
        /// 关闭事件监听
        /// </summary>
        /// <param name="protocolEnum">事件</param>
        /// <param name="kHandler">回调函数</param>
        public static void RemoveListener(ProtocolEnum protocolEnum, Callback<System.Object> kHandler)
        {
            lock (mProtocolEventTable)
            {
                if (mProtocolEventTable.ContainsKey(protocolEnum))
                {
                    // Removing a handler that was never added leaves the chain unchanged, while
                    // removing the last one yields null.
                    mProtocolEventTable[protocolEnum] = (Callback<System.Object>)mProtocolEventTable[protocolEnum] - kHandler;
                    if (mProtocolEventTable[protocolEnum] == null)
                    {
                        // With the empty entry gone, Invoke finds nothing for this protocol and
                        // does nothing.
                        mProtocolEventTable.Remove(protocolEnum);
                    }
                }
            }
        }


        /// <summary>
        /// 调用注册的事件
        /// </summary>
        /// <param name="protocolEnum">事件</param>
        /// <param name="arg1">事件参数</param>
        public static void Invoke(ProtocolEnum protocolEnum, System.Object arg1)

        {
            try
            {
                System.Delegate d;
                // A protocol with no listeners is silently ignored.
                if (mProtocolEventTable.TryGetValue(protocolEnum, out d))
                {
                    Callback<System.Object> kHandler = (Callback<System.Object>)d;
                    if (kHandler != null)
                    {
                        // Handlers run in the order they were added. If one throws, the rest of
                        // the chain is skipped and the exception is only logged.
                        kHandler(arg1);

                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// 清除所有的监听
        /// </summary>
        public static void UnInit()
        {
            mProtocolEventTable.Clear();
        }
    }
}
