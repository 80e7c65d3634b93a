/*
 * Base for SQLite record classes; its constructor checks by reflection that the concrete type has
 * a public property marked with PrimaryKeyAttribute.
 */
namespace Ralvizo
{
    using SQLite4Unity3d;
    using System;
    using System.Linq;
    using UnityEngine;
    using System.Reflection;

    // SQLiteで使えるオブジェクトが前提
    public class AppRecordBase
    {
        [AttributeUsage(AttributeTargets.Class)]
        public class CreateAttribute : Attribute { } // class使用が前提

        public AppRecordBase()
        {
            // 主キーの存在を検査
            var properties = this.GetType().GetProperties();
            var keyCount = properties.Where(p => System.Attribute.GetCustomAttribute(p, typeof(PrimaryKeyAttribute)) != null).Count();
            // Without one, every construction fails with an SQLiteException that names the type.
            if (keyCount == 0)
            {
                throw SQLiteException.New(SQLite4Unity3d.SQLite3.Result.Error, $"[{this.GetType().FullName}] PrimaryKeyAttribute is not set.");
            }
        }
    }
}
