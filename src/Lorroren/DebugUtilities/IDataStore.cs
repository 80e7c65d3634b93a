/*
 * Object-keyed store with plain Set, Get, Delete and HasKey, generic model getters and setters
 * with or without a key, Clear, Count, and GetDB returning a Hashtable.
 */
using System.Collections;

namespace Lorroren.DebugUtilities {
    public interface IDataStore {
        void Set(object key, object value);
        object Get(object key);
        void Delete(object key);
        bool HasKey(object key);
        T GetModel<T>();
        T GetModel<T>(object key);
        void SetModel<T>(T value);
        void SetModel<T>(object key, T value);
        void DeleteModel<T>();
        void Clear();
        int Count();
        Hashtable GetDB();
    }
}
