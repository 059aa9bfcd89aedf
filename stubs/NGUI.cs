// Replacement for NGUI, the UI toolkit the panels are built on, written from what the panels call:
// widgets keep what they show, buttons run their click lists, grids lay out their shown children.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UISprite : MonoBehaviour
{
    public string spriteName;
}

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public bool isEnabled = true;

    public void OnClick()
    {
        if (isEnabled)
            EventDelegate.Execute(onClick);
    }
}

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback m_callback;

    public EventDelegate(Callback call)
    {
        m_callback = call;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate del in list.ToArray())
        {
            del.m_callback();
        }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        return NGUITools.GetAndAddComponent<UIEventListener>(go);
    }

    public void OnClick()
    {
        onClick?.Invoke(gameObject);
    }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 100f;

    /// <summary>
    /// Lays the shown children out in a row, one cell apart, keeping each one's z.
    /// </summary>
    public void Reposition()
    {
        int cell = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
                child.localPosition = new Vector3(cellWidth * cell++, 0, child.localPosition.z);
        }
    }
}

public static class NGUITools
{
    public static T GetAndAddComponent<T>(GameObject go) where T : Component, new()
    {
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>
    /// Moves the grid's children from index start on into pool, hidden, to be taken back by GetChild.
    /// </summary>
    public static void HideChildren(UIGrid grid, GameObject pool, int start = 0)
    {
        while (grid.transform.childCount > start)
        {
            Transform child = grid.transform.GetChild(start);
            child.gameObject.SetActive(false);
            child.parent = pool.transform;
        }
    }

    /// <summary>
    /// Takes a hidden child back from pool, else instantiates prefab, and puts it under parent, shown.
    /// </summary>
    public static GameObject GetChild(GameObject parent, GameObject pool, GameObject prefab)
    {
        GameObject go = pool.transform.childCount > 0 ? pool.transform.GetChild(0).gameObject : Object.Instantiate(prefab);
        go.transform.parent = parent.transform;
        go.SetActive(true);
        return go;
    }
}
