// Stand-in for the three panels' prefab assets: each builds the panel's object tree with its
// AttributeList filled in the order the panel's InitInspec reads it, the children it looks up by
// name, the templates hidden outside their grids, and the panel's own component.
using UnityEngine;
using Shark;

public static class Prefabs
{
    public static GameObject ConPurchase()
    {
        GameObject root = new GameObject("ConPurchase");
        AttributeList attr = root.AddComponent<AttributeList>();
        GameObject attrRow = Node(root, "AttrRow", false);
        Widget<UILabel>(attrRow, "Name");
        Widget<UILabel>(attrRow, "Count");
        GameObject skill = Widget<UISprite>(root, "Skill").gameObject;
        Widget<UILabel>(skill, "SkillName");
        GameObject buyBtn = Widget<UIButton>(root, "BuyBtn").gameObject;
        Widget<UILabel>(buyBtn, "Label");
        GameObject timeObj = Node(root, "TimeObj");
        Widget<UILabel>(timeObj, "Time");
        attr.m_lstGameObj.AddRange(new[]
        {
            Node(root, "Combat"), Widget<UIGrid>(root, "AttrGrid").gameObject, attrRow, Node(root, "Model"),
            Node(root, "KeyItem"), skill, Widget<UIGrid>(root, "ItemGrid").gameObject, Node(root, "Item", false),
            buyBtn, timeObj, Widget<UIButton>(root, "CloseBtn").gameObject, Node(root, "HasBuy"),
        });
        for (int i = 0; i < 6; i++)
        {
            attr.m_lstLabel.Add(Widget<UILabel>(root, "Label" + i));
        }
        for (int i = 0; i < 2; i++)
        {
            attr.m_lstTexture.Add(Widget<UITexture>(root, "Texture" + i));
        }
        root.AddComponent<ConPurchaseLogic>();
        return root;
    }

    public static GameObject NewFirstRecharge()
    {
        GameObject root = new GameObject("NewFirstRecharge");
        AttributeList attr = root.AddComponent<AttributeList>();
        Node(root, "Combat");
        GameObject getBtn = Widget<UIButton>(root, "GetBtn").gameObject;
        Node(getBtn, "RedPoint");
        attr.m_lstGameObj.AddRange(new[]
        {
            Widget<UIGrid>(root, "ItemGrid").gameObject, Node(root, "Item", false), Widget<UISprite>(root, "Sprite1").gameObject,
            Widget<UISprite>(root, "Sprite2").gameObject, Widget<UILabel>(root, "Tips").gameObject,
            Widget<UIButton>(root, "PayBtn").gameObject, getBtn, Node(root, "HasGot"), Node(root, "Model"),
        });
        GameObject[] dayBtns = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            dayBtns[i] = Widget<GrayUISprite>(root, (i + 1).ToString()).gameObject;
            Node(dayBtns[i], "label");
            Node(dayBtns[i], "label (1)");
        }
        // Slots 9 to 11 are the day buttons and 12 to 14 the objects holding their labels: the same objects here.
        attr.m_lstGameObj.AddRange(dayBtns);
        attr.m_lstGameObj.AddRange(dayBtns);
        foreach (GameObject dayBtn in dayBtns)
        {
            attr.m_lstGameObj.Add(Node(dayBtn, "RedPoint"));
        }
        UISprite cardSprite = Widget<UISprite>(root, "CardShow");
        attr.m_lstGameObj.Add(cardSprite.gameObject);
        attr.m_lstSprite.Add(cardSprite);
        root.AddComponent<NewFirstRechargePanel>();
        return root;
    }

    public static GameObject SuitItem()
    {
        GameObject root = new GameObject("SuitItem");
        AttributeList attr = root.AddComponent<AttributeList>();
        attr.m_lstGameObj.AddRange(new[]
        {
            Node(root, "UnLock"), Node(root, "Lock"), Node(root, "Select", false), Node(root, "Icon"), Node(root, "RedPoint"),
        });
        attr.m_lstLabel.Add(Widget<UILabel>(root, "Name"));
        attr.m_lstLabel.Add(Widget<UILabel>(root, "UnLockNum"));
        root.AddComponent<SuitItem>();
        return root;
    }

    private static GameObject Node(GameObject parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    private static T Widget<T>(GameObject parent, string name) where T : Component, new()
    {
        return Node(parent, name).AddComponent<T>();
    }
}
