using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Base of the pooled components; every pooled object carries one.
    /// </summary>
    public class PoolObject : MonoBehaviour
    {
        /// <summary>
        /// The path of the pool that the object returns to.
        /// </summary>
        public string PoolPath { get; set; }
    }
}
