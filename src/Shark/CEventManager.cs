/*
 * Keeps one combined delegate per event type. Register adds to it, UnRegister takes one copy out,
 * and Fire invokes it only when its type matches the call.
 */
using System;
using System.Collections.Generic;

namespace Shark
{
    public enum EEventType
    {
        Event_ConPurchaseUpdate,
        Event_Event_ConPurchaseUIUpdate,
        Event_NewFirstSwitchTab,
        Event_NewFirstRechargeUIModelUpdate,
        Event_SwitchPanel,
    }

    /// <summary>
    /// Game-wide events. A handler registered twice runs twice, and one UnRegisterEvent removes one.
    /// </summary>
    public class CEventManager
    {
        public static CEventManager Instance = new CEventManager();

        private readonly Dictionary<EEventType, Delegate> m_handlers = new Dictionary<EEventType, Delegate>();

        public void RegisterEvent(EEventType type, Action handler)
        {
            Combine(type, handler);
        }

        public void RegisterEvent<T>(EEventType type, Action<T> handler)
        {
            Combine(type, handler);
        }

        public void UnRegisterEvent(EEventType type, Action handler)
        {
            Remove(type, handler);
        }

        public void UnRegisterEvent<T>(EEventType type, Action<T> handler)
        {
            Remove(type, handler);
        }

        public void FireEvent(EEventType type)
        {
            (Get(type) as Action)?.Invoke();
        }

        /// <summary>
        /// The as-cast yields null for a mismatched T, such as long for Action&lt;int&gt; handlers,
        /// and then nothing runs.
        /// </summary>
        public void FireEvent<T>(EEventType type, T arg)
        {
            (Get(type) as Action<T>)?.Invoke(arg);
        }

        private Delegate Get(EEventType type)
        {
            Delegate handlers;
            m_handlers.TryGetValue(type, out handlers);
            return handlers;
        }

        private void Combine(EEventType type, Delegate handler)
        {
            // Combining with null gives the handler itself; combining delegates of different types
            // throws ArgumentException, so all handlers of one event must share a signature.
            m_handlers[type] = Delegate.Combine(Get(type), handler);
        }

        private void Remove(EEventType type, Delegate handler)
        {
            // Removing the last handler stores null; removing one never added leaves the entry
            // unchanged.
            m_handlers[type] = Delegate.Remove(Get(type), handler);
        }
    }
}
