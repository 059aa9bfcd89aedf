using System.Collections.Generic;
using UnityEngine;

namespace Shark
{
    /// <summary>
    /// Base of the game's UI scripts. The engine calls the lifecycle methods.
    /// </summary>
    public class ComponentBase : MonoBehaviour
    {
        public virtual void Awake()
        {
        }

        public virtual void OnEnable()
        {
        }

        public virtual void OnDisable()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void Update()
        {
        }

        public AttributeList GetAttrList()
        {
            return GetComponent<AttributeList>();
        }

        /// <summary>
        /// Returns go's T, added first when go has none.
        /// </summary>
        public T CheckAndAddComp<T>(GameObject go) where T : Component, new()
        {
            return NGUITools.GetAndAddComponent<T>(go);
        }
    }

    /// <summary>
    /// The lists a prefab fills in the inspector; each script reads them by fixed index.
    /// </summary>
    public class AttributeList : MonoBehaviour
    {
        public List<GameObject> m_lstGameObj = new List<GameObject>();
        public List<UILabel> m_lstLabel = new List<UILabel>();
        public List<UITexture> m_lstTexture = new List<UITexture>();
        public List<UISprite> m_lstSprite = new List<UISprite>();
    }
}
