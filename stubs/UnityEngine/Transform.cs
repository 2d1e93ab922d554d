// Stand-in for the Unity engine's Transform: a position kept as an offset from the parent, so
// children keep their offset when the parent moves (they do not turn with it).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal List<Transform> children = new List<Transform>();

        private Transform _parent;
        private Vector3 _localPosition;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 worldPosition = position;
                if (_parent != null)
                {
                    _parent.children.Remove(this);
                }
                _parent = value;
                if (_parent != null)
                {
                    _parent.children.Add(this);
                }
                position = worldPosition;
            }
        }

        public Vector3 position
        {
            get { return (_parent == null) ? _localPosition : _parent.position + _localPosition; }
            set { _localPosition = (_parent == null) ? value : value - _parent.position; }
        }

        /// <summary>
        /// A direct child of that name, or null.
        /// </summary>
        public Transform FindChild(string name)
        {
            return children.Find((child) => child.gameObject.name == name);
        }

        /// <summary>
        /// Moves along the object's own axes.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        internal void copyFrom(Transform original)
        {
            _localPosition = original._localPosition;
            rotation = original.rotation;
            localScale = original.localScale;
        }
    }
}
