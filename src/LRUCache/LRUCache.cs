using System.Collections.Generic;

namespace LRUCache
{
    /// <summary>
    /// Holds at most capacity values; adding past it drops the least recently added or read one.
    /// </summary>
    public class LRUCache<K, V>
    {
        private readonly int capacity;
        private readonly Dictionary<K, LinkedListNode<KeyValuePair<K, V>>> nodes;
        // Most recently used first.
        private readonly LinkedList<KeyValuePair<K, V>> order = new LinkedList<KeyValuePair<K, V>>();

        public LRUCache(int capacity)
        {
            this.capacity = capacity;
            nodes = new Dictionary<K, LinkedListNode<KeyValuePair<K, V>>>(capacity > 0 ? capacity : 0);
        }

        public bool exists(K key)
        {
            return nodes.ContainsKey(key);
        }

        /// <summary>
        /// Throws KeyNotFoundException for a key that is not held.
        /// </summary>
        public V get(K key)
        {
            var node = nodes[key];
            order.Remove(node);
            order.AddFirst(node);
            return node.Value.Value;
        }

        public void remove(K key)
        {
            LinkedListNode<KeyValuePair<K, V>> node;
            if (nodes.TryGetValue(key, out node))
            {
                order.Remove(node);
                nodes.Remove(key);
            }
        }

        /// <summary>
        /// A key already held gets the new value and becomes the most recently used.
        /// </summary>
        public void add(K key, V value)
        {
            remove(key);
            nodes[key] = order.AddFirst(new KeyValuePair<K, V>(key, value));
            while (nodes.Count > capacity && order.Count > 0)
            {
                nodes.Remove(order.Last.Value.Key);
                order.RemoveLast();
            }
        }
    }
}
