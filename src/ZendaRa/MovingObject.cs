/*
 * Keeps a row of instantiated prefabs drifting along one axis in an endless loop. Init builds
 * count instances centred on the parent and records the travel bounds. The owner must call Init
 * once and then Update every frame, because this plain class gets no Unity callbacks. Each Update
 * moves all items, and any item past the far bound jumps to one gap behind its neighbour in list
 * order, so the row recycles continuously.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
    [System.Serializable]
    public class MovingObject
    {
        /// <summary>
        /// One entry is picked at random per instance; a null pick leaves that position empty and
        /// shortens TransformList.
        /// </summary>
        public GameObject[] prefabArray;
        /// <summary>
        /// Mirrors the first child of each instance on X.
        /// </summary>
        public bool flip;
        /// <summary>
        /// Spacing between items along the axis, in the parent's local units.
        /// </summary>
        public float distance;
        public Direction moveDirection;
        public int count;
        /// <summary>
        /// Speed in local units per second along moveVector3.
        /// </summary>
        public float moveVelocityFractor = 1;
        public Transform parent;

        private List<Transform> transformList;

        public List<Transform> TransformList
        {
            get
            {
                return transformList;
            }
        }

        /// <summary>
        /// Axis positions of the first and last items, used as wrap thresholds.
        /// </summary>
        private float maxShift;

        private float minShift;

        private Vector3 moveVector3;

        /// <summary>
        /// When set, each wrap uses a random gap of 0.5 to 1.5 times distance.
        /// </summary>
        public bool randomShow;

        public void Init()
        {
            transformList = new List<Transform>();

            // With count 5 and distance 2 the items sit at -4, -2, 0, 2, 4, so minShift is -4 and
            // maxShift is (5 - 1 - 2) * 2 = 4. With count 4 they sit at -4 to 2, and the bounds
            // are -4 and 2.
            minShift = -(count / 2) * distance;

            maxShift = (count - 1 - count / 2) * distance;

            for (int i = 0; i < count; i++)
            {
                GameObject prefab = prefabArray[UnityEngine.Random.Range(0, prefabArray.Length)];

                if (prefab == null)
                    continue;

                GameObject go = Object.Instantiate(prefab);

                if(flip)
                {
                    go.transform.GetChild(0).localScale = new Vector3(-1, 1, 1);
                }

                // For each clip named default in the controller, the default state starts at a
                // random normalized time, so instances begin at different points of the animation.
                Animator animator = go.GetComponent<Animator>();
                if(animator!= null)
                {
                    foreach (AnimationClip ac in animator.runtimeAnimatorController.animationClips)
                    {
                        if(ac.name == "default")
                        {
                            animator.Play("default", 0, UnityEngine.Random.Range(0f, 1f));
                        }
                    }
                }

                // worldPositionStays false keeps the prefab's local transform under parent; only
                // the moving axis then gets an offset.
                go.transform.SetParent(parent, false);
                switch (moveDirection)
                {
                    case Direction.Left:
                    case Direction.Right:
                        go.transform.localPosition = new Vector3((i - count / 2) * distance, 0, 0);
                        break;
                    case Direction.Up:
                    case Direction.Down:
                        go.transform.localPosition = new Vector3(0, (i - count / 2) * distance, 0);
                        break;
                    default:
                        break;
                }
                transformList.Add(go.transform);
            }

            // Any other Direction value leaves moveVector3 at zero, so nothing moves.
            switch (moveDirection)
            {
                case Direction.Up:
                    moveVector3 = Vector3.up;
                    break;
                case Direction.Down:
                    moveVector3 = Vector3.down;
                    break;
                case Direction.Left:
                    moveVector3 = Vector3.left;
                    break;
                case Direction.Right:
                    moveVector3 = Vector3.right;
                    break;
                default:
                    break;
            }
        }

        public void Update()
        {
            for (int i = 0; i < transformList.Count; i++)
            {
                // Translate moves along the item's own axes.
                transformList[i].Translate(moveVector3 * Time.deltaTime * moveVelocityFractor);   
            }

            for (int i = 0; i < transformList.Count; i++)
            {
                // Computed for every item every frame, though used only when that item wraps.
                float change = randomShow? UnityEngine.Random.Range(0.5f, 1.5f) * distance:  distance;
                switch (moveDirection)
                {
                    case Direction.Left:
                        // Moving left, an item past minShift goes change beyond the item before it
                        // in the list, with item 0 following the last. With distance 2, an item at
                        // -4.1 moves to that neighbour's x + 2, so list order stays the cyclic
                        // order along the row; y and z reset to 0.
                        if (transformList[i].localPosition.x < minShift)
                        {
                            int toChangeIndex;
                            if (i == 0)
                                toChangeIndex = transformList.Count - 1;
                            else
                                toChangeIndex = i - 1;
                            transformList[i].localPosition = new Vector3(transformList[toChangeIndex].localPosition.x + change, 0, 0);
                            transformList[i].gameObject.SetActive(true);
                        }

                        break;
                    case Direction.Right:
                        // Mirror of the left case: the item goes change before the next item in
                        // the list, with the last following item 0.
                        if (transformList[i].localPosition.x > maxShift)
                        {
                            int toChangeIndex;
                            if (i == transformList.Count - 1)
                                toChangeIndex = 0;
                            else
                                toChangeIndex = i + 1;
                            transformList[i].localPosition = new Vector3(transformList[toChangeIndex].localPosition.x - change, 0, 0);
                            transformList[i].gameObject.SetActive(true);
                        }
                        break;
                    case Direction.Down:
                        // The vertical cases repeat the horizontal ones on y, with Down matching
                        // Left and Up matching Right.
                        if (transformList[i].localPosition.y < minShift)
                        {
                            int toChangeIndex;
                            if (i == 0)
                                toChangeIndex = transformList.Count - 1;
                            else
                                toChangeIndex = i - 1;
                            transformList[i].localPosition = new Vector3(0, transformList[toChangeIndex].localPosition.y + change, 0);
                            transformList[i].gameObject.SetActive(true);
                        }

                        break;
                    case Direction.Up:
                        if (transformList[i].localPosition.y > maxShift)
                        {
                            int toChangeIndex;
                            if (i == transformList.Count - 1)
                                toChangeIndex = 0;
                            else
                                toChangeIndex = i + 1;
                            transformList[i].localPosition = new Vector3(0, transformList[toChangeIndex].localPosition.y - change, 0);
                            transformList[i].gameObject.SetActive(true);
                        }
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
