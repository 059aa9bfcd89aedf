/*
 * Static UI state: ShowUI records an id once and calls back synchronously with true and null,
 * CloseUI forgets it, and AddCacheUIInfoToUI appends a return step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Shark
{
    /// <summary>
    /// Opens and closes UIs by id and keeps the path back through them.
    /// </summary>
    public static class UIManager
    {
        public static readonly List<int> OpenUIs = new List<int>();
        public static readonly List<(int UIId, int Param)> ReturnPath = new List<(int UIId, int Param)>();

        public static GameObject CreateEmptyNode(GameObject parent)
        {
            GameObject node = new GameObject("EmptyNode");
            node.transform.parent = parent.transform;
            return node;
        }

        public static void ShowUI(int id, Action<bool, object[]> callback)
        {
            // Each id is kept once, so a single CloseUI removes it.
            if (!OpenUIs.Contains(id))
                OpenUIs.Add(id);
            callback?.Invoke(true, null);
        }

        public static void CloseUI(int id)
        {
            OpenUIs.Remove(id);
        }

        public static void AddCacheUIInfoToUI(int id, int param)
        {
            // Duplicates are kept, in the order added.
            ReturnPath.Add((id, param));
        }

        public static void SetCardIcon(UISprite sprite, string iconName)
        {
            sprite.spriteName = iconName;
        }
    }
}
